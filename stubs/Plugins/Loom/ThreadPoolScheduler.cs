// Stand-in for Frankfort.Threading's ThreadPoolScheduler: runs worker objects on pool threads (or, forced, on the main loop) and reports back in Update.
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

namespace Frankfort.Threading
{
	public delegate void ThreadPoolSchedulerEvent(IThreadWorkerObject[] finishedObjects);
	public delegate void ThreadedWorkCompleteEvent(IThreadWorkerObject finishedObj);

	public class ThreadPoolScheduler : MonoBehaviour
	{
		public bool ForceToMainThread;

		IThreadWorkerObject[] workers;
		ThreadPoolSchedulerEvent onComplete;
		ThreadedWorkCompleteEvent onWorkerDone;
		readonly Queue<IThreadWorkerObject> finished = new Queue<IThreadWorkerObject>();
		int pendingOnMain;
		int reported;

		public void StartASyncThreads(IThreadWorkerObject[] workerObjects, ThreadPoolSchedulerEvent onCompleteCallBack, ThreadedWorkCompleteEvent onWorkerObjectDoneCallBack)
		{
			workers = workerObjects;
			onComplete = onCompleteCallBack;
			onWorkerDone = onWorkerObjectDoneCallBack;
			reported = 0;
			pendingOnMain = 0;
			if (ForceToMainThread)
				return;
			foreach (var worker in workerObjects)
			{
				var w = worker;
				MainThreadDispatcher.Begin();
				ThreadPool.QueueUserWorkItem(_ => MainThreadDispatcher.Work(() =>
				{
					MainThreadDispatcher.RunGuarded(w.ExecuteThreadedWork);
					lock (finished) finished.Enqueue(w);
				}));
			}
		}

		void Update()
		{
			if (workers == null)
				return;
			if (ForceToMainThread && pendingOnMain < workers.Length)
			{
				var w = workers[pendingOnMain++];
				MainThreadDispatcher.RunGuarded(w.ExecuteThreadedWork);
				lock (finished) finished.Enqueue(w);
			}
			while (true)
			{
				IThreadWorkerObject done;
				lock (finished)
				{
					if (finished.Count == 0)
						break;
					done = finished.Dequeue();
				}
				reported++;
				if (onWorkerDone != null)
					onWorkerDone(done);
			}
			if (reported == workers.Length)
			{
				var all = workers;
				workers = null;
				if (onComplete != null)
					onComplete(all);
			}
		}

		void OnDestroy()
		{
			if (workers != null)
				foreach (var w in workers)
					w.AbortThreadedWork();
		}
	}
}
