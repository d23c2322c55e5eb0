// Stand-in for the game's server: the console program. Usage: mono Server.exe [port] [data folder]
// (defaults: the port of the shipped NetConfig's URL, and the Data folder beside Server.exe).
using System;
using System.Threading;

namespace StandInServer
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			NetSetting setting = GameServer.DefaultSetting;
			int port = args.Length > 0 ? int.Parse(args[0]) : setting.Port;
			string data = args.Length > 1 ? args[1] : GameServer.DefaultDataDir;
			GameServer server = new GameServer(port, data, setting.Key);
			server.Start();
			Console.WriteLine("server: listening on http://127.0.0.1:" + port + "/ (data " + data + ", " + server.Master.Files.Count + " files)");
			ManualResetEvent stop = new ManualResetEvent(false);
			Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
			stop.WaitOne();
			server.Stop();
			return 0;
		}
	}
}
