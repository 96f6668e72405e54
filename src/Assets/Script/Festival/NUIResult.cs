/*
 * Runs the PangPang result panel. OnOpenEvent resets the panel and starts its entry animation.
 * After that, a per-frame state machine counts up the total, goes through the reward slots in the
 * order combo, perfect, stage time, then special time, and plays an item-add animation for each
 * reward whose value is positive. The animation's frame callback moves the state on, so state and
 * rewardType are shared between Update and FrameItemAdd. The combo reward also counts up a
 * percentage bonus, and the end state sends the total and enables the buttons. A new record or a
 * stage clear starts random fireworks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class NUIResult : NUIBase
{
	public enum eResultAni
	{
		WAIT,
		WaitAppearance,
		IncreaseTotalScore,
		CheckReward,
		WaitItemAddFinished,
		ComboScoreUpInit,
		ComboScoreUp,
		TotalScoreUpInit,
		TotalScoreUp,
		Send_GameResult,
		END
	}

	public enum eRewardType
	{
		COMBOBONUE,
		PERFACTBONUS,
		STAGETIME,
		SPECIALTIME,
		NONE
	}

	public UISprite[] sprIcon_Rewards;

	public UISpriteAnimationEx sprAniItemAdd;

	public UISprite sprTiaraMinus;

	public UILabel txt_Combo;

	public UILabel txt_Attack;

	public UILabel txt_TotalScore;

	public UIButton bt_ReStart;

	public UIButton bt_Quit;

	public UISpriteAnimation aniBestScore;

	private NUIPause nUIPause;

	private int totalScore;

	/// <summary>
	/// Defaults to WAIT, which Update ignores, so nothing runs until OnOpenEvent.
	/// </summary>
	private NUIResult.eResultAni state;

	private float fTime;

	private NUIResult.eRewardType rewardType;

	private int nCurrScore;

	private int nLastScore;

	/// <summary>
	/// Reward values by eRewardType index, filled once the first count-up ends: combo optType6,
	/// perfect optType7, stage optType5, special optType8.
	/// </summary>
	private int[] nReward = new int[4];

	/// <summary>
	/// Amount added per 0.1 s tick during count-ups.
	/// </summary>
	private int nStep = 1;

	private bool bShowTiaraEffect;

	private float fTimeTiara;

	private bool bFirework;

	private float fTimeFirework;

	private SpawnPool PoolEffect;

	public bool bStageClear;

	public override void Start()
	{
		base.Start();
		this.PoolEffect = PoolManager.Pools["Effect"];
		this.nUIPause = base.GetComponent<NUIPause>();
		this.sprAniItemAdd.OnComplete = new UISpriteAnimationEx.CompleteDelegate(this.CompleteItemAdd);
		this.sprAniItemAdd.OnFrame = new UISpriteAnimationEx.FrameDelegate(this.FrameItemAdd);
		this.Show(false);
	}

	public override void Update()
	{
		base.Update();
		switch (this.state)
		{
		case NUIResult.eResultAni.WaitAppearance:
			if (!this.biPanel.animation.isPlaying)
			{
				this.state = NUIResult.eResultAni.IncreaseTotalScore;
				if (this.nStep <= 1)
				{
					this.nStep = 1;
				}
				this.nCurrScore = 0;
				this.nLastScore = ClayState.Inst.gameData.Score + ClayState.Inst.gameData.comboScore;
				// Counts in about ten ticks, e.g. a total of 2345 gives step 234. Totals below 20
				// step by 1.
				this.nStep = (int)((float)this.nLastScore * 0.1f);
				if (this.nStep <= 1)
				{
					this.nStep = 1;
				}
				ClaySoundManager.Inst.Play("FX_Clear_Count");
			}
			break;
		case NUIResult.eResultAni.IncreaseTotalScore:
			this.fTime += Time.deltaTime;
			if (this.fTime > 0.1f)
			{
				this.fTime = 0f;
				this.nCurrScore += this.nStep;
				// With 2345 and step 234, the 11th tick reaches 2574, so the value is clamped back
				// to 2345.
				if (this.nCurrScore >= this.nLastScore)
				{
					this.state = NUIResult.eResultAni.CheckReward;
					this.rewardType = NUIResult.eRewardType.COMBOBONUE;
					this.nReward[0] = Managers.kingdomFestival.optType6;
					this.nReward[1] = Managers.kingdomFestival.optType7;
					this.nReward[2] = Managers.kingdomFestival.optType5;
					this.nReward[3] = Managers.kingdomFestival.optType8;
					this.nCurrScore = this.nLastScore;
				}
				this.txt_TotalScore.text = $"{this.nCurrScore:N0}";
			}
			break;
		case NUIResult.eResultAni.CheckReward:
			// Values of zero or less are skipped without animation; once special time is passed
			// this way, the result is sent.
			if (this.nReward[(int)this.rewardType] > 0)
			{
				this.sprAniItemAdd.gameObject.SetActive(true);
				this.sprAniItemAdd.transform.localPosition = this.sprIcon_Rewards[(int)this.rewardType].transform.localPosition;
				this.sprAniItemAdd.Reset();
				// Update has no case for this state; FrameItemAdd moves it on at frame 4.
				this.state = NUIResult.eResultAni.WaitItemAddFinished;
			}
			else if (!this.NextReward())
			{
				this.state = NUIResult.eResultAni.Send_GameResult;
			}
			break;
		case NUIResult.eResultAni.ComboScoreUpInit:
		{
			// The bonus is optType6 percent of the combo score, e.g. 1500 at 20 gives 300, counted
			// in steps of 30.
			int num = Mathf.RoundToInt((float)ClayState.Inst.gameData.comboScore * ((float)Managers.kingdomFestival.optType6 * 0.01f));
			this.nStep = (int)((float)num * 0.1f);
			if (this.nStep <= 1)
			{
				this.nStep = 1;
			}
			ClaySoundManager.Inst.Play("FX_Clear_Count");
			this.nCurrScore = ClayState.Inst.gameData.comboScore;
			this.nLastScore = ClayState.Inst.gameData.comboScore + num;
			this.state = NUIResult.eResultAni.ComboScoreUp;
			break;
		}
		case NUIResult.eResultAni.ComboScoreUp:
			this.fTime += Time.deltaTime;
			if (this.fTime > 0.1f)
			{
				this.fTime = 0f;
				this.nCurrScore += this.nStep;
				if (this.nCurrScore >= this.nLastScore)
				{
					this.state = NUIResult.eResultAni.CheckReward;
					// Moves on to the perfect slot, which CheckReward tests on the next frame.
					bool flag = this.NextReward();
					this.nCurrScore = this.nLastScore;
				}
				this.txt_Combo.text = $"{this.nCurrScore:N0}";
				this.txt_TotalScore.text = $"{ClayState.Inst.gameData.Score + this.nCurrScore:N0}";
				// Only this count-up changes totalScore; otherwise the value set in OnOpenEvent is
				// what gets sent.
				this.totalScore = ClayState.Inst.gameData.Score + this.nCurrScore;
			}
			break;
		case NUIResult.eResultAni.Send_GameResult:
		{
			this.state = NUIResult.eResultAni.END;
			this.bt_ReStart.isEnabled = true;
			this.bt_Quit.isEnabled = true;
			// The returned flag is treated as a new best score.
			bool bNewRecord = Managers.kingdomFestival.Send_GameResult(eKFGameType.PangPang, this.totalScore);
			if (bNewRecord)
			{
				this.aniBestScore.gameObject.SetActive(true);
				base.StartCoroutine(this.PlayBestScore());
			}
			if (bNewRecord || this.bStageClear)
			{
				this.bFirework = true;
			}
			break;
		}
		}
		// While this lock is set, OnReStart and OnQuit return early.
		if (this.bShowTiaraEffect)
		{
			this.fTimeTiara -= Time.deltaTime;
			if (this.fTimeTiara < 0f)
			{
				this.bShowTiaraEffect = false;
			}
		}
		if (this.bFirework)
		{
			this.fTimeFirework += Time.deltaTime;
			if (this.fTimeFirework > 0.5f)
			{
				this.fTimeFirework = 0f;
				// Random offsets are pushed away from the centre: x lands in -600..-200 or
				// 201..599, y in -350..-100 or 101..349.
				int num2 = UnityEngine.Random.Range(-400, 400);
				if (num2 > 0)
				{
					num2 += 200;
				}
				else
				{
					num2 -= 200;
				}
				int num3 = UnityEngine.Random.Range(-250, 250);
				if (num3 > 0)
				{
					num3 += 100;
				}
				else
				{
					num3 -= 100;
				}
				Transform transform = this.PoolEffect.Spawn(this.PoolEffect.prefabs["Firework"], new Vector3((float)num2, (float)num3, -490f), Quaternion.identity);
				tk2dSpriteAnimator component = transform.GetComponent<tk2dSpriteAnimator>();
				// The integer range excludes 4, so each of the four colours can be picked.
				switch (UnityEngine.Random.Range(0, 4))
				{
				case 0:
					transform.GetComponent<tk2dBaseSprite>().color = Color.white;
					break;
				case 1:
					transform.GetComponent<tk2dBaseSprite>().color = Color.red;
					break;
				case 2:
					transform.GetComponent<tk2dBaseSprite>().color = Color.green;
					break;
				case 3:
					transform.GetComponent<tk2dBaseSprite>().color = Color.blue;
					break;
				}
				component.Play("Firework");
			}
		}
	}

	/// <summary>
	/// Moves to the next type in enum order. At special time it returns false and leaves the type
	/// unchanged, so callers go on to send the result.
	/// </summary>
	private bool NextReward()
	{
		if (this.rewardType == NUIResult.eRewardType.COMBOBONUE)
		{
			this.rewardType = NUIResult.eRewardType.PERFACTBONUS;
		}
		else if (this.rewardType == NUIResult.eRewardType.PERFACTBONUS)
		{
			this.rewardType = NUIResult.eRewardType.STAGETIME;
		}
		else if (this.rewardType == NUIResult.eRewardType.STAGETIME)
		{
			this.rewardType = NUIResult.eRewardType.SPECIALTIME;
		}
		else if (this.rewardType == NUIResult.eRewardType.SPECIALTIME)
		{
			return false;
		}
		return true;
	}

	private void CompleteItemAdd(UISpriteAnimationEx obj)
	{
		obj.gameObject.SetActive(false);
	}

	private void FrameItemAdd(UISpriteAnimationEx obj, int frame)
	{
		// The icon appears mid-animation. Combo then counts up its bonus, perfect and stage time
		// move to the next check, and special time ends the sequence.
		if (frame == 4)
		{
			this.SetRewardIcon(this.rewardType);
			if (this.rewardType == NUIResult.eRewardType.COMBOBONUE)
			{
				this.state = NUIResult.eResultAni.ComboScoreUpInit;
			}
			else if (this.rewardType == NUIResult.eRewardType.PERFACTBONUS)
			{
				this.state = NUIResult.eResultAni.CheckReward;
				bool flag = this.NextReward();
			}
			else if (this.rewardType == NUIResult.eRewardType.STAGETIME)
			{
				this.state = NUIResult.eResultAni.CheckReward;
				bool flag2 = this.NextReward();
			}
			else if (this.rewardType == NUIResult.eRewardType.SPECIALTIME)
			{
				this.state = NUIResult.eResultAni.Send_GameResult;
			}
		}
	}

	private void ResultInit()
	{
		this.bShowTiaraEffect = false;
		this.sprTiaraMinus.gameObject.SetActive(false);
		this.bFirework = false;
		this.aniBestScore.gameObject.SetActive(false);
	}

	/// <summary>
	/// Buttons stay disabled until the result is sent. The panel starts at y 700 and its animation
	/// plays, and WaitAppearance waits for that animation to stop.
	/// </summary>
	public override void OnOpenEvent()
	{
		if (this.nUIPause.IsShow())
		{
			this.nUIPause.Show(false);
		}
		this.ResultInit();
		this.bt_ReStart.isEnabled = false;
		this.bt_Quit.isEnabled = false;
		this.sprAniItemAdd.gameObject.SetActive(false);
		UISprite[] array = this.sprIcon_Rewards;
		foreach (UISprite uISprite in array)
		{
			uISprite.gameObject.SetActive(false);
		}
		this.biPanel.transform.localPosition = new Vector3(0f, 700f, -500f);
		this.biPanel.animation.Stop();
		this.biPanel.animation.Play(PlayMode.StopAll);
		this.state = NUIResult.eResultAni.WaitAppearance;
		this.txt_Attack.text = $"{ClayState.Inst.gameData.Score:N0}";
		this.txt_Combo.text = $"{ClayState.Inst.gameData.comboScore:N0}";
		this.txt_TotalScore.text = "0";
		// Preset so that a total is sent even when the combo bonus never counts up.
		this.totalScore = ClayState.Inst.gameData.Score + ClayState.Inst.gameData.comboScore;
		ClaySoundManager.Inst.Stop("Bg_PerfactTime");
		ClaySoundManager.Inst.Stop("bg_Penalty");
	}

	public override void TimeOverClose()
	{
		base.TimeOverClose();
	}

	public void OnReStart()
	{
		ClaySoundManager.Inst.Play("click");
		if (this.bShowTiaraEffect)
		{
			return;
		}
		// Fireworks stop even if the tiara check below then fails.
		this.bFirework = false;
		if (ClaySoundManager.Inst.IsPlay("Ending"))
		{
			ClaySoundManager.Inst.StopAll();
		}
		// With no tiara left, a message is shown instead and its button leads to OnQuit.
		if (Managers.kingdomFestival.GetTiria() < 1)
		{
			NUIMessagePopup component = base.GetComponent<NUIMessagePopup>();
			component.ShowMessage(StringDefine.Get(177), 0f, NUIMessagePopup.BT.OK);
			component.onClickEvent = this.OnClick_TiaraMessage;
		}
		else
		{
			this.ShowTiara();
			this.bShowTiaraEffect = true;
			// Locks the buttons for 3 s, longer than the 0.7 s fade whose finish starts the new
			// game.
			this.fTimeTiara = 3f;
		}
	}

	private void ShowTiara()
	{
		this.sprTiaraMinus.gameObject.SetActive(true);
		this.sprTiaraMinus.alpha = 1f;
		this.sprTiaraMinus.transform.localPosition = new Vector3(-150f, 89f, -1f);
		TweenAlpha tweenAlpha = TweenAlpha.Begin(this.sprTiaraMinus.gameObject, 0.7f, 0f);
		EventDelegate.Set(tweenAlpha.onFinished, this.OnFinishAlpha);
		TweenPosition tweenPosition = TweenPosition.Begin(this.sprTiaraMinus.gameObject, 0.5f, new Vector3(-150f, 150f, -1f));
	}

	private void OnFinishAlpha()
	{
		// Called when the tiara fade ends, so the new game starts after the -1 display.
		Managers.kingdomFestival.Send_GameStart(eKFGAME.PANGPANG);
	}

	public void OnClick_TiaraMessage(ClickedBtn click)
	{
		this.OnQuit();
	}

	public void OnQuit()
	{
		ClaySoundManager.Inst.Play("click");
		if (this.bShowTiaraEffect)
		{
			return;
		}
		if (ClaySoundManager.Inst.IsPlay("Ending"))
		{
			ClaySoundManager.Inst.StopAll();
		}
		// Hides the main UI and the day-time sprite before handing control to the lobby.
		base.GetComponent<NUIMain>().Show(false);
		base.GetComponent<ClayBackGround>().sprDayTime.gameObject.SetActive(false);
		Managers.kingdomFestival.Go_Lobby();
		this.Show(false);
	}

	/// <summary>
	/// Uses the same sprite naming as the in-game reward icons, indexed by the reward type.
	/// </summary>
	public void SetRewardIcon(NUIResult.eRewardType type)
	{
		if (type == NUIResult.eRewardType.COMBOBONUE)
		{
			this.sprIcon_Rewards[(int)type].gameObject.SetActive(true);
			this.sprIcon_Rewards[(int)type].spriteName = "iconCombo" + Managers.kingdomFestival.optType6;
		}
		else if (type == NUIResult.eRewardType.PERFACTBONUS)
		{
			this.sprIcon_Rewards[(int)type].gameObject.SetActive(true);
			this.sprIcon_Rewards[(int)type].spriteName = "iconPerfect" + Managers.kingdomFestival.optType7;
		}
		else if (type == NUIResult.eRewardType.STAGETIME)
		{
			this.sprIcon_Rewards[(int)type].gameObject.SetActive(true);
			this.sprIcon_Rewards[(int)type].spriteName = "iconStage" + Managers.kingdomFestival.optType5;
		}
		else if (type == NUIResult.eRewardType.SPECIALTIME)
		{
			this.sprIcon_Rewards[(int)type].gameObject.SetActive(true);
			this.sprIcon_Rewards[(int)type].spriteName = "iconSpecial" + Managers.kingdomFestival.optType8;
		}
	}

	/// <summary>
	/// Replays the best-score animation once a second for as long as the base panel reports it is
	/// started.
	/// </summary>
	private IEnumerator PlayBestScore()
	{
		while (this.bStart)
		{
			this.aniBestScore.Reset();
			yield return new WaitForSeconds(1f);
		}
	}
}
