// Stand-in for the game's server: the title screen's protocols (PLAYER with the daily login bonus,
// TITLE_BANNER_DISP, TITLE_BANNER) and TUTORIAL.
using System;
using System.Collections.Generic;
using System.Linq;

namespace StandInServer
{
	public partial class GameServer
	{
		/// <summary>Title banner id -> times shown and times tapped.</summary>
		public readonly Dictionary<int, int> BannerShown = new Dictionary<int, int>();
		public readonly Dictionary<int, int> BannerTapped = new Dictionary<int, int>();

		/// <summary>The whole player: its values, six decks and every mitama (the game replaces its copy with it).</summary>
		[Handles(Proto.PROTO_PLAYER)]
		JSONPack PlayerData(Context c, S_SEND_PLAYER_DATA q)
		{
			Player p = c.Player;
			p.SetF = q.m_set_f;
			p.OsKind = q.m_os_kind;
			p.DeviceId = q.m_device_id ?? "";
			p.LastLogin = c.Now;
			LoginBonus(p, c.Now);
			S_RECV_PLAYER_DATA r = new S_RECV_PLAYER_DATA();
			PutPlayer(r, p, c.Now);
			PutMitama(r, p.Mitama, c.Now);
			return r;
		}

		/// <summary>
		/// The login bonus, once a day: the login count goes up and every active T_LOGIN_BONUS row in its period whose day
		/// is that count (or, looping, every loop_param days after it) goes to the present box. TodayBonus holds what this
		/// login granted (empty on a second login the same day).
		/// </summary>
		void LoginBonus(Player p, DateTime now)
		{
			p.TodayBonus.Clear();
			if (p.LastBonusDay.Date >= now.Date) return;
			p.LastBonusDay = now.Date;
			p.LoginBonusCount++;
			foreach (string[] row in Master.T("T_LOGIN_BONUS").Rows) {
				int id = (int)Table.Num(row, 0);
				int day = (int)Table.Num(row, 1);
				bool loop = Table.Num(row, 2) != 0;
				int every = (int)Table.Num(row, 3);
				if (Table.Num(row, 9) == 0 || now < Table.Date(row, 7) || now > Table.Date(row, 8)) continue;
				int n = p.LoginBonusCount;
				bool due = n == day || (loop && every > 0 && n > day && (n - day) % every == 0);
				if (!due) continue;
				p.TodayBonus.Add((ushort)id);
				Grant(p, (int)Table.Num(row, 4), (int)Table.Num(row, 5), (uint)Table.Num(row, 6), ReasonType.RT_LOGIN_BONUS, 0, now);
			}
		}

		/// <summary>The title counts a banner shown; the banner must be one of T_TITLE_BANNER's.</summary>
		[Handles(Proto.PROTO_TITLE_BANNER_DISP)]
		JSONPack TitleBannerDisp(Context c, S_SEND_TITLE_BANNER_DISP_DATA q)
		{
			if (!Master.T("T_TITLE_BANNER").Has(q.m_title_banner_id)) return Fail(ProtoResult.PRORES_INVALID_DATA);
			int n;
			BannerShown.TryGetValue(q.m_title_banner_id, out n);
			BannerShown[q.m_title_banner_id] = n + 1;
			return new S_RECV_TITLE_BANNER_DISP_DATA();
		}

		/// <summary>A banner tapped.</summary>
		[Handles(Proto.PROTO_TITLE_BANNER)]
		JSONPack TitleBanner(Context c, S_SEND_TITLE_BANNER_DATA q)
		{
			if (!Master.T("T_TITLE_BANNER").Has(q.m_title_banner_id)) return Fail(ProtoResult.PRORES_INVALID_DATA);
			int n;
			BannerTapped.TryGetValue(q.m_title_banner_id, out n);
			BannerTapped[q.m_title_banner_id] = n + 1;
			return new S_RECV_TITLE_BANNER_DATA();
		}

		/// <summary>The tutorial moves on one step.</summary>
		[Handles(Proto.PROTO_TUTORIAL)]
		JSONPack Tutorial(Context c, S_SEND_TUTORIAL_DATA q)
		{
			Player p = c.Player;
			if (p.TutorialCounter < 255) p.TutorialCounter++;
			return new S_RECV_TUTORIAL_DATA { m_tutorial_counter = p.TutorialCounter };
		}
	}
}
