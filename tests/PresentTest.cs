using System;
using System.Linq;
using StandInServer;
using Xunit;

public class PresentTest
{
	// Other menu, Presents: a present of haku received alone (PRESENTS_RECEIVE), then the Hougyoku and a ticket
	// without the mitama (PRESENTS_RECEIVE_PARTS), then the mitama (PRESENTS_RECEIVE_ALL): the box empties and
	// everything reaches the player on the server and the screen. The haku's row says its reason (the login bonus).
	[Fact]
	public void ReceiveOneItemsThenAll()
	{
		using (GameRun run = new GameRun())
		{
			Player me = run.StartAsPlayer();
			Give(me, PresentType.PT_HAKU, 0, 500, ReasonType.RT_LOGIN_BONUS);
			Give(me, PresentType.PT_HOUGYOKU, 0, 3, ReasonType.RT_SERIAL);
			Give(me, PresentType.PT_MITAMA, 88, 1, ReasonType.RT_LOT);
			Give(me, PresentType.PT_TICKET, 1, 2, ReasonType.RT_INVITE);
			OpenPresents(run);
			run.WaitFor("label Label \"Mitama: Kaguya\"");
			run.WaitFor("label Label \"3 Hougyoku\"");
			run.WaitFor("label Label \"Bronze Ticket x2\"");
			run.WaitFor("label Label \"Login bonus\"");

			FriendTest.Tap(run, "ReceiveButton_3");
			run.WaitFor("label Label \"3500\"");
			Assert.Equal(3500u, me.Haku);
			Assert.Equal(3, me.Presents.Count);

			FriendTest.Tap(run, "PushReceiveAllWithoutMitama");
			run.WaitFor("label Label \"13\"");
			Assert.Equal(13u, me.Hougyoku);
			Assert.Equal(2, me.Tickets[1]);
			Assert.Equal(PresentType.PT_MITAMA, (PresentType)me.Presents.Single().Type);

			FriendTest.Tap(run, "PushReceiveAll");
			run.Do("wait 30");
			Assert.Empty(me.Presents);
			Assert.Equal(new ushort[] { 88, 88 }, me.Mitama.Select(m => m.Id).ToArray());
			string screen = run.Do("show");
			Assert.DoesNotContain("ReceiveButton_", screen);
			Assert.DoesNotContain("Kaguya", screen);
		}
	}

	// Pages of ten, newest first; receiving the last present of the second page goes back to the first.
	[Fact]
	public void PagesOfTen()
	{
		using (GameRun run = new GameRun())
		{
			Player me = run.StartAsPlayer();
			for (uint n = 1; n <= 12; n++) Give(me, PresentType.PT_HAKU, 0, n, ReasonType.RT_LOGIN_BONUS);
			OpenPresents(run);
			string first = run.WaitFor("label Label \"   1/2   \"");
			Assert.Contains("label Label \"12 Haku\"", first);
			Assert.Contains("label Label \"3 Haku\"", first);
			Assert.DoesNotContain("label Label \"2 Haku\"", first);
			FriendTest.Tap(run, "NextPage");
			string second = run.WaitFor("label Label \"   2/2   \"");
			Assert.Contains("label Label \"2 Haku\"", second);
			Assert.Contains("label Label \"1 Haku\"", second);
			Assert.DoesNotContain("ReceiveButton_2", second);
			FriendTest.Tap(run, "ReceiveButton_0");
			run.WaitFor("label Label \"3002\"");
			FriendTest.Tap(run, "ReceiveButton_0");
			Assert.Contains("label Label \"12 Haku\"", run.WaitFor("label Label \"   1/1   \""));
			Assert.Equal(3003u, me.Haku);
			Assert.Equal(10, me.Presents.Count);
		}
	}

	// A full mitama box: the mitama alone is refused, all of the page gives the rest (PRESENTBOX_NOT_RECIVED_SOME),
	// the items without the mitama find nothing (PRESENTBOX_NOT_RECIVED_NOTHING); the mitama stays in the box.
	[Fact]
	public void FullMitamaBox()
	{
		using (GameRun run = new GameRun())
		{
			Player me = run.StartAsPlayer();
			me.MitamaLimit = 1;
			run.LogIn();
			Give(me, PresentType.PT_MITAMA, 88, 1, ReasonType.RT_LOT);
			Give(me, PresentType.PT_HAKU, 0, 100, ReasonType.RT_LOGIN_BONUS);
			OpenPresents(run);
			run.WaitFor("label Label \"Mitama: Kaguya\"");
			FriendTest.Tap(run, "ReceiveButton_1");
			run.WaitFor("The mitama box is full. No presents were received.");
			FriendTest.Tap(run, "ClickedOKBtn");
			FriendTest.Tap(run, "PushReceiveAll");
			run.WaitFor("1 presents were received. The mitama box is full: the rest stay here.");
			Assert.Equal(3100u, me.Haku);
			FriendTest.Tap(run, "ClickedOKBtn");
			FriendTest.Tap(run, "PushReceiveAllWithoutMitama");
			run.WaitFor("There is nothing to receive.");
			Assert.Equal(PresentType.PT_MITAMA, (PresentType)me.Presents.Single().Type);
			Assert.Single(me.Mitama);
		}
	}

	// A present put in the server's box (the test's own state change), a second apart so the newest comes first.
	static void Give(Player p, PresentType type, int param, uint count, ReasonType reason)
	{
		p.Presents.Add(new Present { Uid = p.NextPresentUid++, Type = (byte)type, Param = (ushort)param, Count = count,
			Reason = (byte)reason, Time = DateTime.Now.AddSeconds(p.Presents.Count - 100) });
	}

	// The main menu's OTHER, then its row 2.
	static void OpenPresents(GameRun run)
	{
		run.WaitFor("button MenuButton");
		FriendTest.Tap(run, "MenuButton");
		run.WaitFor("label Label \"Presents\"");
		FriendTest.Tap(run, "2");
		run.WaitFor("button PushReceiveAll");
	}
}
