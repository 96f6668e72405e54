/*
 * Drives the round flow of a clay shooting game as a per-frame state machine over eClayStage.
 * Starting a stage plays a round intro and countdown before the normal shooter begins. Ending a
 * stage waits until no clays remain, plays a round-clear animation, then either starts the next
 * stage or shows the congratulation screen and reports a cleared game. Fever time is a separate
 * coroutine that pauses the normal shooter and runs the fever shooter. The shared stage field is
 * written by Update, the coroutines and the public methods, so the coroutines check it before
 * changing it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ClayShooter : MonoBehaviour {
	/// <summary>
	/// Current state of the round flow, advanced by Update and overwritten by StartStage,
	/// OnEndStage, SetStage and StopPigeon.
	/// </summary>
	eClayStage	stage;	
	/// <summary>
	/// Timer in seconds for the waiting states: each one sets it on entry and subtracts
	/// Time.deltaTime every frame.
	/// </summary>
	float		fTimeStage;
	int			startStageIndex;
	/// <summary>
	/// Index of the stage just ended; the next stage to look up is this plus one.
	/// </summary>
	int			endStage_atClear;

	public EffectFeverTime FeverObject;
	
	// 다른 스크립트 참조
	NUIMain									nuiMain;
	ClayShooting							clayShooting;
	ClayBackGround							clayBackGround;
	
	ClayPigeonShooter						clayPigeonShooter;				//일반 클레이피존 슈터
	ClayFeverShooter						clayFeverShooter;				//페버 클레이피존 슈터
	
	/// <summary>
	/// Set by StartFever and cleared when RunFeverTime finishes or StopFever runs; while set,
	/// CLEARSTAGE cannot advance.
	/// </summary>
	bool									bFeverTime = false;
	
	// ClayStage UI
	Transform							tfStageClear;
	public UISprite 					sprRound;
	public UISprite						sprClear;
	public UISprite						sprBlack;

	//라운드 클리어 단위 보상
	public ClayReward clayReward;

	void Start()
	{
		// All referenced components are taken from this same GameObject.
		nuiMain			    = GetComponent<NUIMain>();
		clayShooting        = GetComponent<ClayShooting>();
		clayBackGround      = GetComponent<ClayBackGround>();

		clayPigeonShooter   = GetComponent<ClayPigeonShooter>();
		clayFeverShooter    = GetComponent<ClayFeverShooter>();
		
		sprRound.gameObject.transform.localPosition = new Vector3(-640,0,0);
		sprClear.gameObject.transform.localPosition = new Vector3(640,0,0);
		// The parent of sprRound, so the intro coroutines move and scale both sprites together
		// through it.
		tfStageClear		= sprRound.transform.parent;
	}

	public eClayStage Stage
	{
		get{return stage;}
	}
	
	// 다음 게임 스테이지 준비 
	public void SetStage(eClayStage _stage, float _time)
	{
		stage = _stage;
		fTimeStage = _time;
	}
	
	
	void Update() {
		switch(stage){
		case eClayStage.WAIT:
			break;
			
			// 다음 UI - round 4,Clear 도장 
		case eClayStage.CLEARSTAGE:
			// Checked every frame, so the round clear starts on the first frame with no clays left
			// and no fever running.
			if(clayShooting.GetShootClayCount() == 0)
			{
				if(bFeverTime == false)
				{
					StopCoroutine("_ShowRoundClear");
					Coroutine c = StartCoroutine("_ShowRoundClear");
					// Fallback only: _ShowRoundClear waits 0.5 + 0.1 + 0.5 + 1 = 2.1 s and then
					// moves to ROUNDCLEAR_2 itself, normally well before this 5 s timer runs out.
					fTimeStage = 5;
					stage = eClayStage.ROUNDCLEAR_1;
				}
			}
			break;
			
		case eClayStage.ROUNDCLEAR_1:
			fTimeStage -= Time.deltaTime;
			if(fTimeStage < 0)
			{
				stage = eClayStage.ROUNDCLEAR_2;
			}
			break;
			
		case eClayStage.ROUNDCLEAR_2:
			// Adds a 1 s pause before the next-stage check.
			fTimeStage = 1;
			stage = eClayStage.NEXTSTAGECHECK;
			break;
			
			// 클리어 처리
		case eClayStage.NEXTSTAGECHECK:
			fTimeStage -= Time.deltaTime;
			if(fTimeStage < 0)
			{
				// A missing stage entry means the game is over. For example, after ending stage 4,
				// a null GetStageInfo(5) plays the ending, otherwise StartStage(5) runs.
				if(ClayPP_TableManager.Inst.GetStageInfo(endStage_atClear + 1) == null)	// 엔딩 처리 
				{
					nuiMain.ShowCongratulation(true);
					ClaySoundManager.Inst.StopLoop();
					ClaySoundManager.Inst.Play("Ending", true);

					fTimeStage = 5;
					stage = eClayStage.CONGRATULATION;
				}else{
					StartStage(endStage_atClear + 1);
				}
			}
			break;
			
		case eClayStage.CONGRATULATION:
			fTimeStage -= Time.deltaTime;
			if(fTimeStage < 0)
			{
				nuiMain.ShowCongratulation(false);
				stage = eClayStage.WAIT;
				clayShooting.GameEndResult(true);	// true : 클리어 
			}
			break;
			
		// Lasts one frame: it launches the intro and switches state straight away so the coroutine
		// is not started again on the next frame.
		case eClayStage.STARTCOUNT:
			stage = eClayStage.STARTCOUNTING;
			// Matches the intro timing: the last count text appears at 0.5+1+0.9+0.5+0.8 = 3.7 s
			// and is cleared at 4.2 s, when the shooter starts. The coroutine's final 0.5 s wait
			// runs after play has begun.
			fTimeStage = 4.2f;
			StopCoroutine("_MessageStartCount");
			Coroutine countRoutine = StartCoroutine("_MessageStartCount", startStageIndex);
			break;
			
		case eClayStage.STARTCOUNTING:
			fTimeStage -= Time.deltaTime;
			if(fTimeStage < 0)
			{
				clayPigeonShooter.Play(startStageIndex);
				stage = eClayStage.STAGEPLAY;
			}
			break;
			
		case eClayStage.STAGEPLAY:
			break;
		}
		
	}
	
	
	
	/// <summary>
	/// Darkens the screen and slides both sprites from ±640 to ±30. It swaps in the _l sprites for
	/// 0.1 s while the background texture changes, then scales the group to 2× and fades it out.
	/// Finally it resets the positions and hides the group.
	/// </summary>
	IEnumerator _ShowRoundClear()
	{
		tfStageClear.gameObject.SetActive(true);
		
		sprBlack.alpha = 0;
		sprRound.alpha = 1;
		sprClear.alpha = 1;

		tfStageClear.localScale = Vector3.one;
		tfStageClear.localPosition = Vector3.zero;

		sprRound.gameObject.transform.localPosition = new Vector3(-640,0,0);
		sprClear.gameObject.transform.localPosition = new Vector3(640,0,0);
		
		sprRound.spriteName = "txtRound";
		sprRound.MakePixelPerfect();
		
		sprClear.spriteName = "txtClear";
		sprClear.MakePixelPerfect();
		
		TweenAlpha ta = TweenAlpha.Begin(sprBlack.gameObject, 0.5f, 0.8f);
		TweenPosition tp = TweenPosition.Begin(sprRound.gameObject, 0.5f, new Vector3(+30,0,0));
		tp.method = UITweener.Method.EaseIn;
		tp = TweenPosition.Begin(sprClear.gameObject, 0.5f, new Vector3(-30,0,0));
		tp.method = UITweener.Method.EaseIn;
		
		yield return new WaitForSeconds(0.5f);
		
		clayBackGround.SetRandTex();
		
		sprRound.spriteName = "txtRound_l";
		sprRound.MakePixelPerfect();
		
		sprClear.spriteName = "txtClear_l";
		sprClear.MakePixelPerfect();
		
		yield return new WaitForSeconds(0.1f);
		
		sprRound.spriteName = "txtRound";
		sprRound.MakePixelPerfect();
		
		sprClear.spriteName = "txtClear";
		sprClear.MakePixelPerfect();
		
		yield return new WaitForSeconds(0.5f);
		
		TweenAlpha.Begin(sprBlack.gameObject, 0.2f, 0);
		TweenScale.Begin(tfStageClear.gameObject, 0.5f, new Vector3(2,2,1));
		TweenAlpha.Begin(sprRound.gameObject, 0.5f, 0);
		TweenAlpha.Begin(sprClear.gameObject, 0.5f, 0);
		
		yield return new WaitForSeconds(1f);
		
		sprRound.gameObject.transform.localPosition = new Vector3(-640,0,0);
		sprClear.gameObject.transform.localPosition = new Vector3(640,0,0);
		tfStageClear.gameObject.SetActive(false);

		// Skips the change if the state has already moved on, for example through the 5 s timer or
		// StopPigeon.
		if(stage == eClayStage.ROUNDCLEAR_1)	// 시간 끝나면 
		{
			stage = eClayStage.ROUNDCLEAR_2;
		}
	}
	
	// 스테이지 시작시 라운드 스프라이트 표시 
	IEnumerator _MessageStartCount(int _Stage)
	{
		tfStageClear.gameObject.SetActive(true);

        sprRound.alpha = 1f;
        sprClear.alpha = 1f;
        
		sprRound.gameObject.transform.localPosition = new Vector3(0,0,0);
        sprClear.gameObject.transform.localPosition = new Vector3(0,0,0);
        
		sprRound.spriteName = "txtRound";
		sprRound.MakePixelPerfect();
		
		// For example, stage index 0 gives "stageCnt1".
		sprClear.spriteName = "stageCnt" + (_Stage + 1);
		sprClear.MakePixelPerfect();
		
		tfStageClear.localPosition = new Vector3(120,500,0);
		tfStageClear.localScale = Vector3.one;
		
		TweenPosition tp = TweenPosition.Begin(tfStageClear.gameObject, 0.5f, new Vector3(120,0,0));
		tp.method = UITweener.Method.EaseIn;
		
		yield return new WaitForSeconds(0.5f);
		
		TweenAlpha.Begin(sprRound.gameObject, 0.5f, 0);
		TweenAlpha.Begin(sprClear.gameObject, 0.5f, 0);
		
		yield return new WaitForSeconds(1f);
		tfStageClear.gameObject.SetActive(false);

		ClaySoundManager.Inst.Play("GameStart");
		
		nuiMain.GameText(true, ":3");
		yield return new WaitForSeconds(0.9f);
		nuiMain.GameText(true, ":2");
		yield return new WaitForSeconds(0.5f);
		nuiMain.GameText(true, ":1");
		yield return new WaitForSeconds(0.8f);
		nuiMain.GameText(true, "g");
		yield return new WaitForSeconds(0.5f);
		
		nuiMain.GameText(false, string.Empty);
		yield return new WaitForSeconds(0.5f);
	}
	
	
	
	// 게임 시작 
	public void StartStage(int _Stage)
	{
		stage = eClayStage.STARTCOUNT;
		startStageIndex = _Stage;
	}
	
	// 게임 한세트 끝 
	public void OnEndStage(int nEndStageIndex)
	{
		// Update then waits in CLEARSTAGE until the remaining clays are gone.
		stage = eClayStage.CLEARSTAGE;
		endStage_atClear = nEndStageIndex;
	}
	
	
	// 별도 이벤트 상황에서 중지되고, 묻지 않고 바로 결과 처리. ClayPigeonShooter.Stop() 과 별개로 처리됨 
	public void StopPigeon()
	{
		// Stops both intro coroutines as well, so neither can change stage after this reset. Fever
		// is left running.
		stage = eClayStage.WAIT;
		StopCoroutine("_MessageStartCount");
		StopCoroutine("_ShowRoundClear");
		clayPigeonShooter.Stop();
	}
	
	//-----------------------------------------------
	public bool IsFever()
	{
		return bFeverTime;
	}
	
	public void StartFever( )
	{
		bFeverTime = true;
		Coroutine c = StartCoroutine("RunFeverTime");
	}
	
	public void StopFever( )
	{
		// Ends fever at once with the same cleanup that RunFeverTime does at its end, but without
		// its 2 s delay.
		bFeverTime = false;
		StopCoroutine("RunFeverTime");
		
		clayFeverShooter.Stop();
		if(stage == eClayStage.STAGEPLAY)	// ClayStage.CLEARSTAGE 와 ClayStage.ROUNDCLEAR_1 의 라운드가 클리어 된 상태에 의미 있음 
		{
			clayPigeonShooter.Resume();
		}
		
		clayShooting.FeverChance = 0;	// Otl					
		nuiMain.SetFeverAni(eFeverAni.NORMAL);
		FeverObject.animation.Stop();
		FeverObject.ShowHide();			// 숨김.
		clayBackGround.DayTime(0f);
		
		ClaySoundManager.Inst.StopLoop();
		ClaySoundManager.Inst.Play("Background",0.5f, true);
	}
	
	/// <summary>
	/// The yields of null spread the shooter stop, the sound change and the visual change over
	/// separate frames.
	/// </summary>
	IEnumerator RunFeverTime( )
	{
		clayPigeonShooter.Stop();
		yield return null;
		
		ClaySoundManager.Inst.Stop("bg_Penalty");
		ClaySoundManager.Inst.Stop("Background");
		ClaySoundManager.Inst.Play("Bg_PerfactTime",true);
		ClaySoundManager.Inst.Play("vocSpecialTime");
		yield return null;
		
		clayBackGround.NightTime(1.0f);
		FeverObject.Init();			// 위치 강제 초기화.
		bool rResult = FeverObject.animation.Play(PlayMode.StopAll);

		yield return null;
		
		nuiMain.SetFeverAni(eFeverAni.FEVERSTART);
		yield return new WaitForSeconds(2.0f);
		
		clayFeverShooter.Play(0);
		nuiMain.SetFeverAni(eFeverAni.FEVERTIME);
		// Fever lasts for the current stage's fFeverTime, followed by a reward window of optType8
		// seconds.
		yield return new WaitForSeconds(ClayPigeonShooter.currentStageInfo.fFeverTime);

		clayReward.ActiveRewardEffect(1);
		yield return new WaitForSeconds((float)Managers.kingdomFestival.optType8);
		clayReward.DeActiveRewardEffect(1);

		clayFeverShooter.Stop();

		ClayState.Inst.gameData.feverChance = 0;	// Otl					
		nuiMain.SetFeverAni(eFeverAni.NORMAL);
		yield return null;
		
		FeverObject.ShowHide();
		clayBackGround.DayTime(0f);
		yield return new WaitForSeconds(2.0f);
		
		// Resumes the normal shooter only if the round is still in play; after a stop or a
		// finished round, it stays paused.
		if(stage == eClayStage.STAGEPLAY)
		{
			clayPigeonShooter.Resume();
		}
		
		ClaySoundManager.Inst.StopLoop();
		ClaySoundManager.Inst.Play("Background",0.5f, true);
		// Cleared last, so a pending round clear waits for the whole sequence, including the final
		// 2 s pause.
		bFeverTime = false;
	}
}
