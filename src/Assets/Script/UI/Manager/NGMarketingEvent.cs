/*
 * Queues event notices in one static queue shared by every caller and shows them one at a time in
 * a single window. Push enqueues and asks UIManager to load or open the window when it is missing
 * or hidden. Show(true) then takes the next notice if none is current. OK and Close both drop the
 * current notice, then show the next one or hide.
 */
using UnityEngine;
using System.Collections.Generic;

// 이벤트 알림 창 (출석, 리뷰, 도움말, 할인, 가족 엔딩): MEvent* 가 Push 한 알림을 차례로 보인다.
public class NGMarketingEvent : MonoBehaviour
{
	class EventPopup
	{
		public string szTitle;
		public string szMessage;
		public System.Action funcOk;
	}

	public static bool isLoading = false;
	static Queue<EventPopup> queuePopup = new Queue<EventPopup>();

	public UILabel labelTitle;
	public UILabel labelMessage;
	public GameObject btnOk;
	public GameObject btnClose;

	EventPopup curPopup;

	void Awake()
	{
		UIEventListener.Get(btnOk).onClick = (go) => OnOk();
		UIEventListener.Get(btnClose).onClick = (go) => OnClose();
	}

	// 알림을 줄에 넣고 창을 연다 (창이 없으면 UIManager 가 읽어 온다). funcOk 는 확인 버튼에서 부른다.
	public static void Push(string szTitle, string szMessage, System.Action funcOk)
	{
		EventPopup popup = new EventPopup();
		popup.szTitle = szTitle;
		popup.szMessage = szMessage;
		popup.funcOk = funcOk;
		queuePopup.Enqueue(popup);

		if (UIManager.Inst.ngMarketingEvent == null || !UIManager.Inst.ngMarketingEvent.gameObject.activeSelf)
			UIManager.Inst.LoadMarketingEvent(true);
	}

	public void Show(bool bShow)
	{
		if (bShow)
		{
			if (curPopup == null)
			{
				// Opening with an empty queue hides the window instead.
				if (queuePopup.Count == 0)
				{
					Show(false);
					return;
				}
				curPopup = queuePopup.Dequeue();
			}

			labelTitle.text = curPopup.szTitle;
			labelMessage.text = curPopup.szMessage;
			gameObject.SetActive(true);
		}
		else
		{
			curPopup = null;
			gameObject.SetActive(false);
		}

		UIManager.Inst.ShowUI(UIManager.NGType.MarketingEvent, bShow);
		UIManager.Inst.SetEscClose(UIManager.NGType.MarketingEvent, bShow, OnClose);
	}

	public void OnOk()
	{
		Managers.Audio.PushButtonSnd();
		// The callback is read before ShowNext clears curPopup, and it runs after the next notice
		// is already shown, so a callback that Pushes again only adds to the queue.
		System.Action func = curPopup != null ? curPopup.funcOk : null;
		ShowNext();
		if (func != null)
			func();
	}

	public void OnClose()
	{
		ShowNext();
	}

	void ShowNext()
	{
		curPopup = null;
		Show(queuePopup.Count > 0);
	}
}
