using System;
using System.IO;
using System.Linq;
using StandInServer;
using Xunit;

public class LoginTest
{
	// A returning player with today's login bonus due: the title logs in, a tap sends PLAYER, the bonus popup shows the
	// day, a tap closes it, then the news; its close leads to the area, which shows the player's values as the server
	// holds them. The bonus goes to the present box once a day: a second start the same day shows no popup.
	[Fact]
	public void LoginShowsTheDailyBonusThenTheArea()
	{
		using (GameRun run = new GameRun())
		{
			Player p = run.StartAsPlayer("Returner");
			p.LastBonusDay = DateTime.Today.AddDays(-1);
			p.Haku = 4321;
			p.HougyokuFree = 17;
			p.PlaypointLimit = 12;
			run.Start();
			TapStart(run);
			string screen = run.WaitFor("label Label \"Day 1\"");
			Assert.Equal(1, p.LoginBonusCount);
			Assert.Single(p.Presents, x => x.Reason == (byte)ReasonType.RT_LOGIN_BONUS);
			run.Do("wait 60");
			Tap(run, "CollisionBox");
			screen = run.WaitFor("button PushBack");
			Assert.Contains("webview http://127.0.0.1:" + run.Server.Port + "/html/0_information/", screen);
			Tap(run, "PushBack");
			screen = run.WaitFor("button QuestButton\n");
			Assert.Matches("label Label \"Returner\"\n(.*\n)*label Label \"4321\"\nlabel Label \"17\"\n(.*\n)*label Label \"12/12\"", screen);
			Assert.DoesNotContain("Day 1", screen);

			run.Start();
			TapStart(run);
			screen = run.WaitFor("button PushBack");
			Assert.DoesNotContain("Day ", screen);
			Assert.Equal(1, p.LoginBonusCount);
		}
	}

	// At the title of a new device: refusing the terms shows TITLE_REFUSE_AGREEMENT and the title again; the title banner
	// tapped is counted by the server (TITLE_BANNER); the cache clear asks twice,
	// then empties the bundle cache and quits.
	[Fact]
	public void TitleRefusalBannerAndCacheClear()
	{
		using (GameRun run = new GameRun())
		{
			run.Start();
			int players = run.Server.State.Players.Count;
			run.WaitFor("button CacheClear");
			run.Do("wait 100");
			Tap(run, "CollisionBox");
			Tap(run, "ClickedOKBtn");
			Tap(run, "PushBack");
			run.WaitFor("label Label \"Do you agree to the terms of use?\"");
			Tap(run, "NoButton");
			run.WaitFor("label Label \"You must agree to the terms of use to play.\"");
			Tap(run, "ClickedOKBtn");
			run.Do("wait 60");
			Tap(run, "CollisionBox");
			run.WaitFor("label Label \"This game uses the network.\"");
			Tap(run, "ClickedOKBtn");
			Tap(run, "PushBack");
			Tap(run, "NoButton");
			Tap(run, "ClickedOKBtn");
			run.Do("wait 60");
			Assert.Equal(players, run.Server.State.Players.Count);

			Tap(run, "ClickTitleBanner");
			run.Do("wait 10");
			Assert.Equal(1, run.Server.BannerTapped[1]);

			string cache = Path.Combine(run.DeviceDir, "BundleCache");
			Assert.NotEmpty(Directory.GetFiles(cache));
			Tap(run, "CacheClear");
			Tap(run, "ClickedOKBtn");
			Tap(run, "YesButton");
			run.WaitFor("キャッシュをクリアしました");
			Assert.False(Directory.Exists(cache));
		}
	}

	static void TapStart(GameRun run)
	{
		run.WaitFor("touch CollisionBox");
		run.Do("wait 100");
		Tap(run, "CollisionBox");
	}

	// Waits for the object, lets a dialog finish opening (input is off meanwhile), then taps it.
	internal static void Tap(GameRun run, string name)
	{
		run.WaitFor(" " + name.Split('#')[0] + "\n");
		run.Do("wait 30");
		run.Do("tap " + name);
	}
}
