// Stand-in for the game's server: the present box (PRESENTS_GAIN, PRESENTS_RECEIVE, PRESENTS_RECEIVE_PARTS,
// PRESENTS_RECEIVE_ALL).
using System;
using System.Collections.Generic;
using System.Linq;

namespace StandInServer
{
	public partial class GameServer
	{
		/// <summary>One page of the box, newest first: from top (an index) at most count rows; with the box's total.</summary>
		void PutPresents(object r, Player p, int top, int count, DateTime now)
		{
			List<Present> all = p.Presents.OrderByDescending(x => x.Time).ThenByDescending(x => x.Uid).ToList();
			if (top >= all.Count) top = Math.Max(0, all.Count - Math.Max(count, 1));
			List<Present> page = all.Skip(top).Take(count).ToList();
			Put(r, "m_top_id", top);
			Put(r, "m_presents_list_num", page.Count);
			Put(r, "m_present_uid", page.Select(x => x.Uid));
			Put(r, "m_present_type", page.Select(x => x.Type));
			Put(r, "m_present_param", page.Select(x => x.Param));
			Put(r, "m_present_reason", page.Select(x => x.Reason));
			Put(r, "m_present_reason_param", page.Select(x => x.ReasonParam));
			Put(r, "m_present_reason_string", page.Select(x => x.ReasonString));
			Put(r, "m_present_count", page.Select(x => x.Count));
			Put(r, "m_present_time", page.Select(x => Elapsed(x.Time, now)));
			Put(r, "m_presents_num", all.Count);
			Put(r, "m_haku", p.Haku);
			Put(r, "m_hougyoku", p.Hougyoku);
			Put(r, "m_friendship", p.Friendship);
		}

		[Handles(Proto.PROTO_PRESENTS_GAIN)]
		JSONPack PresentsGain(Context c, S_SEND_PRESENTS_GAIN_DATA q)
		{
			S_RECV_PRESENTS_GAIN_DATA r = new S_RECV_PRESENTS_GAIN_DATA();
			PutPresents(r, c.Player, q.m_top_id, q.m_presents_list_num, c.Now);
			return r;
		}

		/// <summary>Opens one present; a mitama needs room in the box.</summary>
		[Handles(Proto.PROTO_PRESENTS_RECEIVE)]
		JSONPack PresentsReceive(Context c, S_SEND_PRESENTS_RECEIVE_DATA q)
		{
			Player p = c.Player;
			Present x = p.Presents.FirstOrDefault(y => y.Uid == q.m_unique_id);
			if (x == null) return Fail(ProtoResult.PRORES_INVALID_DATA);
			List<Mitama> got = new List<Mitama>();
			if (!Receive(p, x, got, c.Now)) return Fail(ProtoResult.PRORES_MITAMA_OVER);
			S_RECV_PRESENTS_RECEIVE_DATA r = new S_RECV_PRESENTS_RECEIVE_DATA();
			PutPresents(r, p, q.m_top_id, q.m_presents_list_num, c.Now);
			PutMitama(r, got, c.Now);
			return r;
		}

		/// <summary>Opens the listed presents but mitama (those stay in the box).</summary>
		[Handles(Proto.PROTO_PRESENTS_RECEIVE_PARTS)]
		JSONPack PresentsReceiveParts(Context c, S_SEND_PRESENTS_RECEIVE_PARTS_DATA q)
		{
			Player p = c.Player;
			List<Present> xs = Listed(p, q.m_presents_num, q.m_unique_id);
			if (xs == null) return Fail(ProtoResult.PRORES_INVALID_DATA);
			List<Mitama> got = new List<Mitama>();
			foreach (Present x in xs.Where(y => y.Type != (byte)PresentType.PT_MITAMA)) Receive(p, x, got, c.Now);
			S_RECV_PRESENTS_RECEIVE_PARTS_DATA r = new S_RECV_PRESENTS_RECEIVE_PARTS_DATA();
			PutPresents(r, p, q.m_top_id, q.m_presents_list_num, c.Now);
			return r;
		}

		/// <summary>Opens all the listed presents that fit; m_warning_f tells of mitama left for want of room.</summary>
		[Handles(Proto.PROTO_PRESENTS_RECEIVE_ALL)]
		JSONPack PresentsReceiveAll(Context c, S_SEND_PRESENTS_RECEIVE_ALL_DATA q)
		{
			Player p = c.Player;
			List<Present> xs = Listed(p, q.m_presents_num, q.m_unique_id);
			if (xs == null) return Fail(ProtoResult.PRORES_INVALID_DATA);
			List<Mitama> got = new List<Mitama>();
			bool left = false;
			foreach (Present x in xs) if (!Receive(p, x, got, c.Now)) left = true;
			S_RECV_PRESENTS_RECEIVE_ALL_DATA r = new S_RECV_PRESENTS_RECEIVE_ALL_DATA();
			PutPresents(r, p, q.m_top_id, q.m_presents_list_num, c.Now);
			PutMitama(r, got, c.Now);
			r.m_warning_f = (byte)(left ? 1 : 0);
			return r;
		}

		/// <summary>The presents a request lists (its count of uids); null when one is not in the box.</summary>
		static List<Present> Listed(Player p, int n, ushort[] uids)
		{
			if (uids == null || n == 0 || uids.Length < n) return null;
			List<Present> xs = uids.Take(n).Distinct().Select(u => p.Presents.FirstOrDefault(y => y.Uid == u)).ToList();
			return xs.Any(x => x == null) ? null : xs;
		}
	}
}
