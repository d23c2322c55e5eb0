using System;
using System.Collections.Generic;
using System.Linq;
using StandInServer;
using Xunit;

// The gacha: from the area screen's main menu GACHA, the free, Hougyoku and ticket draws through the game's own
// screens against the stand-in server. The result screen shows the mitama the server added; the server spent the points,
// the Hougyoku or the tickets.
public class GachaTest
{
	// Free draws: 450 bond points make two draws of 200; the result shows the two mitama the server added, the server keeps 50
	// points and the free gacha's screen says so.
	[Fact]
	public void FreeDrawsShowTheServersMitama()
	{
		using (GameRun run = new GameRun())
		{
			Player p = run.StartAsPlayer(setUp: q => q.Friendship = 450);
			OpenGacha(run);
			QuestTest.Tap(run, "0");
			run.WaitFor("Draw 2 times");
			QuestTest.Tap(run, "1");
			run.WaitFor("Use 400 bond points to draw?");
			int before = p.Mitama.Count;
			QuestTest.Tap(run, "はい");
			string result = WatchDraw(run);
			AssertResult(result, p, before, 2);
			Assert.Equal(50u, p.Friendship);
			QuestTest.Tap(run, "ClickedResultFinish");
			run.WaitFor("Bond points: 50");
		}
	}

	// Hougyoku draws: the drop rates open in the web view; a single draw for 5 and a ten-draw for 45 of the player's 50
	// Hougyoku; each result shows the mitama the server added, and the server holds what is left.
	[Fact]
	public void HougyokuDrawsSingleAndTen()
	{
		using (GameRun run = new GameRun())
		{
			Player p = run.StartAsPlayer(setUp: q => q.HougyokuFree = 50);
			OpenGacha(run);
			QuestTest.Tap(run, "1");
			run.WaitFor("button ClickedOfferRatio");
			QuestTest.Tap(run, "ClickedOfferRatio");
			run.WaitFor("3_gatya/now_on_sale/index.php visible");
			QuestTest.Tap(run, "PushBack");
			run.WaitFor("webview about:blank hidden");

			QuestTest.Tap(run, "0");
			run.WaitFor("Use 5 Hougyoku to draw?");
			int before = p.Mitama.Count;
			QuestTest.Tap(run, "はい");
			AssertResult(WatchDraw(run), p, before, 1);
			Assert.Equal(45u, p.Hougyoku);
			QuestTest.Tap(run, "ClickedResultFinish");

			run.WaitFor("button ClickedOfferRatio");
			QuestTest.Tap(run, "1");
			run.WaitFor("Use 45 Hougyoku to draw?");
			before = p.Mitama.Count;
			QuestTest.Tap(run, "はい");
			AssertResult(WatchDraw(run), p, before, 10);
			Assert.Equal(0u, p.Hougyoku);
		}
	}

	// Ticket draw: the player's one ticket pays a ten-draw (the game wants the ten-draw's Hougyoku at hand, the server takes
	// only the ticket); the result shows the server's mitama and the ticket count drops to 0.
	[Fact]
	public void TicketDrawSpendsTheTicket()
	{
		using (GameRun run = new GameRun())
		{
			Player p = run.StartAsPlayer(setUp: q => { q.HougyokuFree = 45; q.Tickets[1] = 1; });
			OpenGacha(run);
			QuestTest.Tap(run, "2");
			run.WaitFor("Tickets 1 / Sub-tickets 0");
			QuestTest.Tap(run, "0");
			run.WaitFor("Uses 1 tickets.");
			int before = p.Mitama.Count;
			QuestTest.Tap(run, "はい");
			AssertResult(WatchDraw(run), p, before, 10);
			Assert.Equal(0, p.Tickets[1]);
			Assert.Equal(45u, p.Hougyoku);
			QuestTest.Tap(run, "ClickedResultFinish");
			run.WaitFor("Tickets 0 / Sub-tickets 0");
		}
	}

	// What the gacha checks before it asks the server: too few bond points, too little Hougyoku (with the purchase offer,
	// which the billing stand-in refuses), too few tickets (three sub-tickets of five). Nothing is drawn or spent.
	[Fact]
	public void ShortOfPointsHougyokuAndTickets()
	{
		using (GameRun run = new GameRun())
		{
			Player p = run.StartAsPlayer(setUp: q => { q.HougyokuFree = 0; q.Tickets[2] = 3; });
			OpenGacha(run);
			QuestTest.Tap(run, "0");
			run.WaitFor("Not enough bond points to draw.");
			QuestTest.Tap(run, "ClickedOKBtn");

			QuestTest.Tap(run, "1");
			run.WaitFor("button ClickedOfferRatio");
			QuestTest.Tap(run, "0");
			run.WaitFor("Not enough Hougyoku to draw.");
			QuestTest.Tap(run, "はい");
			run.WaitFor("Purchases are not available right now.");
			QuestTest.Tap(run, "ClickedOKBtn");
			QuestTest.Tap(run, "ClickedChargeGachaBackBtn");

			run.WaitFor("Ticket gacha");
			QuestTest.Tap(run, "2");
			run.WaitFor("Tickets 0 / Sub-tickets 3");
			QuestTest.Tap(run, "0");
			run.WaitFor("Not enough tickets.");
			Assert.Equal(1, p.Mitama.Count);
			Assert.Equal(3, p.Tickets[2]);
		}
	}

	// A full box: with points enough for a draw, the free draw stops at the box's message (ShowMitamaNumOver); nothing is drawn.
	[Fact]
	public void FullBoxStopsTheDraws()
	{
		using (GameRun run = new GameRun())
		{
			Player p = run.StartAsPlayer(setUp: q => { q.MitamaLimit = 1; q.Friendship = 200; });
			OpenGacha(run);
			QuestTest.Tap(run, "0");
			run.WaitFor("Draw once");
			QuestTest.Tap(run, "0");
			run.WaitFor("The mitama box is full. Make room before drawing.");
			Assert.Equal(1, p.Mitama.Count);
			Assert.Equal(200u, p.Friendship);
		}
	}

	static void OpenGacha(GameRun run)
	{
		run.WaitFor("button GachaButton");
		QuestTest.Tap(run, "GachaButton");
		run.WaitFor("Bond gacha");
	}

	// The draw's animation: a touch on Tenko starts it, a touch on the screen skips it; the result then shows each mitama,
	// stopping at a new one's card until it is closed. Returns the finished result screen.
	static string WatchDraw(GameRun run)
	{
		run.WaitFor("gty_btm_touch");
		QuestTest.Tap(run, "ActiveSprite");
		run.Do("wait 10");
		run.Do("tap");
		for (int i = 0; i < 300; i++)
		{
			string screen = run.Do("show");
			if (screen.Contains("button ClickedResultFinish")) return screen;
			if (screen.Contains("label Label \"Close\"") && !run.Do("tap Close").Contains("input is off")) continue;
			run.Do("wait 10");
		}
		throw new Exception("the result never finished:\n" + run.Do("show"));
	}

	// The result shows, in order, the mitama the server added to the box by this draw.
	static void AssertResult(string screen, Player p, int before, int count)
	{
		List<Mitama> drawn = p.Mitama.Skip(before).ToList();
		Assert.Equal(count, drawn.Count);
		for (int i = 0; i < count; i++)
		{
			Assert.Contains("sprite " + i + " mtm_s_" + drawn[i].Id.ToString("00000") + "_", screen);
		}
	}
}
