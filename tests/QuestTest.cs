using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using StandInServer;
using Xunit;

public class QuestTest
{
	const int Normal = (int)JobType.JT_NORMAL;

	// The quest map as the server holds it: territory 1 (the special territory 1000 beside it), its open area 1 and that
	// area's open job 1, each new (area 2 and job 2 are still closed); the job's helpers and deck, the sortie (its play
	// points spent), its start event's lines one tap at a time, then the battle.
	[Fact]
	public void MapShowsTheServersProgressAndTheStartEventLeadsToTheBattle()
	{
		using (GameRun run = new GameRun())
		{
			Player me = run.StartAsPlayer();
			string map = run.WaitFor("button 1000");
			Assert.Contains("button 1\n", map);
			Assert.DoesNotContain("button 2\n", map);
			Tap(run, "1");
			string areas = run.WaitFor("label Label \"Village Gate\"");
			Assert.DoesNotContain("Old Shrine Path", areas);
			Tap(run, "1");
			string jobs = run.WaitFor("sprite CheckNewMrk com_icon_new");
			Assert.Contains("label Label \"Stray Spirits\"", jobs);
			Assert.DoesNotContain("Crossroad Watch", jobs);
			Assert.Equal(new[] { 1 }, me.JobsOf(Normal).Keys.ToArray());

			Tap(run, "1");
			run.WaitFor("label Label \"Sakuya\"");
			Tap(run, "Tenko");
			run.WaitFor("button ClickedSallyButton");
			Tap(run, "ClickedSallyButton");
			run.WaitFor("label EvMsgLabel \"Thank you for coming. Spirits are gathering at the gate.\"");
			run.WaitFor("label EvSpeakerLabel \"Elder Hana\"");
			Assert.Equal(7, run.Server.Playpoint(me, DateTime.Now));
			Assert.Equal((byte)StatusType.STT_WORKING, me.JobsOf(Normal)[1].Status);
			Assert.NotNull(me.Battle);
			run.Do("tap");
			run.WaitFor("label EvMsgLabel \"Leave it to me.\"");
			run.Do("tap");
			run.WaitFor("label EvMsgLabel \"Please be careful.\"");
			run.Do("tap");
			run.WaitFor("button PushKind1\n");
			Assert.Equal(1, me.JobsOf(Normal)[1].EventStatus);
		}
	}

	// The job list as the server holds it: job 1 cleared (its mark), job 2 open and new. Job 2 started with too few play
	// points: the server answers 6 and the game offers the refill; its Yes starts the job again with the refill, which
	// costs USE_HOUGYOKU_KOUDOURYOKU_MAX Hougyoku and fills the points before the job's cost.
	[Fact]
	public void JobMarksAsTheServerHoldsThemAndTooFewPlayPointsOfferTheRefill()
	{
		using (GameRun run = new GameRun())
		{
			Player me = run.StartAsPlayer();
			me.JobsOf(Normal)[1] = new Progress { Status = (byte)StatusType.STT_CLEARED, EventStatus = 2, Counter = 1 };
			me.JobsOf(Normal)[2] = new Progress { Status = (byte)StatusType.STT_NEW };
			me.PlaypointFull = DateTime.Now.AddSeconds(9 * 300 - 10);
			Assert.Equal(1, run.Server.Playpoint(me, DateTime.Now));
			OpenJobs(run);
			run.WaitFor("\n  sprite Sprite com_icon_clear\n");
			string jobs = run.WaitFor("\n  sprite CheckNewMrk com_icon_new");
			Assert.Matches("label Label \"Crossroad Watch\"\n(  .*\n)*  sprite CheckNewMrk com_icon_new", jobs);
			Assert.Matches("label Label \"Stray Spirits\"\n(  .*\n)*  sprite Sprite com_icon_clear", jobs);

			Tap(run, "2");
			run.WaitFor("label Label \"Use 5 Hougyoku to refill play points?\"");
			Assert.Null(me.Battle);
			Assert.Equal(10u, me.Hougyoku);
			Tap(run, "YesButton");
			run.WaitFor("label Label \"Sakuya\"");
			run.WaitFor("label Label \"6/10\"");
			Assert.Equal(5u, me.Hougyoku);
			Assert.Equal(6, run.Server.Playpoint(me, DateTime.Now));
		}
	}

	// From the area screen: territory 1, area 1, its jobs.
	internal static void OpenJobs(GameRun run)
	{
		run.WaitFor("button 1000");
		Tap(run, "1");
		run.WaitFor("label Label \"Village Gate\"");
		Tap(run, "1");
		run.WaitFor("label Label \"Stray Spirits\"");
	}

	// A tap once the screen takes input again (it is off while the screens animate).
	internal static void Tap(GameRun run, string name)
	{
		for (int i = 0; i < 200; i++)
		{
			string r = run.Do("tap " + name);
			if (!r.Contains("input is off"))
			{
				Assert.Equal("", r.Trim());
				return;
			}
			run.Do("wait 5");
		}
		throw new Exception("input stayed off for tap " + name);
	}

	// Answers the four-choice question on the screen rightly or wrongly, by the quiz tables' correct answer; returns the
	// answer tapped.
	internal static string Answer(GameRun run, bool right)
	{
		string screen = "";
		string[] answers = null;
		for (int frame = 0; frame < 3000 && (answers == null || answers.Contains("")); frame += 5)
		{
			if (answers != null) run.Do("wait 5");
			screen = run.Do("show");
			answers = Enumerable.Range(1, 4).Select(i => Regex.Match(screen, "button PushAns" + i + "\n  label Label \"(.*)\"").Groups[1].Value).ToArray();
		}
		foreach (string file in Directory.GetFiles(GameServer.DefaultDataDir, "T_QUIZ_4SEL_*.txt"))
			foreach (string[] row in File.ReadAllLines(file).Skip(1).Select(l => l.Split('\t')))
				if (row.Length > 7 && row.Skip(4).Take(4).OrderBy(a => a).SequenceEqual(answers.OrderBy(a => a)))
				{
					int i = Array.FindIndex(answers, a => (a == row[4]) == right);
					Tap(run, "PushAns" + (i + 1));
					return answers[i];
				}
		throw new Exception("no question of the tables on the screen:\n" + screen);
	}
}
