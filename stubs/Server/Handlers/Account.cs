// Stand-in for the game's server: accounts and sessions (LOGIN, CREATE_PLAYER, CHANGE, ACCOUNT, PASSWORD, QUESTION).
using System;
using System.Linq;
using System.Text;

namespace StandInServer
{
	public partial class GameServer
	{
		/// <summary>The starters a new player picks from, in SelectGosanke's order (m_init is the index).</summary>
		static readonly MitamaGosanke[] Starters = { MitamaGosanke.KAGUYA, MitamaGosanke.YUKIMURA, MitamaGosanke.SAIGOU };

		// A new player's belongings (the server's own starting values).
		public const uint StartHaku = 3000;
		public const uint StartHougyoku = 10;
		public const ushort StartMitamaLimit = 50;
		public const int StartPlaypointLimit = 10, StartCostLimit = 20, StartFriendLimit = 10;

		/// <summary>A known device gets a new session; an unknown one succeeds with no session, so the game offers to create a player.</summary>
		[Handles(Proto.PROTO_LOGIN)]
		JSONPack Login(Context c, S_SEND_LOGIN_DATA q)
		{
			S_RECV_LOGIN_DATA r = new S_RECV_LOGIN_DATA { m_session_id = "", m_service_f = 1, m_asset_version = AssetVersion };
			Player p = State.PlayerByUuid(q.m_uuid);
			if (p != null) {
				r.m_session_id = NewSession(p);
				r.m_player_id = p.Id;
				r.m_battle_f = (byte)(p.Battle != null ? 1 : 0);
				r.m_training_f = (byte)(p.Training != null ? 1 : 0);
				r.m_hougyoku_charges = p.HougyokuPaid;
			}
			return r;
		}

		[Handles(Proto.PROTO_CREATE_PLAYER)]
		JSONPack CreatePlayer(Context c, S_SEND_CREATE_PLAYER_DATA q)
		{
			if (string.IsNullOrEmpty(q.m_uuid) || State.Accounts.ContainsKey(q.m_uuid)) return Fail(ProtoResult.PRORES_INVALID_DATA);
			int bytes = NameBytes(q.m_name);
			if (bytes <= 0 || bytes > LimitDefs.PLAYER_NAME_MAX) return Fail(ProtoResult.PRORES_INVALID_DATA);
			if (HasNgWord(q.m_name)) return Fail(ProtoResult.PRORES_INCLUDE_NG_WORD);
			DateTime birth;
			try {
				birth = new DateTime(q.m_birth_year, q.m_birth_month, q.m_birth_day);
			} catch (ArgumentException) {
				return Fail(ProtoResult.PRORES_INVALID_DATA);
			}
			if (birth > c.Now || q.m_init >= Starters.Length || !Master.MitamaExists((int)Starters[q.m_init])) return Fail(ProtoResult.PRORES_INVALID_DATA);

			Player p = NewPlayer(q.m_name, birth, c.Now);
			p.Uuid = q.m_uuid;
			p.SetF = q.m_set_f;
			p.OsKind = q.m_os_kind;
			p.DeviceId = q.m_device_id ?? "";
			Mitama starter = Give(p, (int)Starters[q.m_init], c.Now);
			// The starter leads every deck: the game wants a leader in all six (MitamaUtil.IsExistNonLeaderDeck).
			foreach (ushort[] deck in p.Decks) deck[0] = starter.Uid;
			State.Accounts[p.Uuid] = p.Id;
			SeedRequest(p, c.Now);

			S_RECV_CREATE_PLAYER_DATA r = new S_RECV_CREATE_PLAYER_DATA();
			r.m_session_id = NewSession(p);
			PutPlayer(r, p, c.Now);
			PutMitama(r, p.Mitama, c.Now);
			return r;
		}

		/// <summary>A player at level 1 with the starting belongings and the first job of the first area open.</summary>
		Player NewPlayer(string name, DateTime birth, DateTime now)
		{
			Player p = new Player { Id = State.NextPlayerId++, Name = name, BirthDate = birth, Created = now, LastLogin = now };
			p.Haku = StartHaku;
			p.HougyokuFree = StartHougyoku;
			p.MitamaLimit = StartMitamaLimit;
			p.PlaypointFull = now;
			ApplyLevelLimits(p);
			p.InviteCode = NewInviteCode(p.Id);
			OpenFirstJob(p);
			State.Players[p.Id] = p;
			return p;
		}

		/// <summary>Limits from the player's level (T_LEVEL_USER_PARAM).</summary>
		void ApplyLevelLimits(Player p)
		{
			int playpoint, cost, friend;
			Master.LevelLimits(p.Level, out playpoint, out cost, out friend);
			p.PlaypointLimit = (byte)Math.Min(255, playpoint);
			p.CostLimit = (ushort)cost;
			p.FriendLimit = (byte)Math.Min(255, friend);
		}

		/// <summary>An invite code: 10 digits and capitals (what InviteCodeInputMenu accepts), one a player.</summary>
		string NewInviteCode(uint playerId)
		{
			const string chars = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ";
			string code;
			do {
				code = new string(Enumerable.Range(0, 10).Select(i => chars[random.Next(chars.Length)]).ToArray());
			} while (State.PlayerByInvite(code) != null);
			return code;
		}

		/// <summary>Length in code page 932 bytes, as NetUtil.CreatePlayer counts it.</summary>
		static int NameBytes(string name)
		{
			if (name == null) return 0;
			try {
				return Encoding.GetEncoding(932).GetByteCount(name);
			} catch (Exception) {
				return name.Sum(ch => ch < 0x80 ? 1 : 2);
			}
		}

		/// <summary>The name rule of DataUtil.CheckNGWordsName, from T_NG_WORDS (word, parts, name, message, active).</summary>
		bool HasNgWord(string name)
		{
			foreach (string[] row in Master.T("T_NG_WORDS").Rows) {
				if (Table.Num(row, 5) == 0 || Table.Num(row, 3) == 0 || row.Length < 2 || row[1].Length == 0) continue;
				if (Table.Num(row, 2) != 0 ? name.IndexOf(row[1], StringComparison.Ordinal) >= 0 : name == row[1]) return true;
			}
			return false;
		}

		/// <summary>Moves an account to a new device: the secret code and password name it; the old device's uuid is dropped.</summary>
		[Handles(Proto.PROTO_CHANGE)]
		JSONPack Change(Context c, S_SEND_CHANGE_DATA q)
		{
			Player p = State.Players.Values.FirstOrDefault(x => x.SecretCode != "" && x.SecretCode == q.m_secret_code);
			if (p == null) return Fail(ProtoResult.PRORES_USER_NOT_FOUND);
			if (p.Password != q.m_password) return Fail(ProtoResult.PRORES_PASSWORD_INVALID);
			if (string.IsNullOrEmpty(q.m_uuid) || (State.Accounts.ContainsKey(q.m_uuid) && State.Accounts[q.m_uuid] != p.Id)) return Fail(ProtoResult.PRORES_INVALID_DATA);
			if (p.Uuid != null) State.Accounts.Remove(p.Uuid);
			p.Uuid = q.m_uuid;
			p.OsKind = q.m_os_kind;
			State.Accounts[p.Uuid] = p.Id;
			return new S_RECV_CHANGE_DATA { m_session_id = NewSession(p), m_player_id = p.Id };
		}

		/// <summary>Registers the transfer id (secret code), password and secret question.</summary>
		[Handles(Proto.PROTO_ACCOUNT)]
		JSONPack Account(Context c, S_SEND_ACCOUNT_DATA q)
		{
			Player p = c.Player;
			if (string.IsNullOrEmpty(q.m_secret_code) || string.IsNullOrEmpty(q.m_password) || string.IsNullOrEmpty(q.m_answer)) return Fail(ProtoResult.PRORES_INVALID_DATA);
			if (State.Players.Values.Any(x => x != p && x.SecretCode == q.m_secret_code)) return Fail(ProtoResult.PRORES_SECRET_CODE_DUPLICATED);
			p.SecretCode = q.m_secret_code;
			p.Password = q.m_password;
			p.QuestionType = q.m_question_type;
			p.Answer = q.m_answer;
			return new S_RECV_ACCOUNT_DATA { m_secret_code = p.SecretCode };
		}

		[Handles(Proto.PROTO_PASSWORD)]
		JSONPack Password(Context c, S_SEND_PASSWORD_DATA q)
		{
			Player p = c.Player;
			if (p.SecretCode == "" || p.Password != q.m_old_password) return Fail(ProtoResult.PRORES_PASSWORD_INVALID);
			if (string.IsNullOrEmpty(q.m_new_password)) return Fail(ProtoResult.PRORES_INVALID_DATA);
			p.Password = q.m_new_password;
			return new S_RECV_PASSWORD_DATA();
		}

		[Handles(Proto.PROTO_QUESTION)]
		JSONPack Question(Context c, S_SEND_QUESTION_DATA q)
		{
			Player p = c.Player;
			if (p.SecretCode == "" || string.IsNullOrEmpty(q.m_answer)) return Fail(ProtoResult.PRORES_INVALID_DATA);
			p.QuestionType = q.m_question_type;
			p.Answer = q.m_answer;
			return new S_RECV_QUESTION_DATA();
		}
	}
}
