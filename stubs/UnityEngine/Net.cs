// Stand-in for the Unity engine: WWW and WWWForm as real HTTP, run off the main thread and finished at the next frame.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWWForm
	{
		readonly StringBuilder body = new StringBuilder();
		public void AddField(string fieldName, string value) { AddField(fieldName, value, Encoding.UTF8); }
		public void AddField(string fieldName, string value, Encoding e)
		{
			if (body.Length > 0) body.Append('&');
			body.Append(WWW.EscapeURL(fieldName, e)).Append('=').Append(WWW.EscapeURL(value ?? "", e));
		}
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
		public byte[] data { get { return Encoding.ASCII.GetBytes(body.ToString()); } }
		public Dictionary<string, string> headers
		{
			get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; }
		}
	}

	public sealed class WWW : IDisposable
	{
		static readonly List<WWW> inFlight = new List<WWW>();
		readonly Task task;
		HttpWebRequest request;
		byte[] result;
		string mError;
		bool done;
		int pollFrame = -1, polls;
		AssetBundle bundle;

		public WWW(string url) : this(url, (byte[])null, null) { }
		public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }
		public WWW(string url, byte[] postData) : this(url, postData, new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }) { }
		public WWW(string url, byte[] postData, Dictionary<string, string> headers) : this(url, postData, headers, null, null) { }
		WWW(string url, byte[] postData, Dictionary<string, string> headers, string cacheFile, byte[] cached)
		{
			this.url = url;
			result = cached;
			task = cached != null ? Task.FromResult(0) : Task.Run(() => Fetch(postData, headers, cacheFile));
			lock (inFlight) inFlight.Add(this);
		}

		void Fetch(byte[] postData, Dictionary<string, string> headers, string cacheFile)
		{
			try
			{
				request = (HttpWebRequest)WebRequest.Create(url);
				if (request.RequestUri.IsLoopback) request.Proxy = null;
				// Unity's WWW has no timeout; a long one, since the stand-in server answers one request at a time and a busy machine queues the title's bundles
				request.Timeout = 120000;
				// a fresh connection each time: Mono fails a request sent on a kept-alive connection the server has closed (ReceiveFailure)
				request.KeepAlive = false;
				request.ServicePoint.Expect100Continue = false;
				if (postData != null)
				{
					request.Method = "POST";
					foreach (KeyValuePair<string, string> h in headers ?? new Dictionary<string, string>())
					{
						if (h.Key == "Content-Type") request.ContentType = h.Value;
						else request.Headers[h.Key] = h.Value;
					}
					request.ContentLength = postData.Length;
					using (Stream s = request.GetRequestStream()) s.Write(postData, 0, postData.Length);
				}
				using (HttpWebResponse r = (HttpWebResponse)request.GetResponse()) result = Read(r);
				if (cacheFile != null)
				{
					Directory.CreateDirectory(Path.GetDirectoryName(cacheFile));
					File.WriteAllBytes(cacheFile, result);
				}
			}
			catch (WebException e)
			{
				HttpWebResponse r = e.Response as HttpWebResponse;
				if (r != null) { using (r) { result = Read(r); mError = (int)r.StatusCode + " " + r.StatusDescription; } }
				else mError = e.Message;
			}
			catch (Exception e) { mError = e.Message; }
		}

		static byte[] Read(HttpWebResponse r)
		{
			MemoryStream m = new MemoryStream();
			using (Stream s = r.GetResponseStream()) s.CopyTo(m);
			return m.ToArray();
		}

		// The host calls this at the start of every frame: a request sent in frame N is done in frame N+1.
		internal static void WaitForAll()
		{
			WWW[] all;
			lock (inFlight) all = inFlight.ToArray();
			DateTime deadline = DateTime.UtcNow.AddSeconds(30);
			foreach (WWW w in all)
			{
				TimeSpan left = deadline - DateTime.UtcNow;
				if (!w.task.Wait(left > TimeSpan.Zero ? left : TimeSpan.Zero)) continue;
				w.done = true;
				lock (inFlight) inFlight.Remove(w);
			}
		}

		public string url { get; private set; }
		// Done at the frame after the request was sent; a caller that polls it a third time in one frame
		// (a loop that waits for it) waits for the answer instead.
		public bool isDone
		{
			get
			{
				if (done) return true;
				if (pollFrame != Time.frameCount) { pollFrame = Time.frameCount; polls = 0; }
				if (++polls < 3) return false;
				if (task.Wait(30000)) { done = true; lock (inFlight) inFlight.Remove(this); }
				return done;
			}
		}
		public float progress { get { return done ? 1f : 0f; } }
		public string error { get { return done ? mError : null; } }
		public byte[] bytes { get { return done && result != null ? result : new byte[0]; } }
		public string text
		{
			get
			{
				byte[] b = bytes;
				int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(b, skip, b.Length - skip);
			}
		}
		public AssetBundle assetBundle
		{
			get
			{
				if (bundle == null && done && mError == null && result != null) bundle = AssetBundle.Open(result);
				return bundle;
			}
		}
		public Texture2D texture { get { Texture2D t = new Texture2D(1, 1); LoadImageIntoTexture(t); return t; } }
		public void LoadImageIntoTexture(Texture2D tex) { if (done && result != null) tex.LoadImage(result); }

		public void Dispose()
		{
			if (!done && request != null) request.Abort();
			lock (inFlight) inFlight.Remove(this);
		}

		// Cached bundles live in Caching's folder under persistentDataPath, one file per address and version.
		public static WWW LoadFromCacheOrDownload(string url, int version)
		{
			string file = Caching.File(url, version);
			return new WWW(url, null, null, file, File.Exists(file) ? File.ReadAllBytes(file) : null);
		}

		public static string EscapeURL(string s) { return EscapeURL(s, Encoding.UTF8); }
		// Form encoding: letters, digits and "-_." stay, a space becomes '+', every other byte %XX.
		public static string EscapeURL(string s, Encoding e)
		{
			StringBuilder b = new StringBuilder();
			foreach (byte c in e.GetBytes(s))
			{
				if ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9') || c == '-' || c == '_' || c == '.') b.Append((char)c);
				else if (c == ' ') b.Append('+');
				else b.Append('%').Append(c.ToString("X2"));
			}
			return b.ToString();
		}
	}
}
