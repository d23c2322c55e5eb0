// Stand-in for the Unity engine: Object, Component, Behaviour, GameObject and their lifetime (create, clone, destroy, find).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int lastId;
		internal readonly int id = ++lastId;
		internal bool destroyed;
		string mName = "";

		public virtual string name { get { return mName; } set { mName = value; } }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return id; }

		internal static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static implicit operator bool(Object o) { return Alive(o); }
		public static bool operator ==(Object a, Object b)
		{
			if (ReferenceEquals(a, null) || ReferenceEquals(b, null)) return !Alive(a) && !Alive(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { if (Alive(obj)) Player.QueueDestroy(obj, Time.time + t); }
		public static void DestroyImmediate(Object obj) { if (Alive(obj)) Player.DestroyNow(obj); }
		/// <summary>
		/// allowDestroyingAssets is ignored in this stub, so this acts exactly like
		/// DestroyImmediate(obj), unlike Unity, which uses the flag to decide whether an asset may
		/// be destroyed.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { DestroyImmediate(obj); }
		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj is Component ? ((Component)obj).gameObject : obj as GameObject;
			if (go != null) go.transform.root.gameObject.keepOnLoad = true;
		}

		public static Object Instantiate(Object original) { return Cloner.Clone(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Cloner.Clone(original, position, rotation); }

		public static Object FindObjectOfType(Type type) { Object[] all = FindObjectsOfType(type); return all.Length > 0 ? all[0] : null; }
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in Player.Objects())
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go.components)
					if (type.IsInstanceOfType(c) && (!(c is Behaviour) || ((Behaviour)c).enabled)) found.Add(c);
			}
			return found.ToArray();
		}
		public static T[] FindObjectsOfType<T>() where T : Object { return Array.ConvertAll(FindObjectsOfType(typeof(T)), o => (T)o); }
	}

	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go != null ? go.transform : null; } }
		public override string name { get { return go != null ? go.name : base.name; } set { if (go != null) go.name = value; else base.name = value; } }
		public Renderer renderer { get { return go.renderer; } }
		public Camera camera { get { return go.camera; } }
		public ParticleSystem particleSystem { get { return go.particleSystem; } }

		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public Component GetComponent(Type type) { return go.GetComponent(type); }
		public Component GetComponent(string type) { return go.GetComponent(type); }
		public T[] GetComponents<T>() { return go.GetComponents<T>(); }
		public Component[] GetComponents(Type type) { return go.GetComponents(type); }
		public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
		public Component GetComponentInChildren(Type type) { return go.GetComponentInChildren(type); }
		public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return go.GetComponentsInChildren<T>(includeInactive); }
		public Component[] GetComponentsInChildren(Type type) { return go.GetComponentsInChildren(type, false); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive) { return go.GetComponentsInChildren(type, includeInactive); }
		public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }

		public void SendMessage(string methodName) { go.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { go.SendMessage(methodName, value); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { go.SendMessage(methodName, value, options); }
		public void SendMessage(string methodName, SendMessageOptions options) { go.SendMessage(methodName, options); }
		public void BroadcastMessage(string methodName) { go.BroadcastMessage(methodName); }
		public void BroadcastMessage(string methodName, object value) { go.BroadcastMessage(methodName, value); }
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options) { go.BroadcastMessage(methodName, value, options); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { go.BroadcastMessage(methodName, options); }
		public void SendMessageUpwards(string methodName) { go.SendMessageUpwards(methodName); }
		public void SendMessageUpwards(string methodName, object value) { go.SendMessageUpwards(methodName, value); }
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) { go.SendMessageUpwards(methodName, value, options); }
		public void SendMessageUpwards(string methodName, SendMessageOptions options) { go.SendMessageUpwards(methodName, options); }
	}

	public class Behaviour : Component
	{
		bool mEnabled = true;
		public bool enabled
		{
			get { return mEnabled; }
			set
			{
				if (mEnabled == value) return;
				mEnabled = value;
				if (go != null) Player.Refresh(this);
			}
		}
		internal void SetEnabledQuietly(bool value) { mEnabled = value; }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool template, keepOnLoad;
		bool mActiveSelf = true;
		Transform mTransform;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, Cloner.BuildingTemplate) { }
		public GameObject(string name, params Type[] types) : this(name, Cloner.BuildingTemplate)
		{
			foreach (Type t in types) AddComponent(t);
		}
		internal GameObject(string name, bool template)
		{
			this.name = name;
			this.template = template;
			mTransform = new Transform();
			mTransform.go = this;
			components.Add(mTransform);
			if (!template) Player.Register(this);
		}

		public Transform transform { get { return mTransform; } }
		public GameObject gameObject { get { return this; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
		/// <summary>
		/// This is a plain property with no range check in this stub, unlike Unity, which rejects a
		/// layer outside 0 to 31.
		/// </summary>
		public int layer { get; set; }
		public bool activeSelf { get { return mActiveSelf; } }
		public bool activeInHierarchy
		{
			get { return !destroyed && mActiveSelf && (mTransform.parent == null ? !template : mTransform.parent.gameObject.activeInHierarchy); }
		}
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
		public void SetActive(bool value)
		{
			if (mActiveSelf == value) return;
			Player.ChangeHierarchy(this, () => mActiveSelf = value);
		}
		internal void SetActiveQuietly(bool value) { mActiveSelf = value; }

		public static GameObject Find(string name)
		{
			bool rooted = name.StartsWith("/");
			string[] parts = name.Trim('/').Split('/');
			foreach (GameObject g in Player.Objects())
			{
				if (g.name != parts[0] || !g.activeInHierarchy || (rooted && g.transform.parent != null)) continue;
				Transform t = parts.Length == 1 ? g.transform : g.transform.Find(string.Join("/", parts, 1, parts.Length - 1));
				if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			return null;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		/// <summary>
		/// RequireComponent attributes on the type are not read here, unlike Unity, which also adds
		/// the components they require.
		/// </summary>
		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			components.Add(c);
			if (c is MonoBehaviour) Player.Added((MonoBehaviour)c);
			return c;
		}
		public Component AddComponent(string className) { return AddComponent(Cloner.FindType(className)); }
		internal Component AddSilently(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			components.Add(c);
			if (c is MonoBehaviour) Player.Track((MonoBehaviour)c);
			return c;
		}

		public T GetComponent<T>() { foreach (Component c in components) if (c is T) return (T)(object)c; return default(T); }
		public Component GetComponent(Type type) { foreach (Component c in components) if (type.IsInstanceOfType(c)) return c; return null; }
		public Component GetComponent(string type)
		{
			foreach (Component c in components) if (c.GetType().Name == type || c.GetType().FullName == type) return c;
			return null;
		}
		public T[] GetComponents<T>() { List<T> l = new List<T>(); foreach (Component c in components) if (c is T) l.Add((T)(object)c); return l.ToArray(); }
		public Component[] GetComponents(Type type) { return components.FindAll(type.IsInstanceOfType).ToArray(); }

		public T GetComponentInChildren<T>() { T[] all = GetComponentsInChildren<T>(false); return all.Length > 0 ? all[0] : default(T); }
		public Component GetComponentInChildren(Type type) { Component[] all = GetComponentsInChildren(type, false); return all.Length > 0 ? all[0] : null; }
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> l = new List<T>();
			foreach (Component c in Collect(includeInactive)) if (c is T) l.Add((T)(object)c);
			return l.ToArray();
		}
		public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive) { return Collect(includeInactive).FindAll(type.IsInstanceOfType).ToArray(); }
		List<Component> Collect(bool includeInactive)
		{
			List<Component> l = new List<Component>();
			Collect(this, includeInactive, l);
			return l;
		}
		static void Collect(GameObject g, bool includeInactive, List<Component> l)
		{
			if (!includeInactive && !g.mActiveSelf) return;
			l.AddRange(g.components);
			foreach (Transform c in g.transform.children) Collect(c.gameObject, includeInactive, l);
		}
		/// <summary>
		/// This walks inactive objects too, unlike Unity, whose GetComponentInParent by default
		/// returns components from active game objects only.
		/// </summary>
		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				T c = t.gameObject.GetComponent<T>();
				if (c != null) return c;
			}
			return default(T);
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!Deliver(methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, object value) { BroadcastMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!Broadcast(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}
		static bool Broadcast(GameObject g, string methodName, object value)
		{
			bool got = g.Deliver(methodName, value);
			foreach (Transform c in g.transform.children.ToArray()) got |= Broadcast(c.gameObject, methodName, value);
			return got;
		}
		public void SendMessageUpwards(string methodName) { SendMessageUpwards(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessageUpwards(string methodName, object value) { SendMessageUpwards(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessageUpwards(string methodName, SendMessageOptions options) { SendMessageUpwards(methodName, null, options); }
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
		{
			bool got = false;
			for (Transform t = transform; t != null; t = t.parent) got |= t.gameObject.Deliver(methodName, value);
			if (!got && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessageUpwards " + methodName + " has no receiver!");
		}

		// Calls the method of that name on every script of this object (active objects only), as Unity's messages do.
		internal bool Deliver(string methodName, object value)
		{
			if (!activeInHierarchy) return false;
			bool got = false;
			foreach (Component c in components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.destroyed) continue;
				MethodInfo m = Messages.Find(c.GetType(), methodName, value);
				if (m == null) continue;
				got = true;
				object[] args = m.GetParameters().Length == 0 ? null : new object[] { value };
				object r = Messages.Call(mb, m, args);
				if (r is IEnumerator) mb.StartCoroutine((IEnumerator)r);
			}
			return got;
		}
	}

	// Finds and calls the message methods of scripts by name, cached per type.
	static class Messages
	{
		const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> cache = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();

		internal static MethodInfo Find(Type type, string name, object value)
		{
			KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(type, value == null ? name : name + ":" + value.GetType().FullName);
			MethodInfo found;
			if (cache.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && found == null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(All))
				{
					if (m.Name != name) continue;
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value))) { found = m; break; }
					if (ps.Length == 0 && found == null) found = m;
				}
			}
			cache[key] = found;
			return found;
		}

		internal static object Call(Object target, MethodInfo m, object[] args)
		{
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { Report(target, m.Name, e.InnerException); }
			return null;
		}

		// Script exceptions are printed (without the reflection frames of the call) and the loop goes on, as in Unity.
		internal static void Report(Object target, string what, Exception e)
		{
			string text = e.ToString();
			int cut = text.IndexOf("  at (wrapper managed-to-native) System.Reflection");
			Console.Error.WriteLine("Exception in " + target.GetType().Name + "." + what + ": " + (cut > 0 ? text.Substring(0, cut).TrimEnd() : text));
		}
	}
}
