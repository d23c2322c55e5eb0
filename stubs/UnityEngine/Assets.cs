// Stand-in for the Unity engine: assets (TextAsset, blank art), Resources, AssetBundle (a zip of named assets), async operations.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly byte[] data;
		public TextAsset() { data = new byte[0]; }
		internal TextAsset(string name, byte[] data) { this.name = name; this.data = data; }
		public byte[] bytes { get { return data; } }
		public string text
		{
			get
			{
				int skip = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(data, skip, data.Length - skip);
			}
		}
		public override string ToString() { return text; }
	}

	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, DXT1 = 10, DXT5 = 12 }

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	// Keeps its pixels; nothing is drawn.
	public class Texture2D : Texture
	{
		Color32[] pixels;
		public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, false) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width;
			this.height = height;
			this.format = format;
			pixels = new Color32[width * height];
		}
		public TextureFormat format { get; private set; }
		public Color32[] GetPixels32() { return (Color32[])pixels.Clone(); }
		public void SetPixels32(Color32[] colors) { pixels = (Color32[])colors.Clone(); }
		public bool Resize(int w, int h) { width = w; height = h; pixels = new Color32[w * h]; return true; }
		// Shelf packing, in the given order: each texture is placed right of the last, a new row when the row is full.
		public Rect[] PackTextures(Texture2D[] textures, int padding, int maximumAtlasSize, bool makeNoLongerReadable)
		{
			Rect[] px = new Rect[textures.Length];
			// Unity copies each texture's pixels into the atlas and shrinks them to fit
			// maximumAtlasSize; here no pixels are copied, nothing is scaled, and only the width
			// wraps at maximumAtlasSize, so the height can go past it.
			int x = 0, y = 0, row = 0, w = 1, h = 1;
			for (int i = 0; i < textures.Length; i++)
			{
				Texture2D t = textures[i];
				if (x > 0 && x + t.width > maximumAtlasSize) { x = 0; y += row + padding; row = 0; }
				px[i] = new Rect(x, y, t.width, t.height);
				x += t.width + padding;
				row = Mathf.Max(row, t.height);
				w = Mathf.Max(w, (int)px[i].xMax);
				h = Mathf.Max(h, (int)px[i].yMax);
			}
			Resize(w, h);
			return Array.ConvertAll(px, r => new Rect(r.x / w, r.y / h, r.width / w, r.height / h));
		}
		/// <summary>
		/// Empty here, so nothing is uploaded; Unity sends the pixel changes to the GPU.
		/// </summary>
		public void Apply() { }
		public void Apply(bool updateMipmaps) { }
		// Reads the size from a PNG header; the pixels stay blank.
		public bool LoadImage(byte[] data)
		{
			// Only PNG data passes this check, so JPG data gives false here, where Unity decodes
			// both formats and fills the pixels.
			if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
			Resize((data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19], (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23]);
			return true;
		}
	}

	public class Shader : Object
	{
		/// <summary>
		/// Unity returns null for a shader name it doesn't know; this stub makes a new shader for
		/// any name.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> properties = new Dictionary<string, object>();
		public Material(Shader shader) { this.shader = shader; color = Color.white; }
		public Material(Material source) { shader = source.shader; mainTexture = source.mainTexture; color = source.color; properties = new Dictionary<string, object>(source.properties); }
		public Shader shader { get; set; }
		public Texture mainTexture { get; set; }
		public Vector2 mainTextureOffset { get; set; }
		public Color color { get; set; }
		public int renderQueue { get; set; }
		public void SetColor(string property, Color c) { properties[property] = c; if (property == "_Color") color = c; }
		public Color GetColor(string property) { object v; return properties.TryGetValue(property, out v) ? (Color)v : Color.white; }
		public void SetFloat(string property, float v) { properties[property] = v; }
		public float GetFloat(string property) { object v; return properties.TryGetValue(property, out v) ? (float)v : 0f; }
	}

	public class Mesh : Object
	{
		public Vector3[] vertices { get; set; }
		public Vector2[] uv { get; set; }
		public int[] triangles { get; set; }
		public Color[] colors { get; set; }
		public void Clear() { vertices = null; uv = null; triangles = null; colors = null; }
		public void RecalculateNormals() { }
		public void RecalculateBounds() { }
		public void Optimize() { }
	}

	public class AudioClip : Object
	{
		/// <summary>
		/// Fixed values: every clip here is empty and ready, whatever file it came from.
		/// </summary>
		public float length { get { return 0f; } }
		public bool isReadyToPlay { get { return true; } }
	}

	public class AsyncOperation : YieldInstruction
	{
		bool done;
		public bool isDone { get { return done; } }
		public float progress { get { return done ? 1f : 0f; } }
		public int priority { get; set; }
		internal void Finish() { done = true; }
	}

	public sealed class AssetBundleRequest : AsyncOperation
	{
		public Object asset { get; internal set; }
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
		static readonly string[] textExtensions = { ".txt", ".bytes", ".json", ".xml", ".csv" };

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path, Type type)
		{
			string key = path + "|" + type.FullName;
			Object o;
			if (loaded.TryGetValue(key, out o) && Object.Alive(o)) return o;
			o = Find(Path.Combine(Host.Resources(), path), path, type);
			if (o != null) loaded[key] = o;
			return o;
		}

		static Object Find(string file, string path, Type type)
		{
			string name = Path.GetFileName(path);
			if (File.Exists(file + ".prefab") && (type.IsAssignableFrom(typeof(GameObject)) || typeof(Component).IsAssignableFrom(type)))
			{
				GameObject g = Cloner.LoadPrefab(File.ReadAllText(file + ".prefab"), name);
				return type.IsAssignableFrom(typeof(GameObject)) ? (Object)g : g.GetComponent(type);
			}
			foreach (string ext in textExtensions)
				if (File.Exists(file + ext) && type.IsAssignableFrom(typeof(TextAsset))) return new TextAsset(name, File.ReadAllBytes(file + ext));
			foreach (string ext in new[] { ".png", ".jpg" })
				if (File.Exists(file + ext) && type.IsAssignableFrom(typeof(Texture2D)))
				{
					Texture2D t = (Texture2D)Blank(typeof(Texture2D), name);
					t.LoadImage(File.ReadAllBytes(file + ext));
					return t;
				}
			foreach (string ext in new[] { ".wav", ".ogg", ".mp3" })
				if (File.Exists(file + ext) && type.IsAssignableFrom(typeof(AudioClip))) return new AudioClip { name = name };
			// Where Unity returns null for a path with no asset, a texture, audio clip, material
			// or shader type still gets a blank placeholder here.
			return type == typeof(Object) ? null : Blank(type, name);
		}

		// A blank placeholder for art asked for by type, or null for any other type.
		internal static Object Blank(Type type, string name)
		{
			Object o = null;
			if (type == typeof(Texture) || type == typeof(Texture2D)) o = new Texture2D(1, 1);
			else if (type == typeof(AudioClip)) o = new AudioClip();
			else if (type == typeof(Material)) o = new Material(Shader.Find("Diffuse"));
			else if (type == typeof(Shader)) o = new Shader();
			if (o != null) o.name = name;
			return o;
		}

		public static void UnloadAsset(Object asset) { }
		public static AsyncOperation UnloadUnusedAssets()
		{
			AsyncOperation op = new AsyncOperation();
			op.Finish();
			return op;
		}
	}

	// The stand-in's bundle format: a zip whose entries are the named assets (name plus an optional .bytes/.txt/.prefab).
	public sealed class AssetBundle : Object
	{
		readonly Dictionary<string, byte[]> entries = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);

		internal static AssetBundle Open(byte[] data)
		{
			AssetBundle b = new AssetBundle();
			try
			{
				using (ZipArchive zip = new ZipArchive(new MemoryStream(data), ZipArchiveMode.Read))
					foreach (ZipArchiveEntry e in zip.Entries)
					{
						if (e.FullName.EndsWith("/")) continue;
						MemoryStream m = new MemoryStream();
						using (Stream s = e.Open()) s.CopyTo(m);
						b.entries[e.FullName] = m.ToArray();
					}
			}
			catch (InvalidDataException) { return null; }
			return b;
		}

		string Entry(string name)
		{
			foreach (string n in new[] { name, name + ".bytes", name + ".txt", name + ".prefab" })
				if (entries.ContainsKey(n)) return n;
			return null;
		}

		public bool Contains(string name) { return Entry(name) != null; }
		public Object Load(string name) { return Load(name, typeof(Object)); }
		public Object Load(string name, Type type)
		{
			if (destroyed) return null;
			string entry = Entry(name);
			if (entry == null) return null;
			if (entry.EndsWith(".prefab", StringComparison.OrdinalIgnoreCase))
				return type.IsAssignableFrom(typeof(GameObject)) ? Cloner.LoadPrefab(Encoding.UTF8.GetString(entries[entry]), name) : Resources.Blank(type, name);
			if (type.IsAssignableFrom(typeof(TextAsset))) return new TextAsset(name, entries[entry]);
			return Resources.Blank(type, name);
		}
		public AssetBundleRequest LoadAsync(string name, Type type)
		{
			AssetBundleRequest r = new AssetBundleRequest { asset = Load(name, type) };
			r.Finish();
			return r;
		}
		/// <summary>
		/// The argument is ignored: the entries are dropped either way and objects already loaded
		/// stay as they are, where Unity destroys them when it is true.
		/// </summary>
		public void Unload(bool unloadAllLoadedObjects) { entries.Clear(); destroyed = true; }
	}

	public static class Caching
	{
		internal static string Folder() { return Path.Combine(Host.PersistentData(), "BundleCache"); }
		internal static string File(string url, int version)
		{
			return Path.Combine(Folder(), WWW.EscapeURL(url).Replace("%", "_") + "." + version);
		}
		public static bool IsVersionCached(string url, int version) { return System.IO.File.Exists(File(url, version)); }
		public static bool CleanCache()
		{
			if (Directory.Exists(Folder())) Directory.Delete(Folder(), true);
			return true;
		}
	}
}
