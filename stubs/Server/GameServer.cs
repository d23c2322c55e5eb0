// Stand-in for the game's server: a plain local HTTP server that answers the game's protocols from its own
// in-memory state and the master data, and serves the asset bundles. Not the real server.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading;
using LitJson;

namespace StandInServer
{
	/// <summary>Marks a handler method: JSONPack Name(Context, S_SEND_...) for one protocol.</summary>
	[System.AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
	public class HandlesAttribute : System.Attribute
	{
		public readonly Proto Proto;
		public HandlesAttribute(Proto proto) { Proto = proto; }
	}

	/// <summary>What a handler knows about the request: the player of the session (null on the plain protocols).</summary>
	public class Context
	{
		public Proto Proto;
		public string Sid;
		public Player Player;
		public DateTime Now;
	}

	/// <summary>
	/// The stand-in game server. Start() listens on 127.0.0.1:port; the game's NetConfig names
	/// URL/SSL (protocols), ASSET (bundles) and HTML (pages and banners) under it.
	/// </summary>
	public partial class GameServer
	{
		public readonly int Port;
		public readonly string DataDir;
		public readonly string Key;
		public readonly State State = new State();
		public readonly Master Master;
		public TextWriter Log = Console.Out;

		HttpListener listener;
		Thread thread;
		readonly Dictionary<Proto, MethodInfo> handlers = new Dictionary<Proto, MethodInfo>();
		readonly Random random = new Random(1);

		/// <summary>The shipped network setting (NetConfig.txt beside this assembly), if any.</summary>
		public static NetSetting DefaultSetting
		{
			get { return NetSetting.Read(Path.Combine(BaseDir, "NetConfig.txt")); }
		}

		/// <summary>The folder this assembly runs from.</summary>
		public static string BaseDir
		{
			get { return Path.GetDirectoryName(typeof(GameServer).Assembly.Location); }
		}

		/// <summary>The master data copied beside this assembly.</summary>
		public static string DefaultDataDir
		{
			get { return Path.Combine(BaseDir, "Data"); }
		}

		public GameServer(int port, string dataDir) : this(port, dataDir, DefaultSetting.Key) { }

		public GameServer(int port, string dataDir, string key)
		{
			Port = port;
			DataDir = dataDir;
			Key = key;
			Master = new Master(dataDir);
			foreach (MethodInfo m in typeof(GameServer).GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)) {
				foreach (HandlesAttribute a in m.GetCustomAttributes(typeof(HandlesAttribute), false)) {
					handlers[a.Proto] = m;
				}
			}
			Seed();
		}

		/// <summary>The protocols this server answers.</summary>
		public ICollection<Proto> Handled { get { return handlers.Keys; } }

		public void Start()
		{
			listener = new HttpListener();
			listener.Prefixes.Add("http://127.0.0.1:" + Port + "/");
			listener.Start();
			thread = new Thread(Loop);
			thread.IsBackground = true;
			thread.Start();
		}

		public void Stop()
		{
			if (listener == null) return;
			listener.Stop();
			listener.Close();
			listener = null;
			thread.Join(5000);
		}

		void Loop()
		{
			HttpListener l = listener;
			while (l != null && l.IsListening) {
				HttpListenerContext c;
				try {
					c = l.GetContext();
				} catch (Exception) {
					return;
				}
				try {
					Serve(c);
				} catch (Exception e) {
					Log.WriteLine("server: " + e);
					try { c.Response.StatusCode = 500; c.Response.Close(); } catch (Exception) { }
				}
			}
		}

		void Serve(HttpListenerContext c)
		{
			string path = c.Request.Url.AbsolutePath;
			byte[] body;
			string type = "application/octet-stream";
			int status = 200;
			if (path.StartsWith("/asset/")) {
				body = Bundle(Path.GetFileNameWithoutExtension(path.Substring(path.LastIndexOf('/') + 1)));
				if (body == null) status = 404;
			} else if (path.StartsWith("/html/")) {
				body = Page(path, out type);
			} else {
				string text;
				using (StreamReader r = new StreamReader(c.Request.InputStream, Encoding.UTF8)) text = r.ReadToEnd();
				Dictionary<string, string> form = Form.Parse(c.Request.ContentType, text, c.Request.Url.Query);
				body = Encoding.UTF8.GetBytes(Answer(form));
				type = "application/json; charset=utf-8";
			}
			c.Response.StatusCode = status;
			c.Response.ContentType = type;
			if (body == null) body = new byte[0];
			c.Response.ContentLength64 = body.Length;
			c.Response.OutputStream.Write(body, 0, body.Length);
			c.Response.Close();
		}

		/// <summary>
		/// One protocol request: the form fields proto, param and sid. Returns the reply's JSON. Errors are
		/// m_result codes (ProtoResult) in an HTTP 200 reply, as the game expects.
		/// </summary>
		public string Answer(Dictionary<string, string> form)
		{
			string protoText, param, sid;
			form.TryGetValue("proto", out protoText);
			form.TryGetValue("param", out param);
			form.TryGetValue("sid", out sid);
			sid = sid ?? "";
			int protoNumber;
			if (!int.TryParse(protoText, out protoNumber)) return Reply(Fail(ProtoResult.PRORES_INVALID_DATA));
			Proto proto = (Proto)protoNumber;
			lock (State) {
				JSONPack reply;
				Player player = null;
				try {
					if (!IsPlain(proto)) {
						Session s;
						if (sid.Length < 32 || !State.Sessions.TryGetValue(sid, out s)) {
							Trace(proto, null, ProtoResult.PRORES_SESSION_ID_INVALID);
							return Reply(Fail(ProtoResult.PRORES_SESSION_ID_INVALID));
						}
						player = State.Players[s.PlayerId];
						param = Crypto.DecryptParam(param ?? "", Key, sid.Substring(sid.Length - 32));
					}
					MethodInfo m;
					if (!handlers.TryGetValue(proto, out m)) {
						Trace(proto, player, ProtoResult.PRORES_INVALID_DATA);
						return Reply(Fail(ProtoResult.PRORES_INVALID_DATA));
					}
					Type sendType = m.GetParameters()[1].ParameterType;
					object request = string.IsNullOrEmpty(param) ? Activator.CreateInstance(sendType) : JsonMapper.ToObject(param, sendType);
					Context ctx = new Context { Proto = proto, Sid = sid, Player = player, Now = DateTime.Now };
					reply = (JSONPack)m.Invoke(this, new object[] { ctx, request });
				} catch (Exception e) {
					Exception inner = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
					Log.WriteLine("server: " + proto + ": " + inner);
					reply = Fail(ProtoResult.PRORES_INVALID_DATA);
				}
				Trace(proto, player, (ProtoResult)reply.m_result);
				return Reply(reply);
			}
		}

		void Trace(Proto proto, Player player, ProtoResult result)
		{
			Log.WriteLine("server: " + proto + " player " + (player != null ? player.Id : 0) + " -> " + (result == ProtoResult.PRORES_SUCCESS ? "ok" : (int)result + " " + result));
		}

		/// <summary>The protocols the game sends unencrypted (TQWebProtocol.Send).</summary>
		public static bool IsPlain(Proto proto)
		{
			return proto == Proto.PROTO_LOGIN || proto == Proto.PROTO_CREATE_PLAYER || proto == Proto.PROTO_CHANGE
				|| proto == Proto.PROTO_TITLE_BANNER || proto == Proto.PROTO_TITLE_BANNER_DISP;
		}

		static string Reply(JSONPack reply)
		{
			return JsonMapper.ToJson(reply);
		}

		/// <summary>An error reply: only m_result is read from it.</summary>
		public static JSONPack Fail(ProtoResult result)
		{
			return new JSONPack { m_result = (int)result };
		}

		/// <summary>Pages and banners under HTML: the web view stand-in fetches nothing, banners get a blank image.</summary>
		byte[] Page(string path, out string type)
		{
			if (path.EndsWith(".png") || path.EndsWith(".jpg")) {
				type = "image/png";
				return BlankPng;
			}
			type = "text/html; charset=utf-8";
			return Encoding.UTF8.GetBytes("<html><body>" + WebUtility.HtmlEncode(path) + "</body></html>");
		}

		/// <summary>A 1x1 transparent PNG.</summary>
		static readonly byte[] BlankPng = Convert.FromBase64String(
			"iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");

		/// <summary>An integer in [min, max] from the server's own generator (seeded, so runs repeat).</summary>
		int Roll(int min, int max)
		{
			return random.Next(min, max + 1);
		}
	}

	/// <summary>The game's network setting (net/NetConfig): KEY=VALUE lines, as TQNetManager.ReadConfig reads them.</summary>
	public class NetSetting
	{
		public string Url = "", Ssl = "", Key = "", Asset = "", Html = "", Type = "";

		public static NetSetting Read(string path)
		{
			NetSetting s = new NetSetting();
			if (!File.Exists(path)) return s;
			foreach (string line in File.ReadAllLines(path)) {
				string[] t = line.Split('=');
				if (t.Length < 2) continue;
				switch (t[0]) {
				case "URL": s.Url = t[1]; break;
				case "SSL": s.Ssl = t[1]; break;
				case "KEY": s.Key = t[1]; break;
				case "ASSET": s.Asset = t[1]; break;
				case "HTML": s.Html = t[1]; break;
				case "TYPE": s.Type = t[1]; break;
				}
			}
			return s;
		}

		/// <summary>The port of the URL address.</summary>
		public int Port
		{
			get { return new Uri(Url).Port; }
		}
	}

	/// <summary>Form fields of a POST (urlencoded or multipart) or of the query string.</summary>
	public static class Form
	{
		public static Dictionary<string, string> Parse(string contentType, string body, string query)
		{
			Dictionary<string, string> f = new Dictionary<string, string>();
			if (contentType != null && contentType.StartsWith("multipart/form-data")) {
				string boundary = "--" + contentType.Substring(contentType.IndexOf("boundary=") + 9).Trim('"');
				foreach (string part in body.Split(new[] { boundary }, StringSplitOptions.None)) {
					int head = part.IndexOf("\r\n\r\n");
					int name = part.IndexOf("name=\"");
					if (head < 0 || name < 0 || name > head) continue;
					string key = part.Substring(name + 6, part.IndexOf('"', name + 6) - name - 6);
					string value = part.Substring(head + 4);
					if (value.EndsWith("\r\n")) value = value.Substring(0, value.Length - 2);
					f[key] = value;
				}
			} else {
				Decode(body, f);
			}
			if (!string.IsNullOrEmpty(query)) Decode(query.TrimStart('?'), f);
			return f;
		}

		static void Decode(string text, Dictionary<string, string> f)
		{
			foreach (string pair in text.Split('&')) {
				if (pair.Length == 0) continue;
				int eq = pair.IndexOf('=');
				string k = eq < 0 ? pair : pair.Substring(0, eq);
				string v = eq < 0 ? "" : pair.Substring(eq + 1);
				f[Unescape(k)] = Unescape(v);
			}
		}

		static string Unescape(string s)
		{
			return Uri.UnescapeDataString(s.Replace('+', ' '));
		}
	}
}
