// Stand-in for the game's server: the parts many replies share (the player's values, mitama lists, other
// players' rows, play points), written into the game's own S_RECV_* classes by field name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace StandInServer
{
	public partial class GameServer
	{
		/// <summary>Sets a field of a reply if its class has one of that name, converting numbers and arrays to the field's type.</summary>
		public static void Put(object reply, string field, object value)
		{
			FieldInfo f = reply.GetType().GetField(field, BindingFlags.Public | BindingFlags.Instance);
			if (f == null) return;
			f.SetValue(reply, ConvertTo(value, f.FieldType));
		}

		static object ConvertTo(object value, Type type)
		{
			if (value == null) return null;
			if (type.IsInstanceOfType(value)) return value;
			if (type.IsArray) {
				Type e = type.GetElementType();
				IList source = value as IList ?? ((IEnumerable)value).Cast<object>().ToList();
				Array a = Array.CreateInstance(e, source.Count);
				for (int i = 0; i < source.Count; i++) a.SetValue(ConvertTo(source[i], e), i);
				return a;
			}
			if (value is bool) value = (bool)value ? 1 : 0;
			return System.Convert.ChangeType(value, type);
		}

		/// <summary>Seconds from then to now (the replies' elapsed times), 0 when then is later.</summary>
		public static uint Elapsed(DateTime then, DateTime now)
		{
			return then >= now ? 0 : (uint)(now - then).TotalSeconds;
		}

		int SecondsPerPoint
		{
			get { int s = Master.Param("KOUDOURYOKU_KAIFUKU_TANI"); return s > 0 ? s : 180; }
		}

		/// <summary>Play points now.</summary>
		public int Playpoint(Player p, DateTime now)
		{
			return p.Playpoint(now, SecondsPerPoint);
		}

		/// <summary>Spends play points: the time they are full again moves on by their recovery time.</summary>
		void SpendPlaypoint(Player p, int n, DateTime now)
		{
			DateTime from = p.PlaypointFull > now ? p.PlaypointFull : now;
			p.PlaypointFull = from.AddSeconds(n * SecondsPerPoint);
		}

		/// <summary>The player's own values, into whichever of these fields the reply class has.</summary>
		void PutPlayer(object r, Player p, DateTime now)
		{
			Mitama leader = p.Leader;
			Put(r, "m_player_id", p.Id);
			Put(r, "m_player_name", p.Name);
			Put(r, "m_playpoint_limit", p.PlaypointLimit);
			Put(r, "m_playpoint_time", p.PlaypointTime(now));
			Put(r, "m_haku", p.Haku);
			Put(r, "m_hougyoku", p.Hougyoku);
			Put(r, "m_player_level", p.Level);
			if (leader != null) {
				Put(r, "m_leader_mitama_id", leader.Id);
				Put(r, "m_leader_level", leader.Level);
				Put(r, "m_leader_awake_count", leader.AwakeCount);
				Put(r, "m_leader_stamina", leader.Stamina);
				Put(r, "m_leader_attack", leader.Attack);
				Put(r, "m_leader_stamina_plus", leader.StaminaPlus);
				Put(r, "m_leader_attack_plus", leader.AttackPlus);
				Put(r, "m_leader_cost_minus", leader.CostMinus);
			}
			Put(r, "m_player_experience", p.Experience);
			Put(r, "m_training_rank", p.TrainingRank);
			Put(r, "m_training_point", p.TrainingPoint);
			Put(r, "m_friendship", p.Friendship);
			Put(r, "m_mitama_limit", p.MitamaLimit);
			Put(r, "m_cost_limit", p.CostLimit);
			Put(r, "m_friend_limit", p.FriendLimit);
			Put(r, "m_birth_date", p.BirthDate.ToString("yyyy-MM-dd HH:mm:ss"));
			Put(r, "m_month_charges", p.MonthCharges);
			Put(r, "m_secret_code", p.SecretCode);
			Put(r, "m_last_used_deck_id", p.LastUsedDeckId);
			Put(r, "m_help_friend_num", p.HelpFriendNum);
			Put(r, "m_help_other_num", p.HelpOtherNum);
			Put(r, "m_help_friendship", p.HelpFriendship);
			Put(r, "m_tutorial_counter", p.TutorialCounter);
			Put(r, "m_cleared_job_id", p.ClearedJobId);
			Put(r, "m_presents_num", p.Presents.Count);
			Put(r, "m_new_message_num", 0);
			Put(r, "m_new_friend_num", p.Friends.Values.Count(f => f.New));
			Put(r, "m_friend_request_num", p.RequestsIn.Count);
			Put(r, "m_serial_code_f", State.Serials.Values.Any(x => x.End >= now)); // codes are taken while any runs
			Put(r, "m_serial_code_kiwami_f", p.KiwamiCodes.Count > 0);
			Put(r, "m_friend_invite_f", !p.Invited);
			Put(r, "m_login_bonus_num", p.TodayBonus.Count);
			Put(r, "m_login_bonus_id", p.TodayBonus.ToArray());
			Put(r, "m_login_bonus_count", p.LoginBonusCount);
			Put(r, "m_deck_id", Enumerable.Range(0, 6).ToArray());
			for (int s = 0; s < 4; s++) Put(r, "m_mitama_" + (s + 1) + "_uid", p.Decks.Select(d => d[s]).ToArray());
			Put(r, "m_command_uid", p.CommandUid);
			Put(r, "m_competition_id", CompetitionId(now));
			Put(r, "m_increase_f", 0);
			Put(r, "m_lot_collection_f", 0);
			Put(r, "m_guerrilla_type", 0);
			Put(r, "m_asset_version", AssetVersion);
			Put(r, "m_battle_f", p.Battle != null);
			Put(r, "m_training_f", p.Training != null);
		}

		/// <summary>The asset-bundle list's version (kept the same, so the game never rebuilds its data mid-run).</summary>
		public const uint AssetVersion = 1;

		/// <summary>A mitama list (the S_RECV_MITAMA_DATA_BASE arrays and count).</summary>
		void PutMitama(object r, IList<Mitama> list, DateTime now)
		{
			Put(r, "m_mitama_num", list.Count);
			Put(r, "m_unique_id", list.Select(m => m.Uid).ToArray());
			Put(r, "m_mitama_id", list.Select(m => m.Id).ToArray());
			Put(r, "m_level", list.Select(m => m.Level).ToArray());
			Put(r, "m_awake_count", list.Select(m => m.AwakeCount).ToArray());
			Put(r, "m_stamina", list.Select(m => m.Stamina).ToArray());
			Put(r, "m_attack", list.Select(m => m.Attack).ToArray());
			Put(r, "m_stamina_plus", list.Select(m => m.StaminaPlus).ToArray());
			Put(r, "m_attack_plus", list.Select(m => m.AttackPlus).ToArray());
			Put(r, "m_cost_minus", list.Select(m => m.CostMinus).ToArray());
			Put(r, "m_experience", list.Select(m => m.Experience).ToArray());
			Put(r, "m_collabo_count", list.Select(m => m.CollaboCount).ToArray());
			Put(r, "m_favorite_f", list.Select(m => m.Favorite ? 1 : 0).ToArray());
			Put(r, "m_new_f", list.Select(m => m.New ? 1 : 0).ToArray());
			Put(r, "m_time", list.Select(m => Elapsed(m.Got, now)).ToArray());
		}

		/// <summary>A sortie's deck (the m_member_* arrays of START_BATTLE and START_TRAINING); an empty slot is a level-0 blank.</summary>
		void PutMembers(object r, Player p, ushort[] uids)
		{
			List<Mitama> members = uids.Select(u => p.FindMitama(u) ?? new Mitama { Level = 0 }).ToList();
			Put(r, "m_member_mitama_id", members.Select(m => m.Id).ToArray());
			Put(r, "m_member_level", members.Select(m => m.Level).ToArray());
			Put(r, "m_member_awake_count", members.Select(m => m.AwakeCount).ToArray());
			Put(r, "m_member_stamina", members.Select(m => m.Stamina).ToArray());
			Put(r, "m_member_attack", members.Select(m => m.Attack).ToArray());
			Put(r, "m_member_stamina_plus", members.Select(m => m.StaminaPlus).ToArray());
			Put(r, "m_member_attack_plus", members.Select(m => m.AttackPlus).ToArray());
			Put(r, "m_member_cost_minus", members.Select(m => m.CostMinus).ToArray());
		}

		/// <summary>
		/// A deck's mitama before or after an END_BATTLE or END_TRAINING (when: "before" or "after"); a slot without a mitama
		/// holds 0. Only the after arrays have the mitama's id and uid, so the before replies skip those two.
		/// </summary>
		void PutMemberStats(object r, IList<Mitama> members, string when)
		{
			Put(r, "m_" + when + "_level", members.Select(m => m == null ? 0 : m.Level).ToArray());
			Put(r, "m_" + when + "_experience", members.Select(m => m == null ? 0 : m.Experience).ToArray());
			Put(r, "m_" + when + "_stamina", members.Select(m => m == null ? 0 : m.Stamina).ToArray());
			Put(r, "m_" + when + "_attack", members.Select(m => m == null ? 0 : m.Attack).ToArray());
			Put(r, "m_" + when + "_mitama_id", members.Select(m => m == null ? 0 : m.Id).ToArray());
			Put(r, "m_" + when + "_mitama_uid", members.Select(m => m == null ? 0 : m.Uid).ToArray());
		}

		/// <summary>Other players' rows (S_RECV_PLAYER_DATA_BASE: the player and its leader mitama), with a count field.</summary>
		void PutPlayers(object r, IList<Player> list, string countField, DateTime now)
		{
			Put(r, countField, list.Count);
			Put(r, "m_player_id", list.Select(p => p.Id).ToArray());
			Put(r, "m_player_name", list.Select(p => p.Name).ToArray());
			Put(r, "m_player_level", list.Select(p => p.Level).ToArray());
			Put(r, "m_login_time", list.Select(p => Elapsed(p.LastLogin, now)).ToArray());
			List<Mitama> leaders = list.Select(p => p.Leader ?? new Mitama()).ToList();
			Put(r, "m_mitama_id", leaders.Select(m => m.Id).ToArray());
			Put(r, "m_level", leaders.Select(m => m.Level).ToArray());
			Put(r, "m_awake_count", leaders.Select(m => m.AwakeCount).ToArray());
			Put(r, "m_stamina", leaders.Select(m => m.Stamina).ToArray());
			Put(r, "m_attack", leaders.Select(m => m.Attack).ToArray());
			Put(r, "m_stamina_plus", leaders.Select(m => m.StaminaPlus).ToArray());
			Put(r, "m_attack_plus", leaders.Select(m => m.AttackPlus).ToArray());
			Put(r, "m_cost_minus", leaders.Select(m => m.CostMinus).ToArray());
		}

		/// <summary>Friend rows as one player sees them (S_RECV_FRIEND_DATA_BASE), with their favourite and new flags.</summary>
		void PutFriends(object r, Player me, IList<Player> list, DateTime now)
		{
			PutPlayers(r, list, "m_friend_num", now);
			FriendLink none = new FriendLink { New = false, Since = now };
			List<FriendLink> links = list.Select(o => me.Friends.ContainsKey(o.Id) ? me.Friends[o.Id] : none).ToList();
			Put(r, "m_favorite_f", links.Select(l => l.Favorite).ToArray());
			Put(r, "m_new_f", links.Select(l => l.New).ToArray());
			Put(r, "m_time", list.Select(o => me.Friends.ContainsKey(o.Id) ? Elapsed(me.Friends[o.Id].Since, now)
				: me.RequestsIn.ContainsKey(o.Id) ? Elapsed(me.RequestsIn[o.Id], now) : 0).ToArray());
		}

		/// <summary>Adds a mitama to the box (a new uid, the collection) and returns it.</summary>
		Mitama Give(Player p, int mitamaId, DateTime now)
		{
			Mitama m = Master.NewMitama(mitamaId, now);
			m.Uid = p.NextMitamaUid++;
			p.Mitama.Add(m);
			p.Collection.Add(m.Id);
			return m;
		}

		/// <summary>Puts a present in the box.</summary>
		Present GivePresent(Player p, int type, int param, uint count, ReasonType reason, int reasonParam, DateTime now)
		{
			Present x = new Present {
				Uid = p.NextPresentUid++, Type = (byte)type, Param = (ushort)param, Count = count,
				Reason = (byte)reason, ReasonParam = (ushort)reasonParam, Time = now
			};
			p.Presents.Add(x);
			return x;
		}

		/// <summary>A reward (a present type, its param and count) goes to the present box.</summary>
		void Grant(Player p, int type, int param, uint count, ReasonType reason, int reasonParam, DateTime now)
		{
			if (type == (int)PresentType.PT_NONE || (count == 0 && type != (int)PresentType.PT_MITAMA)) return;
			GivePresent(p, type, param, Math.Max(count, 1), reason, reasonParam, now);
		}

		/// <summary>Opens one present: its contents go to the player. False when the mitama box is full.</summary>
		bool Receive(Player p, Present x, List<Mitama> got, DateTime now)
		{
			switch ((PresentType)x.Type) {
			case PresentType.PT_HAKU: p.Haku += x.Count; break;
			case PresentType.PT_HOUGYOKU: p.HougyokuFree += x.Count; break;
			case PresentType.PT_POINT: p.Friendship += x.Count; break;
			case PresentType.PT_TICKET:
				ushort have;
				p.Tickets.TryGetValue(x.Param, out have);
				p.Tickets[x.Param] = (ushort)(have + x.Count);
				break;
			case PresentType.PT_MITAMA:
				if (p.Mitama.Count + x.Count > p.MitamaLimit) return false;
				for (int i = 0; i < Math.Max(1, x.Count); i++) got.Add(Give(p, x.Param, now));
				break;
			}
			p.Presents.Remove(x);
			return true;
		}

		/// <summary>The competition running: the first active T_COMPETITION row (the table has no period), 0 when none.</summary>
		ushort CompetitionId(DateTime now)
		{
			Table t = Master.T("T_COMPETITION");
			return (ushort)t.Ids.FirstOrDefault(id => t[id, 126] != 0);
		}

		/// <summary>A new session id: 40 ASCII characters, so its last 32 make the request IV.</summary>
		string NewSession(Player p)
		{
			foreach (string old in State.Sessions.Where(kv => kv.Value.PlayerId == p.Id).Select(kv => kv.Key).ToList()) State.Sessions.Remove(old);
			string sid = (State.NextSession++).ToString("x8") + string.Concat(Enumerable.Range(0, 4).Select(i => random.Next().ToString("x8")));
			State.Sessions[sid] = new Session { Sid = sid, PlayerId = p.Id };
			return sid;
		}
	}
}
