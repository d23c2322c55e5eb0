// Stand-in for NGUI's EventDelegate: a callback, or a target behaviour and the name of one of its
// methods without parameters, found by reflection when it runs.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[System.Serializable]
public class EventDelegate
{
	public delegate void Callback();

	MonoBehaviour mTarget;
	string mMethodName;
	Callback mCallback;

	public EventDelegate(Callback call)
	{
		mCallback = call;
	}

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		mTarget = target;
		mMethodName = methodName;
	}

	// Runs the callback, or the target's method while the target lives; false when there was nothing to run.
	public bool Execute()
	{
		if (mCallback != null)
		{
			mCallback();
			return true;
		}
		if (mTarget == null || string.IsNullOrEmpty(mMethodName)) return false;
		const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		for (System.Type t = mTarget.GetType(); t != null; t = t.BaseType)
		{
			MethodInfo method = t.GetMethod(mMethodName, flags, null, System.Type.EmptyTypes, null);
			if (method != null)
			{
				method.Invoke(mTarget, null);
				return true;
			}
		}
		Debug.LogError("EventDelegate: " + mTarget.GetType().Name + " has no method " + mMethodName + "()");
		return false;
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		// A copy, so a callback may change the list it was called from.
		foreach (EventDelegate del in list.ToArray())
			if (del != null) del.Execute();
	}

	public static void Set(List<EventDelegate> list, Callback callback)
	{
		list.Clear();
		list.Add(new EventDelegate(callback));
	}

	public static void Add(List<EventDelegate> list, Callback callback)
	{
		list.Add(new EventDelegate(callback));
	}
}
