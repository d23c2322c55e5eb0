using System;
using System.IO;
using Xunit;

public class GachaTest
{
	static void Apply(StandInServer.Player p, string line)
	{
		string[] a = line.Split(' ');
		if (a[0] == "ticket") p.Tickets[ushort.Parse(a[1])] = ushort.Parse(a[2]);
		else typeof(StandInServer.Player).GetField(a[1]).SetValue(p, Convert.ChangeType(a[2], typeof(StandInServer.Player).GetField(a[1]).FieldType));
	}

	// scratch: runs /tmp/gs/script.txt
	[Fact]
	public void Explore()
	{
		string script = "/tmp/gs/script.txt";
		if (!File.Exists(script)) return;
		using (GameRun run = new GameRun())
		using (StreamWriter o = new StreamWriter("/tmp/gs/out.txt"))
		{
			o.AutoFlush = true;
			StandInServer.Player p = null;
			System.Collections.Generic.List<string> pre = new System.Collections.Generic.List<string>();
			foreach (string line in File.ReadAllLines(script))
			{
				if (line.Trim() == "" || line.StartsWith("#")) continue;
				o.WriteLine(">> " + line);
				try
				{
					if (line == "player") p = run.StartAsPlayer("Tester", 0, q => { p = q; foreach (string l in pre) Apply(q, l); });
					else if (p == null && (line.StartsWith("set ") || line.StartsWith("ticket "))) pre.Add(line);
					else if (line.StartsWith("set ") || line.StartsWith("ticket ")) Apply(p, line);
					else if (line.StartsWith("paid ")) { string[] a = line.Split(' '); AppDomain d = (AppDomain)typeof(GameRun).GetField("domain", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(run); ((Store)d.CreateInstanceAndUnwrap(typeof(Store).Assembly.FullName, typeof(Store).FullName)).Paid(a[1], a[2]); }
					else if (line == "state") o.WriteLine("hougyoku free " + p.HougyokuFree + " paid " + p.HougyokuPaid + " friendship " + p.Friendship + " mitama " + p.Mitama.Count + "/" + p.MitamaLimit + " [" + string.Join(",", p.Mitama.ConvertAll(m => m.Uid + ":" + m.Id).ToArray()) + "] presents " + p.Presents.Count + " friendlimit " + p.FriendLimit + " cmduid " + p.CommandUid + " ppfull " + p.PlaypointFull + " month " + p.MonthCharges + " tickets " + string.Join(",", new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<ushort,ushort>>(p.Tickets).ConvertAll(k => k.Key + ":" + k.Value).ToArray()));
					else if (line.StartsWith("waitfor ")) o.WriteLine(run.WaitFor(line.Substring(8)));
					else o.WriteLine(run.Do(line));
				}
				catch (Exception e) { o.WriteLine("EXC " + e.Message); }
			}
		}
	}
}

public sealed class Store : MarshalByRefObject
{
	public void Paid(string id, string price) { GoogleIAB.SetNextPurchasePaidForTest(id, price); }
}
