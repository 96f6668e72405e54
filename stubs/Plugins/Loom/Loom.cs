// Stand-in for Frankfort's Loom: starts work on threads and carries calls back to Unity's main loop.
using System;
using System.Threading;
using Frankfort.Threading;
using UnityEngine;

public static class Loom
{
	public static Thread StartSingleThread(ThreadStart targetMethod, System.Threading.ThreadPriority priority, bool runInBackground)
	{
		MainThreadDispatcher.Ensure();
		var thread = new Thread(() => MainThreadDispatcher.Work(() => targetMethod()));
		thread.Priority = priority;
		thread.IsBackground = runInBackground;
		MainThreadDispatcher.Begin();
		thread.Start();
		return thread;
	}

	public static ThreadPoolScheduler CreateThreadPoolScheduler()
	{
		MainThreadDispatcher.Ensure();
		return new GameObject("ThreadPoolScheduler").AddComponent<ThreadPoolScheduler>();
	}

	public static void DispatchToMainThread(Action dispatchCall, bool waitForExecution, bool safeMode)
	{
		MainThreadDispatcher.Dispatch(dispatchCall, waitForExecution, safeMode);
	}

	public static void SleepOrAbortIfUnityInactive()
	{
		MainThreadDispatcher.SleepWhilePausedOrAbort();
	}

	// in game time, like the frames
	public static void WaitForSeconds(float seconds)
	{
		float end = Time.time + seconds;
		MainThreadDispatcher.Idle(() => { while (Time.time < end && MainThreadDispatcher.Alive) Thread.Sleep(1); });
	}
}
