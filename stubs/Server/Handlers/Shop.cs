// Stand-in for the game's server: the shop (RECOVERY, FRIEND_LIMIT, CHARGE_PREPARE, CHARGE, CHARGE_STATUS).
// Purchases come only with a store receipt, which the billing stand-in never gives unless a test sets one.
using System;
using System.Linq;

namespace StandInServer
{
	public partial class GameServer
	{
		/// <summary>Refills the play points for USE_HOUGYOKU_KOUDOURYOKU_MAX Hougyoku.</summary>
		[Handles(Proto.PROTO_RECOVERY)]
		JSONPack Recovery(Context c, S_SEND_RECOVERY_DATA q)
		{
			JSONPack error = Refill(c.Player, c.Now);
			if (error != null) return error;
			return new S_RECV_RECOVERY_DATA { m_playpoint_time = c.Player.PlaypointTime(c.Now), m_hougyoku = c.Player.Hougyoku };
		}

		/// <summary>The refill itself; an error reply when the points are full or the gems short.</summary>
		JSONPack Refill(Player p, DateTime now)
		{
			if (Playpoint(p, now) >= p.PlaypointLimit) return Fail(ProtoResult.PRORES_PLAYPOINT_FULL);
			if (!p.SpendHougyoku((uint)Master.Param("USE_HOUGYOKU_KOUDOURYOKU_MAX"))) return Fail(ProtoResult.PRORES_HOUGYOKU_SHORT);
			p.PlaypointFull = now;
			return null;
		}

		/// <summary>Checks and moves on the command uid of a gem purchase (the game sends its current one; a stale one is refused).</summary>
		bool TakeCommand(Player p, uint uid)
		{
			if (uid != p.CommandUid) return false;
			p.CommandUid++;
			return true;
		}

		/// <summary>More friend slots: USE_HOUGYOKU_FRIEND_UP Hougyoku for FRIEND_UP_BY_HOUGYOKU slots, while below FRIEND_KAKIN_MAX (and up to it).</summary>
		[Handles(Proto.PROTO_FRIEND_LIMIT)]
		JSONPack FriendLimit(Context c, S_SEND_FRIEND_LIMIT_DATA q)
		{
			Player p = c.Player;
			if (q.m_command_uid != p.CommandUid) return Fail(ProtoResult.PRORES_INVALID_DATA);
			int max = Master.Param("FRIEND_KAKIN_MAX");
			if (p.FriendLimit >= max) return Fail(ProtoResult.PRORES_FRIEND_LIMIT_OVER);
			if (!p.SpendHougyoku((uint)Master.Param("USE_HOUGYOKU_FRIEND_UP"))) return Fail(ProtoResult.PRORES_HOUGYOKU_SHORT);
			TakeCommand(p, q.m_command_uid);
			p.FriendLimit = (byte)Math.Min(max, p.FriendLimit + Master.Param("FRIEND_UP_BY_HOUGYOKU"));
			return new S_RECV_FRIEND_LIMIT_DATA { m_hougyoku = p.Hougyoku, m_friend_limit = p.FriendLimit, m_command_uid = p.CommandUid };
		}

		/// <summary>The gem packs on sale (active T_CHARGE rows in their period), the player's age and this month's spending; purchases are open (m_charge_f) while a pack is on sale.</summary>
		[Handles(Proto.PROTO_CHARGE_PREPARE)]
		JSONPack ChargePrepare(Context c, S_SEND_CHARGE_PREPARE_DATA q)
		{
			Player p = c.Player;
			int[] ids = Master.T("T_CHARGE").Rows.Where(r => Table.Num(r, 16) != 0 && Table.Date(r, 6) >= c.Now).Select(r => (int)Table.Num(r, 0)).ToArray();
			int age = c.Now.Year - p.BirthDate.Year - (c.Now.Month * 100 + c.Now.Day < p.BirthDate.Month * 100 + p.BirthDate.Day ? 1 : 0);
			return new S_RECV_CHARGE_PREPARE_DATA {
				m_age = (byte)Math.Max(0, Math.Min(255, age)),
				m_month_charges = p.MonthCharges,
				m_addition_type = (byte)Addition(p),
				m_addition_time = c.Now.AddDays(1).ToString("yyyy-MM-dd HH:mm:ss"),
				m_charge_num = (byte)ids.Length,
				m_charge_id = ids.Select(i => (byte)i).ToArray(),
				m_charge_f = (byte)(ids.Length > 0 ? 1 : 0)
			};
		}

		/// <summary>The set bonus of the next purchase: AT_FIRST until the player has bought once, then AT_REGULAR.</summary>
		int Addition(Player p)
		{
			return (int)(p.MonthCharges == 0 && p.HougyokuPaid == 0 ? AdditionType.AT_FIRST : AdditionType.AT_REGULAR);
		}

		/// <summary>A purchase with its store receipt: the pack's gems, the price into this month's total, its set bonus as a present. A receipt pays once.</summary>
		[Handles(Proto.PROTO_CHARGE)]
		JSONPack Charge(Context c, S_SEND_CHARGE_DATA q)
		{
			Player p = c.Player;
			string[] row = Master.T("T_CHARGE").Row(q.m_charge_id);
			if (row == null || Table.Num(row, 16) == 0 || string.IsNullOrEmpty(q.m_receipt)) return Fail(ProtoResult.PRORES_INVALID_DATA);
			if (q.m_os_kind == (byte)OSKind.OSK_ANDROID && string.IsNullOrEmpty(q.m_signature)) return Fail(ProtoResult.PRORES_INVALID_DATA);
			if (!State.Receipts.Add(q.m_receipt)) return Fail(ProtoResult.PRORES_ALREADY_CHARGE);
			bool first = q.m_addition_type == (byte)AdditionType.AT_FIRST && Addition(p) == q.m_addition_type;
			p.HougyokuPaid += (uint)Table.Num(row, 2);
			p.MonthCharges += (uint)Table.Num(row, 3);
			int col = first ? 7 : 10;
			Grant(p, (int)Table.Num(row, col), (int)Table.Num(row, col + 1), (uint)Table.Num(row, col + 2), ReasonType.RT_ADDITION, q.m_charge_id, c.Now);
			return new S_RECV_CHARGE_DATA { m_hougyoku = p.Hougyoku, m_month_charges = p.MonthCharges, m_presents_num = (ushort)p.Presents.Count };
		}

		/// <summary>Free and bought gems apart.</summary>
		[Handles(Proto.PROTO_CHARGE_STATUS)]
		JSONPack ChargeStatus(Context c, S_SEND_CHARGE_STATUS q)
		{
			return new S_RECV_CHARGE_STATUS_DATA { m_hougyoku_free = c.Player.HougyokuFree, m_hougyoku_charges = c.Player.HougyokuPaid };
		}
	}
}
