// Stand-in for the game's server: battles (START_BATTLE, MIDDLE_BATTLE, END_BATTLE, CONTINUE, RESTART_BATTLE).
using System;
using System.Collections.Generic;
using System.Linq;

namespace StandInServer
{
	public partial class GameServer
	{
		/// <summary>Hougyoku a continue costs.</summary>
		public const uint ContinueCost = 1;
		const int BattleSlots = 10;

		/// <summary>
		/// A sortie: the deck's four mitama, the helper as the server knows it, and the drops of each battle (decided here, so
		/// the end of the battle can pay them; a slot without one holds DropType.ITEM, which no battle drops). The battle stays in progress (m_battle_f) until END_BATTLE.
		/// </summary>
		[Handles(Proto.PROTO_START_BATTLE)]
		JSONPack StartBattle(Context c, S_SEND_START_BATTLE_DATA q)
		{
			Player p = c.Player;
			int type = q.m_job_type;
			if (type != Normal && type != Special && type != EventJob && type != Branch) return Fail(ProtoResult.PRORES_INVALID_DATA);
			if (!p.JobsOf(type).ContainsKey(q.m_job_id) || q.m_deck_id >= p.Decks.Length) return Fail(ProtoResult.PRORES_INVALID_DATA);
			ushort[] uids = p.Decks[q.m_deck_id];
			if (p.FindMitama(uids[0]) == null) return Fail(ProtoResult.PRORES_INVALID_DATA);
			Player helper;
			State.Players.TryGetValue(q.m_help_player_id, out helper);
			if (helper == p) helper = null;

			S_RECV_START_BATTLE_DATA r = new S_RECV_START_BATTLE_DATA { m_job_type = q.m_job_type, m_job_id = q.m_job_id };
			int battles;
			List<int>[] enemies;
			if (type == Branch) {
				List<int> disposes = Enumerable.Range(14, Math.Min(5, (int)Master.Jobs(Branch)[q.m_job_id, 13])).Select(col => (int)Master.Jobs(Branch)[q.m_job_id, col]).Where(x => x != 0).ToList();
				r.m_branch_dispose_id = (ushort)(disposes.Count > 0 ? disposes[random.Next(disposes.Count)] : 0);
				Table d = Master.T("T_BRANCH_DISPOSE");
				battles = (int)d[r.m_branch_dispose_id, 1];
				enemies = Enumerable.Range(0, BattleSlots).Select(b => Enumerable.Range(0, 5).Select(e => (int)d[r.m_branch_dispose_id, 12 + b + 10 * e]).Where(x => x != 0).ToList()).ToArray();
			} else {
				Table j = Master.Jobs(type);
				battles = (int)j[q.m_job_id, 13];
				enemies = Enumerable.Range(0, BattleSlots).Select(b => Enumerable.Range(0, 5).Select(e => (int)j[q.m_job_id, 24 + b + 10 * e]).Where(x => x != 0).ToList()).ToArray();
			}
			Drops(r, Math.Min(battles, BattleSlots), enemies, type == Normal && p.TutorialCounter < 3);

			PutMembers(r, p, uids);
			r.m_help_player_name = "";
			if (helper != null && helper.Leader != null) {
				Mitama h = helper.Leader;
				r.m_help_player_id = helper.Id;
				r.m_help_player_name = helper.Name;
				r.m_help_player_level = helper.Level;
				r.m_help_login_time = Elapsed(helper.LastLogin, c.Now);
				r.m_help_mitama_id = h.Id;
				r.m_help_level = h.Level;
				r.m_help_awake_count = h.AwakeCount;
				r.m_help_stamina = h.Stamina;
				r.m_help_attack = h.Attack;
				r.m_help_stamina_plus = h.StaminaPlus;
				r.m_help_attack_plus = h.AttackPlus;
				r.m_help_cost_minus = h.CostMinus;
				r.m_help_friend_f = (byte)(p.Friends.ContainsKey(helper.Id) ? 1 : 0);
			}
			p.LastUsedDeckId = q.m_deck_id;
			p.Battle = new Battle { Start = r, DeckId = q.m_deck_id, MemberUids = (ushort[])uids.Clone(), HelpPlayerId = r.m_help_player_id, HelpFriend = r.m_help_friend_f != 0 };
			return r;
		}

		/// <summary>
		/// The drops of each battle: slot 1 (a defeated enemy's drop) is a mitama one time in five, haku three times in ten,
		/// else nothing; slot 2 (boss parts) holds haku on the last battle. Targets are enemy indexes of that battle. In the
		/// tutorial's jobs (before its gacha step) slot 1 is always a mitama: its strengthening step wants the player's fifth
		/// mitama (uid 5) as the material (MitamaStrength).
		/// </summary>
		void Drops(object r, int battles, List<int>[] enemies, bool tutorial)
		{
			int none = (int)DropType.ITEM, haku = (int)DropType.DRT_HAKU, mitama = (int)DropType.DRT_MITAMA;
			int[] pool = Master.MitamaTable.Ids.Where(id => Master.MitamaActive(id) && Master.Rarity(id) <= 1).ToArray();
			byte[] type1 = new byte[BattleSlots], type2 = new byte[BattleSlots], target1 = new byte[BattleSlots], target2 = new byte[BattleSlots];
			ushort[] param1 = new ushort[BattleSlots], param2 = new ushort[BattleSlots];
			for (int b = 0; b < BattleSlots; b++) {
				type1[b] = type2[b] = (byte)none;
				if (b >= battles || enemies[b].Count == 0) continue;
				int roll = Roll(1, 100);
				target1[b] = (byte)random.Next(enemies[b].Count);
				if ((tutorial || roll <= 20) && pool.Length > 0) {
					type1[b] = (byte)mitama;
					param1[b] = (ushort)pool[random.Next(pool.Length)];
				} else if (roll <= 50) {
					type1[b] = (byte)haku;
					param1[b] = (ushort)(50 * (b + 1));
				}
				if (b == battles - 1) {
					type2[b] = (byte)haku;
					param2[b] = (ushort)(100 * battles);
					target2[b] = 0;
				}
			}
			Put(r, "m_drop_type1", type1);
			Put(r, "m_drop_type2", type2);
			Put(r, "m_drop_param1", param1);
			Put(r, "m_drop_param2", param2);
			Put(r, "m_drop_target1", target1);
			Put(r, "m_drop_target2", target2);
		}

		/// <summary>The questions answered so far count into the player's record (PLAYER_DETAIL).</summary>
		[Handles(Proto.PROTO_MIDDLE_BATTLE)]
		JSONPack MiddleBattle(Context c, S_SEND_MIDDLE_BATTLE_DATA q)
		{
			if (c.Player.Battle == null) return Fail(ProtoResult.PRORES_INVALID_DATA);
			CountQuiz(c.Player, q.m_4sel_quiz_num, q.m_4sel_category, q.m_4sel_correct_f);
			CountQuiz(c.Player, q.m_2sel_quiz_num, q.m_2sel_category, q.m_2sel_correct_f);
			return new S_RECV_MIDDLE_BATTLE_DATA();
		}

		void CountQuiz(Player p, uint n, byte[] category, bool[] correct)
		{
			for (int i = 0; i < n && category != null && i < category.Length; i++) {
				int cat = Math.Min(category[i], (byte)(p.QuizTotal.Length - 1));
				p.QuizTotal[cat]++;
				if (correct != null && i < correct.Length && correct[i]) p.QuizCorrect[cat]++;
			}
		}

		/// <summary>
		/// The end of a battle. A win pays the job's haku and experience (player and each member), the drops of the defeated
		/// enemies and destroyed boss parts, the helper's friendship points, the first-clear, area and sub-quest rewards, and
		/// opens what the clear opens. A loss pays nothing. Either way the battle is no longer in progress.
		/// </summary>
		[Handles(Proto.PROTO_END_BATTLE)]
		JSONPack EndBattle(Context c, S_SEND_END_BATTLE_DATA q)
		{
			Player p = c.Player;
			Battle b = p.Battle;
			if (b == null || b.Start.m_job_type != q.m_job_type || b.Start.m_job_id != q.m_job_id) return Fail(ProtoResult.PRORES_INVALID_DATA);
			p.Battle = null;
			int type = q.m_job_type, jobId = q.m_job_id;
			bool win = q.m_battle_result == (byte)BattleResult.BR_CLEAR;
			DateTime now = c.Now;
			CountQuiz(p, q.m_4sel_quiz_num, q.m_4sel_category, q.m_4sel_correct_f);
			CountQuiz(p, q.m_2sel_quiz_num, q.m_2sel_category, q.m_2sel_correct_f);
			if (q.m_inc_tutorial_counter != 0 && win && p.TutorialCounter < 255) p.TutorialCounter++;

			S_RECV_END_BATTLE_DATA r = new S_RECV_END_BATTLE_DATA { m_job_type = q.m_job_type, m_job_id = q.m_job_id, m_branch_dispose_id = b.Start.m_branch_dispose_id };
			r.m_haku_before = p.Haku;
			r.m_level_before = p.Level;
			r.m_experience_before = p.Experience;
			r.m_playpoint_limit_before = p.PlaypointLimit;
			r.m_cost_limit_before = p.CostLimit;
			r.m_friend_limit_before = p.FriendLimit;
			Progress job = p.JobsOf(type)[jobId];
			r.m_bonus_status_before = job.BonusStatus;
			List<Mitama> members = b.MemberUids.Select(u => p.FindMitama(u)).ToList();
			PutMemberStats(r, members, "before");
			List<Mitama> got = new List<Mitama>();
			List<byte> gotNew = new List<byte>();
			List<Present> rewards = new List<Present>(), bonuses = new List<Present>();
			r.m_reward_string = new string[0];
			r.m_reward_bonus_string = new string[0];
			r.m_area_reward_string = r.m_reward_bonus_area_string = r.m_reward_bonus_job_string = "";

			if (win) {
				r.m_get_haku = Master.JobHaku(type, jobId);
				r.m_get_experience = Master.JobExperience(type, jobId);
				r.m_get_experience_mitama = Master.JobMitamaExperience(type, jobId);
				uint drops = PayDrops(p, b.Start, q.m_destroy_parts, got, gotNew, now);
				p.Haku += r.m_get_haku + drops;
				GainExperience(p, r.m_get_experience, now);
				GainMitamaExperience(members, r.m_get_experience_mitama);
				HelperThanks(p, b, r, now);

				bool firstClear = job.Status != Cleared;
				int area = Master.JobArea(type, jobId);
				bool areaWasCleared = p.AreasOf(type).ContainsKey(area) && p.AreasOf(type)[area].Status == Cleared;
				Opened o = ClearJob(p, type, jobId);
				if (type == Normal) { r.m_open_territory_id = (ushort)o.Territory; r.m_open_area_id = (ushort)o.Area; r.m_open_job_id = (ushort)o.Job; }
				if (type == EventJob) { r.m_open_event_job_id = (ushort)o.Job; }
				if (type == Branch) { r.m_open_branch_job_id = (ushort)o.Job; }
				if (type == Special) { r.m_open_job_id = (ushort)o.Job; }

				Table jobs = Master.Jobs(type);
				int rewardCol = type == Branch ? 20 : 125, rewardCountCol = type == Branch ? 32 : 137;
				if (firstClear && jobs[jobId, rewardCol] != 0) {
					rewards.Add(GivePresent(p, (int)jobs[jobId, rewardCol], (int)jobs[jobId, rewardCol + 1], (uint)Math.Max(1, jobs[jobId, rewardCountCol]), ReasonType.RT_JOB_CLEAR, jobId, now));
				}
				int bonusTypeCol = type == Branch ? 25 : 130, bonusCountCol = type == Branch ? 33 : 138;
				for (int i = 0; i < 3; i++) {
					int bit = 1 << i;
					if ((q.m_bonus_status & bit) == 0 || (job.BonusStatus & bit) != 0) continue;
					if (jobs[jobId, bonusTypeCol + i] != 0)
						bonuses.Add(GivePresent(p, (int)jobs[jobId, bonusTypeCol + i], (int)jobs[jobId, bonusTypeCol + 3 + i], (uint)Math.Max(1, jobs[jobId, bonusCountCol + i]), ReasonType.RT_BONUS_JOB, jobId, now));
				}
				job.BonusStatus |= (byte)(q.m_bonus_status & 7);
				bool areaCleared = p.AreasOf(type).ContainsKey(area) && p.AreasOf(type)[area].Status == Cleared;
				if (areaCleared && !areaWasCleared) {
					Table areas = Master.Areas(type);
					int col = type == Normal ? 24 : 18;
					if (areas[area, col] != 0) {
						Present a = GivePresent(p, (int)areas[area, col], (int)areas[area, col + 1], (uint)Math.Max(1, areas[area, col + 2]), ReasonType.RT_AREA_CLEAR, area, now);
						r.m_area_reward_type = a.Type;
						r.m_area_reward_param = a.Param;
						r.m_area_reward_count = a.Count;
					}
					r.m_area_clear_hougyoku = (uint)Master.Param("NINMU_KIKICLEARHOUSYU_HOUGYOKU");
					p.HougyokuFree += r.m_area_clear_hougyoku;
				}
				r.m_reward_times = (byte)Math.Min(255, job.Counter);
			}
			r.m_reward_num = (byte)rewards.Count;
			r.m_reward_type = rewards.Select(x => x.Type).ToArray();
			r.m_reward_param = rewards.Select(x => (uint)x.Param).ToArray();
			r.m_reward_string = rewards.Select(x => x.ReasonString).ToArray();
			r.m_reward_count = rewards.Select(x => x.Count).ToArray();
			r.m_reward_bonus_num = (byte)bonuses.Count;
			r.m_reward_bonus_type = bonuses.Select(x => x.Type).ToArray();
			r.m_reward_bonus_param = bonuses.Select(x => (uint)x.Param).ToArray();
			r.m_reward_bonus_string = bonuses.Select(x => x.ReasonString).ToArray();
			r.m_reward_bonus_count = bonuses.Select(x => x.Count).ToArray();

			PutMitama(r, got, now);
			r.m_mitama_get_f = gotNew.ToArray();
			PutMemberStats(r, members, "after");
			r.m_haku_after = p.Haku;
			r.m_level_after = p.Level;
			r.m_experience_after = p.Experience;
			r.m_playpoint_limit_after = p.PlaypointLimit;
			r.m_cost_limit_after = p.CostLimit;
			r.m_friend_limit_after = p.FriendLimit;
			r.m_bonus_status_after = job.BonusStatus;
			r.m_playpoint_time = p.PlaypointTime(now);
			r.m_hougyoku = p.Hougyoku;
			r.m_friendship = p.Friendship;
			r.m_last_used_deck_id = p.LastUsedDeckId;
			r.m_cleared_job_id = p.ClearedJobId;
			r.m_presents_num = (ushort)p.Presents.Count;
			r.m_tutorial_counter = p.TutorialCounter;
			return r;
		}

		/// <summary>
		/// The drops won: every defeated enemy's (slot 1) and the destroyed boss parts' (slot 2). Mitama go to the box (flagged
		/// when first in the collection), past its limit too: the result then offers MITAMA_LIMIT (ShowMitamaNumOver) and the
		/// map sends an over-full box to the mitama screen. Returns the haku.
		/// </summary>
		uint PayDrops(Player p, S_RECV_START_BATTLE_DATA s, byte[] destroyed, List<Mitama> got, List<byte> gotNew, DateTime now)
		{
			int haku = (int)DropType.DRT_HAKU, mitama = (int)DropType.DRT_MITAMA;
			uint total = 0;
			for (int b = 0; b < BattleSlots; b++) {
				for (int slot = 0; slot < 2; slot++) {
					if (slot == 1 && (destroyed == null || b >= destroyed.Length || destroyed[b] == 0)) continue;
					int t = slot == 0 ? s.m_drop_type1[b] : s.m_drop_type2[b];
					int param = slot == 0 ? s.m_drop_param1[b] : s.m_drop_param2[b];
					if (t == haku) total += (uint)param;
					else if (t == mitama && Master.MitamaExists(param)) {
						gotNew.Add((byte)(p.Collection.Contains((ushort)param) ? 0 : 1));
						got.Add(Give(p, param, now));
					}
				}
			}
			return total;
		}

		/// <summary>Player experience: the level follows T_LEVEL_USER; a level up raises the limits (friend slots bought stay) and refills the play points.</summary>
		void GainExperience(Player p, uint exp, DateTime now)
		{
			p.Experience += exp;
			ushort level = Master.UserLevelFor(p.Experience);
			if (level <= p.Level) return;
			int playpoint, cost, friendBefore;
			Master.LevelLimits(p.Level, out playpoint, out cost, out friendBefore);
			int bought = p.FriendLimit - friendBefore;
			p.Level = level;
			ApplyLevelLimits(p);
			p.FriendLimit = (byte)Math.Min(255, p.FriendLimit + bought);
			p.PlaypointFull = now;
		}

		/// <summary>The deck's mitama (empty slots are null) gain the experience, up to their cap, and level up by it.</summary>
		void GainMitamaExperience(IEnumerable<Mitama> members, uint exp)
		{
			foreach (Mitama m in members.Where(m => m != null)) {
				m.Experience = Math.Min(m.Experience + exp, Master.MitamaExpCap(m.Id));
				m.Level = Master.MitamaLevelFor(m.Id, m.Experience);
				Master.SetStats(m);
			}
		}

		/// <summary>
		/// The helper's friendship points (NINMU_SUKETTO_KIZUNA_FRIEND for a friend, _TANIN for another player), once in
		/// HelperHours per helper; the helper's owner counts the help. The request flag says a friend request between the two is
		/// already pending (ShowFriendShip offers one only without it).
		/// </summary>
		void HelperThanks(Player p, Battle b, S_RECV_END_BATTLE_DATA r, DateTime now)
		{
			Player helper;
			if (b.HelpPlayerId == 0 || !State.Players.TryGetValue(b.HelpPlayerId, out helper)) return;
			bool friend = p.Friends.ContainsKey(helper.Id);
			r.m_help_player_id = helper.Id;
			r.m_help_friend_f = (byte)(friend ? 1 : 0);
			r.m_help_already_f = (byte)(HelperWait(p, helper, now) > 0 ? 1 : 0);
			r.m_help_friend_request_f = (byte)(helper.RequestsIn.ContainsKey(p.Id) || p.RequestsIn.ContainsKey(helper.Id) ? 1 : 0);
			if (r.m_help_already_f != 0) return;
			uint points = (uint)Master.Param(friend ? "NINMU_SUKETTO_KIZUNA_FRIEND" : "NINMU_SUKETTO_KIZUNA_TANIN");
			p.Friendship += points;
			p.HelpedBy[helper.Id] = now;
			if (friend) { helper.HelpFriendNum++; helper.HelpFriendship += points; } else helper.HelpOtherNum++;
			helper.Friendship += points;
		}

		/// <summary>A continue after a loss: ContinueCost Hougyoku.</summary>
		[Handles(Proto.PROTO_CONTINUE)]
		JSONPack Continue(Context c, S_SEND_CONTINUE_DATA q)
		{
			Player p = c.Player;
			if (p.Battle == null || q.m_command_uid != p.CommandUid) return Fail(ProtoResult.PRORES_INVALID_DATA);
			if (!p.SpendHougyoku(ContinueCost)) return Fail(ProtoResult.PRORES_HOUGYOKU_SHORT);
			TakeCommand(p, q.m_command_uid);
			return new S_RECV_CONTINUE_DATA { m_hougyoku = p.Hougyoku, m_command_uid = p.CommandUid };
		}

		/// <summary>The battle in progress again, as START_BATTLE gave it, with its job's progress.</summary>
		[Handles(Proto.PROTO_RESTART_BATTLE)]
		JSONPack RestartBattle(Context c, S_SEND_RESTART_BATTLE_DATA q)
		{
			Player p = c.Player;
			if (p.Battle == null) return Fail(ProtoResult.PRORES_INVALID_DATA);
			S_RECV_START_BATTLE_DATA s = p.Battle.Start;
			S_RECV_RESTART_BATTLE_DATA r = new S_RECV_RESTART_BATTLE_DATA();
			foreach (System.Reflection.FieldInfo f in typeof(S_RECV_START_BATTLE_DATA).GetFields()) f.SetValue(r, f.GetValue(s));
			Progress job = p.JobsOf(s.m_job_type)[s.m_job_id];
			r.m_status = job.Status;
			r.m_event_status = job.EventStatus;
			r.m_bonus_status = job.BonusStatus;
			r.m_counter = job.Counter;
			return r;
		}
	}
}
