using System;
using System.Reflection;
using StandInServer;
using Xunit;

// The shop: from the area screen's main menu SHOP, the play point refill, the friend and box limits and the
// Hougyoku purchase through the game's own screens against the stand-in server, which holds what they spent and raised.
public class ShopTest
{
	// Refill and friend slots for 5 Hougyoku each of the player's 20, five more box places for 1: the server holds the points
	// full, the limits raised and 9 Hougyoku left, and the screen shows them. A second refill finds the points full (the code's own message).
	// The Noah offer-wall row is hidden, as NoahHandler's flag (no offer from the ad stand-in) says.
	[Fact]
	public void RefillAndLimitsSpendHougyoku()
	{
		using (GameRun run = new GameRun())
		{
			Player p = run.StartAsPlayer(setUp: q => { q.HougyokuFree = 20; q.PlaypointFull = DateTime.Now.AddHours(1); q.FriendLimit = 30; });
			string shop = OpenShop(run);
			Assert.Contains("Friend slots", shop);
			Assert.DoesNotContain("Free Hougyoku", shop);

			QuestTest.Tap(run, "1");
			run.WaitFor("Use 5 Hougyoku to refill play points?");
			QuestTest.Tap(run, "ClickedYesBtn");
			run.WaitFor("label Label \"10/10\"");
			Assert.Equal(15u, p.Hougyoku);
			Assert.True(p.PlaypointFull <= DateTime.Now);
			QuestTest.Tap(run, "1");
			run.WaitFor("Your play points are already full.");
			QuestTest.Tap(run, "ClickedOKBtn");

			QuestTest.Tap(run, "3");
			run.WaitFor("Use 5 Hougyoku to add 5 friend slots?");
			QuestTest.Tap(run, "Extend");
			run.WaitFor("label Label \"10\"");
			Assert.Equal(35, p.FriendLimit);
			Assert.Equal(10u, p.Hougyoku);

			QuestTest.Tap(run, "2");
			run.WaitFor("button ClickedPlusBtn");
			QuestTest.Tap(run, "ClickedPlusBtn");
			QuestTest.Tap(run, "ClickedDecideBtn");
			run.WaitFor("Use 1 Hougyoku to hold 5 more mitama?");
			QuestTest.Tap(run, "はい");
			run.WaitFor("Mitama 1 / 55");
			Assert.Equal(55, p.MitamaLimit);
			Assert.Equal(9u, p.Hougyoku);
		}
	}

	// The purchase: the billing stand-in answers unpaid, so the menu ends in the code's refusal and no Hougyoku comes. Once
	// the test's own call puts the packs in the store and pays the next purchase, CHARGE grants the pack's 30 Hougyoku and
	// its price counts into the month. A 10-year-old whose month stands at 4,900 may not spend 120 more (the age-based cap).
	[Fact]
	public void HougyokuPurchase()
	{
		using (GameRun run = new GameRun())
		{
			Player p = run.StartAsPlayer();
			OpenShop(run);
			QuestTest.Tap(run, "0");
			run.WaitFor("Purchases are not available right now.");
			QuestTest.Tap(run, "ClickedOKBtn");
			Assert.Equal(0u, p.HougyokuPaid);

			PaidStore.SetNextPurchasePaid(run, "qb.hougyoku.005", "￥120");
			PaidStore.SetNextPurchasePaid(run, "qb.hougyoku.030", "￥600");
			PaidStore.SetNextPurchasePaid(run, "qb.hougyoku.060", "￥1200");
			QuestTest.Tap(run, "0");
			run.WaitFor("￥600");
			QuestTest.Tap(run, "2");
			run.WaitFor("Bought 30 Hougyoku.");
			Assert.Equal(30u, p.HougyokuPaid);
			Assert.Equal(600u, p.MonthCharges);
			QuestTest.Tap(run, "ClickedOKBtn");
			run.WaitFor("Hougyoku: 40");
			QuestTest.Tap(run, "ClickedBackBtn");

			p.BirthDate = DateTime.Now.AddYears(-10);
			p.MonthCharges = 4900;
			QuestTest.Tap(run, "0");
			run.WaitFor("￥120");
			QuestTest.Tap(run, "1");
			run.WaitFor("This purchase is over your monthly limit.");
			Assert.Equal(30u, p.HougyokuPaid);
			Assert.Equal(4900u, p.MonthCharges);
		}
	}

	// A store that offers only the 30 and 60 packs: the 60 pack's row shows its own price and buys its own product.
	[Fact]
	public void PurchaseFromPartialStore()
	{
		using (GameRun run = new GameRun())
		{
			Player p = run.StartAsPlayer();
			OpenShop(run);
			PaidStore.SetNextPurchasePaid(run, "qb.hougyoku.030", "￥600");
			PaidStore.SetNextPurchasePaid(run, "qb.hougyoku.060", "￥1200");
			QuestTest.Tap(run, "0");
			run.WaitFor("￥1200");
			QuestTest.Tap(run, "3");
			run.WaitFor("Bought 60 Hougyoku.");
			Assert.Equal(60u, p.HougyokuPaid);
		}
	}

	// Too little Hougyoku for the refill, the box or the friend slots: each asks whether to buy Hougyoku (the code's own
	// messages); nothing is spent or raised.
	[Fact]
	public void ShortOfHougyoku()
	{
		using (GameRun run = new GameRun())
		{
			Player p = run.StartAsPlayer(setUp: q => { q.HougyokuFree = 0; q.PlaypointFull = DateTime.Now.AddHours(1); q.FriendLimit = 30; });
			OpenShop(run);
			QuestTest.Tap(run, "1");
			run.WaitFor("button ClickedYesBtn");
			QuestTest.Tap(run, "ClickedYesBtn");
			run.WaitFor("Not enough Hougyoku.");
			QuestTest.Tap(run, "いいえ");
			QuestTest.Tap(run, "ClickedNoBtn");

			QuestTest.Tap(run, "2");
			run.WaitFor("Not enough Hougyoku to raise the mitama limit.");
			QuestTest.Tap(run, "いいえ");

			QuestTest.Tap(run, "3");
			run.WaitFor("Use 5 Hougyoku to add 5 friend slots?");
			QuestTest.Tap(run, "Extend");
			run.WaitFor("Not enough Hougyoku to add friend slots.");
			Assert.True(p.PlaypointFull > DateTime.Now);
			Assert.Equal(50, p.MitamaLimit);
			Assert.Equal(30, p.FriendLimit);
		}
	}

	static string OpenShop(GameRun run)
	{
		run.WaitFor("button ShopButton");
		QuestTest.Tap(run, "ShopButton");
		return run.WaitFor("Refill play points");
	}
}

// The billing stand-in's test call, made inside the game's AppDomain, where the store's state lives.
public sealed class PaidStore : MarshalByRefObject
{
	public void SetNextPurchasePaid(string productId, string price)
	{
		GoogleIAB.SetNextPurchasePaidForTest(productId, price);
	}

	public static void SetNextPurchasePaid(GameRun run, string productId, string price)
	{
		AppDomain domain = (AppDomain)typeof(GameRun).GetField("domain", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(run);
		PaidStore store = (PaidStore)domain.CreateInstanceAndUnwrap(typeof(PaidStore).Assembly.FullName, typeof(PaidStore).FullName);
		store.SetNextPurchasePaid(productId, price);
	}
}
