using System;
using System.IO;
using System.Linq;
using StandInServer;
using Xunit;

public class MitamaTest
{
	// scratch: runs /tmp/mitama/script.txt
	[Fact]
	public void Explore()
	{
		string script = "/tmp/mitama/script.txt";
		if (!File.Exists(script) || Environment.GetEnvironmentVariable("MITAMA_EXPLORE") == null) return;
		using (GameRun run = new GameRun())
		using (StreamWriter o = new StreamWriter("/tmp/mitama/out.txt"))
		{
			o.AutoFlush = true;
			StreamWriter slog = new StreamWriter("/tmp/mitama/server.log") { AutoFlush = true };
			run.Server.Log = slog;
			Player p = null;
			foreach (string line in File.ReadAllLines(script))
			{
				if (line.Trim() == "" || line.StartsWith("#")) continue;
				o.WriteLine(">> " + line);
				try
				{
					if (line == "player") p = run.StartAsPlayer();
					else if (line == "restart") { run.Start(); run.WaitFor("touch CollisionBox"); run.Do("wait 100"); run.Do("tap CollisionBox"); run.WaitFor("button PushBack"); run.Do("tap PushBack"); run.WaitFor("button MitamaButton"); }
					else if (line == "leaders") { foreach (var d in p.Decks) d[0] = p.Mitama[0].Uid; }
					else if (line.StartsWith("give ")) { foreach (string s in line.Substring(5).Split(' ')) { string[] il = s.Split(':'); Mitama m = run.Server.Master.NewMitama(int.Parse(il[0]), DateTime.Now); if (il.Length > 1) { m.Level = byte.Parse(il[1]); m.Experience = m.Level > 0 ? (uint)run.Server.Master.T("T_LEVEL_MITAMA")[m.Level, 1] : 0; run.Server.Master.SetStats(m); } m.Uid = p.NextMitamaUid++; p.Mitama.Add(m); p.Collection.Add(m.Id); } }
					else if (line.StartsWith("set ")) { string[] a = line.Split(' '); var f = typeof(Player).GetField(a[1]); f.SetValue(p, Convert.ChangeType(a[2], f.FieldType)); }
					else if (line.StartsWith("mset ")) { string[] a = line.Split(' '); Mitama m = p.FindMitama(ushort.Parse(a[1])); var f = typeof(Mitama).GetField(a[2]); f.SetValue(m, Convert.ChangeType(a[3], f.FieldType)); if (a[2] == "Level") run.Server.Master.SetStats(m); }
					else if (line.StartsWith("deck ")) { string[] a = line.Split(' '); for (int i = 0; i < 4; i++) p.Decks[int.Parse(a[1])][i] = i + 2 < a.Length ? ushort.Parse(a[i + 2]) : (ushort)0; }
					else if (line == "state") o.WriteLine("haku " + p.Haku + " hougyoku " + p.Hougyoku + " limit " + p.MitamaLimit + " cost " + p.CostLimit + " decks " + string.Join("|", p.Decks.Select(d => string.Join(",", d)).ToArray()) + "\n mitama " + string.Join(" ", p.Mitama.Select(m => m.Uid + ":" + m.Id + "/L" + m.Level + "/E" + m.Experience + (m.Favorite ? "/fav" : "") + (m.New ? "/new" : "")).ToArray()) + "\n collection " + string.Join(",", p.Collection) + " bonuses " + string.Join(",", p.CollectionBonuses) + " presents " + p.Presents.Count);
					else if (line.StartsWith("waitfor ")) o.WriteLine(run.WaitFor(line.Substring(8)));
					else o.WriteLine(run.Do(line));
				}
				catch (Exception e) { o.WriteLine("EXC " + e); }
			}
		}
	}
}
