// Stand-in for the game's server: the other menu (SERIAL, SERIAL_KIWAMI, SERIAL_LINK, INVITE_INFO, INVITE,
// PLAYER_DETAIL).
using System;
using System.Collections.Generic;
using System.Linq;

namespace StandInServer
{
	public partial class GameServer
	{
		/// <summary>What an invite pays each side (to the present box), and how many players one code may invite.</summary>
		public const uint InviteHougyoku = 5;
		public const int InviteMax = 10;
		/// <summary>How long an issued "kiwami" code stays valid (its limit, shown with it).</summary>
		public const int KiwamiDays = 30;
		/// <summary>Partner (link) codes already given: player id and serial info id -> code.</summary>
		readonly Dictionary<string, string> linkCodes = new Dictionary<string, string>();

		/// <summary>A serial code: its present once a player, while it runs.</summary>
		[Handles(Proto.PROTO_SERIAL)]
		JSONPack SerialCode(Context c, S_SEND_SERIAL_DATA q)
		{
			Player p = c.Player;
			Serial s;
			if (string.IsNullOrEmpty(q.m_serial_code) || !State.Serials.TryGetValue(q.m_serial_code.Trim(), out s)) return Fail(ProtoResult.PRORES_SERIAL_NOT_FOUND);
			if (s.End < c.Now) return Fail(ProtoResult.PRORES_SERIAL_EXPIRATION_TERM);
			if (s.UsedBy.Contains(p.Id)) return Fail(ProtoResult.PRORES_SERIAL_ALREADY_USED);
			s.UsedBy.Add(p.Id);
			p.SerialUsed = true;
			GivePresent(p, s.PresentType, s.PresentParam, s.PresentCount, ReasonType.RT_SERIAL, 0, c.Now);
			return new S_RECV_SERIAL_DATA { m_presents_num = (ushort)p.Presents.Count };
		}

		/// <summary>A 16-character code of capitals and digits.</summary>
		string NewCode()
		{
			const string chars = "ABCDEFGHJKLMNPQRSTUVWXYZ23456789";
			return new string(Enumerable.Range(0, 16).Select(i => chars[random.Next(chars.Length)]).ToArray());
		}

		/// <summary>The "kiwami" codes: one for each territory the player has cleared, issued when first asked for.</summary>
		[Handles(Proto.PROTO_SERIAL_KIWAMI)]
		JSONPack SerialKiwami(Context c, S_SEND_SERIAL_KIWAMI_DATA q)
		{
			Player p = c.Player;
			int cleared = Master.TerritoryIds().TakeWhile(t => p.Territories.ContainsKey(t) && p.Territories[t] == Cleared).Count();
			while (p.KiwamiCodes.Count < cleared) {
				p.KiwamiCodes.Add(NewCode());
				p.KiwamiTimes.Add(c.Now.AddDays(KiwamiDays));
			}
			return new S_RECV_SERIAL_KIWAMI_DATA {
				m_presents_num = (ushort)p.Presents.Count,
				m_serial_code_num = (byte)p.KiwamiCodes.Count,
				m_serial_code = p.KiwamiCodes.ToArray(),
				m_serial_time = p.KiwamiTimes.Select(t => t.ToString("yyyy-MM-dd HH:mm:ss")).ToArray()
			};
		}

		/// <summary>Partner codes: one for each running T_SERIAL_INFO row, the same every time for a player.</summary>
		[Handles(Proto.PROTO_SERIAL_LINK)]
		JSONPack SerialLink(Context c, S_SEND_SERIAL_LINK_DATA q)
		{
			Player p = c.Player;
			List<ushort> ids = Master.T("T_SERIAL_INFO").Rows.Where(r => Table.Num(r, 7) != 0 && Table.Date(r, 6) >= c.Now).Select(r => (ushort)Table.Num(r, 0)).ToList();
			List<string> codes = new List<string>();
			foreach (ushort id in ids) {
				string key = p.Id + "/" + id, code;
				if (!linkCodes.TryGetValue(key, out code)) linkCodes[key] = code = NewCode();
				codes.Add(code);
			}
			return new S_RECV_SERIAL_LINK_DATA { m_serial_link_num = (ushort)ids.Count, m_serial_info_id = ids.ToArray(), m_serial_link_code = codes.ToArray() };
		}

		[Handles(Proto.PROTO_INVITE_INFO)]
		JSONPack InviteInfo(Context c, S_SEND_INVITE_INFO_DATA q)
		{
			Player p = c.Player;
			return new S_RECV_INVITE_INFO_DATA { m_invite_code = p.InviteCode, m_invite_count = (ushort)p.InviteCount, m_invite_f = (byte)(p.Invited ? 1 : 0) };
		}

		/// <summary>Another player's invite code, once: both get InviteHougyoku as a present; a code invites at most InviteMax players.</summary>
		[Handles(Proto.PROTO_INVITE)]
		JSONPack Invite(Context c, S_SEND_INVITE_DATA q)
		{
			Player p = c.Player;
			if (p.Invited) return Fail(ProtoResult.PRORES_ALREADY_INVITE);
			Player o = State.PlayerByInvite((q.m_invite_code ?? "").Trim());
			if (o == null || o == p) return Fail(ProtoResult.PRORES_USER_NOT_FOUND);
			if (o.InviteCount >= InviteMax) return Fail(ProtoResult.PRORES_INVITE_OVER);
			p.Invited = true;
			o.InviteCount++;
			GivePresent(p, (int)PresentType.PT_HOUGYOKU, 0, InviteHougyoku, ReasonType.RT_INVITE, 0, c.Now);
			GivePresent(o, (int)PresentType.PT_HOUGYOKU, 0, InviteHougyoku, ReasonType.RT_INVITE, 0, c.Now);
			return new S_RECV_INVITE_DATA { m_invite_hougyoku = InviteHougyoku, m_presents_num = (ushort)p.Presents.Count, m_invite_username = o.Name };
		}

		/// <summary>The player's status page: leader, experience and the quiz record by category.</summary>
		[Handles(Proto.PROTO_PLAYER_DETAIL)]
		JSONPack PlayerDetail(Context c, S_SEND_PLAYER_DETAIL_DATA q)
		{
			S_RECV_PLAYER_DETAIL_DATA r = new S_RECV_PLAYER_DETAIL_DATA();
			PutPlayer(r, c.Player, c.Now);
			r.m_quiz_total_count = c.Player.QuizTotal.ToArray();
			r.m_quiz_correct_count = c.Player.QuizCorrect.ToArray();
			return r;
		}
	}
}
