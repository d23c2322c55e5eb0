using System.Linq;
using StandInServer;
using Xunit;

public class OtherMenuTest
{
	// Config: the music toggle set off is kept (PlayerPrefs through VConfigData) and shows so after a restart.
	[Fact]
	public void ConfigToggleSurvivesRestart()
	{
		using (GameRun run = new GameRun())
		{
			run.StartAsPlayer();
			OpenRow(run, "3");
			run.WaitFor("button Push_Disable_1");
			Assert.Contains("sprite Push_Enable_1 com_btn_ys_00", run.Do("show"));
			Tap(run, "Push_Disable_1");
			Assert.Contains("sprite Push_Disable_1 com_btn_ys_00", run.Do("show"));

			run.LogIn();
			OpenRow(run, "3");
			string screen = run.WaitFor("button Push_Disable_1");
			Assert.Contains("sprite Push_Enable_1 com_btn_ys_01", screen);
			Assert.Contains("sprite Push_Disable_1 com_btn_ys_00", screen);
			Assert.Contains("sprite Push_Enable_0 com_btn_ys_00", screen);
		}
	}

	// Status (PLAYER_DETAIL): the player's ID; user info (CHARGE_STATUS): Hougyoku bought and free.
	[Fact]
	public void StatusAndUserInfo()
	{
		using (GameRun run = new GameRun())
		{
			Player me = run.StartAsPlayer();
			me.HougyokuPaid = 7;
			OpenRow(run, "5");
			run.WaitFor("label Label \"" + me.Id + "\"");
			Tap(run, "PushUserInfo");
			string screen = run.WaitFor("label Label \"Bought\"");
			Assert.Contains("label Label \"7\"", screen);
			Assert.Contains("label Label \"" + me.HougyokuFree + "\"", screen);
		}
	}

	// Serial code input (SERIAL): empty, over 20 characters (the field keeps 20, which the server doesn't know: 30),
	// the seed code (its present reaches the box), then the same code again (31).
	[Fact]
	public void SerialCodeGrantsItsReward()
	{
		using (GameRun run = new GameRun())
		{
			Player me = run.StartAsPlayer();
			OpenRow(run, "6");
			run.WaitFor("button 2");
			Tap(run, "0");
			run.WaitFor("button PushCode");
			Tap(run, "PushCode");
			run.WaitFor("Please enter a serial code.");
			Tap(run, "ClickedOtherMenuConfirmBtn");
			run.Do("type Input ABCDEFGHIJKLMNOPQRSTUVWXYZ");
			Assert.Contains("label Label \"ABCDEFGHIJKLMNOPQRST\"", run.Do("show"));
			Tap(run, "PushCode");
			run.WaitFor("That serial code is not valid.");
			Tap(run, "ClickedOKBtn");
			Assert.Empty(me.Presents);

			run.Do("type Input " + GameServer.SeedSerial);
			Tap(run, "PushCode");
			run.WaitFor("The serial code was accepted. Check your presents.");
			Serial s = run.Server.State.Serials[GameServer.SeedSerial];
			Present p = Assert.Single(me.Presents);
			Assert.Equal(s.PresentType, p.Type);
			Assert.Equal(s.PresentCount, p.Count);
			Tap(run, "ClickedOtherMenuConfirmBtn");
			Tap(run, "PushCode");
			run.WaitFor("You already used that serial code.");
			Assert.Single(me.Presents);
		}
	}

	// The codes the game gives: a "kiwami" code for a cleared territory (SERIAL_KIWAMI) with its page, and the
	// linked (partner) codes (SERIAL_LINK) with the banner's link.
	[Fact]
	public void KiwamiAndLinkedCodes()
	{
		using (GameRun run = new GameRun())
		{
			Player me = run.StartAsPlayer();
			me.Territories[1] = (byte)StatusType.STT_CLEARED;
			OpenRow(run, "6");
			run.WaitFor("button 2");
			Tap(run, "1");
			run.WaitFor("button OnClickedCaution");
			Tap(run, "0");
			string code = Assert.Single(me.KiwamiCodes);
			run.WaitFor("label Label \"" + code + "\"");
			Tap(run, "OnClickedDetail");
			run.WaitFor("html/4_kiwami/1_item/0_clear_1/index.html visible");
			Tap(run, "PushBack");
			Tap(run, "BackBtn");
			Tap(run, "BackBtn");

			run.WaitFor("button 2");
			Tap(run, "2");
			run.WaitFor("button TapConnectedSerialCodeBackBtn");
			string linked = run.WaitFor("texture BannerTexture");
			Assert.Contains("label Label \"Ember Hills Cleared\"", linked);
			Assert.Contains("label Label \"2099/12/31\"", linked);
			// The second row's code and date lie below the list's view until it is dragged up.
			string both = run.Do("drag BannerTexture 0 200") + run.Do("show");
			Assert.Equal(2, both.Split('\n').Count(l => l.Contains("label Label \"2099/12/31\"")));
			Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(both, "label Label \"[0-9A-Z]{16}\"").Count);
			Assert.Contains("OpenURL http://localhost/serial/android", run.Do("tap BannerTexture"));
		}
	}

	// A refused link request (SERIAL_LINK: the session is gone): after its notice the loading display is gone and the
	// menu answers again.
	[Fact]
	public void LinkFailureGivesBackTheMenu()
	{
		using (GameRun run = new GameRun())
		{
			run.StartAsPlayer();
			OpenRow(run, "6");
			run.WaitFor("button 2");
			run.Server.State.Sessions.Clear();
			Tap(run, "2");
			run.WaitFor("button ClickedOKBtn");
			Tap(run, "ClickedOKBtn");
			Assert.DoesNotContain("NowLoadingTenko", run.Do("wait 30") + run.Do("show"));
			Tap(run, "0");
			run.WaitFor("button PushCode");
		}
	}

	// Invite (INVITE_INFO, INVITE): one's code and the mail link; empty, wrong length and one's own code refused by
	// the game; the seed player's code accepted once (a present each; the input is gone afterwards).
	[Fact]
	public void InviteCodeAcceptedOnce()
	{
		using (GameRun run = new GameRun())
		{
			Player me = run.StartAsPlayer();
			Player tenko = run.Server.State.Players[1001];
			OpenRow(run, "7");
			run.WaitFor("label Label \"" + me.InviteCode + "\"");
			Assert.Contains("OpenURL mailto:?subject=", run.Do("tap Push_Invite_Mail"));
			Tap(run, "Push_Invite_Input");
			run.WaitFor("button PushCode");
			Tap(run, "PushCode");
			run.WaitFor("Please enter an invite code.");
			Tap(run, "ClickedOKBtn");
			foreach (string wrong in new[] { "ABC123", me.InviteCode })
			{
				run.Do("type Input " + wrong);
				Tap(run, "PushCode");
				run.WaitFor("That invite code is not valid.");
				Tap(run, "ClickedOKBtn");
			}
			Assert.False(me.Invited);

			run.Do("type Input " + GameServer.SeedInvite);
			Tap(run, "PushCode");
			run.WaitFor("Tenko's invite code was accepted.");
			Assert.True(me.Invited);
			Assert.Equal(1u, tenko.InviteCount);
			Assert.Single(me.Presents);
			Tap(run, "ClickedOKBtn");
			Tap(run, "BackBtn");
			OpenRow(run, "7", false);
			run.WaitFor("button Push_Invite_Mail");
			Assert.DoesNotContain("Push_Invite_Input", run.Do("show"));
		}
	}

	// The pages the web view is asked for: news, the rules, a help lesson, an unlocked oni and the story.
	[Fact]
	public void WebViewPages()
	{
		using (GameRun run = new GameRun())
		{
			Player me = run.StartAsPlayer();
			me.ClearedJobId = 3;
			run.LogIn();
			OpenRow(run, "0");
			Page(run, "html/0_information/index.php?g_type=0");
			Tap(run, "9");
			run.WaitFor("button 2");
			Tap(run, "1");
			Page(run, "html/2_etc/2_Privacy/index.html");
			Tap(run, "BackBtn");

			OpenRow(run, "4", false);
			run.WaitFor("button 3");
			Tap(run, "0");
			run.WaitFor("button 5");
			Tap(run, "1");
			run.WaitFor("button 5");
			Tap(run, "2");
			Page(run, "html/1_lecture/0_lesson/1_battle/2_tamahuri/index.html");
			Tap(run, "BackBtn");
			Tap(run, "BackBtn");

			run.WaitFor("button 3");
			Tap(run, "1");
			run.WaitFor("button 1");
			Tap(run, "0");
			string oni = run.WaitFor("label Label \"Oni 1\"");
			Assert.DoesNotContain("Oni 3", oni);
			Tap(run, "0");
			Page(run, "html/1_lecture/1_oni/0_small/oni_0001/index.html");
			Tap(run, "BackBtn");
			Tap(run, "BackBtn");

			run.WaitFor("button 3");
			Tap(run, "3");
			run.WaitFor("button 1");
			Tap(run, "0");
			Page(run, "html/1_lecture/3_scenario/outline_0001/clear.html");
			Tap(run, "1");
			Page(run, "html/1_lecture/3_scenario/outline_0002/not_clear.html");
		}
	}

	// The main menu's OTHER (unless already there), then one of its rows.
	static void OpenRow(GameRun run, string row, bool fromArea = true)
	{
		if (fromArea)
		{
			run.WaitFor("button MenuButton");
			Tap(run, "MenuButton");
		}
		run.WaitFor("touch 9");
		Tap(run, row);
	}

	// The web view shows the page; its close button brings the screen back.
	static void Page(GameRun run, string page)
	{
		run.WaitFor("webview http://127.0.0.1:" + run.Server.Port + "/" + page + " visible");
		Tap(run, "PushBack");
		run.WaitFor("webview");
		Assert.DoesNotContain(" visible", run.Do("show").Split('\n').Last(l => l.StartsWith("webview")));
	}

	static void Tap(GameRun run, string name)
	{
		FriendTest.Tap(run, name);
	}
}
