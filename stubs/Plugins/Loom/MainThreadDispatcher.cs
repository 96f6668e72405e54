// Stand-in for Frankfort.Threading's main-thread dispatcher: runs calls queued by other threads in its Update.
using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

namespace Frankfort.Threading
{
	public class MainThreadDispatcher : MonoBehaviour
	{
		class Call
		{
			public Action action;
			public bool safeMode;
			public ManualResetEventSlim done;
		}

		internal static MainThreadDispatcher current;
		static int mainThreadId = -1;
		static volatile bool paused;
		static volatile bool stopped;
		static readonly Queue<Call> queue = new Queue<Call>();
		// worker threads that are running (not waiting): each frame waits for them, so runs repeat frame by frame
		static int busy;

		internal static void Begin() { Interlocked.Increment(ref busy); }
		internal static bool Alive => owner == null ? (bool)current : (bool)owner && owner == current;

		// the dispatcher a worker thread started under: when it is gone (the game stopped or was reset), the worker ends
		[ThreadStatic] static MainThreadDispatcher owner;

		internal static void Work(Action work)
		{
			owner = current;
			try { RunGuarded(work); }
			finally { Interlocked.Decrement(ref busy); }
		}

		internal static void Idle(Action wait)
		{
			Interlocked.Decrement(ref busy);
			try { wait(); }
			finally { Interlocked.Increment(ref busy); }
			if (owner != null && (!owner || stopped))
				throw new ThreadInterruptedException("Loom: the main loop has stopped");
		}

		internal static void Ensure()
		{
			if (current)
				return;
			mainThreadId = Thread.CurrentThread.ManagedThreadId;
			stopped = false;
			var go = new GameObject("Loom");
			DontDestroyOnLoad(go);
			current = go.AddComponent<MainThreadDispatcher>();
		}

		internal static void Dispatch(Action action, bool waitForExecution, bool safeMode)
		{
			if (Thread.CurrentThread.ManagedThreadId == mainThreadId)
			{
				Run(action, safeMode);
				return;
			}
			var call = new Call { action = action, safeMode = safeMode, done = waitForExecution ? new ManualResetEventSlim() : null };
			lock (queue)
			{
				if (stopped)
					throw new ThreadInterruptedException("Loom: the main loop has stopped");
				queue.Enqueue(call);
			}
			if (call.done != null)
			{
				Idle(call.done.Wait);
				if (stopped)
					throw new ThreadInterruptedException("Loom: the main loop has stopped");
			}
		}

		internal static void SleepWhilePausedOrAbort()
		{
			Idle(() => { while (paused && !stopped) Thread.Sleep(50); });
			if (stopped)
				throw new ThreadInterruptedException("Loom: the main loop has stopped");
		}

		internal static void RunGuarded(Action work)
		{
			try { work(); }
			catch (ThreadInterruptedException) { }
			catch (Exception e) { Debug.LogError(e); }
		}

		static void Run(Action action, bool safeMode)
		{
			if (safeMode)
				RunGuarded(action);
			else
				action();
		}

		void Update()
		{
			SpinWait.SpinUntil(() => Volatile.Read(ref busy) <= 0, 10000);
			while (true)
			{
				Call call;
				lock (queue)
				{
					if (queue.Count == 0)
						return;
					call = queue.Dequeue();
				}
				try { Run(call.action, call.safeMode); }
				finally { if (call.done != null) call.done.Set(); }
			}
		}

		void OnApplicationPause(bool pause) { paused = pause; }

		void OnDestroy()
		{
			if (current != this)
				return;
			lock (queue)
			{
				stopped = true;
				foreach (var call in queue)
					if (call.done != null)
						call.done.Set();
				queue.Clear();
			}
		}
	}
}
