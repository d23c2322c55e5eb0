// Stand-in for the game's server: its seed data, a few other players (helpers, friends to find), a serial
// code and an invite code.
using System;
using System.Linq;

namespace StandInServer
{
	public partial class GameServer
	{
		/// <summary>The seed players' ids and names.</summary>
		public static readonly uint[] SeedPlayerIds = { 1001, 1002, 1003 };
		static readonly string[] SeedNames = { "Tenko", "Raiden", "Sakuya" };
		/// <summary>A serial code (SERIAL) worth 5 Hougyoku, and the first seed player's invite code (INVITE).</summary>
		public const string SeedSerial = "TQSERIAL2015";
		public const string SeedInvite = "SEED000001";

		/// <summary>The last seed player asks every new player to be friends, so a new player has a request to answer.</summary>
		void SeedRequest(Player p, DateTime now)
		{
			Player seed;
			if (State.Players.TryGetValue(SeedPlayerIds[SeedPlayerIds.Length - 1], out seed)) p.RequestsIn[seed.Id] = now;
		}

		void Seed()
		{
			DateTime now = DateTime.Now;
			int[] leaders = Master.MitamaTable.Ids.Where(id => Master.MitamaActive(id)).OrderByDescending(id => Master.Rarity(id) == 2).ThenBy(id => id).Take(SeedPlayerIds.Length).ToArray();
			for (int i = 0; i < SeedPlayerIds.Length; i++) {
				Player p = new Player { Id = SeedPlayerIds[i], Name = SeedNames[i], BirthDate = new DateTime(1990, 1, 1), Created = now };
				p.Level = (ushort)(5 + 10 * i);
				p.LastLogin = now.AddHours(-i - 1);
				p.MitamaLimit = StartMitamaLimit;
				p.InviteCode = i == 0 ? SeedInvite : NewInviteCode(p.Id);
				ApplyLevelLimits(p);
				if (leaders.Length > 0) {
					Mitama m = Give(p, leaders[i % leaders.Length], now);
					m.Level = (byte)Math.Min(Master.LevelMax(m.Id), 4 + 5 * i);
					Master.SetStats(m);
					p.Decks[0][0] = m.Uid;
				}
				State.Players[p.Id] = p;
			}
			// The seed players are friends of one another.
			foreach (uint a in SeedPlayerIds)
				foreach (uint b in SeedPlayerIds)
					if (a != b) State.Players[a].Friends[b] = new FriendLink { New = false, Since = now.AddDays(-1) };
			State.Serials[SeedSerial] = new Serial {
				Code = SeedSerial, PresentType = (byte)PresentType.PT_HOUGYOKU, PresentCount = 5, End = now.AddYears(10)
			};
		}
	}
}
