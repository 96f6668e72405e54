/*
 * Loads the event popup XML from URLData.urlEvent through XmlClass.Loader and keeps, in list
 * order, up to 10 popups that pass Popup.Check, each wrapped in an EventBanner.
 */
using System.Collections;
using System.Collections.Generic;

// 이벤트 배너 목록(URLData.urlEvent 의 XML)을 받아 지금 보일 배너를 10개까지 가진다.
public class MEventPathImage
{
	private const int MAX_BANNER = 10;

	public static List<EventBanner> eventBanner10 = new List<EventBanner>();

	public static IEnumerator LoadEvent()
	{
		eventBanner10.Clear();
		return XmlClass.Loader.LoadPopupData(URLData.urlEvent, SetEvent);
	}

	private static void SetEvent(XmlClass.PopupData data)
	{
		eventBanner10.Clear();
		foreach (XmlClass.Popup popup in data.listPopup)
		{
			if (eventBanner10.Count >= MAX_BANNER)
				break;

			if (popup.Check())
				eventBanner10.Add(new EventBanner(popup));
		}
	}
}
