using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using StandInServer;

// One run of the game against a stand-in server of its own on a free loopback port. The game runs in an
// AppDomain of its own, so each start (and each restart) begins with fresh statics, as a new process would;
// the server and the device's files (persistentDataPath) outlive restarts.
public sealed class GameRun : IDisposable
{
	public readonly GameServer Server;
	public readonly string DeviceDir;
	AppDomain domain;
	GameProcess game;

	readonly bool ownServer;

	public GameRun() : this(null) { }

	// Another device (a device folder of its own) on the given run's server; null: a server of its own.
	public GameRun(GameRun sameServer)
	{
		ownServer = sameServer == null;
		DeviceDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		if (ownServer)
		{
			Server = new GameServer(FreePort(), GameServer.DefaultDataDir);
			Server.Log = TextWriter.Null;
			Server.Start();
		}
		else Server = sameServer.Server;
		int port = Server.Port;
		string net = Path.Combine(DeviceDir, "Net");
		Directory.CreateDirectory(net);
		string root = "http://127.0.0.1:" + port + "/";
		File.WriteAllText(Path.Combine(net, "NetConfig.txt"),
			"URL=" + root + "api\nSSL=" + root + "api\nKEY=" + Server.Key + "\nASSET=" + root + "asset/\nHTML=" + root + "html/\nTYPE=81\n");
	}

	// Starts the game (again), from the first scene.
	public void Start()
	{
		Stop();
		domain = AppDomain.CreateDomain("game", null, AppDomain.CurrentDomain.SetupInformation);
		game = (GameProcess)domain.CreateInstanceAndUnwrap(typeof(GameProcess).Assembly.FullName, typeof(GameProcess).FullName);
		game.Boot(DeviceDir);
	}

	// A returning player past the tutorial: the device's first start reaches the title (LOGIN finds no account),
	// the server creates the account for it as CREATE_PLAYER does, with the tutorial done, and the game starts
	// again, logs in and is tapped on, past the news, to the area screen (today's login bonus already given). setUp changes
	// the server's player before that login (the game reads the player's belongings at login). Returns the server's player.
	public Player StartAsPlayer(string name = "Tester", byte starter = 0, Action<Player> setUp = null)
	{
		Start();
		WaitFor("touch CollisionBox");
		string uuid = game.Uuid();
		Server.Answer(new System.Collections.Generic.Dictionary<string, string> {
			{ "proto", ((int)Proto.PROTO_CREATE_PLAYER).ToString() },
			{ "param", LitJson.JsonMapper.ToJson(new S_SEND_CREATE_PLAYER_DATA { m_uuid = uuid, m_name = name, m_init = starter, m_birth_year = 2000, m_birth_month = 1, m_birth_day = 1 }) },
		});
		Player player = Server.State.PlayerByUuid(uuid);
		player.TutorialCounter = TutorialDone;
		player.LastBonusDay = DateTime.Now.Date;
		if (setUp != null) setUp(player);
		LogIn();
		return player;
	}

	// The game started again on the device, through the title and the news to the area screen.
	public void LogIn()
	{
		Start();
		WaitFor("touch CollisionBox");
		Do("wait 100");
		Do("tap CollisionBox");
		WaitFor("button PushBack");
		Do("tap PushBack");
	}

	// TutorialManager: the tutorial runs while the counter is below 6.
	public const byte TutorialDone = 6;

	// Runs one typed command (tap NAME, type NAME TEXT, wait N, show) and returns what it printed.
	public string Do(string command)
	{
		return game.Execute(command);
	}

	// Runs frames until the screen shows the text, at most the given number of frames; returns the screen.
	public string WaitFor(string text, int frames = 3000)
	{
		string screen = game.WaitFor(text, frames);
		if (!screen.Contains(text)) throw new Exception("\"" + text + "\" never showed. The screen:\n" + screen);
		return screen;
	}

	public void Stop()
	{
		if (domain != null)
		{
			game.Shutdown();
			AppDomain.Unload(domain);
		}
		domain = null;
	}

	public void Dispose()
	{
		Stop();
		if (ownServer) Server.Stop();
		try { Directory.Delete(DeviceDir, true); } catch (IOException) { }
	}

	static int FreePort()
	{
		TcpListener l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int port = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		return port;
	}
}

// The game's side, inside its AppDomain: the start's own boot, then typed commands.
public sealed class GameProcess : MarshalByRefObject
{
	public void Boot(string deviceDir)
	{
		UnityEngine.Host.PersistentDataPath = deviceDir;
		UnityEngine.Host.ResourcesPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources");
		Program.Boot();
	}

	public string Uuid()
	{
		return VConfigData.GetUUID();
	}

	public void Shutdown()
	{
		UnityEngine.Host.Shutdown();
	}

	public string Execute(string command)
	{
		return UnityEngine.Host.Execute(command);
	}

	public string WaitFor(string text, int frames)
	{
		string screen = "";
		for (int i = 0; i <= frames; i += 10)
		{
			screen = UnityEngine.Host.Execute("show");
			if (screen.Contains(text)) break;
			UnityEngine.Host.Frames(10);
		}
		return screen;
	}

	public override object InitializeLifetimeService() { return null; }
}
