// Stand-in for Unity's coroutines and Invoke (UnityEngine): Coroutine, yield instructions, AsyncOperation and the schedulers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public class AsyncOperation : YieldInstruction
	{
		internal bool done;
		public bool isDone => done;
	}

	public sealed class Coroutine : YieldInstruction
	{
		static readonly List<Coroutine> all = new List<Coroutine>();
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		bool finished, atEndOfFrame;
		object waitFor;
		float resumeAt;
		int yieldFrame;
		Coroutine parent;

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null) return null;
			if (owner.go == null || owner.destroyed || owner.go.isAsset || !owner.go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
			all.Add(c);
			c.Step();
			return c;
		}

		void Step()
		{
			bool more;
			try { more = routine.MoveNext(); }
			catch (Exception e) { Debug.LogException(e); more = false; }
			if (finished) return;
			if (!more) { Finish(); return; }
			waitFor = routine.Current;
			atEndOfFrame = waitFor is WaitForEndOfFrame;
			if (waitFor is WaitForSeconds w) resumeAt = Time.time + w.seconds;
			yieldFrame = Time.frameCount;
			if (waitFor is Coroutine child && !child.finished) child.parent = this;
		}

		void Finish()
		{
			finished = true;
			all.Remove(this);
			var p = parent;
			parent = null;
			if (p != null && !p.finished && p.waitFor == this) p.Step();
		}

		bool Ready(bool endOfFrame)
		{
			if (endOfFrame != atEndOfFrame) return false;
			if (!endOfFrame && Time.frameCount == yieldFrame) return false;
			switch (waitFor)
			{
				case WaitForSeconds _: return Time.Reached(resumeAt);
				case Coroutine c: return c.finished && c.parent == null;
				case AsyncOperation op: return op.isDone;
				case WWW www: return www.isDone;
				default: return true;
			}
		}

		internal static void Run(bool endOfFrame)
		{
			foreach (var c in all.ToList())
				if (!c.finished && c.Ready(endOfFrame)) c.Step();
		}

		internal static void Stop(MonoBehaviour owner, Func<Coroutine, bool> match)
		{
			foreach (var c in all.Where(c => c.owner == owner && match(c)).ToList())
			{
				c.finished = true;
				all.Remove(c);
			}
		}
		internal static void StopAll(MonoBehaviour owner) => Stop(owner, c => true);
		internal static void Clear() => all.Clear();
	}

	static class Invoker
	{
		class Entry { public MonoBehaviour owner; public string method; public float due, repeat; }
		static readonly List<Entry> entries = new List<Entry>();

		internal static void Add(MonoBehaviour owner, string method, float time, float repeat) =>
			entries.Add(new Entry { owner = owner, method = method, due = Time.time + time, repeat = repeat });
		internal static void Cancel(MonoBehaviour owner, string method) => entries.RemoveAll(e => e.owner == owner && (method == null || e.method == method));
		internal static bool IsInvoking(MonoBehaviour owner, string method) => entries.Exists(e => e.owner == owner && e.method == method);
		internal static void Clear() => entries.Clear();

		internal static void Run()
		{
			foreach (var e in entries.OrderBy(e => e.due).ToList())
			{
				if (!Time.Reached(e.due) || !entries.Contains(e)) continue;
				if (e.owner == null) { entries.Remove(e); continue; }
				if (e.repeat > 0f) e.due += e.repeat; else entries.Remove(e);
				var m = Runtime.FindMethod(e.owner.GetType(), e.method, null);
				if (m == null) Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.method + " couldn't be called.");
				else Runtime.Call(e.owner, m, m.GetParameters().Length == 0 ? null : new object[1]);
			}
		}
	}
}
