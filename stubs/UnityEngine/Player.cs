// Stand-in for the Unity engine: the player loop (script messages in Unity's order, coroutines, Invoke, destruction, level loads).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	static class Player
	{
		internal sealed class Invocation
		{
			internal readonly string method;
			internal float time;
			internal readonly float rate;
			internal Invocation(string method, float time, float rate) { this.method = method; this.time = time; this.rate = rate; }
		}

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> running = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		static string pendingLevel;
		static AsyncOperation pendingOp;

		internal static void Register(GameObject g) { objects.Add(g); }
		internal static GameObject[] Objects() { return objects.ToArray(); }
		internal static void Track(MonoBehaviour mb) { if (!mb.go.template) behaviours.Add(mb); }
		internal static void Added(MonoBehaviour mb) { Track(mb); if (mb.go.activeInHierarchy) Activate(mb); }

		static object Call(MonoBehaviour mb, string message)
		{
			MethodInfo m = Messages.Find(mb.GetType(), message, null);
			if (m == null || m.GetParameters().Length != 0) return null;
			object r = Messages.Call(mb, m, null);
			if (r is IEnumerator && !mb.destroyed && mb.go.activeInHierarchy) StartCoroutine(mb, (IEnumerator)r, null);
			return r;
		}

		internal static void Activate(MonoBehaviour mb)
		{
			if (mb.destroyed || !mb.go.activeInHierarchy) return;
			if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
			if (mb.destroyed || !mb.go.activeInHierarchy) return;
			if (mb.enabled && !mb.onEnabled) { mb.onEnabled = true; Call(mb, "OnEnable"); }
		}

		static void Deactivate(MonoBehaviour mb)
		{
			if (mb.onEnabled) { mb.onEnabled = false; Call(mb, "OnDisable"); }
			mb.StopAllCoroutines();
		}

		// Behaviour.enabled changed.
		internal static void Refresh(Behaviour b)
		{
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb == null || !mb.awoken || mb.destroyed || !mb.go.activeInHierarchy) return;
			if (mb.enabled && !mb.onEnabled) { mb.onEnabled = true; Call(mb, "OnEnable"); }
			else if (!mb.enabled && mb.onEnabled) { mb.onEnabled = false; Call(mb, "OnDisable"); }
		}

		internal static List<GameObject> Subtree(GameObject g)
		{
			List<GameObject> l = new List<GameObject>();
			AddSubtree(g, l);
			return l;
		}
		static void AddSubtree(GameObject g, List<GameObject> l)
		{
			l.Add(g);
			foreach (Transform c in g.transform.children) AddSubtree(c.gameObject, l);
		}

		// Runs a change of active flags or parents, then sends OnEnable/OnDisable (and the first Awake) where it changed activity.
		internal static void ChangeHierarchy(GameObject g, Action change)
		{
			List<GameObject> tree = Subtree(g);
			bool[] before = tree.ConvertAll(x => x.activeInHierarchy).ToArray();
			change();
			for (int i = 0; i < tree.Count; i++)
			{
				if (tree[i].destroyed || tree[i].activeInHierarchy == before[i]) continue;
				foreach (Component c in tree[i].components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null) continue;
					if (before[i]) Deactivate(mb);
					else if (tree[i].activeInHierarchy) Activate(mb);
				}
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string name)
		{
			if (routine == null) return null;
			if (mb.destroyed || !mb.go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + mb.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { owner = mb, routine = routine, methodName = name, steppedFrame = Time.frameCount };
			co.stack.Push(routine);
			mb.coroutines.Add(co);
			running.Add(co);
			Step(co);
			return co;
		}

		internal static void Stop(Coroutine co)
		{
			co.done = true;
			running.Remove(co);
			co.owner.coroutines.Remove(co);
		}

		static void Step(Coroutine co)
		{
			while (!co.done)
			{
				IEnumerator top = co.stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { Messages.Report(co.owner, "coroutine", e); Stop(co); return; }
				if (co.done) return;
				if (!moved)
				{
					co.stack.Pop();
					if (co.stack.Count == 0) { Stop(co); return; }
					continue;
				}
				object cur = top.Current;
				if (cur is IEnumerator) { co.stack.Push((IEnumerator)cur); continue; }
				co.waitFor = cur;
				if (cur is WaitForSeconds) co.resumeAt = Time.time + ((WaitForSeconds)cur).seconds;
				return;
			}
		}

		static bool Ready(Coroutine co)
		{
			object w = co.waitFor;
			if (w is WaitForSeconds) return Time.Reached(co.resumeAt);
			if (w is WaitForEndOfFrame) return false;
			if (w is Coroutine) return ((Coroutine)w).done;
			if (w is WWW) return ((WWW)w).isDone;
			if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
			return true;
		}

		internal static void QueueDestroy(Object o, float at) { destroyQueue.Add(new KeyValuePair<Object, float>(o, at)); }

		internal static void DestroyNow(Object o)
		{
			if (!Object.Alive(o)) return;
			GameObject g = o as GameObject;
			if (g != null)
			{
				List<GameObject> tree = Subtree(g);
				foreach (GameObject x in tree)
					foreach (Component c in x.components.ToArray()) if (c is MonoBehaviour) Ending((MonoBehaviour)c);
				g.transform.Detach();
				foreach (GameObject x in tree)
				{
					foreach (Component c in x.components) { c.destroyed = true; if (c is MonoBehaviour) behaviours.Remove((MonoBehaviour)c); }
					x.destroyed = true;
					objects.Remove(x);
				}
				return;
			}
			Component comp = o as Component;
			// Destroying a Transform here destroys its whole game object, unlike Unity, which
			// refuses to destroy a Transform and logs an error.
			if (comp is Transform) { DestroyNow(comp.gameObject); return; }
			if (comp != null)
			{
				if (comp is MonoBehaviour) { Ending((MonoBehaviour)comp); behaviours.Remove((MonoBehaviour)comp); }
				comp.go.components.Remove(comp);
			}
			o.destroyed = true;
		}

		static void Ending(MonoBehaviour mb)
		{
			if (mb.destroyed) return;
			if (mb.onEnabled) { mb.onEnabled = false; Call(mb, "OnDisable"); }
			if (mb.awoken) Call(mb, "OnDestroy");
			mb.StopAllCoroutines();
			mb.CancelInvoke();
		}

		internal static AsyncOperation RequestLevel(string name)
		{
			pendingLevel = name;
			pendingOp = new AsyncOperation();
			return pendingOp;
		}

		internal static void LoadLevel(string name)
		{
			Type type;
			if (!Host.Scenes.TryGetValue(name, out type))
			{
				Console.Error.WriteLine("Level '" + name + "' couldn't be loaded: it is not in Host.Scenes");
				return;
			}
			foreach (GameObject g in objects.ToArray())
				if (!g.destroyed && g.transform.parent == null && !g.keepOnLoad) DestroyNow(g);
			Application.loadedLevelName = name;
			Time.levelLoadTime = Time.time;
			// The scene file's object is named after its scene class (the game finds "SceneArea", "SceneGacha").
			new GameObject(type.Name).AddComponent(type);
		}

		static MonoBehaviour[] Live() { return behaviours.ToArray(); }

		static void RunStarts()
		{
			bool any = true;
			while (any)
			{
				any = false;
				foreach (MonoBehaviour mb in Live())
				{
					if (mb.started || !mb.onEnabled || mb.destroyed) continue;
					mb.started = true;
					any = true;
					Call(mb, "Start");
				}
			}
		}

		static void CallAll(string message)
		{
			foreach (MonoBehaviour mb in Live())
				if (mb.started && mb.onEnabled && !mb.destroyed) Call(mb, message);
		}

		// One frame, in Unity's order. The input step runs after Start, before the scripts' updates.
		internal static void Frame(Action input)
		{
			WWW.WaitForAll();
			Time.Advance();
			RunStarts();
			if (input != null) input();
			while (Time.FixedDue())
			{
				Time.BeginFixed();
				CallAll("FixedUpdate");
				Time.EndFixed();
			}
			CallAll("Update");
			foreach (MonoBehaviour mb in Live())
			{
				foreach (Invocation inv in mb.invocations.ToArray())
				{
					if (!Time.Reached(inv.time) || mb.destroyed) continue;
					if (inv.rate < 0f) mb.invocations.Remove(inv);
					else inv.time += Mathf.Max(inv.rate, Time.deltaTime);
					if (mb.go.activeInHierarchy) Call(mb, inv.method);
				}
			}
			foreach (Coroutine co in running.ToArray())
			{
				if (co.done || co.steppedFrame == Time.frameCount || !Ready(co)) continue;
				co.steppedFrame = Time.frameCount;
				Step(co);
			}
			CallAll("LateUpdate");
			foreach (Coroutine co in running.ToArray())
				if (!co.done && co.waitFor is WaitForEndOfFrame) { co.steppedFrame = Time.frameCount; Step(co); }
			// Queued destroys run here, after the end-of-frame coroutines above, unlike Unity,
			// where objects passed to Destroy are gone before rendering and so before
			// WaitForEndOfFrame resumes.
			for (bool any = true; any; )
			{
				any = false;
				foreach (KeyValuePair<Object, float> e in destroyQueue.ToArray())
				{
					if (!Time.Reached(e.Value)) continue;
					destroyQueue.Remove(e);
					DestroyNow(e.Key);
					any = true;
				}
			}
			if (pendingLevel != null)
			{
				string name = pendingLevel;
				AsyncOperation op = pendingOp;
				pendingLevel = null;
				LoadLevel(name);
				op.Finish();
			}
			Input.EndFrame();
		}
	}
}
