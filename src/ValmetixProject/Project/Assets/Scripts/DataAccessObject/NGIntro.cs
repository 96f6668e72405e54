/*
 * Drives the intro screen. One of two panels is shown at a time: eLoading for the UI load
 * percentage, or eDownload for bundle download progress. Showing eIntroStateMax hides both panels
 * and leaves only the background. LoadNotice is a coroutine that fetches the notice XML before the
 * screen uses it; SetNotice and the OK button then read the static notice that it picked.
 */
using System;
using System.Collections;
using System.Text;
using UnityEngine;

// 시작 화면: 배경, 리소스 받기 진행(eDownload), UI 불러오기 진행(eLoading), 점검 공지.
public class NGIntro : MonoBehaviour
{
	public enum eIntroState
	{
		eLoading,
		eDownload,
		eIntroStateMax
	}

	const int LOADING_STEP = 3;

	/// <summary>
	/// Indexed by eIntroState, so element 0 is the loading panel and element 1 is the download
	/// panel.
	/// </summary>
	public GameObject[] goIntroState = new GameObject[2];
	public GameObject[] goBG;

	// 받기
	public GameObject goDownloadFirst;
	public GameObject goDownloadEf;
	public UILabel labelDownloadInfo1;
	public UILabel labelDownloadInfo2;
	public UIProgressBar progressDownload;

	// 불러오기
	public UILabel labelLoading;
	public UIProgressBar progressLoading;
	public UILabel labelDot;

	// 공지
	public GameObject goNotice;
	public UILabel labelNoticeTitle;
	public UILabel labelNotice;
	public GameObject btnNoticeOk;

	/// <summary>
	/// Static, so the notice chosen by LoadNotice is shared by every NGIntro; null means no notice
	/// is shown.
	/// </summary>
	static XmlClass.Popup notice;

	eIntroState eCurState = eIntroState.eIntroStateMax;
	float fDotSpeed = 1f;
	float fDot;

	public bool bNotice
	{
		get { return notice != null; }
	}

	// 공지 XML(URLData.urlNotice)에서 지금 보일 공지를 찾는다.
	public static IEnumerator LoadNotice()
	{
		// Cleared first, so any failed download or parse leaves no notice.
		notice = null;

		WWW www = new WWW(URLData.urlNotice);
		yield return www;

		if (!string.IsNullOrEmpty(www.error))
			yield break;

		XmlClass.NoticeData data = null;
		try
		{
			data = XmlClass.Loader.Load<XmlClass.NoticeData>(Encoding.UTF8.GetString(www.bytes));
		}
		catch (Exception)
		{
			yield break;
		}
		www.Dispose();

		if (data == null || data.listNotice == null)
			yield break;

		// Sorted by CompareNo, and the first popup whose Check passes wins; the rest are ignored.
		data.listNotice.Sort(XmlClass.Popup.CompareNo);
		foreach (XmlClass.Popup popup in data.listNotice)
		{
			if (popup.Check())
			{
				notice = popup;
				break;
			}
		}
	}

	void Awake()
	{
		if (btnNoticeOk != null)
			UIEventListener.Get(btnNoticeOk).onClick = OnClickNoticeOk;
		if (goNotice != null)
			goNotice.SetActive(false);
	}

	public void StartIntro()
	{
		gameObject.SetActive(true);
		Show(true, eIntroState.eIntroStateMax);
	}

	public void Show(bool bShow, eIntroState eState)
	{
		gameObject.SetActive(bShow);
		// When the screen is hidden the state becomes eIntroStateMax, so GetState reports nothing
		// shown.
		eCurState = bShow ? eState : eIntroState.eIntroStateMax;

		for (int i = 0; i < goIntroState.Length; i++)
		{
			if (goIntroState[i] != null)
				goIntroState[i].SetActive(bShow && i == (int)eState);
		}
	}

	public eIntroState GetState()
	{
		return eCurState;
	}

	public void DrawOnlyBG()
	{
		Show(true, eIntroState.eIntroStateMax);
		if (goNotice != null)
			goNotice.SetActive(false);
	}

	public void ChangeIntroBG(int nIndex)
	{
		if (goBG == null)
			return;

		for (int i = 0; i < goBG.Length; i++)
		{
			if (goBG[i] != null)
				goBG[i].SetActive(i == nIndex);
		}
	}

	public void SetNotice()
	{
		if (goNotice == null || notice == null)
			return;

		goNotice.SetActive(true);
		if (labelNoticeTitle != null)
			labelNoticeTitle.text = notice.Contents;
		if (labelNotice != null)
			labelNotice.text = notice.Message;
	}

	// 점검 공지를 닫으면 공지 링크를 열고 끝낸다.
	void OnClickNoticeOk(GameObject go)
	{
		// After the notice is closed, the notice link opens when one is set, and the application
		// then quits in every case.
		goNotice.SetActive(false);
		if (notice != null && !string.IsNullOrEmpty(notice.Link))
			Application.OpenURL(notice.Link);
		Application.Quit();
	}

	// 처음 받기(ZIP)면 안내문을 보인다.
	public void SetDownloadInfo(bool bFirst)
	{
		if (goDownloadFirst != null)
			goDownloadFirst.SetActive(bFirst);
		if (labelDownloadInfo1 != null)
			labelDownloadInfo1.text = string.Empty;
		if (labelDownloadInfo2 != null)
			labelDownloadInfo2.text = string.Empty;
		SetProgressPos(0f);
	}

	// 받기 연출을 켜고 번들 받기를 시작한다.
	public void SetDownloadInfoEf()
	{
		if (goDownloadEf != null)
			goDownloadEf.SetActive(true);
		// Download starts only after this call; SetDownloadInfo only resets the labels and the
		// bar.
		AssetBundleManager.Instance.StartAssetbundleDownload();
	}

	public void SetDownloadInfo1(string szInfo)
	{
		if (labelDownloadInfo1 != null)
			labelDownloadInfo1.text = szInfo;
	}

	public void SetDownloadInfo2(string szInfo)
	{
		if (labelDownloadInfo2 != null)
			labelDownloadInfo2.text = szInfo;
	}

	public void SetProgressPos(float fPos)
	{
		if (progressDownload != null)
			progressDownload.value = Mathf.Clamp01(fPos);
	}

	public void SetDotSpeed(float fSpeed)
	{
		fDotSpeed = fSpeed;
	}

	public void LoadingInfoStart()
	{
		Show(true, eIntroState.eLoading);
		SetLoadingInfo(0);
	}

	// UI 불러오기 단계 (0 ~ 3)
	public void SetLoadingInfo(int nStep)
	{
		// Progress is nStep out of 3. Step 2 gives 0.667, shown as "67%", and step 5 clamps to
		// "100%".
		float fRate = Mathf.Clamp01((float)nStep / LOADING_STEP);
		if (progressLoading != null)
			progressLoading.value = fRate;
		if (labelLoading != null)
			labelLoading.text = string.Format("{0}%", Mathf.RoundToInt(fRate * 100f));
	}

	void Update()
	{
		if (labelDot == null)
			return;

		fDot += Time.deltaTime * fDotSpeed;
		// fDot grows by fDotSpeed per second, and (int)fDot % 4 cycles through 0 to 3 dots; at
		// speed 1 one dot is added each second.
		labelDot.text = new string('.', (int)fDot % 4);
	}
}
