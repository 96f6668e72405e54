/*
 * Shows an in-app web view of URLData.urlRoomEvent below a title bar whose height is scaled to
 * screen pixels; Show toggles the GameObject and opens or closes the web view to match.
 */
using UnityEngine;

public class NGInlineWeb : MonoBehaviour
{
	public UISprite sprWebTitleBar;
	public UIEventListener listenerWebBtnClose;
	public bool bOpenWeb = false;
	private string szRIURL;
	private int iBarHeight = 0;
	public bool bNew = true;

	private void Awake ()
	{
		listenerWebBtnClose.onClick = OnClickWebBtnClose;
		SetInlineWebPos ();
		bOpenWeb = false;
	}
	
	public void KeyDownEscape()
	{
		Show(false);
	}
	
	void OnClickWebBtnClose (GameObject go)
	{
		Show (false);
	}
	
	void SetInlineWebPos()
	{
		// Scales from a 720-pixel-high layout and rounds up. For example, a height of 61 on a
		// 1080-pixel screen gives 91.5, plus 0.99 makes 92.49, which truncates to 92.
		iBarHeight = (int)( ((float)sprWebTitleBar.height * Screen.height / 720) + 0.99f);
	}

	void OpenURLPage()
	{
		szRIURL = URLData.urlRoomEvent;
		UIManager.Inst.InlineWebViewShow (szRIURL, iBarHeight, 0, 0, 0);
	}
	
	public void Show (bool bActive)
	{
		this.gameObject.SetActive (bActive);
		if (bActive == true)
		{
			bOpenWeb = true;
			OpenURLPage();
		}
		else
		{
			bNew		= false;
			bOpenWeb	= false;
			UIManager.Inst.InlineWebViewClose();
		}
	}
	
	/// <summary>
	/// Show(true) already opens the page; the URL is opened a second time 0.2 seconds later.
	/// </summary>
	public void OnApplicationResume()
	{
		Show(true);
		Invoke("OpenURLPage", 0.2f);
	}
}
