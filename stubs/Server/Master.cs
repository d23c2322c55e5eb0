// Stand-in for the game's server: the master data as the server reads it (the same TAB-separated tables the
// game gets in its bundles, from src/Data), with the few rules the server computes from them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace StandInServer
{
	/// <summary>One master table: line 0 is a header, column 0 the id (FixArrayBase.SetData).</summary>
	public class Table
	{
		public readonly string Name;
		public readonly string Header = "";
		public readonly List<string[]> Rows = new List<string[]>();
		readonly Dictionary<int, string[]> byId = new Dictionary<int, string[]>();

		public Table(string name, string[] lines)
		{
			Name = name;
			for (int i = 0; i < lines.Length; i++) {
				if (i == 0) { Header = lines[0]; continue; }
				if (lines[i].Length == 0) continue;
				string[] r = lines[i].Split('\t');
				Rows.Add(r);
				int id = (int)Num(r, 0);
				if (!byId.ContainsKey(id)) byId[id] = r;
			}
		}

		public static readonly Table Empty = new Table("", new string[0]);

		public bool Has(int id) { return byId.ContainsKey(id); }

		public string[] Row(int id)
		{
			string[] r;
			return byId.TryGetValue(id, out r) ? r : null;
		}

		/// <summary>A number cell (FixBase.ParseX: past the end or empty is 0).</summary>
		public static long Num(string[] r, int col)
		{
			if (r == null || col >= r.Length || r[col].Trim('\0', ' ').Length == 0) return 0;
			return long.Parse(r[col].Trim('\0', ' '), CultureInfo.InvariantCulture);
		}

		public long this[int id, int col] { get { return Num(Row(id), col); } }

		public string Str(int id, int col)
		{
			string[] r = Row(id);
			return r != null && col < r.Length ? r[col] : "";
		}

		public static DateTime Date(string[] r, int col)
		{
			DateTime d;
			if (r == null || col >= r.Length || !DateTime.TryParseExact(r[col], "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out d)) return DateTime.MinValue;
			return d;
		}

		public IEnumerable<int> Ids { get { return Rows.Select(r => (int)Num(r, 0)); } }
	}

	/// <summary>The data folder: every text file is a table or a bundle source, named by its file name.</summary>
	public partial class Master
	{
		public readonly string Dir;
		/// <summary>File name without extension -> path.</summary>
		public readonly Dictionary<string, string> Files = new Dictionary<string, string>();
		readonly Dictionary<string, Table> tables = new Dictionary<string, Table>();
		Dictionary<string, int> adjust;

		public Master(string dir)
		{
			Dir = dir;
			if (Directory.Exists(dir)) {
				foreach (string f in Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal)) {
					string ext = Path.GetExtension(f).ToLowerInvariant();
					if (ext != ".txt" && ext != ".tsv" && ext != ".bytes") continue;
					string name = Path.GetFileNameWithoutExtension(f);
					if (!Files.ContainsKey(name)) Files[name] = f;
				}
			}
		}

		/// <summary>A file's lines (UTF-8, LF or CRLF).</summary>
		public string[] Lines(string name)
		{
			string path;
			if (!Files.TryGetValue(name, out path)) return null;
			string text = File.ReadAllText(path, Encoding.UTF8).Replace("\r\n", "\n");
			if (text.EndsWith("\n")) text = text.Substring(0, text.Length - 1);
			return text.Length == 0 ? new string[0] : text.Split('\n');
		}

		/// <summary>A table by its bundle name (T_MITAMA); an empty table when the data has none.</summary>
		public Table T(string name)
		{
			Table t;
			if (!tables.TryGetValue(name, out t)) {
				string[] lines = Lines(name);
				tables[name] = t = lines == null ? Table.Empty : new Table(name, lines);
			}
			return t;
		}

		/// <summary>An AdjustParam value by its E_PARAM name (AdjustParam.txt: NAME TAB value); 0 when absent.</summary>
		public int Param(string name)
		{
			if (adjust == null) {
				adjust = new Dictionary<string, int>();
				foreach (string[] kv in NamedLines("AdjustParam")) {
					int v;
					if (int.TryParse(kv[1].Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out v)) adjust[kv[0].Trim()] = v;
				}
			}
			int value;
			return adjust.TryGetValue(name, out value) ? value : 0;
		}

		/// <summary>Lines NAME TAB value of a file (AdjustParam, T_SYS_MSG), skipping lines without a tab.</summary>
		public IEnumerable<string[]> NamedLines(string name)
		{
			string[] lines = Lines(name) ?? new string[0];
			foreach (string l in lines) {
				int tab = l.IndexOf('\t');
				if (tab <= 0) continue;
				yield return new[] { l.Substring(0, tab), l.Substring(tab + 1) };
			}
		}
	}
}
