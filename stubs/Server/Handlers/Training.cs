// Stand-in for the game's server: training and the competition (TRAINING, EXEC_TRAINING, START_TRAINING,
// END_TRAINING, RESTART_TRAINING, RANKING_HISTORY, RANKING_TOTAL, RANKING_DAILY).
using System;
using System.Collections.Generic;
using System.Linq;

namespace StandInServer
{
	public partial class GameServer
	{
		const int TrainingSlots = 20, Questions = 10, Rivals = 3, RankingTop = 10;

		/// <summary>The day the daily competition points belong to, by player.</summary>
		readonly Dictionary<uint, DateTime> compeDay = new Dictionary<uint, DateTime>();

		/// <summary>A past result of the competition: a day's points and place (or, with Total, a whole competition's).</summary>
		public class CompeResult
		{
			public ushort CompetitionId;
			public uint Point, Order;
			public DateTime Date;
			public bool Total;
		}

		/// <summary>Past competition results by player id, newest first (RANKING_HISTORY).</summary>
		public readonly Dictionary<uint, List<CompeResult>> CompeHistory = new Dictionary<uint, List<CompeResult>>();

		List<CompeResult> History(Player p)
		{
			List<CompeResult> h;
			if (!CompeHistory.TryGetValue(p.Id, out h)) CompeHistory[p.Id] = h = new List<CompeResult>();
			return h;
		}

		/// <summary>A new day starts the daily competition points again; the day that ended goes into the history.</summary>
		void CompeDay(Player p, DateTime now)
		{
			DateTime day;
			if (compeDay.TryGetValue(p.Id, out day) && day == now.Date) return;
			if (day != default(DateTime) && p.CompePointDaily > 0)
				History(p).Insert(0, new CompeResult { CompetitionId = CompetitionId(day), Point = p.CompePointDaily, Order = Order(p, o => o.CompePointDaily), Date = day });
			compeDay[p.Id] = now.Date;
			p.CompePointDaily = 0;
		}

		/// <summary>A player's place (1-based) among everyone by these points; 0 without points.</summary>
		uint Order(Player p, Func<Player, uint> points)
		{
			if (points(p) == 0) return 0;
			return (uint)State.Players.Values.Count(o => points(o) > points(p)) + 1;
		}

		uint SecondsToMidnight(DateTime now)
		{
			return (uint)(now.Date.AddDays(1) - now).TotalSeconds;
		}

		Table Ranks { get { return Master.T("T_TRAINING_RANK"); } }

		/// <summary>The training top: the ranks reached (mastered ones flagged) and the competition points and places.</summary>
		[Handles(Proto.PROTO_TRAINING)]
		JSONPack TrainingTop(Context c, S_SEND_TRAINING_DATA q)
		{
			Player p = c.Player;
			CompeDay(p, c.Now);
			List<int> ranks = Ranks.Ids.Where(id => id <= p.TrainingRank && Ranks[id, 21] != 0).OrderBy(id => id).ToList();
			return new S_RECV_TRAINING_DATA {
				m_playpoint_time = p.PlaypointTime(c.Now),
				m_ranking_history_f = (byte)(History(p).Count > 0 ? 1 : 0),
				m_training_rank_num = (byte)ranks.Count,
				m_training_rank_id = ranks.Select(id => (byte)id).ToArray(),
				m_training_rank_rankup_f = ranks.Select(id => (byte)0).ToArray(),
				m_training_rank_master_f = ranks.Select(id => (byte)(p.TrainingMastered.ContainsKey(id) ? 1 : 0)).ToArray(),
				m_compe_point_daily = p.CompePointDaily, m_compe_order_daily = Order(p, o => o.CompePointDaily),
				m_compe_time_daily = SecondsToMidnight(c.Now),
				m_compe_point_total = p.CompePointTotal, m_compe_order_total = Order(p, o => o.CompePointTotal)
			};
		}

		/// <summary>The training jobs of the player's rank (T_TRAINING_JOB column 11).</summary>
		[Handles(Proto.PROTO_EXEC_TRAINING)]
		JSONPack ExecTraining(Context c, S_SEND_EXEC_TRAINING_DATA q)
		{
			Table jobs = Master.T("T_TRAINING_JOB");
			byte[] ids = jobs.Ids.Where(id => jobs[id, 11] == c.Player.TrainingRank && jobs[id, 123] != 0).Select(id => (byte)id).ToArray();
			return new S_RECV_EXEC_TRAINING_DATA { m_training_job_num = (byte)ids.Length, m_training_job_id = ids };
		}

		/// <summary>
		/// The stamina of each enemy a training job's battles hold, in battle order (T_TRAINING_JOB columns 12..72): a large
		/// oni's battle holds the boss alone (T_ONI_BOSS), any other up to five oni (T_ONI).
		/// </summary>
		List<long> JobEnemies(int job)
		{
			Table jobs = Master.T("T_TRAINING_JOB");
			List<long> enemies = new List<long>();
			for (int b = 0; b < jobs[job, 12]; b++) {
				bool boss = jobs[job, 13 + b] >= (int)OniType.OT_LARGE && jobs[job, 13 + b] < (int)OniType.OT_MITAMA;
				for (int k = 0; k < (boss ? 1 : 5); k++) {
					int id = (int)jobs[job, 23 + k * 10 + b];
					if (id > 0) enemies.Add(boss ? Master.T("T_ONI_BOSS")[id, 5] : Master.T("T_ONI")[id, 8]);
				}
			}
			return enemies;
		}

		/// <summary>
		/// A training battle: its play points (after a refill when asked), the deck, and rival players' runs to race against
		/// over the job's questions (the rest empty): their answer times in hundredths of a second, right answers, and defeats,
		/// question by question, each right answer wearing the job's enemies down in turn by the rival leader's attack.
		/// </summary>
		[Handles(Proto.PROTO_START_TRAINING)]
		JSONPack StartTraining(Context c, S_SEND_START_TRAINING_DATA q)
		{
			Player p = c.Player;
			Table jobs = Master.T("T_TRAINING_JOB");
			if (q.m_job_type != (byte)JobType.JT_TRAINING || !jobs.Has(q.m_job_id) || jobs[q.m_job_id, 11] > p.TrainingRank || q.m_deck_id >= p.Decks.Length)
				return Fail(ProtoResult.PRORES_INVALID_DATA);
			if (p.FindMitama(p.Decks[q.m_deck_id][0]) == null) return Fail(ProtoResult.PRORES_INVALID_DATA);
			if (q.m_recovery_f != 0) {
				JSONPack refill = Refill(p, c.Now);
				if (refill != null) return refill;
			}
			int cost = (int)jobs[q.m_job_id, 1];
			if (Playpoint(p, c.Now) < cost) return Fail(ProtoResult.PRORES_PLAYPOINT_SHORT);
			SpendPlaypoint(p, cost, c.Now);

			S_RECV_START_TRAINING_DATA r = new S_RECV_START_TRAINING_DATA { m_job_type = q.m_job_type, m_job_id = q.m_job_id };
			List<Player> rivals = State.Players.Values.Where(o => o != p && o.Leader != null).OrderByDescending(o => o.TrainingRank).ThenBy(o => o.Id).Take(Rivals).ToList();
			PutPlayers(r, rivals, "m_player_num", c.Now);
			int questions = Math.Min(Questions, (int)jobs[q.m_job_id, 5]);
			List<long> enemies = JobEnemies(q.m_job_id);
			List<int[,]> runs = rivals.Select(o => {
				int[,] run = new int[Questions, 3];
				long worn = 0;
				for (int n = 0, defeated = 0; n < questions; n++) {
					run[n, 0] = Roll(200, 1200);
					run[n, 1] = Roll(1, 100) <= 70 ? 1 : 0;
					if (run[n, 1] == 1 && defeated < enemies.Count && (worn += o.Leader.Attack) >= enemies[defeated]) { run[n, 2] = 1; defeated++; worn = 0; }
				}
				return run;
			}).ToList();
			for (int n = 1; n <= Questions; n++) {
				Put(r, "m_question_" + n + "_time", runs.Select(x => (ushort)x[n - 1, 0]).ToArray());
				Put(r, "m_question_correct_" + n + "_f", runs.Select(x => (byte)x[n - 1, 1]).ToArray());
				Put(r, "m_question_defeat_count_" + n, runs.Select(x => (byte)x[n - 1, 2]).ToArray());
			}
			int none = (int)DropType.ITEM;
			Put(r, "m_drop_type1", Enumerable.Repeat((byte)none, TrainingSlots).ToArray());
			Put(r, "m_drop_type2", Enumerable.Repeat((byte)none, TrainingSlots).ToArray());
			Put(r, "m_drop_param1", new ushort[TrainingSlots]);
			Put(r, "m_drop_param2", new ushort[TrainingSlots]);
			Put(r, "m_drop_target1", new byte[TrainingSlots]);
			Put(r, "m_drop_target2", new byte[TrainingSlots]);
			ushort[] uids = p.Decks[q.m_deck_id];
			PutMembers(r, p, uids);
			r.m_playpoint_time = p.PlaypointTime(c.Now);
			r.m_hougyoku = p.Hougyoku;
			p.LastUsedDeckId = q.m_deck_id;
			p.Training = new Training { Start = r, DeckId = q.m_deck_id, MemberUids = (ushort[])uids.Clone() };
			return r;
		}

		/// <summary>
		/// The end of a training battle: the job's haku and experience; training points by the finishing order (T_TRAINING_RANK
		/// columns 3..10, retire 11) with a rank up (and the old rank mastered) when the next rank's need is reached; competition
		/// points by order (T_COMPE_POINT of the running competition) and the point rewards they pass.
		/// </summary>
		[Handles(Proto.PROTO_END_TRAINING)]
		JSONPack EndTraining(Context c, S_SEND_END_TRAINING_DATA q)
		{
			Player p = c.Player;
			Training t = p.Training;
			if (t == null || t.Start.m_job_id != q.m_job_id) return Fail(ProtoResult.PRORES_INVALID_DATA);
			p.Training = null;
			DateTime now = c.Now;
			CompeDay(p, now);
			CountQuiz(p, q.m_4sel_quiz_num, q.m_4sel_category, q.m_4sel_correct_f);
			Table jobs = Master.T("T_TRAINING_JOB");
			S_RECV_END_TRAINING_DATA r = new S_RECV_END_TRAINING_DATA { m_job_type = q.m_job_type, m_job_id = q.m_job_id };
			r.m_haku_before = p.Haku; r.m_level_before = p.Level; r.m_experience_before = p.Experience;
			r.m_training_rank_before = p.TrainingRank; r.m_training_point_before = p.TrainingPoint;
			r.m_playpoint_limit_before = p.PlaypointLimit; r.m_cost_limit_before = p.CostLimit; r.m_friend_limit_before = p.FriendLimit;
			r.m_compe_point_daily_before = p.CompePointDaily; r.m_compe_order_daily_before = Order(p, o => o.CompePointDaily);
			r.m_compe_point_total_before = p.CompePointTotal; r.m_compe_order_total_before = Order(p, o => o.CompePointTotal);
			List<Mitama> members = t.MemberUids.Select(u => p.FindMitama(u)).ToList();
			PutMemberStats(r, members, "before");

			bool retired = q.m_order >= (byte)TrainingOrder.TO_RETIRE;
			r.m_get_haku = retired ? 0 : (uint)jobs[q.m_job_id, 2];
			r.m_get_experience = retired ? 0 : (uint)jobs[q.m_job_id, 3];
			r.m_get_experience_mitama = retired ? 0 : (uint)jobs[q.m_job_id, 4];
			p.Haku += r.m_get_haku;
			GainExperience(p, r.m_get_experience, now);
			GainMitamaExperience(members, r.m_get_experience_mitama);
			int rank = p.TrainingRank;
			p.TrainingPoint += (uint)Math.Max(0, Ranks[rank, retired ? 11 : 3 + q.m_order]);
			if (Ranks.Has(rank + 1) && Ranks[rank + 1, 21] != 0 && p.TrainingPoint >= Ranks[rank + 1, 2]) {
				p.TrainingMastered[rank] = true;
				p.TrainingRank = (byte)(rank + 1);
				if (Ranks[rank + 1, 17] != 0) {
					Present up = GivePresent(p, (int)Ranks[rank + 1, 17], (int)Ranks[rank + 1, 18], (uint)Math.Max(1, Ranks[rank + 1, 22]), ReasonType.RT_TRAINING_RANKUP, rank + 1, now);
					r.m_reward_rankup_type = up.Type; r.m_reward_rankup_param = up.Param; r.m_reward_rankup_count = up.Count;
				}
				if (Ranks[rank, 19] != 0) {
					Present master = GivePresent(p, (int)Ranks[rank, 19], (int)Ranks[rank, 20], (uint)Math.Max(1, Ranks[rank, 23]), ReasonType.RT_TRAINING_MASTER, rank, now);
					r.m_reward_master_type = master.Type; r.m_reward_master_param = master.Param; r.m_reward_master_count = master.Count;
				}
			}

			ushort competition = CompetitionId(now);
			List<Present> pointRewards = new List<Present>();
			List<uint> pointNeeds = new List<uint>();
			if (competition != 0) {
				Table comp = Master.T("T_COMPETITION");
				int pointId = (int)comp[competition, 3 + Math.Max(1, Math.Min(rank, 20))];
				uint gain = (uint)Master.T("T_COMPE_POINT")[pointId, retired ? 10 : 2 + q.m_order];
				uint before = p.CompePointTotal;
				p.CompePointDaily += gain;
				p.CompePointTotal += gain;
				foreach (string[] row in Master.T("T_REWARD_POINT").Rows.Where(row => Table.Num(row, 1) == competition)) {
					uint need = (uint)Table.Num(row, 2);
					if (before >= need || p.CompePointTotal < need) continue;
					pointNeeds.Add(need);
					pointRewards.Add(GivePresent(p, (int)Table.Num(row, 3), (int)Table.Num(row, 4), (uint)Math.Max(1, Table.Num(row, 5)), ReasonType.RT_REWARD_POINT, (int)Table.Num(row, 0), now));
				}
			}
			r.m_reward_point_num = (byte)pointRewards.Count;
			r.m_reward_point = pointNeeds.ToArray();
			r.m_reward_point_type = pointRewards.Select(x => x.Type).ToArray();
			r.m_reward_point_param = pointRewards.Select(x => (uint)x.Param).ToArray();
			r.m_reward_point_count = pointRewards.Select(x => x.Count).ToArray();
			r.m_training_competition_id = competition;
			r.m_competition_id = competition;

			PutMitama(r, new List<Mitama>(), now);
			r.m_mitama_get_f = new byte[0];
			PutMemberStats(r, members, "after");
			r.m_haku_after = p.Haku; r.m_level_after = p.Level; r.m_experience_after = p.Experience;
			r.m_training_rank_after = p.TrainingRank; r.m_training_point_after = p.TrainingPoint;
			r.m_playpoint_limit_after = p.PlaypointLimit; r.m_cost_limit_after = p.CostLimit; r.m_friend_limit_after = p.FriendLimit;
			r.m_compe_point_daily_after = p.CompePointDaily; r.m_compe_order_daily_after = Order(p, o => o.CompePointDaily);
			r.m_compe_point_total_after = p.CompePointTotal; r.m_compe_order_total_after = Order(p, o => o.CompePointTotal);
			r.m_compe_time_daily = SecondsToMidnight(now);
			r.m_last_used_deck_id = p.LastUsedDeckId;
			r.m_playpoint_time = p.PlaypointTime(now);
			r.m_hougyoku = p.Hougyoku;
			r.m_presents_num = (ushort)p.Presents.Count;
			return r;
		}

		/// <summary>The training battle in progress again, as START_TRAINING gave it.</summary>
		[Handles(Proto.PROTO_RESTART_TRAINING)]
		JSONPack RestartTraining(Context c, S_SEND_RESTART_TRAINING_DATA q)
		{
			Player p = c.Player;
			if (p.Training == null) return Fail(ProtoResult.PRORES_INVALID_DATA);
			S_RECV_RESTART_TRAINING_DATA r = new S_RECV_RESTART_TRAINING_DATA();
			foreach (System.Reflection.FieldInfo f in typeof(S_RECV_START_TRAINING_DATA).GetFields()) f.SetValue(r, f.GetValue(p.Training.Start));
			return r;
		}

		/// <summary>The player's past results: the days that ended (competitions here do not end, so no total result comes).</summary>
		[Handles(Proto.PROTO_RANKING_HISTORY)]
		JSONPack RankingHistory(Context c, S_SEND_RANKING_HISTORY_DATA q)
		{
			CompeDay(c.Player, c.Now);
			List<CompeResult> h = History(c.Player);
			return new S_RECV_RANKING_HISTORY_DATA {
				m_history_num = (ushort)h.Count, m_competition_id = h.Select(x => x.CompetitionId).ToArray(), m_compe_point = h.Select(x => x.Point).ToArray(),
				m_order = h.Select(x => x.Order).ToArray(), m_date = h.Select(x => x.Date.ToString("yyyy-MM-dd HH:mm:ss")).ToArray(), m_total_f = h.Select(x => (byte)(x.Total ? 1 : 0)).ToArray()
			};
		}

		[Handles(Proto.PROTO_RANKING_TOTAL)]
		JSONPack RankingTotal(Context c, S_SEND_RANKING_TOTAL_DATA q)
		{
			S_RECV_RANKING_TOTAL_DATA r = new S_RECV_RANKING_TOTAL_DATA();
			PutRanking(r, c.Player, o => o.CompePointTotal, "T_REWARD_TOTAL", c.Now);
			return r;
		}

		[Handles(Proto.PROTO_RANKING_DAILY)]
		JSONPack RankingDaily(Context c, S_SEND_RANKING_DAILY_DATA q)
		{
			CompeDay(c.Player, c.Now);
			S_RECV_RANKING_DAILY_DATA r = new S_RECV_RANKING_DAILY_DATA();
			PutRanking(r, c.Player, o => o.CompePointDaily, "T_REWARD_DAILY", c.Now);
			return r;
		}

		/// <summary>
		/// A ranking: the top RankingTop players, and the players around this one (two above, two below); the target is the
		/// next reward's place (the last place of the reward band above the player's in the running competition's rewards;
		/// 1 in the top band; the last band's last place without one) and the points its holder has now.
		/// </summary>
		void PutRanking(S_RECV_RANKING_TOTAL_DATA r, Player p, Func<Player, uint> points, string rewards, DateTime now)
		{
			List<Player> ranked = State.Players.Values.Where(o => points(o) > 0 && o.Leader != null).OrderByDescending(points).ThenBy(o => o.Id).ToList();
			ushort competition = CompetitionId(now);
			List<string[]> bands = Master.T(rewards).Rows.Where(b => Table.Num(b, 1) == competition).OrderBy(b => Table.Num(b, 2)).ToList();
			uint order = Order(p, points);
			int band = bands.FindIndex(b => order != 0 && Table.Num(b, 2) <= order && order <= Table.Num(b, 3));
			r.m_target_order = band == 0 ? 1 : (uint)(band > 0 ? Table.Num(bands[band - 1], 3) : bands.Count > 0 ? Table.Num(bands[bands.Count - 1], 3) : 0);
			r.m_target_compe_point = r.m_target_order > 0 && r.m_target_order <= ranked.Count ? points(ranked[(int)r.m_target_order - 1]) : 0;
			List<Player> top = ranked.Take(RankingTop).ToList();
			int at = ranked.IndexOf(p);
			List<Player> near = at < 0 ? new List<Player>() : ranked.Skip(Math.Max(0, at - 2)).Take(5).ToList();
			PutRankRows(r, "m_top_", top, p, points);
			PutRankRows(r, "m_", near, p, points);
			r.m_top_num = (byte)top.Count;
			r.m_num = (byte)near.Count;
		}

		void PutRankRows(object r, string prefix, List<Player> list, Player me, Func<Player, uint> points)
		{
			List<Mitama> leaders = list.Select(o => o.Leader).ToList();
			Put(r, prefix + "order", list.Select(o => Order(o, points)));
			Put(r, prefix + "compe_point", list.Select(points));
			Put(r, prefix + "player_name", list.Select(o => o.Name));
			Put(r, prefix + "player_level", list.Select(o => o.Level));
			Put(r, prefix + "mitama_id", leaders.Select(m => m.Id));
			Put(r, prefix + "level", leaders.Select(m => m.Level));
			Put(r, prefix + "awake_count", leaders.Select(m => m.AwakeCount));
			Put(r, prefix + "stamina", leaders.Select(m => m.Stamina));
			Put(r, prefix + "attack", leaders.Select(m => m.Attack));
			Put(r, prefix + "stamina_plus", leaders.Select(m => m.StaminaPlus));
			Put(r, prefix + "attack_plus", leaders.Select(m => m.AttackPlus));
			Put(r, prefix + "cost_minus", leaders.Select(m => m.CostMinus));
			Put(r, prefix + "user_f", list.Select(o => o == me));
		}
	}
}
