// Stand-in for the Unity engine: the host's side of the player (scene table, paths, frames) and the typed commands
// that stand in for the touch screen: tap NAME, drag NAME DX DY, type NAME TEXT, wait N, show, quit. `tap` with no name
// presses the screen itself (the two frames of Input, down then up, with no messages sent), for screens that read Input
// directly. `drag` presses NAME, moves the touch by DX, DY (in the screen layout's units, y up) and lifts it.
// NAME#N names the N-th (from 1, in show's order) of several objects that share a name or a shown text.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	// Implemented by the NGUI stand-in's widgets: `show` prints Describe(); `tap`/`type` find a widget by ShownText.
	public interface IStandInWidget
	{
		string Describe();
		string ShownText { get; }
	}

	// Implemented by the NGUI stand-in's input field: `type` sets its value and submits it.
	public interface IStandInInput
	{
		void TypeText(string text);
	}

	public static class Host
	{
		static string resourcesPath, persistentDataPath;
		static TextWriter output;

		// Scene name -> scene class (a MonoBehaviour), what Unity's scene files would hold.
		public static Dictionary<string, Type> Scenes { get; set; } = new Dictionary<string, Type>();
		// Extra lines for `show`.
		public static List<Func<string>> ShowExtras { get; set; } = new List<Func<string>>();
		public static bool QuitRequested { get; set; }

		public static string ResourcesPath
		{
			get
			{
				if (resourcesPath != null) return resourcesPath;
				Assembly game = null;
				foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies()) if (a.GetName().Name == "Game") game = a;
				game = game ?? Assembly.GetEntryAssembly() ?? typeof(Host).Assembly;
				return Path.Combine(Path.GetDirectoryName(Path.GetFullPath(game.Location)), "Resources");
			}
			set { resourcesPath = value; }
		}

		public static string PersistentDataPath
		{
			get { return persistentDataPath ?? Path.Combine(Path.Combine(Environment.CurrentDirectory, "run"), "persistent"); }
			set { persistentDataPath = value; PlayerPrefs.Forget(); }
		}

		internal static string Resources() { return ResourcesPath; }
		internal static string PersistentData()
		{
			string p = Path.GetFullPath(PersistentDataPath);
			Directory.CreateDirectory(p);
			return p;
		}

		internal static void Print(string line) { (output ?? Console.Out).WriteLine(line); }

		public static void LoadFirstScene(string name) { Player.LoadLevel(name); }
		public static void Frame() { Player.Frame(null); }
		public static void Frames(int n) { for (int i = 0; i < n && !QuitRequested; i++) Player.Frame(null); }
		// The player ends: no more frames, and the requests still in flight are waited for, so nothing runs on after it.
		public static void Shutdown() { QuitRequested = true; WWW.WaitForAll(); }

		// Reads commands until `quit`, the end of the input or Application.Quit.
		public static void Run(TextReader input, TextWriter writer)
		{
			TextWriter before = output;
			output = writer;
			try
			{
				string line;
				while (!QuitRequested && (line = input.ReadLine()) != null)
				{
					writer.Write(Execute(line));
					writer.Flush();
				}
			}
			finally { output = before; }
		}

		// Runs one command and returns what it printed.
		public static string Execute(string commandLine)
		{
			StringWriter sw = new StringWriter();
			TextWriter before = output;
			output = sw;
			try { Command(commandLine.Trim()); }
			finally { output = before; }
			return sw.ToString();
		}

		static void Command(string line)
		{
			if (line == "" || line.StartsWith("#")) return;
			int sp = line.IndexOf(' ');
			string cmd = sp < 0 ? line : line.Substring(0, sp), rest = sp < 0 ? "" : line.Substring(sp + 1).Trim();
			switch (cmd)
			{
				case "tap": Tap(rest); break;
				case "drag":
					string[] d = rest.Split(' ');
					float dx, dy;
					if (d.Length == 3 && float.TryParse(d[1], out dx) && float.TryParse(d[2], out dy)) Tap(d[0], new Vector2(dx, dy));
					else Print("drag: NAME DX DY");
					break;
				case "type":
					int sp2 = rest.IndexOf(' ');
					Type(sp2 < 0 ? rest : rest.Substring(0, sp2), sp2 < 0 ? "" : rest.Substring(sp2 + 1));
					break;
				case "wait":
					int n;
					if (int.TryParse(rest, out n)) Frames(n); else Print("wait: not a number of frames: " + rest);
					break;
				case "show": Show(); break;
				case "quit": QuitRequested = true; break;
				default: Print("unknown command: " + cmd); break;
			}
		}

		// The active object of that name, else the active widget showing that text; the most recent one wins.
		static GameObject Target(string name)
		{
			GameObject named = null, shown = null;
			foreach (GameObject g in Player.Objects())
			{
				if (!g.activeInHierarchy) continue;
				if (g.name == name) named = g;
				foreach (Component c in g.components)
				{
					IStandInWidget w = c as IStandInWidget;
					if (w != null && (!(c is Behaviour) || ((Behaviour)c).enabled) && w.ShownText == name) shown = g;
				}
			}
			if (named != null || shown != null) return named ?? shown;
			// NAME#N: the N-th (from 1, in show's order) of several active objects of that name or showing that text.
			int hash = name.LastIndexOf('#'), n;
			if (hash < 0 || !int.TryParse(name.Substring(hash + 1), out n) || n < 1) return null;
			List<GameObject> all = new List<GameObject>();
			foreach (GameObject g in Player.Objects())
				if (g.transform.parent == null) Matches(g, name.Substring(0, hash), all);
			return n <= all.Count ? all[n - 1] : null;
		}

		static void Matches(GameObject g, string name, List<GameObject> all)
		{
			if (!g.activeInHierarchy) return;
			if (g.name == name || g.components.Any(c => c is IStandInWidget && (!(c is Behaviour) || ((Behaviour)c).enabled) && ((IStandInWidget)c).ShownText == name)) all.Add(g);
			foreach (Transform child in g.transform.children.ToArray()) Matches(child.gameObject, name, all);
		}

		// A tap, or with a move, a drag: the press, then OnDrag with the move, then the release (no click).
		static void Tap(string name, Vector2? move = null)
		{
			if (name == "")
			{
				Input.Press(new Vector3(Screen.width / 2f, Screen.height / 2f, 0f));
				Player.Frame(null);
				Input.Release();
				Player.Frame(null);
				return;
			}
			GameObject target = Target(name);
			if (target == null) { Print("tap: nothing named or showing \"" + name + "\""); return; }
			GameObject receiver = null;
			for (Transform t = target.transform; t != null && receiver == null; t = t.parent)
				foreach (Collider c in t.gameObject.GetComponents<Collider>()) if (c.enabled) receiver = t.gameObject;
			if (receiver == null) { Print("tap: \"" + name + "\" has no collider to take the tap"); return; }
			Camera cam = receiver.GetComponentInParent<Camera>() ?? Object.FindObjectOfType<Camera>();
			// NGUI sends nothing through a camera whose UICamera is disabled: the touch happens, nothing takes it.
			bool off = cam != null && cam.GetComponents<Behaviour>().Any(b => b.GetType().Name == "UICamera" && !b.enabled);
			if (off) Print("tap: input is off");
			Input.Press(cam != null ? cam.WorldToScreenPoint(receiver.transform.position) : new Vector3(Screen.width / 2f, Screen.height / 2f, 0f));
			Player.Frame(() => { if (!off) receiver.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver); });
			if (move != null) Player.Frame(() => { if (!off) receiver.SendMessage("OnDrag", move.Value, SendMessageOptions.DontRequireReceiver); });
			Input.Release();
			Player.Frame(() =>
			{
				if (off) return;
				receiver.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
				if (move == null) receiver.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
			});
		}

		static void Type(string name, string text)
		{
			GameObject target = Target(name);
			// The field on the object or a child, else the field the found object (e.g. its shown text) belongs to.
			IStandInInput field = target != null ? target.GetComponentInChildren<IStandInInput>() ?? target.GetComponentInParent<IStandInInput>() : null;
			if (field == null) { Print("type: no input field named or showing \"" + name + "\""); return; }
			field.TypeText(text);
			Player.Frame(null);
		}

		static void Show()
		{
			foreach (GameObject g in Player.Objects())
				if (g.transform.parent == null) Show(g, 0);
			foreach (Func<string> extra in ShowExtras)
			{
				string s = extra();
				if (s != null) Print(s);
			}
		}

		// The widgets' lines, and `touch Name` for an object that takes taps (an enabled collider) but shows no button.
		static void Show(GameObject g, int depth)
		{
			if (!g.activeInHierarchy) return;
			List<string> lines = new List<string>();
			foreach (Component c in g.components)
			{
				IStandInWidget w = c as IStandInWidget;
				string d = w != null ? w.Describe() : null;
				if (d != null) lines.Add(d);
			}
			if (g.GetComponents<Collider>().Any(c => c.enabled) && !lines.Any(l => l.StartsWith("button "))) lines.Add("touch " + g.name);
			foreach (string line in lines) Print(new string(' ', depth * 2) + line);
			bool shown = lines.Count > 0;
			foreach (Transform child in g.transform.children.ToArray()) Show(child.gameObject, shown ? depth + 1 : depth);
		}
	}
}
