/*
 * Fetches the popup list from the event download root and passes the caller only the popups that
 * match the type and image filter and whose Check() passes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// 마케팅 팝업 목록(promotion/popup.xml)을 받아 종류(type)와 이미지 이름(filter)이 맞고 기간 안인 팝업만 넘긴다.
public static class MarketingPopupLoader
{
	/// <summary>
	/// The XML load runs as a coroutine on Managers.ServState, and this coroutine waits for it to
	/// finish before it filters.
	/// </summary>
	public static IEnumerator GetCoroutine(int type, Action<object> callback, EventMgr eventMgr, string filter)
	{
		string url = string.Format("{0}/{1}/promotion/popup.xml", ServerConstants.eventDownloadURLBase, StringDefine.Get(StringIndex.EVENTADDRESSPATH));

		XmlClass.PopupData loaded = null;
		yield return Managers.ServState.StartCoroutine(XmlClass.Loader.LoadPopupData(url, (pd) => { loaded = pd; }));

		// The callback always receives a non-null PopupData with a list, which is empty if loading
		// failed or nothing matched.
		XmlClass.PopupData data = new XmlClass.PopupData();
		data.listPopup = new List<XmlClass.Popup>();
		if (loaded != null && loaded.listPopup != null)
		{
			foreach (XmlClass.Popup popup in loaded.listPopup)
			{
				if (popup.Type != type || !popup.Check())
					continue;
				// An empty filter turns off image matching; with a filter set, popups that have no
				// image are dropped.
				if (!string.IsNullOrEmpty(filter) && (popup.Image == null || !popup.Image.Contains(filter)))
					continue;
				data.listPopup.Add(popup);
			}
		}

		callback(data);
	}
}
