using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using StandInServer;
using Xunit;

public class TrainingTest
{
	// Main menu TRAINING → reception (TRAINING) → rank, deck, entry list (EXEC_TRAINING, START_TRAINING) → training battle
	// (END_TRAINING) → result → reception. The player is 2 points short of the next rank, so the server's rank up, its two
	// rewards and the points it computed show on the result and back on the reception.
	[Fact]
	public void TrainingFromTheMenuToTheResultAndBack()
	{
		using (GameRun run = new GameRun())
		{
			Player p = run.StartAsPlayer();
			p.TrainingPoint = 98;
			OpenReception(run);
			Sortie(run);
			run.Do("tap YesButton");
			string entry = run.WaitFor("button ClikedNextBtn");
			Assert.NotNull(p.Training);
			foreach (string rival in p.Training.Start.m_player_name) Assert.Contains("label Label \"" + rival + "\"", entry);
			run.Do("tap ClikedNextBtn");
			run.WaitFor("button PushKind1");
			string ranking = Fight(run);

			// every answer right finishes first against the rivals' runs, for first place's points of the rank (T_TRAINING_RANK 3)
			Assert.Contains("com_prt_ranking_00\nlabel Label \"Tester\"", ranking);
			Assert.Equal(98 + run.Server.Master.T("T_TRAINING_RANK")[1, 3], p.TrainingPoint);
			Assert.Null(p.Training);
			Assert.Equal(2, (int)p.TrainingRank);
			Assert.Equal(2, p.Presents.Count);
			run.Do("tap ClikedNextBtn");
			List<string> rewards = new List<string>();
			string result = Advance(run, rewards);
			Assert.Contains("\"Rank up reward: 9級\"", rewards[0]);
			Assert.Contains("\"2 Hougyoku\"", rewards[0]);
			Assert.Contains("\"Mastery reward of 10級\"", rewards[1]);
			Assert.Contains("label Label \"Training points\"\nlabel Label \"" + (p.TrainingPoint - 98) + "\"", result);
			Assert.Contains("label Label \"" + (300 - p.TrainingPoint) + "\"", result);
			Assert.Contains("label Label \"Contest points\"\nlabel Label \"" + p.CompePointTotal + "\"", result);

			run.Do("tap ClickedConfirmBtn");
			string top = run.WaitFor("button ClickedStartTrainingBtn");
			Assert.Contains("sprite Sprite com_status_num_kyu\n  sprite Sprite com_status_num_09\n", top);
			Assert.Contains("label Label \"" + p.TrainingPoint + "\"", top);
			Assert.Contains("label Label \"" + p.CompePointDaily + "\"", top);
		}
	}

	// Too few play points for the job: the server refuses START_TRAINING (6) and the reception asks to refill them with
	// Hougyoku (SHP_RECOVER_KOUDOURYOKU_YN). No keeps the deck screen and the server's state; yes refills and starts. A restart
	// then resumes the training battle (RESTART_TRAINING), which ends on the server as any other.
	[Fact]
	public void TooFewPlayPointsAskForARefillAndARestartResumesTheBattle()
	{
		using (GameRun run = new GameRun())
		{
			Player p = run.StartAsPlayer();
			p.PlaypointFull = DateTime.Now.AddSeconds((p.PlaypointLimit - 2) * 300 - 10);
			OpenReception(run);
			Sortie(run);
			run.Do("tap YesButton");
			run.WaitFor("label Label \"Use 5 Hougyoku to refill play points?\"\nlabel Label \"(You have 10)\"");
			run.Do("wait 30");
			run.Do("tap NoButton");
			run.Do("wait 60");
			Assert.DoesNotContain("refill play points", run.Do("show"));
			Assert.Null(p.Training);
			Assert.Equal(10u, p.Hougyoku);

			run.Do("tap ClickedSallyButton");
			run.WaitFor("button YesButton");
			run.Do("wait 30");
			run.Do("tap YesButton");
			run.WaitFor("Use 5 Hougyoku to refill play points?");
			run.Do("wait 30");
			run.Do("tap YesButton");
			run.WaitFor("button ClikedNextBtn");
			Assert.NotNull(p.Training);
			Assert.Equal(5u, p.Hougyoku);

			run.Start();
			run.WaitFor("touch CollisionBox");
			run.Do("wait 100");
			run.Do("tap CollisionBox");
			run.WaitFor("button PushKind1");
			Fight(run);
			Assert.Null(p.Training);
			Assert.True(p.TrainingPoint > 0);
		}
	}

	// The competition screens show what the server holds: the overall ranking around the player and its top
	// (RANKING_TOTAL), and a past day's result (RANKING_HISTORY). The other players' points and the past result are this
	// test's own setting of the server's state.
	[Fact]
	public void CompetitionScreensShowTheServersRankingsAndHistory()
	{
		using (GameRun run = new GameRun())
		{
			Player p = run.StartAsPlayer();
			uint points = 500;
			foreach (Player other in run.Server.State.Players.Values.Where(o => o != p).OrderBy(o => o.Id)) { other.CompePointTotal = points; points -= 100; }
			p.CompePointTotal = 250;
			run.Server.CompeHistory[p.Id] = new List<GameServer.CompeResult> {
				new GameServer.CompeResult { CompetitionId = 1, Point = 120, Order = 2, Date = new DateTime(2026, 4, 1) }
			};
			OpenReception(run);

			run.Do("tap 8");
			string around = run.WaitFor("\"Overall ranking\"");
			Assert.Contains("label Label \"Raiden\"", around);
			Assert.Contains("label Label \"Sakuya\"", around);
			Assert.Contains("label Label \"Tester\"\n  sprite Sprite fadeMask\n  sprite Sprite fadeMask\n  label Label \"Rank\"\n  label Label \"1\"\n  label Label \"Contest points\"\n  label Label \"250\"\n  sprite Sprite tra_prt_ranking_base\n  label Label \"Rank\"\n  label Label \"4\"", around);
			Assert.DoesNotContain("\"Tenko\"", around);
			run.Do("tap Top");
			run.Do("wait 10");
			Assert.Contains("label Label \"Tenko\"\n  sprite Sprite fadeMask\n  sprite Sprite fadeMask\n  label Label \"Rank\"\n  label Label \"6\"\n  label Label \"Contest points\"\n  label Label \"500\"", run.Do("show"));
			run.Do("tap TapRankingBackBtn");

			run.WaitFor("button 7");
			run.Do("tap 7");
			string history = run.WaitFor("\"Contest history\"");
			Assert.Contains("sprite Sprite com_status_num_02\n    label Label \"Rank\"\n    label Label \"2026/04/01\"\n    label Label \"120 pt\"", history);
		}
	}

	// From the area screen (the training-open notice first) to the reception top, past its first-visit event.
	static void OpenReception(GameRun run)
	{
		run.WaitFor("Training is now open!");
		run.Do("tap ClickedOKBtn");
		run.Do("wait 30");
		run.Do("tap TrainingButton");
		run.WaitFor("button PushSkipButton");
		run.Do("tap PushSkipButton");
		run.WaitFor("button ClickedStartTrainingBtn");
		run.Do("wait 30");
	}

	// Rank select (the player's rank, 10級), the deck, and the sortie's question.
	static void Sortie(GameRun run)
	{
		run.Do("tap ClickedStartTrainingBtn");
		run.WaitFor("label Label \"10級\"");
		run.Do("tap 10級");
		run.WaitFor("button ClickedSallyButton");
		run.Do("wait 30");
		run.Do("tap ClickedSallyButton");
		run.WaitFor("button YesButton");
		run.Do("wait 30");
	}

	// Plays the training battle with right answers (the quiz tables' first answer) until its ranking shows; returns it.
	static string Fight(GameRun run)
	{
		List<string[]> quiz = Directory.GetFiles(GameServer.DefaultDataDir, "T_QUIZ_4SEL_*.txt").SelectMany(File.ReadAllLines)
			.Select(l => l.Split('\t')).Where(r => r.Length > 5 && r[1].Length > 0).ToList();
		for (int i = 0; i < 600; i++)
		{
			string screen = run.Do("show");
			if (screen.Contains("button ClikedNextBtn")) return screen;
			string[] row = screen.Contains("button PushAns1") ? quiz.FirstOrDefault(r => screen.Contains("\"" + r[1])) : null;
			if (row != null) run.Do("tap " + row[4]);
			else if (screen.Contains("button PushTipsOkButton")) run.Do("tap PushTipsOkButton");
			else if (screen.Contains("com_win_runking")) run.Do("tap");
			else if (screen.Contains("button PushKind1\n")) run.Do("tap PushKind1");
			run.Do("wait 10");
		}
		throw new Exception("The training battle never ended. The screen:\n" + run.Do("show"));
	}

	// Taps through the result's counts, keeping each reward dialog's labels, until its OK shows.
	static string Advance(GameRun run, List<string> rewards)
	{
		for (int i = 0; i < 200; i++)
		{
			string screen = run.Do("show");
			if (screen.Contains("button ClickedConfirmBtn")) return screen;
			if (screen.Contains("button ClickedJobRewardBtn"))
			{
				rewards.Add(screen);
				run.Do("tap ClickedJobRewardBtn");
			}
			else run.Do("tap");
			run.Do("wait 20");
		}
		throw new Exception("The result never ended. The screen:\n" + run.Do("show"));
	}
}
