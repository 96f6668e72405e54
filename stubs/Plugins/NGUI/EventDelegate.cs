// Stand-in for NGUI's EventDelegate: a callback, or a MonoBehaviour's method by name, kept in lists and executed.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[Serializable]
public class EventDelegate
{
	public delegate void Callback();

	public MonoBehaviour target;
	public string methodName;
	public bool oneShot;
	Callback mCallback;

	public EventDelegate() { }
	public EventDelegate(Callback call) { mCallback = call; }
	public EventDelegate(MonoBehaviour target, string methodName) { this.target = target; this.methodName = methodName; }

	Callback Get()
	{
		if (mCallback != null) return mCallback;
		if (target == null || string.IsNullOrEmpty(methodName)) return null;
		for (Type t = target.GetType(); t != null; t = t.BaseType)
		{
			// Only a parameterless method returning void is found here, so Execute returns false
			// for any other; NGUI's EventDelegate also calls methods that take parameters.
			MethodInfo m = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
			if (m != null && m.ReturnType == typeof(void)) return (Callback)Delegate.CreateDelegate(typeof(Callback), target, m);
		}
		return null;
	}

	public bool Execute()
	{
		Callback call = Get();
		if (call == null) return false;
		call();
		return true;
	}

	bool Same(Callback call) { return mCallback != null && mCallback == call; }

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		for (int i = 0; i < list.Count; )
		{
			EventDelegate del = list[i];
			if (del != null)
			{
				del.Execute();
				if (i >= list.Count) break;
				if (list[i] != del) continue;
				if (del.oneShot) { list.RemoveAt(i); continue; }
			}
			++i;
		}
	}

	public static EventDelegate Set(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return null;
		EventDelegate del = new EventDelegate(callback);
		list.Clear();
		list.Add(del);
		return del;
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return null;
		foreach (EventDelegate d in list) if (d != null && d.Same(callback)) return d;
		EventDelegate del = new EventDelegate(callback);
		list.Add(del);
		return del;
	}
}
