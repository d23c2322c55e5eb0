// Stand-in for the Unity engine: Instantiate (deep clone of an object tree) and prefabs read from plain JSON descriptions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	static class Cloner
	{
		internal static bool BuildingTemplate;
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly object Skip = new object();
		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			// Where Unity throws for a null or destroyed original, this returns null for whatever
			// Object.Alive rejects.
			if (!Object.Alive(original)) return null;
			GameObject src = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			if (src == null)
			{
				Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
				map[original] = copy;
				CopyFields(original, copy, map);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			GameObject root = CloneTree(src, null, map);
			foreach (KeyValuePair<Object, Object> p in new List<KeyValuePair<Object, Object>>(map))
				if (p.Key is Component && !(p.Key is Transform)) CopyFields(p.Key, p.Value, map);
			root.name = src.name + "(Clone)";
			if (position.HasValue) { root.transform.position = position.Value; root.transform.rotation = rotation.Value; }
			foreach (GameObject g in Player.Subtree(root))
				if (g.activeInHierarchy)
					foreach (Component c in g.components.ToArray()) if (c is MonoBehaviour) Player.Activate((MonoBehaviour)c);
			return map[original];
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject g = new GameObject(src.name, false);
			g.layer = src.layer;
			g.SetActiveQuietly(src.activeSelf);
			Transform t = g.transform, st = src.transform;
			if (parent != null) g.transform.AttachQuietly(parent);
			t.localPosition = st.localPosition;
			t.localRotation = st.localRotation;
			t.localScale = st.localScale;
			map[src] = g;
			map[st] = t;
			foreach (Component c in src.components)
			{
				if (c is Transform) continue;
				Component copy = g.AddSilently(c.GetType());
				if (c is Behaviour) ((Behaviour)copy).SetEnabledQuietly(((Behaviour)c).enabled);
				map[c] = copy;
			}
			foreach (Transform child in st.children) CloneTree(child.gameObject, t, map);
			return g;
		}

		static bool EngineBase(Type t)
		{
			return t == typeof(MonoBehaviour) || t == typeof(Behaviour) || t == typeof(Component) || t == typeof(Object) || t == typeof(Transform);
		}

		// Copies what Unity would serialize: every field but delegates and [NonSerialized]; lists and arrays are copied,
		// references to objects of the cloned tree point at their clones.
		static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != null && !EngineBase(t); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(Fields))
				{
					// Unity serializes only public fields and those marked SerializeField, and
					// skips readonly ones; here private and readonly fields are copied too, so a
					// clone keeps state that a Unity clone would reset to its initializer.
					if (f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					object v = Remap(f.GetValue(from), map);
					if (v != Skip) f.SetValue(to, v);
				}
			}
		}

		static object Remap(object v, Dictionary<Object, Object> map)
		{
			if (v == null || v is string || v.GetType().IsValueType) return v;
			Object o = v as Object;
			if (!ReferenceEquals(o, null)) { Object m; return map.TryGetValue(o, out m) ? m : o; }
			Array a = v as Array;
			if (a != null)
			{
				Array c = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) c.SetValue(Remap(a.GetValue(i), map), i);
				return c;
			}
			Type type = v.GetType();
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList l = (IList)Activator.CreateInstance(type);
				foreach (object e in (IList)v) l.Add(Remap(e, map));
				return l;
			}
			// A serializable object outside the System namespaces is returned as is, so the clone
			// shares that instance, where Unity copies such a class by value; any other System
			// type gives Skip and the field keeps the value the new instance was built with.
			return type.IsSerializable && !(type.Namespace ?? "").StartsWith("System") ? v : Skip;
		}

		internal static Type FindType(string name)
		{
			Type found;
			if (types.TryGetValue(name, out found)) return found;
			List<Assembly> all = new List<Assembly>(AppDomain.CurrentDomain.GetAssemblies());
			for (int i = 0; i < all.Count; i++)
				foreach (AssemblyName r in all[i].GetReferencedAssemblies())
					if (!all.Exists(a => a.GetName().Name == r.Name))
						try { all.Add(Assembly.Load(r)); } catch (Exception) { }
			foreach (Assembly asm in all)
			{
				Type[] ts;
				try { ts = asm.GetTypes(); } catch (ReflectionTypeLoadException e) { ts = e.Types; }
				foreach (Type t in ts)
				{
					if (t == null || (t.FullName != name && t.Name != name) || !typeof(Component).IsAssignableFrom(t)) continue;
					if (found == null || t.FullName == name) found = t;
				}
			}
			types[name] = found;
			return found;
		}

		// A prefab description (see the README of the stand-ins): an inert template, not in the scene.
		internal static GameObject LoadPrefab(string text, string file)
		{
			object json = new Json(text).Value();
			bool was = BuildingTemplate;
			BuildingTemplate = true;
			try { return Build((Dictionary<string, object>)json, null, file); }
			finally { BuildingTemplate = was; }
		}

		static GameObject Build(Dictionary<string, object> d, Transform parent, string file)
		{
			object v;
			GameObject g = new GameObject(d.TryGetValue("name", out v) ? (string)v : Path.GetFileNameWithoutExtension(file), true);
			if (d.TryGetValue("active", out v)) g.SetActiveQuietly((bool)v);
			if (parent != null) g.transform.AttachQuietly(parent);
			if (d.TryGetValue("components", out v))
			{
				foreach (Dictionary<string, object> cd in (List<object>)v)
				{
					string typeName = (string)cd["type"];
					Type type = FindType(typeName);
					if (type == null) { Console.Error.WriteLine(file + ": no component type " + typeName); continue; }
					Component c = type == typeof(Transform) ? g.transform : g.AddSilently(type);
					object fields;
					if (cd.TryGetValue("fields", out fields))
						foreach (KeyValuePair<string, object> f in (Dictionary<string, object>)fields) Set(c, f.Key, f.Value, file);
				}
			}
			if (d.TryGetValue("children", out v))
				foreach (Dictionary<string, object> cd in (List<object>)v) Build(cd, g.transform, file);
			return g;
		}

		static void Set(object target, string name, object value, string file)
		{
			for (Type t = target.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly);
				if (f != null) { f.SetValue(target, Convert(value, f.FieldType)); return; }
				PropertyInfo p = t.GetProperty(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly);
				if (p != null && p.CanWrite) { p.SetValue(target, Convert(value, p.PropertyType), null); return; }
			}
			Console.Error.WriteLine(file + ": " + target.GetType().Name + " has no field " + name);
		}

		static object Convert(object v, Type type)
		{
			if (v == null) return null;
			if (type.IsEnum) return v is string ? Enum.Parse(type, (string)v) : Enum.ToObject(type, System.Convert.ToInt32(v));
			List<object> l = v as List<object>;
			if (l != null)
			{
				float[] n = l.ConvertAll(x => System.Convert.ToSingle(x)).ToArray();
				float x0 = n.Length > 0 ? n[0] : 0f, x1 = n.Length > 1 ? n[1] : 0f, x2 = n.Length > 2 ? n[2] : 0f, x3 = n.Length > 3 ? n[3] : (type == typeof(Color) ? 1f : 0f);
				if (type == typeof(Vector2)) return new Vector2(x0, x1);
				if (type == typeof(Vector3)) return new Vector3(x0, x1, x2);
				if (type == typeof(Vector4)) return new Vector4(x0, x1, x2, x3);
				if (type == typeof(Color)) return new Color(x0, x1, x2, x3);
				if (type == typeof(Rect)) return new Rect(x0, x1, x2, x3);
				if (type == typeof(Quaternion)) return Quaternion.Euler(x0, x1, x2);
			}
			return System.Convert.ChangeType(v, type, CultureInfo.InvariantCulture);
		}

		// A small JSON reader: objects, arrays, strings, numbers, true, false, null.
		sealed class Json
		{
			readonly string s;
			int i;
			internal Json(string text) { s = text; }

			internal object Value()
			{
				Space();
				char c = s[i];
				if (c == '{')
				{
					Dictionary<string, object> d = new Dictionary<string, object>();
					i++;
					for (Space(); s[i] != '}'; Space())
					{
						string key = (string)Value();
						Space(); i++; // ':'
						d[key] = Value();
						Space();
						if (s[i] == ',') i++;
					}
					i++;
					return d;
				}
				if (c == '[')
				{
					List<object> l = new List<object>();
					i++;
					for (Space(); s[i] != ']'; Space())
					{
						l.Add(Value());
						Space();
						if (s[i] == ',') i++;
					}
					i++;
					return l;
				}
				if (c == '"')
				{
					StringBuilder b = new StringBuilder();
					for (i++; s[i] != '"'; i++)
					{
						if (s[i] != '\\') { b.Append(s[i]); continue; }
						char e = s[++i];
						if (e == 'u') { b.Append((char)int.Parse(s.Substring(i + 1, 4), NumberStyles.HexNumber)); i += 4; }
						else b.Append(e == 'n' ? '\n' : e == 't' ? '\t' : e == 'r' ? '\r' : e == 'b' ? '\b' : e == 'f' ? '\f' : e);
					}
					i++;
					return b.ToString();
				}
				int start = i;
				while (i < s.Length && ",}] \t\r\n".IndexOf(s[i]) < 0) i++;
				string w = s.Substring(start, i - start);
				if (w == "true") return true;
				if (w == "false") return false;
				if (w == "null") return null;
				return double.Parse(w, CultureInfo.InvariantCulture);
			}

			void Space() { while (i < s.Length && char.IsWhiteSpace(s[i])) i++; }
		}
	}
}
