/*
 * Base for panels that open now or after a delay and can close themselves after a timeout;
 * subclasses hook OnOpenEvent, OnCloseEvent and TimeOverClose.
 */
using UnityEngine;

// 패널(biPanel)을 열고 닫는 UI 의 기반. fTime 이 지나면 TimeOverClose, fDelay 뒤에 연다.
public class NUIBase : MonoBehaviour
{
	public UIPanel biPanel;

	[HideInInspector]
	public bool bStart = false;

	float fCloseTime = 0f;
	float fOpenDelay = 0f;

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
		// The close timer only runs once the delayed open has fired: Show(true, 3, 1) opens after
		// 1 s and calls TimeOverClose about 3 s after that.
		if (fOpenDelay > 0f)
		{
			fOpenDelay -= Time.deltaTime;
			if (fOpenDelay <= 0f)
				Open();
		}
		else if (bStart && fCloseTime > 0f)
		{
			fCloseTime -= Time.deltaTime;
			if (fCloseTime <= 0f)
				TimeOverClose();
		}
	}

	public void Show(bool bShow)
	{
		Show(bShow, 0f, 0f);
	}

	public void Show(bool bShow, float fTime)
	{
		Show(bShow, fTime, 0f);
	}

	public void Show(bool bShow, float fTime, float fDelay)
	{
		fCloseTime = fTime;
		fOpenDelay = 0f;

		if (bShow)
		{
			if (fDelay > 0f)
				fOpenDelay = fDelay;
			else
				Open();
		}
		else
		{
			// The close event fires only if the panel had opened, so cancelling a pending open or
			// hiding twice raises none.
			bool bWasShow = bStart;
			bStart = false;
			biPanel.gameObject.SetActive(false);
			if (bWasShow)
				OnCloseEvent();
		}
	}

	void Open()
	{
		bStart = true;
		biPanel.gameObject.SetActive(true);
		OnOpenEvent();
	}

	public bool IsShow()
	{
		return bStart || fOpenDelay > 0f;
	}

	public virtual void OnOpenEvent()
	{
	}

	public virtual void OnCloseEvent()
	{
	}

	public virtual void TimeOverClose()
	{
		Show(false);
	}
}
