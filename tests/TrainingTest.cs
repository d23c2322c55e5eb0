using System;
using System.IO;
using System.Linq;
using Xunit;

public class TrainingTest
{
	static string Fight(GameRun run, string until, TextWriter o)
	{
		var rows = Directory.GetFiles(StandInServer.GameServer.DefaultDataDir, "T_QUIZ_*SEL_*.txt").SelectMany(File.ReadAllLines).Select(l => l.Split('\t')).Where(r => r.Length > 5 && r[1].Length > 0).ToList();
		for (int i = 0; i < 400; i++)
		{
			string screen = run.Do("show");
			if (screen.Contains(until)) return screen;
			if (screen.Contains("button PushAns1"))
			{
				var row = rows.FirstOrDefault(r => screen.Contains("\"" + r[1]));
				if (row == null) { run.Do("wait 5"); continue; }
				o.WriteLine("Q " + row[1] + " -> " + row[4]);
				run.Do("tap " + row[4]);
				run.Do("wait 30");
			}
			else if (screen.Contains("button PushTipsOkButton")) { o.WriteLine("T"); run.Do("tap PushTipsOkButton"); }
			else if (screen.Contains("com_win_runking")) { o.WriteLine("H"); run.Do("wait 20"); run.Do("tap"); run.Do("wait 5"); run.Do("tap"); run.Do("wait 20"); }
			else if (screen.Contains("button PushKind1\n")) { o.WriteLine("K"); run.Do("tap PushKind1"); }
			else { o.WriteLine("W " + string.Join("|", screen.Split('\n').Where(l => l.StartsWith("button") || l.StartsWith("label")).ToArray())); run.Do("wait 10"); }
		}
		return run.Do("show");
	}

	// scratch: runs /tmp/tr/script.txt
	[Fact]
	public void Explore()
	{
		string script = "/tmp/tr/script.txt";
		if (!File.Exists(script) || Environment.GetEnvironmentVariable("TR_EXPLORE") != "1") return;
		using (GameRun run = new GameRun())
		using (StreamWriter o = new StreamWriter("/tmp/tr/out.txt"))
		{
			o.AutoFlush = true;
			StandInServer.Player p = null;
			foreach (string line in File.ReadAllLines(script))
			{
				if (line.Trim() == "" || line.StartsWith("#")) continue;
				o.WriteLine(">> " + line);
				try
				{
					if (line == "player") p = run.StartAsPlayer();
					else if (line == "restart") run.Start();
					else if (line == "decks") { foreach (var d in p.Decks) d[0] = p.Decks[0][0]; }
					else if (line == "title") { run.Start(); run.WaitFor("touch CollisionBox"); run.Do("wait 100"); run.Do("tap CollisionBox"); run.WaitFor("button PushBack"); run.Do("tap PushBack"); }
					else if (line.StartsWith("set ")) { string[] a = line.Split(' '); var f = typeof(StandInServer.Player).GetField(a[1]); f.SetValue(p, Convert.ChangeType(a[2], f.FieldType)); }
					else if (line == "state") o.WriteLine("rank " + p.TrainingRank + " pt " + p.TrainingPoint + " daily " + p.CompePointDaily + " total " + p.CompePointTotal + " haku " + p.Haku + " exp " + p.Experience + " hougyoku " + p.Hougyoku + " pp " + p.PlaypointFull + " training " + (p.Training != null) + " presents " + p.Presents.Count);
					else if (line.StartsWith("waitfor ")) o.WriteLine(run.WaitFor(line.Substring(8)));
					else if (line.StartsWith("autobattle ")) o.WriteLine(Fight(run, line.Substring(11), o));
					else o.WriteLine(run.Do(line));
				}
				catch (Exception e) { o.WriteLine("EXC " + e); }
			}
		}
	}
}
