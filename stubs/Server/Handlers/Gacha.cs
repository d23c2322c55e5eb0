// Stand-in for the game's server: the gachas (FREE_LOT, CHARGE_LOT, TICKET_LOT, BANNER_URL, TICKET_BANNER_URL).
// Every draw picks from the active mitama of T_MITAMA by rarity.
using System;
using System.Collections.Generic;
using System.Linq;

namespace StandInServer
{
	public partial class GameServer
	{
		/// <summary>Rarity weights (rarity 0..6, in percent) of the friendship-point gacha and of the Hougyoku and ticket gachas.</summary>
		static readonly int[] FreeWeights = { 60, 30, 10, 0, 0, 0, 0 };
		static readonly int[] ChargeWeights = { 0, 0, 70, 22, 6, 2, 0 };
		/// <summary>Draws of a ten-draw (LOC_TEN) and of a ticket draw.</summary>
		public const int TenDraw = 10;

		/// <summary>
		/// One draw: a rarity by the weights (among those the table has), then one of the normal (type 0) active mitama of that
		/// rarity, any active one if there is none.
		/// </summary>
		int Draw(int[] weights)
		{
			Table t = Master.MitamaTable;
			List<int> active = t.Ids.Where(id => Master.MitamaActive(id)).ToList();
			if (active.Count == 0) return 0;
			List<int> normal = active.Where(id => t[id, 10] == 0).ToList();
			if (normal.Count == 0) normal = active;
			int[] w = Enumerable.Range(0, weights.Length).Select(r => normal.Any(id => Master.Rarity(id) == r) ? weights[r] : 0).ToArray();
			int total = w.Sum();
			if (total == 0) return normal[random.Next(normal.Count)];
			int roll = random.Next(total), rarity = 0;
			while (roll >= w[rarity]) roll -= w[rarity++];
			List<int> pool = normal.Where(id => Master.Rarity(id) == rarity).ToList();
			return pool[random.Next(pool.Count)];
		}

		/// <summary>
		/// Puts drawn mitama in the box (the MITAMA_DATA_BASE arrays of the reply) or, past the box's limit, in the present box;
		/// fills the lot arrays: every id drawn and whether the collection already held it (m_mitama_get_f, VLot's 取得済み flag).
		/// </summary>
		void PutLot(object r, Player p, List<int> ids, DateTime now)
		{
			List<Mitama> got = new List<Mitama>();
			List<byte> had = new List<byte>();
			bool presents = false;
			foreach (int id in ids) {
				had.Add((byte)(p.Collection.Contains((ushort)id) ? 1 : 0));
				if (p.Mitama.Count < p.MitamaLimit) got.Add(Give(p, id, now));
				else {
					GivePresent(p, (int)PresentType.PT_MITAMA, id, 1, ReasonType.RT_LOT, 0, now);
					p.Collection.Add((ushort)id);
					presents = true;
				}
			}
			PutMitama(r, got, now);
			Put(r, "m_lot_mitama_num", ids.Count);
			Put(r, "m_lot_mitama_id", ids);
			Put(r, "m_mitama_get_f", had);
			Put(r, "m_presents_f", presents);
			Put(r, "m_presents_num", p.Presents.Count);
			Put(r, "m_hougyoku", p.Hougyoku);
			Put(r, "m_friendship", p.Friendship);
			Put(r, "m_tutorial_counter", p.TutorialCounter);
			Put(r, "m_command_uid", p.CommandUid);
		}

		/// <summary>The friendship-point gacha: 1 to 10 draws (as the game sends them), GTY_MURYOU_ONETIME points a draw.</summary>
		[Handles(Proto.PROTO_FREE_LOT)]
		JSONPack FreeLot(Context c, S_SEND_FREE_LOT_DATA q)
		{
			Player p = c.Player;
			if (q.m_times == 0 || q.m_times > LimitDefs.LOT_FREE_MAX || q.m_command_uid != p.CommandUid) return Fail(ProtoResult.PRORES_INVALID_DATA);
			uint cost = (uint)(Master.Param("GTY_MURYOU_ONETIME") * q.m_times);
			if (p.Friendship < cost) return Fail(ProtoResult.PRORES_FRIENDSHIP_SHORT);
			TakeCommand(p, q.m_command_uid);
			p.Friendship -= cost;
			S_RECV_FREE_LOT_DATA r = new S_RECV_FREE_LOT_DATA();
			PutLot(r, p, Enumerable.Range(0, q.m_times).Select(i => Draw(FreeWeights)).ToList(), c.Now);
			return r;
		}

		/// <summary>
		/// The Hougyoku gacha: one draw for GTY_YUURYOU_ONETIME, ten for GTY_YUURYOU_TENTIME. The tutorial's single draw
		/// (m_inc_tutorial_counter) is free and moves the tutorial on.
		/// </summary>
		[Handles(Proto.PROTO_CHARGE_LOT)]
		JSONPack ChargeLot(Context c, S_SEND_CHARGE_LOT_DATA q)
		{
			Player p = c.Player;
			bool ten = q.m_command == (byte)LotCommand.LOC_TEN;
			if ((!ten && q.m_command != (byte)LotCommand.LOC_NORMAL) || q.m_command_uid != p.CommandUid) return Fail(ProtoResult.PRORES_INVALID_DATA);
			bool tutorial = q.m_inc_tutorial_counter != 0 && !ten;
			uint cost = tutorial ? 0 : (uint)Master.Param(ten ? "GTY_YUURYOU_TENTIME" : "GTY_YUURYOU_ONETIME");
			if (!p.SpendHougyoku(cost)) return Fail(ProtoResult.PRORES_HOUGYOKU_SHORT);
			TakeCommand(p, q.m_command_uid);
			if (tutorial && p.TutorialCounter < 255) p.TutorialCounter++;
			S_RECV_CHARGE_LOT_DATA r = new S_RECV_CHARGE_LOT_DATA();
			PutLot(r, p, Enumerable.Range(0, ten ? TenDraw : 1).Select(i => Draw(ChargeWeights)).ToList(), c.Now);
			return r;
		}

		/// <summary>
		/// A ticket gacha's tickets (those of its ticket id) or coupons (those of the coupon tickets, T_TICKET column 5, of the
		/// same lot, column 3).
		/// </summary>
		ushort TicketCount(Player p, int ticketId, bool coupon)
		{
			return (ushort)TicketIds(ticketId, coupon).Sum(id => { ushort n; p.Tickets.TryGetValue((ushort)id, out n); return n; });
		}

		List<int> TicketIds(int ticketId, bool coupon)
		{
			Table t = Master.T("T_TICKET");
			if (!coupon) return new List<int> { ticketId };
			return t.Ids.Where(id => t[id, 5] != 0 && t[id, 3] == t[ticketId, 3]).ToList();
		}

		/// <summary>Takes n tickets of these ids, in id order.</summary>
		void TakeTickets(Player p, List<int> ids, int n)
		{
			foreach (int id in ids) {
				ushort have;
				p.Tickets.TryGetValue((ushort)id, out have);
				int take = Math.Min(have, n);
				p.Tickets[(ushort)id] = (ushort)(have - take);
				n -= take;
			}
		}

		/// <summary>The ticket gacha: ten draws for GTY_SUB_TICKET_ONE_TIME coupons, else GTY_TICKET_ONE_TIME tickets, while the ticket runs.</summary>
		[Handles(Proto.PROTO_TICKET_LOT)]
		JSONPack TicketLot(Context c, S_SEND_TICKET_LOT_DATA q)
		{
			Player p = c.Player;
			string[] row = Master.T("T_TICKET").Row(q.m_ticket_id);
			if (row == null || q.m_command_uid != p.CommandUid) return Fail(ProtoResult.PRORES_INVALID_DATA);
			if (Table.Date(row, 4) < c.Now) return Fail(ProtoResult.PRORES_EXPIRATION_TERM);
			int couponCost = Master.Param("GTY_SUB_TICKET_ONE_TIME"), ticketCost = Master.Param("GTY_TICKET_ONE_TIME");
			ushort coupons = TicketCount(p, q.m_ticket_id, true), tickets = TicketCount(p, q.m_ticket_id, false);
			if (couponCost > 0 && coupons >= couponCost) TakeTickets(p, TicketIds(q.m_ticket_id, true), couponCost);
			else if (ticketCost > 0 && tickets >= ticketCost) TakeTickets(p, TicketIds(q.m_ticket_id, false), ticketCost);
			else return Fail(ProtoResult.PRORES_TICKET_SHORT);
			TakeCommand(p, q.m_command_uid);
			S_RECV_TICKET_LOT_DATA r = new S_RECV_TICKET_LOT_DATA();
			PutLot(r, p, Enumerable.Range(0, TenDraw).Select(i => Draw(ChargeWeights)).ToList(), c.Now);
			r.m_ticket_count = TicketCount(p, q.m_ticket_id, false);
			r.m_coupon_count = TicketCount(p, q.m_ticket_id, true);
			return r;
		}

		/// <summary>The gacha screen: its banner (under HTML) and the tickets the player holds of running ticket gachas.</summary>
		[Handles(Proto.PROTO_BANNER_URL)]
		JSONPack BannerUrl(Context c, S_SEND_BANNER_URL_DATA q)
		{
			Player p = c.Player;
			ushort[] ids = Master.T("T_TICKET").Rows.Where(row => Table.Date(row, 4) >= c.Now && Table.Num(row, 5) == 0).Select(row => (ushort)Table.Num(row, 0))
				.Where(id => TicketCount(p, id, false) + TicketCount(p, id, true) > 0).ToArray();
			return new S_RECV_BANNER_URL_DATA { m_banner_url = "3_gatya/banner.png", m_lot_addition_f = 0, m_ticket_num = (ushort)ids.Length, m_ticket_id = ids };
		}

		[Handles(Proto.PROTO_TICKET_BANNER_URL)]
		JSONPack TicketBannerUrl(Context c, S_SEND_TICKET_BANNER_URL_DATA q)
		{
			if (!Master.T("T_TICKET").Has(q.m_ticket_id)) return Fail(ProtoResult.PRORES_INVALID_DATA);
			return new S_RECV_TICKET_BANNER_URL_DATA {
				m_ticket_banner_url = "7_ticketgatya/" + q.m_ticket_id + "/banner.png",
				m_ticket_count = TicketCount(c.Player, q.m_ticket_id, false), m_coupon_count = TicketCount(c.Player, q.m_ticket_id, true)
			};
		}
	}
}
