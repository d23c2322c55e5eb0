using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using StandInServer;
using Xunit;

public class BattleTest
{
	const int Normal = (int)JobType.JT_NORMAL;

	// Job 1 with Raiden as helper, to the result. A wrong answer deals nothing; a right one deals the damage shown, which
	// fells the first enemy as it passes that enemy's 144 stamina (ONI 1 at the job's level), and the second enemy's turn
	// hits the party for its 38 attack times BTL_RANDOM (0.90 to 1.09). Right answers clear the job's battles: END_BATTLE, the
	// result shows the job's exp and haku, the server holds them with the haku dropped, the helper is offered a friend
	// request, and the job list shows the job cleared.
	[Fact]
	public void ClearAJobToTheResult()
	{
		using (GameRun run = new GameRun())
		{
			Player me = run.StartAsPlayer();
			Player raiden = run.Server.State.Players[1002];
			Sortie(run, "Raiden");
			string screen = Turn(run);
			int full = (int)(me.Leader.Stamina + raiden.Leader.Stamina);
			Assert.Equal(full, PartyHp(screen));

			QuestTest.Tap(run, "PushKind1");
			QuestTest.Answer(run, false);
			screen = Turn(run);
			Assert.Equal(full, PartyHp(screen));
			Assert.Equal(new[] { "enm_0001", "enm_0002" }, Enemies(screen));

			QuestTest.Tap(run, "PushKind1");
			QuestTest.Answer(run, true);
			int damage = ShownDamage(run);
			screen = Turn(run);
			Assert.True(damage >= 144);
			Assert.Equal(new[] { "enm_0002" }, Enemies(screen));
			Assert.InRange(full - PartyHp(screen), 34, 41);

			screen = AnswerUntil(run, "button PushTipsOkButton");
			uint drops = uint.Parse(Regex.Match(screen, "sprite Sprite cmn_mrk_haku\nlabel Label \"(\\d+)\"").Groups[1].Value);
			QuestTest.Tap(run, "PushTipsOkButton");
			run.WaitFor("button PushSkipButton");
			QuestTest.Tap(run, "PushSkipButton");
			TapUntil(run, "CollisionBox", "label Label \"To next level\"");
			screen = Settled(run);
			uint haku = uint.Parse(Regex.Match(screen, "label Label \"Haku\"\nlabel Label \"(\\d+)\"").Groups[1].Value);
			uint exp = uint.Parse(Regex.Match(screen, "label Label \"To next level\"\n(?:.*\n)*?label Label \"(\\d+)\"").Groups[1].Value);
			Assert.Equal(120u, haku);
			Assert.Equal(30u, exp);
			Assert.Equal(exp, me.Experience);
			Assert.Equal(3000 + haku + drops, me.Haku);
			Assert.Equal((byte)StatusType.STT_CLEARED, me.JobsOf(Normal)[1].Status);

			TapUntil(run, "CollisionBox", "label Label \"Send a friend request to this helper?\"");
			QuestTest.Tap(run, "Yes");
			run.WaitFor("button ClickedConfirm");
			Assert.True(raiden.RequestsIn.ContainsKey(me.Id));
			QuestTest.Tap(run, "ClickedConfirm");
			run.WaitFor("label Label \"" + me.Haku + "\"");
			QuestTest.Tap(run, "1");
			screen = run.WaitFor("\n  sprite Sprite com_icon_clear\n");
			Assert.Contains("label Label \"Crossroad Watch\"", screen);
			Assert.True(Regex.IsMatch(screen, "label Label \"Stray Spirits\"\n(  .*\n)*  sprite Sprite com_icon_clear"), screen);
		}
	}

	// A party of 10 + 10 stamina falls to one hit. Continue (1 Hougyoku): CONTINUE, the party back to full. Falling again
	// with no Hougyoku left: NINMU_CONTINUE00_SHORTAGE and the purchase offer, where purchases are not available; declined,
	// then given up (its Yes retires): END_BATTLE as a loss, back to the area, the job not cleared.
	[Fact]
	public void ContinueThenNoHougyokuThenGiveUp()
	{
		using (GameRun run = new GameRun())
		{
			Player me = run.StartAsPlayer();
			foreach (Player p in run.Server.State.Players.Values) foreach (Mitama m in p.Mitama) m.Stamina = 10;
			me.HougyokuFree = 1;
			Restart(run);
			run.WaitFor("button PushBack");
			QuestTest.Tap(run, "PushBack");
			Sortie(run, "Tenko");
			Assert.Equal(20, PartyHp(Turn(run)));
			Fall(run);
			run.WaitFor("label Label \"Use 1 Hougyoku to continue?\\n(You have 1)\"");
			QuestTest.Tap(run, "YesButton");
			Assert.Equal(20, PartyHp(Turn(run)));
			Assert.Equal(0u, me.Hougyoku);

			Fall(run);
			run.WaitFor("label Label \"Use 1 Hougyoku to continue?\\n(You have 0)\"");
			QuestTest.Tap(run, "YesButton");
			run.WaitFor("label Label \"Not enough Hougyoku to continue.\\nBuy Hougyoku now?\"");
			QuestTest.Tap(run, "YesButton");
			run.WaitFor("label Label \"Purchases are not available right now.\"");
			QuestTest.Tap(run, "ClickedOKBtn");
			run.WaitFor("label Label \"Use 1 Hougyoku to continue?\\n(You have 0)\"");
			QuestTest.Tap(run, "NoButton");
			run.WaitFor("label Label \"Give up this battle?\"");
			QuestTest.Tap(run, "YesButton");
			run.WaitFor("button PushTipsOkButton");
			Assert.NotNull(me.Battle);
			QuestTest.Tap(run, "PushTipsOkButton");
			run.WaitFor("button QuestButton\n");
			Assert.Null(me.Battle);
			Assert.Equal((byte)StatusType.STT_WORKING, me.JobsOf(Normal)[1].Status);
			Assert.Equal(0u, me.Experience);
		}
	}

	// Quit in the middle of the battle (the first enemy felled, the party hit): the next start's title sees the battle in
	// progress (m_battle_f), RESTART_BATTLE, and the battle goes on from the suspend file: the same party HP, the same enemy. A suspend file of another version
	// is refused: the battle starts over from RESTART_BATTLE's data, at full HP with every enemy.
	[Fact]
	public void ABattleResumesAfterARestart()
	{
		using (GameRun run = new GameRun())
		{
			Player me = run.StartAsPlayer();
			Sortie(run, "Tenko");
			int full = PartyHp(Turn(run));
			foreach (bool right in new[] { false, true, true })
			{
				QuestTest.Tap(run, "PushKind1");
				QuestTest.Answer(run, right);
				Turn(run);
			}
			run.Do("wait 60");
			string before = run.Do("show");
			int hp = PartyHp(before);
			Assert.True(hp < full);
			Assert.Equal(new[] { "enm_0002" }, Enemies(before));

			Restart(run);
			string after = Turn(run);
			Assert.Equal(hp, PartyHp(after));
			Assert.Equal(Enemies(before), Enemies(after));

			string file = Path.Combine(run.DeviceDir, "BattleSuspend", "BattleSuspendData.txt");
			Type manager = typeof(DataManager).Assembly.GetType("BattleSuspendManager");
			string key = (string)manager.GetField("c_key", BindingFlags.NonPublic | BindingFlags.Static).GetRawConstantValue();
			string iv = (string)manager.GetField("c_iv", BindingFlags.NonPublic | BindingFlags.Static).GetRawConstantValue();
			string json = DataManager.DecryptTextAsset(File.ReadAllText(file), key, iv).TrimEnd('\0');
			Assert.Contains("\"m_minor_version\":10", json);
			File.WriteAllText(file, DataManager.EncryptTextAsset(json.Replace("\"m_minor_version\":10", "\"m_minor_version\":9"), key, iv));

			Restart(run);
			string fresh = Turn(run);
			Assert.Equal(full, PartyHp(fresh));
			Assert.Equal(new[] { "enm_0001", "enm_0002" }, Enemies(fresh));
			Assert.NotNull(me.Battle);
		}
	}

	// The first battle (the route's index 0) is announced as battle 1 of the job's 3.
	[Fact]
	public void TheFirstBattleIsAnnouncedAsOne()
	{
		using (GameRun run = new GameRun())
		{
			run.StartAsPlayer();
			Sortie(run, "Tenko");
			string screen = run.WaitFor("btl_prt_route_num_");
			Assert.Equal("01", Regex.Match(screen, "btl_prt_route_num_(\\d+)").Groups[1].Value);
		}
	}

	// Job 1 from the area screen with the given helper and the first deck, past the start event.
	static void Sortie(GameRun run, string helper)
	{
		QuestTest.OpenJobs(run);
		QuestTest.Tap(run, "1");
		run.WaitFor("label Label \"" + helper + "\"");
		QuestTest.Tap(run, helper);
		run.WaitFor("button ClickedSallyButton");
		QuestTest.Tap(run, "ClickedSallyButton");
		run.WaitFor("button PushSkipButton");
		QuestTest.Tap(run, "PushSkipButton");
	}

	// The device starts again, past the title (the game reads the player's Hougyoku and mitama only there).
	static void Restart(GameRun run)
	{
		run.Start();
		run.WaitFor("touch CollisionBox");
		run.Do("wait 100");
		run.Do("tap CollisionBox");
	}

	// Wrong answers until the enemies' turn fells the party.
	static void Fall(GameRun run)
	{
		AnswerUntil(run, "to continue?", false);
	}

	// The next choice of question: the categories and the menu take taps again.
	static string Turn(GameRun run)
	{
		for (int frame = 0; frame < 6000; frame += 10)
		{
			string screen = run.Do("show");
			if (screen.Contains("button PushKind1\n") && screen.Contains("button PushMenuButton\n") && !screen.Contains("button PushAns")) return screen;
			run.Do("wait 10");
		}
		return run.WaitFor("button PushMenuButton\n");
	}

	// The screen once its counters stop counting.
	static string Settled(GameRun run)
	{
		string screen = run.Do("show");
		for (int i = 0; i < 100; i++)
		{
			run.Do("wait 15");
			string next = run.Do("show");
			if (next == screen) break;
			screen = next;
		}
		return screen;
	}

	static int PartyHp(string screen)
	{
		return int.Parse(Regex.Match(screen, "label Label \"(\\d+)/\\d+\"").Groups[1].Value);
	}

	static List<string> Enemies(string screen)
	{
		return Regex.Matches(screen, "sprite ActiveSprite (enm_\\d+)").Cast<Match>().Select(m => m.Groups[1].Value).ToList();
	}

	// The damage numbers of an attack as they show (each counts up to its value, the first goes first), added up.
	static int ShownDamage(GameRun run)
	{
		List<int> shown = new List<int>();
		for (int frame = 0; frame < 600; frame += 2)
		{
			List<int> labels = Regex.Matches(run.Do("show"), "label damageLabel \"(\\d+)\"").Cast<Match>().Select(m => int.Parse(m.Groups[1].Value)).ToList();
			if (labels.Count < shown.Count) break;
			shown = labels.Select((v, i) => Math.Max(v, i < shown.Count ? shown[i] : 0)).ToList();
			run.Do("wait 2");
		}
		return shown.Sum();
	}

	// Right (or wrong) answers until the screen shows the text.
	static string AnswerUntil(GameRun run, string text, bool right = true)
	{
		for (int i = 0; i < 400; i++)
		{
			string screen = run.Do("show");
			if (screen.Contains(text)) return screen;
			if (screen.Contains("button PushKind1\n") && screen.Contains("button PushMenuButton\n") && !screen.Contains("button PushAns"))
			{
				QuestTest.Tap(run, "PushKind1");
				QuestTest.Answer(run, right);
			}
			run.Do("wait 10");
		}
		return run.WaitFor(text);
	}

	// Taps (the result's steps move on by a tap, its reward windows by their OK) until the screen shows the text.
	static string TapUntil(GameRun run, string name, string text)
	{
		for (int i = 0; i < 100; i++)
		{
			string screen = run.Do("show");
			if (screen.Contains(text)) return screen;
			run.Do("tap " + (screen.Contains("button ClickedJobRewardBtn\n") ? "ClickedJobRewardBtn" : name));
			run.Do("wait 30");
		}
		return run.WaitFor(text);
	}
}
