// Stand-in for the Unity engine: Time, Random, Debug, Application, Screen, Input, PlayerPrefs, device and settings holders, attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class Time
	{
		internal const float Step = 1f / 30f;
		static double mTime, mRealtime, mFixedTime;
		static int mFrameCount;
		static bool inFixed;
		internal static double levelLoadTime;

		public static float timeScale { get; set; } = 1f;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float time { get { return (float)mTime; } }
		/// <summary>
		/// deltaTime here is the fixed 1/30 step times timeScale, whatever the frame really took,
		/// while Unity measures the actual frame time.
		/// </summary>
		public static float deltaTime { get { return inFixed ? fixedDeltaTime : Step * timeScale; } }
		public static float smoothDeltaTime { get { return Step * timeScale; } }
		public static float realtimeSinceStartup { get { return (float)mRealtime; } }
		// Whether the clock has reached t, allowing for float rounding.
		internal static bool Reached(float t) { return mTime + 1E-05 >= t; }
		public static int frameCount { get { return mFrameCount; } }

		/// <summary>
		/// realtimeSinceStartup also moves by one fixed step per frame, not by the wall clock as in
		/// Unity.
		/// </summary>
		internal static void Advance() { mFrameCount++; mTime += (double)Step * timeScale; mRealtime += Step; }
		internal static bool FixedDue() { return mFixedTime + fixedDeltaTime <= mTime + 1E-05; }
		internal static void BeginFixed() { mFixedTime += fixedDeltaTime; inFixed = true; }
		internal static void EndFixed() { inFixed = false; }
	}

	public static class Random
	{
		/// <summary>
		/// This stub seeds with 0, so every run draws the same sequence until seed is set, unlike
		/// Unity, which picks a different seed at startup.
		/// </summary>
		static System.Random rng = new System.Random(0);
		static int mSeed;
		public static int seed { get { return mSeed; } set { mSeed = value; rng = new System.Random(value); } }
		public static float value { get { return (float)rng.NextDouble(); } }
		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
		public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
		public static Vector2 insideUnitCircle
		{
			get { float a = Range(0f, Mathf.PI * 2f), r = Mathf.Sqrt(value); return new Vector2(Mathf.Cos(a) * r, Mathf.Sin(a) * r); }
		}
	}

	public static class Debug
	{
		/// <summary>
		/// Logging is off unless the UNITY_DEBUG environment variable is "1", and then goes to
		/// standard error, unlike Unity, which always logs to its console; isDebugBuild follows the
		/// same variable.
		/// </summary>
		static readonly bool on = Environment.GetEnvironmentVariable("UNITY_DEBUG") == "1";
		public static bool isDebugBuild { get { return on; } }
		static void Write(string kind, object message) { if (on) Console.Error.WriteLine(kind + (message == null ? "Null" : message.ToString())); }
		public static void Log(object message) { Write("", message); }
		public static void Log(object message, Object context) { Write("", message); }
		public static void LogWarning(object message) { Write("Warning: ", message); }
		public static void LogWarning(object message, Object context) { Write("Warning: ", message); }
		public static void LogError(object message) { Write("Error: ", message); }
		public static void LogError(object message, Object context) { Write("Error: ", message); }
		/// <summary>
		/// DrawLine and Break do nothing in this stub.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
		public static void Break() { }
	}

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }

	public static class Application
	{
		/// <summary>
		/// This stub always reports Android, and OpenURL below only prints the address instead of
		/// opening it.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static bool isPlaying { get { return true; } }
		public static string persistentDataPath { get { return Host.PersistentData(); } }
		public static string loadedLevelName { get; internal set; } = "";
		public static string bundleIdentifier { get { return "com.standin.game"; } }
		public static void LoadLevel(string name) { Player.RequestLevel(name); }
		public static AsyncOperation LoadLevelAsync(string name) { return Player.RequestLevel(name); }
		public static void OpenURL(string url) { Host.Print("OpenURL " + url); }
		public static void Quit() { Host.QuitRequested = true; }
	}

	public static class Screen
	{
		/// <summary>
		/// The screen size is fixed at 640 by 960.
		/// </summary>
		public static int width { get { return 640; } }
		public static int height { get { return 960; } }
	}

	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }
	public enum KeyCode { None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32 }

	public struct Touch
	{
		public Vector2 position { get; internal set; }
		public TouchPhase phase { get; internal set; }
	}

	// Mouse button 0 and one touch, driven by the typed `tap`.
	public static class Input
	{
		static bool down, held, up;
		static Vector3 pos = new Vector3(320f, 480f, 0f);
		internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>(), keysHeld = new HashSet<KeyCode>();

		internal static void Press(Vector3 at) { pos = at; down = held = true; up = false; }
		internal static void Release() { up = true; held = false; }
		internal static void EndFrame() { down = up = false; keysDown.Clear(); }

		public static Vector3 mousePosition { get { return pos; } }
		public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		public static bool GetKey(KeyCode key) { return keysHeld.Contains(key); }
		public static int touchCount { get { return down || held || up ? 1 : 0; } }
		/// <summary>
		/// This stub ignores the index: while a touch is active, any index gives that one touch,
		/// where Unity throws for an index at or past touchCount.
		/// </summary>
		public static Touch GetTouch(int index)
		{
			if (touchCount == 0) throw new ArgumentException("Index out of bounds.");
			return new Touch { position = pos, phase = down ? TouchPhase.Began : (up ? TouchPhase.Ended : TouchPhase.Stationary) };
		}
		public static Touch[] touches { get { return touchCount == 0 ? new Touch[0] : new[] { GetTouch(0) }; } }
	}

	// Kept in a file under persistentDataPath, written through on every change.
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;

		static string File() { return Path.Combine(Host.PersistentData(), "PlayerPrefs.txt"); }
		static Dictionary<string, string> Values()
		{
			if (values != null) return values;
			values = new Dictionary<string, string>();
			if (System.IO.File.Exists(File()))
				foreach (string line in System.IO.File.ReadAllLines(File(), Encoding.UTF8))
				{
					int tab = line.IndexOf('\t');
					if (tab > 0) values[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
				}
			return values;
		}
		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unescape(string s)
		{
			StringBuilder b = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 == s.Length) { b.Append(s[i]); continue; }
				char e = s[++i];
				b.Append(e == 't' ? '\t' : e == 'n' ? '\n' : e == 'r' ? '\r' : e);
			}
			return b.ToString();
		}
		static void Write()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> p in Values()) lines.Add(Escape(p.Key) + "\t" + Escape(p.Value));
			System.IO.File.WriteAllLines(File(), lines.ToArray(), new UTF8Encoding(false));
		}
		static void Set(string key, string value) { Values()[key] = value; Write(); }
		static string Get(string key) { string v; return Values().TryGetValue(key, out v) ? v : null; }

		public static bool HasKey(string key) { return Values().ContainsKey(key); }
		public static void SetString(string key, string value) { Set(key, value); }
		public static void SetInt(string key, int value) { Set(key, value.ToString()); }
		public static void SetFloat(string key, float value) { Set(key, value.ToString("R", System.Globalization.CultureInfo.InvariantCulture)); }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return Get(key) ?? defaultValue; }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { int v; return int.TryParse(Get(key), out v) ? v : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue)
		{
			float v;
			return float.TryParse(Get(key), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out v) ? v : defaultValue;
		}
		public static void DeleteAll() { Values().Clear(); Write(); }
		public static void Save() { Write(); }
		internal static void Forget() { values = null; }
	}

	public static class SystemInfo
	{
		public static string deviceModel { get { return "StandIn Device"; } }
		public static string operatingSystem { get { return "Android OS 4.4.2 / API-19"; } }
	}

	public static class QualitySettings { public static int vSyncCount { get; set; } }
	public static class RenderSettings { public static Color ambientLight { get; set; } }
	public static class Profiler { public static uint usedHeapSize { get { return (uint)GC.GetTotalMemory(false); } } }

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	/// <summary>
	/// The menu name is ignored here; in Unity it places the component in the Add Component menu.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class DisallowMultipleComponent : Attribute { }
}
