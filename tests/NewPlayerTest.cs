using System;
using System.Linq;
using StandInServer;
using Xunit;

public class NewPlayerTest
{
	// A new device: terms accepted, the prologue, the name, the birthday and the second starter (Yukimura) make the
	// account (CREATE_PLAYER: the server holds what was entered, the starter leads the first deck); the opening events
	// and the intro battle lead to the area, which shows the name and the starter; the intro's end moved the tutorial
	// on (TUTORIAL: counter 1) and the area's first tutorial event follows.
	[Fact]
	public void NewPlayerMakesTheAccountAndPlaysTheIntro()
	{
		using (GameRun run = new GameRun())
		{
			ToNameInput(run);
			run.Do("type Input Hero");
			LoginTest.Tap(run, "PushDecisionButton");
			run.WaitFor("label Label \"Hero - is this right?\"");
			LoginTest.Tap(run, "YesButton");
			run.WaitFor("label Label \"Date of birth\"");
			run.Do("type 1980 2000");
			run.Do("type Input 29");
			run.Do("type 1 2");
			LoginTest.Tap(run, "PushDecisionButton");
			run.WaitFor("label Label \"Your birthday is 2000/2/29. Is this right?\"");
			LoginTest.Tap(run, "YesButton");
			LoginTest.Tap(run, "PushSkipButton");
			LoginTest.Tap(run, "ClickedOKBtn");
			LoginTest.Tap(run, "ClickedArrowR");
			run.WaitFor("label Label \"Yukimura\"");
			LoginTest.Tap(run, "PushDecision");
			run.WaitFor("label Label \"Travel with Yukimura?\"");
			LoginTest.Tap(run, "YesButton");
			LoginTest.Tap(run, "PushSkipButton");

			Player p = run.Server.State.Players.Values.Single(x => x.Name == "Hero");
			Assert.Equal(new DateTime(2000, 2, 29), p.BirthDate);
			Assert.Equal(164, p.Leader.Id);
			Assert.Equal(0, p.TutorialCounter);

			string screen = Battles(run, "button QuestButton\n");
			Assert.Equal(1, p.TutorialCounter);
			Assert.Contains("label Label \"Hero\"", screen);
			Assert.Contains("sprite Sprite mtm_s_00164_", screen);
			Assert.Contains("button QuestButton\n", screen);
			Assert.Contains("button MitamaButton (disabled)", screen);
			Assert.Contains("button GachaButton (disabled)", screen);
			run.Do("wait 60");
			LoginTest.Tap(run, "CollisionBox");
			run.WaitFor("label EvMsgLabel \"A new region has opened.\"");
		}
	}

	// The name and the birthday are checked before anything is sent: an empty name (INPUT_USER_NAME_EMPTY), a name with
	// an NG word (INPUT_USER_NAME_NG_WORD), a birthday in the future and 31 February (SHP_AGE_INPUT_NG); no account is made.
	[Fact]
	public void NameAndBirthdayMistakesAreCaught()
	{
		using (GameRun run = new GameRun())
		{
			int players = run.Server.State.Players.Count;
			ToNameInput(run);
			LoginTest.Tap(run, "PushDecisionButton");
			run.WaitFor("label Label \"Please enter a name.\"");
			LoginTest.Tap(run, "ClickedOKBtn");
			run.Do("type Input xxNGWORDyy");
			LoginTest.Tap(run, "PushDecisionButton");
			run.WaitFor("label Label \"That name cannot be used.\"");
			LoginTest.Tap(run, "ClickedOKBtn");
			run.Do("type Input BADNAME");
			LoginTest.Tap(run, "PushDecisionButton");
			run.WaitFor("label Label \"That name cannot be used.\"");
			LoginTest.Tap(run, "ClickedOKBtn");
			run.Do("type Input Hero");
			LoginTest.Tap(run, "PushDecisionButton");
			LoginTest.Tap(run, "YesButton");

			run.WaitFor("label Label \"Date of birth\"");
			run.Do("type 1980 " + (DateTime.Today.Year + 1));
			LoginTest.Tap(run, "PushDecisionButton");
			run.WaitFor("label Label \"That date of birth is not valid.\"");
			LoginTest.Tap(run, "ClickedOKBtn");
			run.Do("type " + (DateTime.Today.Year + 1) + " 2001");
			run.Do("type Input 31");
			run.Do("type 1 2");
			LoginTest.Tap(run, "PushDecisionButton");
			run.WaitFor("label Label \"That date of birth is not valid.\"");
			LoginTest.Tap(run, "ClickedOKBtn");
			run.Do("type 31 28");
			LoginTest.Tap(run, "PushDecisionButton");
			run.WaitFor("label Label \"Your birthday is 2001/2/28. Is this right?\"");
			Assert.Equal(players, run.Server.State.Players.Count);
		}
	}

	// The tutorial from job 2 (the server's counter at 2, job 1 cleared): its fever step, then its boss, whose weak part
	// the tutorial aims at; the part broken for good, the boss panics, its event ends the battle and END_BATTLE moves the
	// counter to 3 (each battle dropped a mitama). The area's gacha event follows at once, then the command bar masked but
	// for the gacha, the mitama button still closed; the guided free draw (counter 4); the mitama button opened and guided:
	// decks, then strengthening the starter with the fifth mitama (COLLABO: counter 5); the last event ends the tutorial
	// (TUTORIAL: counter 6) and every command opens.
	[Fact]
	public void TutorialStepsOpenTheCommandsToTheEnd()
	{
		using (GameRun run = new GameRun())
		{
			Player p = run.StartAsPlayer(setUp: q =>
			{
				q.TutorialCounter = 2;
				q.JobsOf((int)JobType.JT_NORMAL)[1] = new Progress { Status = (byte)StatusType.STT_CLEARED, EventStatus = 2, Counter = 1 };
				q.JobsOf((int)JobType.JT_NORMAL)[2] = new Progress { Status = (byte)StatusType.STT_NEW };
			});
			run.WaitFor("button 1\n");
			QuestTest.Tap(run, "1");
			run.WaitFor("label Label \"Village Gate\"");
			QuestTest.Tap(run, "1");
			run.WaitFor("label Label \"Crossroad Watch\"");
			QuestTest.Tap(run, "2");
			run.WaitFor("label Label \"Tenko\"");
			QuestTest.Tap(run, "Tenko");
			QuestTest.Tap(run, "ClickedSallyButton");
			run.WaitFor("sprite Sprite btl_stl");
			Battles(run, "sprite territoryBG");
			string screen = run.WaitFor("label EvMsgLabel \"This is where you meet new mitama.\"");
			Assert.Equal(3, p.TutorialCounter);
			Assert.Equal(5, p.Mitama.Count);
			Assert.Contains("button MitamaButton (disabled)", screen);
			LoginTest.Tap(run, "PushSkipButton");
			screen = run.WaitFor("sprite TutorialArrow");
			Assert.Equal(4, screen.Split('\n').Count(l => l == "touch Collision"));
			LoginTest.Tap(run, "GachaButton");
			LoginTest.Tap(run, "PushSkipButton");
			LoginTest.Tap(run, "1");
			LoginTest.Tap(run, "0");
			LoginTest.Tap(run, "YesButton");
			run.WaitFor("gty_btm_touch");
			LoginTest.Tap(run, "ActiveSprite");
			run.Do("wait 10");
			run.Do("tap");
			for (int i = 0; i < 100 && !run.Do("show").Contains("button ClickedResultFinish"); i++)
			{
				run.Do("tap Close");
				run.Do("wait 10");
			}
			LoginTest.Tap(run, "ClickedResultFinish");
			Assert.Equal(4, p.TutorialCounter);
			Assert.Equal(6, p.Mitama.Count);

			run.WaitFor("label EvMsgLabel \"A new mitama joined you!\"");
			LoginTest.Tap(run, "PushSkipButton");
			run.WaitFor("button MitamaButton\n");
			LoginTest.Tap(run, "MitamaButton");
			LoginTest.Tap(run, "PushSkipButton");
			LoginTest.Tap(run, "MitamaCmd_0");
			LoginTest.Tap(run, "PushSkipButton");
			LoginTest.Tap(run, "PushBackButton");
			LoginTest.Tap(run, "MitamaCmd_1");
			LoginTest.Tap(run, "PushSkipButton");
			LoginTest.Tap(run, "Button#1");
			LoginTest.Tap(run, "PushSkipButton");
			LoginTest.Tap(run, "Button#5");
			LoginTest.Tap(run, "PushSkipButton");
			LoginTest.Tap(run, "DesitionMaterials");
			for (int i = 0; i < 40 && !run.Do("show").Contains("label Label \"Training is now open!\""); i++)
			{
				run.Do("tap");
				run.Do("wait 30");
			}
			Assert.Equal(6, p.TutorialCounter);
			Assert.Equal(5, p.Mitama.Count);
			LoginTest.Tap(run, "ClickedOKBtn");
			screen = run.WaitFor("button MenuButton\n");
			Assert.DoesNotContain("(disabled)", screen);
		}
	}

	// Title, caution, terms (Yes), the prologue's pages (a press of the screen turns them), the first event: the name input.
	static void ToNameInput(GameRun run)
	{
		run.Start();
		run.WaitFor("touch CollisionBox");
		run.Do("wait 100");
		LoginTest.Tap(run, "CollisionBox");
		LoginTest.Tap(run, "ClickedOKBtn");
		LoginTest.Tap(run, "PushBack");
		LoginTest.Tap(run, "YesButton");
		run.WaitFor("sprite Sprite tut_bg_intro");
		for (int i = 0; i < 30 && !run.Do("show").Contains("button PushSkipButton\n"); i++)
		{
			run.Do("tap");
			run.Do("wait 20");
		}
		LoginTest.Tap(run, "PushSkipButton");
		run.WaitFor("label Label \"Enter your name\"");
	}

	// Tutorial battles to the screen that shows the text: their events skipped, their questions answered right, the
	// tutorial's arrow and windows followed (the fever gauge, its Yes, its true-or-false questions), then the result's
	// steps and windows (no friend request).
	static string Battles(GameRun run, string text)
	{
		for (int i = 0; i < 1000; i++)
		{
			string screen = run.Do("show");
			if (screen.Contains(text)) return screen;
			string next = new[] { "PushSkipButton", "YesButton", "PushAnsCircle", "PushTipsOkButton", "ClickedJobRewardBtn", "PushMitamaInfoBackButton", "ClickedConfirm" }
				.FirstOrDefault(b => screen.Contains("button " + b + "\n"));
			if (screen.Contains("Send a friend request to this helper?")) run.Do("tap 1");
			else if (next != null) run.Do("tap " + next);
			else if (screen.Contains("sprite TutorialArrow") && screen.Contains("touch fever_face")) run.Do("tap fever_face");
			else if (screen.Contains("button PushKind1\n") && !screen.Contains("button PushAns"))
			{
				run.Do("tap PushKind1");
				QuestTest.Answer(run, true);
			}
			else if (screen.Contains("res_prt_black")) run.Do("tap CollisionBox");
			run.Do("wait 10");
		}
		return run.WaitFor(text);
	}
}
