// Stand-in for the game's asset server: builds the asset bundles (in the engine stand-in's format, a zip of
// named entries) from the master data folder: encrypted master tables, AdjustParam, system messages, events.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace StandInServer
{
	public partial class GameServer
	{
		readonly Dictionary<string, byte[]> bundles = new Dictionary<string, byte[]>();

		/// <summary>
		/// The bundle of this name (as AssetBundleManager asks for it at ASSET + name + ext), built once. Master tables
		/// (FixDataType's T_*) are encrypted as DataManager.SetDataFromAssetBundle decrypts them; AdjustParam is the binary
		/// AdjustParam reads; T_SYS_MSG the lines SysMsgManager reads; any other data file is served as it is; a name the
		/// data has no file for is art, which ships nowhere: a bundle with a blank prefab of that name.
		/// </summary>
		public byte[] Bundle(string name)
		{
			lock (bundles) {
				byte[] b;
				if (!bundles.TryGetValue(name, out b)) bundles[name] = b = BuildBundle(name);
				return b;
			}
		}

		byte[] BuildBundle(string name)
		{
			Dictionary<string, byte[]> entries = new Dictionary<string, byte[]>();
			if (name == "AdjustParam") {
				entries[name + ".bytes"] = AdjustParamBinary();
			} else if (name == "T_SYS_MSG") {
				entries[name + ".txt"] = Encoding.UTF8.GetBytes(SysMsgText());
			} else if (IsMasterTable(name)) {
				string[] lines = Master.Lines(name) ?? new string[0];
				byte[] key = Crypto.Derive(name + "Key"), iv = Crypto.Derive(name + "IV");
				// Every line ends in LF, so the zero padding lands on a line of its own that DecryptTextAsset drops.
				byte[] plain = Encoding.UTF8.GetBytes(string.Join("", lines.Select(l => l + "\n")));
				entries[name + ".bytes"] = Crypto.Encrypt(plain, key, iv);
				entries[name + "Key.bytes"] = key;
				entries[name + "IV.bytes"] = iv;
			} else if (Master.Files.ContainsKey(name)) {
				string path = Master.Files[name];
				entries[name + Path.GetExtension(path)] = File.ReadAllBytes(path);
			} else {
				entries[name + ".prefab"] = Encoding.UTF8.GetBytes(ArtPrefab(name));
			}
			return Zip(entries);
		}

		/// <summary>The game's master tables: the bundle names of FixDataType (DataManager.GetBundleName: T_ + the name without FDT_).</summary>
		public static bool IsMasterTable(string name)
		{
			return name.StartsWith("T_") && Enum.IsDefined(typeof(FixDataType), "FDT_" + name.Substring(2));
		}

		/// <summary>Every master table's bundle name.</summary>
		public static IEnumerable<string> MasterTables
		{
			get
			{
				return Enum.GetNames(typeof(FixDataType)).Where(n => n.StartsWith("FDT_") && n != "FDT_START" && !n.StartsWith("FDT_MAX"))
					.Select(n => "T_" + n.Substring(4)).Where(IsMasterTable).Distinct();
			}
		}

		/// <summary>
		/// AdjustParam as AdjustParam.cs reads it: a 24-byte header, then 8 bytes a parameter (its index, its value; int32
		/// little-endian) in E_PARAM order, values from the data's NAME TAB value lines.
		/// </summary>
		byte[] AdjustParamBinary()
		{
			List<string> names = new List<string>();
			foreach (E_PARAM v in Enum.GetValues(typeof(E_PARAM))) {
				int i = (int)v;
				while (names.Count <= i) names.Add(null);
				if (names[i] == null) names[i] = v.ToString();
			}
			MemoryStream m = new MemoryStream();
			BinaryWriter w = new BinaryWriter(m);
			w.Write(Encoding.ASCII.GetBytes("ADJP"));
			w.Write(names.Count);
			w.Write(new byte[16]);
			for (int i = 0; i < names.Count; i++) {
				w.Write(i);
				w.Write(names[i] == null ? 0 : Master.Param(names[i]));
			}
			w.Flush();
			return m.ToArray();
		}

		/// <summary>T_SYS_MSG as SysMsgManager reads it: line i is E_SYS_MSG i, NAME TAB message (no header).</summary>
		string SysMsgText()
		{
			Dictionary<string, string> messages = new Dictionary<string, string>();
			foreach (string[] kv in Master.NamedLines("T_SYS_MSG")) messages[kv[0].Trim()] = kv[1];
			StringBuilder s = new StringBuilder();
			int count = Enum.GetValues(typeof(E_SYS_MSG)).Cast<E_SYS_MSG>().Select(v => (int)v).Max() + 1;
			for (int i = 0; i < count; i++) {
				string n = Enum.GetName(typeof(E_SYS_MSG), i) ?? "";
				string msg;
				messages.TryGetValue(n, out msg);
				s.Append(n).Append('\t').Append(msg ?? "").Append('\n');
			}
			return s.ToString();
		}

		/// <summary>
		/// A blank prefab description for art that ships nowhere: fonts carry a UIFont, everything else a UIAtlas (the atlases
		/// the code looks for on it; a texture or sound asked of the bundle is the engine stand-in's placeholder).
		/// </summary>
		static string ArtPrefab(string name)
		{
			string component = name.EndsWith("Font") ? "UIFont" : "UIAtlas";
			return "{\"name\":\"" + name + "\",\"active\":true,\"components\":[{\"type\":\"" + component + "\"}]}";
		}

		static byte[] Zip(Dictionary<string, byte[]> entries)
		{
			MemoryStream m = new MemoryStream();
			using (ZipArchive z = new ZipArchive(m, ZipArchiveMode.Create, true)) {
				foreach (KeyValuePair<string, byte[]> e in entries) {
					using (Stream s = z.CreateEntry(e.Key).Open()) s.Write(e.Value, 0, e.Value.Length);
				}
			}
			return m.ToArray();
		}
	}
}
