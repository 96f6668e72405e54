/*
 * Loads the intro popup list from XML, keeps the first entry whose Check passes, and shows its
 * page in an inline web view placed below the title bar. LoadXMLIntroMarketing has to finish
 * before OpenMarketing. With no matching popup, OpenMarketing only asks UIManager to destroy the
 * window. The close button, Escape and DestroyIM end it.
 */
using System.Collections;
using UnityEngine;

// 시작할 때 보이는 홍보 웹 페이지 (URLData.urlIntroMarketingXML 의 팝업 정보로 연다)
public class NGIntroMarketing : MonoBehaviour
{
	public UISprite sprWebTitleBar;
	public UIEventListener listenerWebBtnClose;
	public bool bOpenWeb = false;

	static XmlClass.Popup popup;
	int iBarHeight = 0;

	public static IEnumerator LoadXMLIntroMarketing()
	{
		popup = null;
		return XmlClass.Loader.LoadPopupData(URLData.urlIntroMarketingXML, SetPopup);
	}

	static void SetPopup(XmlClass.PopupData data)
	{
		foreach (XmlClass.Popup item in data.listPopup)
		{
			if (item.Check())
			{
				popup = item;
				return;
			}
		}
	}

	public void StartIntroMarketing()
	{
		if (listenerWebBtnClose != null)
			listenerWebBtnClose.onClick = OnClickWebBtnClose;
		if (sprWebTitleBar != null)
			iBarHeight = (int)(((float)sprWebTitleBar.height * Screen.height / 720) + 0.99f);
		bOpenWeb = false;
	}

	public void OpenMarketing()
	{
		if (popup == null)
		{
			UIManager.Inst.DestroyIntroMarketing();
			return;
		}

		gameObject.SetActive(true);
		bOpenWeb = true;
		OpenURLPage();
	}

	void OpenURLPage()
	{
		UIManager.Inst.InlineWebViewShow(string.Format(URLData.urlIntroMarketing, popup.Version, popup.Link), iBarHeight, 0, 0, 0);
	}

	public void KeyDownEscape()
	{
		UIManager.Inst.DestroyIntroMarketing();
	}

	void OnClickWebBtnClose(GameObject go)
	{
		UIManager.Inst.DestroyIntroMarketing();
	}

	public void OnApplicationResume()
	{
		// After the app resumes, the page is reopened with a short delay, and only if it was
		// showing.
		if (bOpenWeb && popup != null)
			Invoke("OpenURLPage", 0.2f);
	}

	public void DestroyIM()
	{
		if (bOpenWeb)
			UIManager.Inst.InlineWebViewClose();
		bOpenWeb = false;
		Destroy(gameObject);
	}
}
