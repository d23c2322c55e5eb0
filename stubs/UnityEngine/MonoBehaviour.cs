// Stand-in for the Unity engine: MonoBehaviour (messages, Invoke, coroutines) and the yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }
	/// <summary>
	/// No code here gives this type a wait of its own, so a coroutine that yields it resumes in the
	/// coroutine pass after the next Update, unlike Unity, which resumes it after FixedUpdate.
	/// </summary>
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object waitFor;
		internal float resumeAt;
		internal int steppedFrame = -1;
		internal bool done;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, onEnabled, started;
		internal readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal readonly List<Player.Invocation> invocations = new List<Player.Invocation>();

		public static void print(object message) { Debug.Log(message); }

		public Coroutine StartCoroutine(IEnumerator routine) { return Player.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = Messages.Find(GetType(), methodName, value);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			IEnumerator routine = Messages.Call(this, m, m.GetParameters().Length == 0 ? null : new object[] { value }) as IEnumerator;
			return routine == null ? null : Player.StartCoroutine(this, routine, methodName);
		}
		public void StopCoroutine(string methodName) { foreach (Coroutine c in coroutines.ToArray()) if (c.methodName == methodName) Player.Stop(c); }
		public void StopCoroutine(IEnumerator routine) { foreach (Coroutine c in coroutines.ToArray()) if (c.routine == routine) Player.Stop(c); }
		public void StopCoroutine(Coroutine routine) { if (routine != null && routine.owner == this) Player.Stop(routine); }
		public void StopAllCoroutines() { foreach (Coroutine c in coroutines.ToArray()) Player.Stop(c); }

		public void Invoke(string methodName, float time) { invocations.Add(new Player.Invocation(methodName, Time.time + time, -1f)); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { invocations.Add(new Player.Invocation(methodName, Time.time + time, repeatRate)); }
		public void CancelInvoke() { invocations.Clear(); }
		public void CancelInvoke(string methodName) { invocations.RemoveAll(i => i.method == methodName); }
		public bool IsInvoking() { return invocations.Count > 0; }
		public bool IsInvoking(string methodName) { return invocations.Exists(i => i.method == methodName); }
	}
}
