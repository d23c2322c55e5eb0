// Stand-in for the game's server: the quest map (JOB_COMMAND, SPECIAL_COMMAND, TERRITORY, AREA, JOB and the
// SPECIAL_/EVENT_/BRANCH_ forms, EVENT) and the job progress they report.
using System;
using System.Collections.Generic;
using System.Linq;

namespace StandInServer
{
	public partial class GameServer
	{
		const int Normal = (int)JobType.JT_NORMAL, Special = (int)JobType.JT_SPECIAL, EventJob = (int)JobType.JT_EVENT, Branch = (int)JobType.JT_BRANCH;
		const byte New = (byte)StatusType.STT_NEW, Working = (byte)StatusType.STT_WORKING, Cleared = (byte)StatusType.STT_CLEARED;
		/// <summary>Special, event and branch areas stay playable for this long (their data has no period).</summary>
		const uint PlayableSeconds = 7 * 24 * 3600;
		/// <summary>A helper gives its friendship points once in this many hours.</summary>
		const int HelperHours = 24;

		/// <summary>A new player: the first territory, its first area and that area's first job are open, and so are the special, event and branch areas.</summary>
		void OpenFirstJob(Player p)
		{
			int t = Master.TerritoryIds().FirstOrDefault();
			if (t != 0) OpenTerritory(p, t);
			OpenSideAreas(p);
		}

		void OpenTerritory(Player p, int territoryId)
		{
			if (!p.Territories.ContainsKey(territoryId)) p.Territories[territoryId] = New;
			int area = Master.TerritoryAreas(territoryId).FirstOrDefault(a => Master.AreaActive(Normal, a));
			if (area != 0) OpenArea(p, Normal, area);
		}

		void OpenArea(Player p, int type, int areaId)
		{
			if (!p.AreasOf(type).ContainsKey(areaId)) p.AreasOf(type)[areaId] = new Progress { Status = New };
			int job = Master.AreaJobs(type, areaId).FirstOrDefault(j => Master.JobActive(type, j));
			if (job != 0) OpenJob(p, type, job);
		}

		bool OpenJob(Player p, int type, int jobId)
		{
			if (p.JobsOf(type).ContainsKey(jobId)) return false;
			p.JobsOf(type)[jobId] = new Progress { Status = New };
			return true;
		}

		/// <summary>Every active special, event and branch area is open (new data rows open as they appear).</summary>
		void OpenSideAreas(Player p)
		{
			foreach (int type in new[] { Special, EventJob, Branch })
				foreach (int a in Master.Areas(type).Ids.Where(a => Master.AreaActive(type, a)))
					if (!p.AreasOf(type).ContainsKey(a)) OpenArea(p, type, a);
		}

		/// <summary>What a first clear opened (END_BATTLE's m_open_* fields).</summary>
		class Opened
		{
			public int Territory, Area, Job;
		}

		/// <summary>
		/// A job cleared: counted; on its first clear the next job of its area opens, a fully cleared area opens the next area
		/// of its territory, and a fully cleared territory the next territory.
		/// </summary>
		Opened ClearJob(Player p, int type, int jobId)
		{
			Opened o = new Opened();
			Progress job;
			if (!p.JobsOf(type).TryGetValue(jobId, out job)) p.JobsOf(type)[jobId] = job = new Progress();
			job.Counter++;
			if (type == Normal && jobId > p.ClearedJobId) p.ClearedJobId = (ushort)jobId;
			if (job.Status == Cleared) return o;
			job.Status = Cleared;
			int area = Master.JobArea(type, jobId);
			List<int> jobs = Master.AreaJobs(type, area).Where(j => Master.JobActive(type, j)).ToList();
			int next = jobs.SkipWhile(j => j != jobId).Skip(1).FirstOrDefault();
			if (next != 0 && OpenJob(p, type, next)) o.Job = next;
			Progress ap;
			if (!p.AreasOf(type).TryGetValue(area, out ap)) p.AreasOf(type)[area] = ap = new Progress();
			bool areaDone = jobs.All(j => p.JobsOf(type).ContainsKey(j) && p.JobsOf(type)[j].Status == Cleared);
			if (!areaDone) {
				ap.Status = Working;
				return o;
			}
			ap.Status = Cleared;
			if (type != Normal) return o;
			int territory = Master.AreaTerritory(area);
			List<int> areas = Master.TerritoryAreas(territory).Where(a => Master.AreaActive(Normal, a)).ToList();
			int nextArea = areas.SkipWhile(a => a != area).Skip(1).FirstOrDefault();
			if (nextArea != 0 && !p.AreasOf(Normal).ContainsKey(nextArea)) {
				OpenArea(p, Normal, nextArea);
				o.Area = nextArea;
				o.Job = Master.AreaJobs(Normal, nextArea).FirstOrDefault();
			}
			bool territoryDone = areas.All(a => p.AreasOf(Normal).ContainsKey(a) && p.AreasOf(Normal)[a].Status == Cleared);
			p.Territories[territory] = territoryDone ? Cleared : Working;
			if (territoryDone) {
				int nextTerritory = Master.TerritoryIds().SkipWhile(t => t != territory).Skip(1).FirstOrDefault();
				if (nextTerritory != 0 && !p.Territories.ContainsKey(nextTerritory)) {
					OpenTerritory(p, nextTerritory);
					o.Territory = nextTerritory;
					o.Area = Master.TerritoryAreas(nextTerritory).FirstOrDefault();
					o.Job = o.Area != 0 ? Master.AreaJobs(Normal, o.Area).FirstOrDefault() : 0;
				}
			}
			return o;
		}

		/// <summary>The map's entry: open territories with their status, the player's counters, the daily login bonus.</summary>
		[Handles(Proto.PROTO_JOB_COMMAND)]
		JSONPack JobCommand(Context c, S_SEND_JOB_COMMAND_DATA q)
		{
			Player p = c.Player;
			LoginBonus(p, c.Now);
			S_RECV_JOB_COMMAND_DATA r = new S_RECV_JOB_COMMAND_DATA();
			PutPlayer(r, p, c.Now);
			List<int> ts = p.Territories.Keys.OrderBy(t => t).ToList();
			r.m_territory_num = (ushort)ts.Count;
			r.m_territory_id = ts.Select(t => (ushort)t).ToArray();
			r.m_territory_status = ts.Select(t => p.Territories[t]).ToArray();
			r.m_territory_playpoint_f = new byte[ts.Count];
			r.m_territory_haku_f = new byte[ts.Count];
			r.m_territory_drop_f = new byte[ts.Count];
			r.m_territory_experience_f = new byte[ts.Count];
			OpenSideAreas(p);
			List<Progress> side = new[] { Special, EventJob, Branch }.SelectMany(t => p.AreasOf(t).Values).ToList();
			r.m_special_status = (byte)(side.Count == 0 ? 0 : side.Any(a => a.Status == New) ? New : side.All(a => a.Status == Cleared) ? Cleared : Working);
			r.m_territory_banner_url = "";
			r.m_reward_daily_num = 0;
			r.m_reward_daily_competition_id = new ushort[0];
			r.m_reward_daily_days = new string[0];
			r.m_reward_daily_order = new uint[0];
			return r;
		}

		/// <summary>The special, event and branch areas.</summary>
		[Handles(Proto.PROTO_SPECIAL_COMMAND)]
		JSONPack SpecialCommand(Context c, S_SEND_SPECIAL_COMMAND_DATA q)
		{
			Player p = c.Player;
			OpenSideAreas(p);
			S_RECV_SPECIAL_COMMAND_DATA r = new S_RECV_SPECIAL_COMMAND_DATA { m_friend_request_num = (byte)p.RequestsIn.Count };
			PutAreas(r, p, Special, "m_special_area_", "m_special_campaign_", "m_special_playable_time");
			PutAreas(r, p, EventJob, "m_event_area_", "m_event_campaign_", "m_event_playable_time");
			PutAreas(r, p, Branch, "m_branch_area_", "m_branch_campaign_", "m_branch_playable_time");
			return r;
		}

		/// <summary>An area list: ids, status, bonus status, three campaign slots (none) and, for the side areas, the time left.</summary>
		void PutAreas(object r, Player p, int type, string prefix, string campaign, string playable, IEnumerable<int> only = null)
		{
			Dictionary<int, Progress> open = p.AreasOf(type);
			List<int> ids = (only ?? open.Keys.OrderBy(a => a)).Where(a => open.ContainsKey(a) && Master.AreaActive(type, a)).ToList();
			Put(r, prefix + "num", ids.Count);
			Put(r, prefix + "id", ids);
			Put(r, prefix + "status", ids.Select(a => open[a].Status));
			Put(r, prefix + "bonus_status", ids.Select(a => open[a].BonusStatus));
			for (int i = 1; i <= 3; i++) {
				Put(r, campaign + "type_" + i, new byte[ids.Count]);
				Put(r, campaign + "param_" + i, new ushort[ids.Count]);
				Put(r, campaign + "time_" + i, new uint[ids.Count]);
			}
			if (playable != null) Put(r, playable, ids.Select(a => PlayableSeconds));
		}

		/// <summary>A job list of one area: the open jobs with status, event status, bonus status, clear count; the area's three campaign slots (none).</summary>
		void PutJobs(object r, Player p, int type, int areaId, string prefix, string campaign, string playable)
		{
			Dictionary<int, Progress> open = p.JobsOf(type);
			List<int> ids = Master.AreaJobs(type, areaId).Where(j => open.ContainsKey(j) && Master.JobActive(type, j)).ToList();
			Put(r, prefix + "num", ids.Count);
			Put(r, prefix + "id", ids);
			Put(r, prefix + "status", ids.Select(j => open[j].Status));
			Put(r, prefix + "event_status", ids.Select(j => open[j].EventStatus));
			Put(r, prefix + "bonus_status", ids.Select(j => open[j].BonusStatus));
			Put(r, prefix + "counter", ids.Select(j => open[j].Counter));
			Put(r, campaign + "type", new byte[3]);
			Put(r, campaign + "param", new ushort[3]);
			Put(r, campaign + "time", new uint[3]);
			if (playable != null) Put(r, playable, PlayableSeconds);
		}

		/// <summary>The open areas of a territory.</summary>
		[Handles(Proto.PROTO_TERRITORY)]
		JSONPack Territory(Context c, S_SEND_TERRITORY_DATA q)
		{
			Player p = c.Player;
			if (!p.Territories.ContainsKey(q.m_territory_id)) return Fail(ProtoResult.PRORES_INVALID_DATA);
			S_RECV_TERRITORY_DATA r = new S_RECV_TERRITORY_DATA { m_friend_request_num = (byte)p.RequestsIn.Count };
			PutAreas(r, p, Normal, "m_area_", "m_campaign_", null, Master.TerritoryAreas(q.m_territory_id));
			return r;
		}

		[Handles(Proto.PROTO_AREA)]
		JSONPack Area(Context c, S_SEND_AREA_DATA q)
		{
			if (!c.Player.AreasOf(Normal).ContainsKey(q.m_area_id)) return Fail(ProtoResult.PRORES_INVALID_DATA);
			S_RECV_AREA_DATA r = new S_RECV_AREA_DATA();
			PutJobs(r, c.Player, Normal, q.m_area_id, "m_job_", "m_campaign_", null);
			return r;
		}

		[Handles(Proto.PROTO_SPECIAL_AREA)]
		JSONPack SpecialArea(Context c, S_SEND_SPECIAL_AREA_DATA q)
		{
			if (!c.Player.AreasOf(Special).ContainsKey(q.m_special_area_id)) return Fail(ProtoResult.PRORES_EXPIRATION_TERM);
			S_RECV_SPECIAL_AREA_DATA r = new S_RECV_SPECIAL_AREA_DATA();
			PutJobs(r, c.Player, Special, q.m_special_area_id, "m_special_job_", "m_special_campaign_", "m_special_playable_time");
			return r;
		}

		[Handles(Proto.PROTO_EVENT_AREA)]
		JSONPack EventArea(Context c, S_SEND_EVENT_AREA_DATA q)
		{
			if (!c.Player.AreasOf(EventJob).ContainsKey(q.m_event_area_id)) return Fail(ProtoResult.PRORES_EXPIRATION_TERM);
			S_RECV_EVENT_AREA_DATA r = new S_RECV_EVENT_AREA_DATA();
			PutJobs(r, c.Player, EventJob, q.m_event_area_id, "m_event_job_", "m_event_campaign_", "m_event_playable_time");
			return r;
		}

		[Handles(Proto.PROTO_BRANCH_AREA)]
		JSONPack BranchArea(Context c, S_SEND_BRANCH_AREA_DATA q)
		{
			if (!c.Player.AreasOf(Branch).ContainsKey(q.m_branch_area_id)) return Fail(ProtoResult.PRORES_EXPIRATION_TERM);
			S_RECV_BRANCH_AREA_DATA r = new S_RECV_BRANCH_AREA_DATA();
			PutJobs(r, c.Player, Branch, q.m_branch_area_id, "m_branch_job_", "m_branch_campaign_", "m_branch_playable_time");
			return r;
		}

		[Handles(Proto.PROTO_JOB)]
		JSONPack Job(Context c, S_SEND_JOB_DATA q) { return StartJob(c, Normal, q.m_job_id, q.m_recovery_f != 0, new S_RECV_JOB_DATA()); }

		[Handles(Proto.PROTO_SPECIAL_JOB)]
		JSONPack SpecialJob(Context c, S_SEND_SPECIAL_JOB_DATA q) { return StartJob(c, Special, q.m_special_job_id, q.m_recovery_f != 0, new S_RECV_SPECIAL_JOB_DATA()); }

		[Handles(Proto.PROTO_EVENT_JOB)]
		JSONPack EventJobStart(Context c, S_SEND_EVENT_JOB_DATA q) { return StartJob(c, EventJob, q.m_event_job_id, q.m_recovery_f != 0, new S_RECV_EVENT_JOB_DATA()); }

		[Handles(Proto.PROTO_BRANCH_JOB)]
		JSONPack BranchJob(Context c, S_SEND_BRANCH_JOB_DATA q) { return StartJob(c, Branch, q.m_branch_job_id, q.m_recovery_f != 0, new S_RECV_BRANCH_JOB_DATA()); }

		/// <summary>
		/// Starting a job pays its play points (after a refill with Hougyoku when the player asked for one) and lists the
		/// helpers: the player's friends, then other players.
		/// </summary>
		JSONPack StartJob(Context c, int type, int jobId, bool recovery, S_RECV_JOB_DATA r)
		{
			Player p = c.Player;
			if (!p.JobsOf(type).ContainsKey(jobId) || !Master.JobActive(type, jobId))
				return Fail(type == Normal ? ProtoResult.PRORES_INVALID_DATA : ProtoResult.PRORES_EXPIRATION_TERM);
			if (recovery) {
				JSONPack refill = Refill(p, c.Now);
				if (refill != null) return refill;
			}
			int cost = Master.JobPlaypoint(type, jobId);
			if (Playpoint(p, c.Now) < cost) return Fail(ProtoResult.PRORES_PLAYPOINT_SHORT);
			SpendPlaypoint(p, cost, c.Now);
			if (p.JobsOf(type)[jobId].Status == New) p.JobsOf(type)[jobId].Status = Working;

			List<Player> helpers = Helpers(p);
			PutFriends(r, p, helpers, c.Now);
			r.m_friend_f = helpers.Select(h => (byte)(p.Friends.ContainsKey(h.Id) ? 1 : 0)).ToArray();
			r.m_limit_time = helpers.Select(h => HelperWait(p, h, c.Now)).ToArray();
			r.m_already_f = helpers.Select(h => (byte)(HelperWait(p, h, c.Now) > 0 ? 1 : 0)).ToArray();
			r.m_playpoint_time = p.PlaypointTime(c.Now);
			r.m_hougyoku = p.Hougyoku;
			return r;
		}

		/// <summary>Up to ten helpers: friends first (favourites first), then other players by recent login.</summary>
		List<Player> Helpers(Player p)
		{
			List<Player> friends = p.Friends.OrderByDescending(f => f.Value.Favorite).Select(f => State.Players[f.Key]).Where(h => h.Leader != null).ToList();
			List<Player> others = State.Players.Values.Where(o => o != p && !p.Friends.ContainsKey(o.Id) && o.Leader != null).OrderByDescending(o => o.LastLogin).ToList();
			return friends.Concat(others).Take(10).ToList();
		}

		/// <summary>Seconds until a helper gives friendship points again (0: it does now).</summary>
		uint HelperWait(Player p, Player helper, DateTime now)
		{
			DateTime used;
			if (!p.HelpedBy.TryGetValue(helper.Id, out used)) return 0;
			DateTime free = used.AddHours(HelperHours);
			return free > now ? (uint)(free - now).TotalSeconds : 0;
		}

		/// <summary>An event of a job played: its event status moves on (start event, then end event).</summary>
		[Handles(Proto.PROTO_EVENT)]
		JSONPack EventPlayed(Context c, S_SEND_EVENT_DATA q)
		{
			Progress job;
			if (!c.Player.JobsOf(q.m_job_type).TryGetValue(q.m_job_id, out job)) return Fail(ProtoResult.PRORES_INVALID_DATA);
			job.EventStatus = Math.Max(job.EventStatus, q.m_event_status);
			return new S_RECV_EVENT_DATA { m_job_type = q.m_job_type, m_job_id = q.m_job_id, m_event_status = job.EventStatus };
		}
	}
}
