/*
 * Runs download or load tasks one at a time. Each Run call takes one step: it either starts the
 * next queued task or checks the result of the current one. When nothing is running and the queue
 * is empty, it fires ABDownloadCompleted once. A failure empties the queue, drops the callback and
 * shows a quit alert.
 */
using UnityEngine;
using System.Collections.Generic;

// 다운로드/씬 로딩 작업(ABTaskBase)을 차례로 한 개씩 실행하고, 큐가 비면 ABDownloadCompleted 를 한 번 부른다.
public class ABScheduler
{
	private const int MAX_ZIP_REDOWNLOAD	= 3;

	private Queue<ABTaskBase>	m_TaskQueue			= new Queue<ABTaskBase>();
	public ABTaskBase			m_CurABTask			= null;
	public OnEndCallback		ABDownloadCompleted	= null;

	public void AddABTask(ABTaskBase task)
	{
		task.m_Owner	= this;
		task.m_State	= ABTaskBase.ABTaskRet.eReady;
		m_TaskQueue.Enqueue(task);
	}

	public void Run()
	{
		if (m_CurABTask == null)
		{
			if (m_TaskQueue.Count == 0)
			{
				if (ABDownloadCompleted != null)
				{
					// The field is cleared before the call, so the callback fires once, even if it
					// queues new tasks or calls Run again.
					OnEndCallback func	= ABDownloadCompleted;
					ABDownloadCompleted	= null;
					func();
				}
				return;
			}

			m_CurABTask = m_TaskQueue.Dequeue();
			// Start happens in this call; Excute is first polled on the next Run.
			m_CurABTask.Start();
			return;
		}

		ABTaskBase task = m_CurABTask;
		switch (task.Excute())
		{
			case ABTaskBase.ABTaskRet.eComplete:
				task.End();
				if (task.bZipReDownload)
				{
					// 받은 zip 크기가 다르면 다시 받는다.
					task.bZipReDownload = false;
					// The counter is only read here. With a limit of 3, a count of 3 still
					// restarts the download and a count of 4 fails.
					if (task.iZipReDownloadCnt <= MAX_ZIP_REDOWNLOAD)
					{
						task.Start();
						break;
					}
					Failed(task);
					break;
				}
				// Any other result returned by Excute leaves the task current, so it is polled
				// again on the next Run.
				m_CurABTask = null;
				break;

			case ABTaskBase.ABTaskRet.eReDownLoad:
				task.Start();
				break;

			case ABTaskBase.ABTaskRet.eFailed:
				task.End();
				Failed(task);
				break;
		}
	}

	private void Failed(ABTaskBase task)
	{
		Debug.LogError("AssetBundle download failed : " + task.m_URL);
		m_TaskQueue.Clear();
		m_CurABTask			= null;
		ABDownloadCompleted	= null;
		KakaoManager.Instance.CallQuitAlter(StringDefine.PreString(4));
	}
}
