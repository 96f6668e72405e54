/*
 * Pause popup that freezes gameplay with Time.timeScale 0 while it is open. It offers resume, quit
 * to lobby, help, or a restart that needs GetTiria() to be at least 1. A restart plays a rising
 * fade on sprTiaraMinus, then restores time, stops and clears the shooting game, and asks the
 * festival manager to start a new game. bShowTiaraEffect blocks the other buttons during this.
 */
using UnityEngine;

public class NUIPause : NUIBase
{
	ClayShooting		clayShooting;
	
	bool				bShowTiaraEffect = false;
	float				fTimeTiara = 0;
	
	public UISprite		sprTiaraMinus;
	
    public override void Start()
    {
        base.Start();
		
		clayShooting = GetComponent<ClayShooting>();
		
		Show(false);
    }

    public override void Update()
    {
        base.Update();
		
		// Time.deltaTime is 0 while timeScale is 0, so this 3-second lock only counts down after
		// OnFinishAlpha restores timeScale.
		if (bShowTiaraEffect) {
			fTimeTiara -= Time.deltaTime;
			if (fTimeTiara < 0) {
				bShowTiaraEffect = false;
			}
		}
    }

    public override void OnOpenEvent()
    {
		biPanel.transform.localPosition = new Vector3(0, 0, -500);
		biPanel.alpha = 0;
		TweenAlpha tween = TweenAlpha.Begin(biPanel.gameObject, 1, 1);
		
		// Gameplay stays frozen while the popup is shown; OnCloseEvent, OnCancle, OnQuit and
		// OnFinishAlpha set the scale back to 1.
		Time.timeScale = 0;
		
		bShowTiaraEffect = false;
		sprTiaraMinus.gameObject.SetActive(false);
    }

    public override void OnCloseEvent()
    {
        Time.timeScale = 1;
    }
	
	public void OnReStart()
	{
		ClaySoundManager.Inst.Play("click");
		
		if (bShowTiaraEffect)
			return;
		
		// With fewer than 1, a message opens instead, and its OK button leads to OnQuit rather
		// than a restart.
		if (Managers.kingdomFestival.GetTiria() < 1) {
			NUIMessagePopup popup = GetComponent<NUIMessagePopup>();
			popup.ShowMessage(StringDefine.Get(177), 0, NUIMessagePopup.BT.OK);
			popup.onClickEvent = OnClick_TiaraMessage;
			return;
		}
		
		bShowTiaraEffect = true;
		fTimeTiara = 3f;
		
		ShowTiara();
	}
	
	public void OnClick_TiaraMessage(ClickedBtn click)
	{
		OnQuit();
	}
	
	void ShowTiara()
	{
		sprTiaraMinus.gameObject.SetActive(true);
		sprTiaraMinus.alpha = 1;
		sprTiaraMinus.transform.localPosition = new Vector3(-18, -19, -1);
		TweenAlpha tween2 = TweenAlpha.Begin(sprTiaraMinus.gameObject, 0.7f, 0);
		EventDelegate.Set(tween2.onFinished, OnFinishAlpha);
		
		TweenPosition tween3 = TweenPosition.Begin(sprTiaraMinus.gameObject,
						0.5f, new Vector3(sprTiaraMinus.transform.localPosition.x, sprTiaraMinus.transform.localPosition.y+59, -1));
	}
	
	void OnFinishAlpha()
	{
		Time.timeScale = 1;
		
		clayShooting.GameStop();
		clayShooting.Clear_ShootClay();
		Managers.kingdomFestival.Send_GameStart(eKFGAME.PANGPANG);
	}
	
	public void OnCancle()
	{
		ClaySoundManager.Inst.Play("click");
		
		if (bShowTiaraEffect)
			return;
		
		Time.timeScale = 1;
		Show(false);
	}
	public void OnQuit()
	{
		ClaySoundManager.Inst.Play("click");
		
		if (bShowTiaraEffect)
			return;
		
		Time.timeScale = 1;
		Show(false);
		
		GetComponent<NUIMain>().Show(false);
		GetComponent<ClayBackGround>().sprDayTime.gameObject.SetActive(false);
		
		Managers.kingdomFestival.Go_Lobby();
	}
	public void OnHelp()
	{
		gameObject.GetComponent<ClayGame>().ShowHelp();
	}
}
