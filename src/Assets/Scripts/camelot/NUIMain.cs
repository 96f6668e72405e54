/*
 * Drives the in-game shooting HUD. Each frame it copies the score from ClayState into its label,
 * counts down the stage text and combo display, and runs the fever gauge as a small state machine:
 * the NORMAL to ALERTGAGE step happens in Update, while FEVERSTART and FEVERTIME are entered
 * through SetFeverAni. Fire buttons and the arrow or Ctrl keys both go through OnLeft and OnRight
 * to ClayShooting, and the sides swap when ChangeButton is set. ShowCongratulation starts a chain
 * of steps: a slide-in tween, Con1's animation, frame events that spawn pooled fireworks, then
 * CompleteCong and Con2 for the light sweep.
 */
using UnityEngine;
using System.Collections;

public class NUIMain : NUIBase
{
	
	public UIButtonDelegate		fireLeft;
	public UIButtonDelegate		fireRight;
	
	public UISlider				progress_FeverChance;
	public UISprite				progress_FeverBar;
	public UISprite				fever_Thumb;
	
	/// <summary>
	/// Parent of the fever ring; FEVERSTART and FEVERTIME move it onto the thumb's position so the
	/// ring follows the gauge.
	/// </summary>
	Transform			parent_fever_Ring;
	public UISprite		spr_fever_Ring;
	public UISprite		spr_fever_ThumbEffect;
	
	public UISprite		spr_Hp1;
	public UISprite		spr_Hp2;
	public UISprite		spr_Hp3;
	
	public UILabel		txt_Score;
	public UILabel		txt_ComboCount;
	public GameObject	obj_Combo;
	
	public UILabel		txt_Stage;
	/// <summary>
	/// Seconds left before Update hides txt_Stage; 0 means no timed hide is pending.
	/// </summary>
	float				fShowTime_TxtStage = 0;
	
	public GameObject	objCongratulation;
	public tk2dSpriteAnimator	aniCong;
	public tk2dSprite			sprCong_Light;
	public ClayReward			clayReward;
	
	/// <summary>
	/// Seconds left before the combo display hides; it only counts down while bCombo is true, and
	/// SetCombo sets it before raising bCombo.
	/// </summary>
	float				fTimeCombo = 3.0f;

	ClayShooting		clayShooting;
	
	bool				bCombo = false;

	bool				bToggleStar = false;
	/// <summary>
	/// Reused per state: a countdown to the next blink in ALERTGAGE, and elapsed fever seconds in
	/// FEVERTIME.
	/// </summary>
	float				fTimeFever = 0;
	float				fTimeColor = 0;
	/// <summary>
	/// Length of FEVERTIME in seconds; SetFeverAni replaces it with the stage fever time plus the
	/// festival bonus.
	/// </summary>
	float				fMaxFeverTime = 16;
	
	/// <summary>
	/// Cycles 0, 1, 2 to pick red, yellow or green for the fever ring.
	/// </summary>
	int					nStateColor = 0;
	eFeverAni			feverAni = eFeverAni.NORMAL;
	
	/// <summary>
	/// When true, the left and right fire inputs are swapped.
	/// </summary>
	bool				bChangeBtn = false;
    SpawnPool PoolEffect;
	
	public bool ChangeButton{
		set { bChangeBtn = value; }
	}
	
	public override void Start()
	{
		base.Start();
		
		clayShooting = GetComponent<ClayShooting>();
		
		fireLeft.SetInputDelegate(OnLeft);
		fireRight.SetInputDelegate(OnRight);
		
		// Cached because both Update and SetFeverAni reposition the ring through its parent.
		parent_fever_Ring = spr_fever_Ring.transform.parent;
		
		SetFeverAni(eFeverAni.NORMAL);
		
		PoolEffect = PoolManager.Pools["Effect"];
		// PoolEffect is set before this, so it is ready when the congratulation animation spawns
		// fireworks.
		ShowCongratulation(false);
	}
	
    public override void Update()
    {
		txt_Score.text = ClayState.Inst.gameData.Score.ToString();
		
		// A positive time counts down to zero and then hides the text; GameText with a show time
		// of 0 leaves this at 0, so that text stays until GameText(false) is called.
		if (fShowTime_TxtStage > 0) {
			fShowTime_TxtStage -= Time.deltaTime;
			if (fShowTime_TxtStage <= 0) {
				fShowTime_TxtStage = 0;
				GameText(false, string.Empty);
			}
		}
		
		if (bCombo) {
			fTimeCombo -= Time.deltaTime;
			if (fTimeCombo < 0) {
				bCombo = false; 
				obj_Combo.SetActive(false);
			}
		}
		
		/////////////////////////////////////////////////
		if (feverAni == eFeverAni.NORMAL) {
			// feverChance is read as a percentage, so 40 gives a slider value of 0.4.
			float value = ClayState.Inst.gameData.feverChance/100;
			if (value != progress_FeverChance.value) {
				progress_FeverChance.value = value;
			}
			
			// At 80 or more the thumb starts blinking; setting fTimeFever to 0 makes the first
			// swap happen on the next frame.
			if (ClayState.Inst.gameData.feverChance >= 80) {
				fTimeFever = 0;
				bToggleStar = false;
				feverAni = eFeverAni.ALERTGAGE;
			}
		}
		/////////////////////////////////////////////////
		else if (feverAni == eFeverAni.ALERTGAGE) {
			progress_FeverChance.value = ClayState.Inst.gameData.feverChance/100;
			fTimeFever -= Time.deltaTime;
			
			// Every 0.3 seconds the thumb alternates between two sprites; MakePixelPerfect resizes
			// it to the new sprite.
			if (fTimeFever < 0) {
				fTimeFever = 0.3f;
				if (bToggleStar) {
					bToggleStar = false;
					fever_Thumb.spriteName = "ComboStar";
					fever_Thumb.MakePixelPerfect();
				}
				else {
					bToggleStar = true;
					fever_Thumb.spriteName = "ComboStar2";
					fever_Thumb.MakePixelPerfect();
				}
			}
		}
		/////////////////////////////////////////////////
		else if (feverAni == eFeverAni.FEVERSTART) {
		}
		/////////////////////////////////////////////////
		else if (feverAni == eFeverAni.FEVERTIME) {
			// The gauge drains from full to empty: with fMaxFeverTime 16 and 4 seconds elapsed it
			// shows (16-4)/16 = 0.75. Once time runs out the state becomes SLEEP, which Update has
			// no branch for, so the gauge stays as it is until SetFeverAni is called again.
			if (fTimeFever < fMaxFeverTime) {
				fTimeFever += Time.deltaTime;
				progress_FeverChance.value = (fMaxFeverTime-fTimeFever)/fMaxFeverTime;
			}
			else {
				feverAni = eFeverAni.SLEEP;
			}
		
			parent_fever_Ring.localPosition = fever_Thumb.transform.localPosition;
			
			// Every 0.5 seconds nStateColor steps 0, 1, 2, 0 and the ring tweens to red, yellow or
			// green over 0.5 seconds, so the colours blend without pause.
			fTimeColor += Time.deltaTime;
			if (fTimeColor > 0.5f) {
				fTimeColor = 0;
				if (++nStateColor > 2) { nStateColor = 0; }
				if (nStateColor == 0) {
					TweenColor tween2 = TweenColor.Begin(spr_fever_Ring.gameObject, 0.5f, Color.red);
				}
				if (nStateColor == 1) {
					TweenColor tween2 = TweenColor.Begin(spr_fever_Ring.gameObject, 0.5f, Color.yellow);
				}
				if (nStateColor == 2) {
					TweenColor tween2 = TweenColor.Begin(spr_fever_Ring.gameObject, 0.5f, Color.green);
				}
			}
		}
		
		// Keyboard presses use the same handlers, so the ChangeButton swap applies to them too.
		if (Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.LeftControl)) {
			OnLeft(null);
		}
		if (Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.RightControl)) {
			OnRight(null);
		}
		
		base.Update();
    }

    /// <summary>
    /// Each time the HUD opens, the hearts are refreshed and the combo and stage text start hidden.
    /// </summary>
    public override void OnOpenEvent()
    {
		UpdateHp();

		obj_Combo.SetActive(false);
		txt_Stage.gameObject.SetActive(false);
    }

    public override void TimeOverClose()
    {
        base.TimeOverClose();
    }
	
	void OnClose()
	{
		ClaySoundManager.Inst.Play("click");
	}
	void OnOk(GameObject obj)
	{
		ClaySoundManager.Inst.Play("click");
		Show(false);
	}
	void OnCancel(GameObject obj)
	{
		ClaySoundManager.Inst.Play("click");
		Show(false);
	}
	
	/// <summary>
	/// Reached from the button delegate and from the keyboard; the GameObject argument is not used.
	/// </summary>
	void OnLeft(GameObject obj)
	{
		if (!bChangeBtn) { //일반 모드
			clayShooting.FireLeft(null);
		}
		else { //오른손 모드
			clayShooting.FireRight(null);
		}
	}
	
	void OnRight(GameObject obj)
	{
		if (!bChangeBtn) { //일반 모드
			clayShooting.FireRight(null);
		}
		else { //오른손 모드
			clayShooting.FireLeft(null);
		}
	}
	
	/// <summary>
	/// With hp 2 the first two hearts show and the third hides; hp 0 or less hides all three.
	/// </summary>
	public void UpdateHp()
	{
		spr_Hp1.gameObject.SetActive( ClayState.Inst.gameData.hp > 0 );
		spr_Hp2.gameObject.SetActive( ClayState.Inst.gameData.hp > 1 );
		spr_Hp3.gameObject.SetActive( ClayState.Inst.gameData.hp > 2 );
	}
	
	/// <summary>
	/// Each call restarts the bounce from a flat scale of (1, 0.1) up to 1.5 and keeps the combo
	/// visible for 2 more seconds; a count of 0 shortens that to 1 second, so 0 shows briefly and
	/// then hides.
	/// </summary>
	public void SetCombo(int count)
	{
		txt_ComboCount.text = count.ToString();
		
			obj_Combo.transform.localScale = new Vector3(1, 0.1f, 1);
			TweenScale tween = TweenScale.Begin(obj_Combo, 0.3f, new Vector3(1.5f, 1.5f, 1f));
			tween.method = UITweener.Method.BounceIn;
			
			if (!bCombo) {
				bCombo = true;
				fTimeCombo = 2;
				obj_Combo.SetActive(true);
			}
			else {
				fTimeCombo = 2;
			}
		
		if (count == 0) {
			fTimeCombo = 1;
		}
	}
	
	/// <summary>
	/// Shows the text with no timed hide.
	/// </summary>
	public void GameText(bool bShow, string text)
	{
		GameText(bShow, text, 0);
	}
	
	public void GameText(bool bShow, string text, float _fShowTime)
	{
		if (bShow) {
			fShowTime_TxtStage = _fShowTime;
			txt_Stage.gameObject.SetActive(true);
			txt_Stage.text = text;
		}
		else {
			fShowTime_TxtStage = 0;
			txt_Stage.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// fTimeFever is reset on every state change because each state reads it differently.
	/// </summary>
	public void SetFeverAni(eFeverAni _FeverAni)
	{
		fTimeFever = 0;
		feverAni = _FeverAni;
		if (feverAni == eFeverAni.NORMAL) {
			// Empties the gauge, restores the plain star, hides the ring and returns its colour to
			// white; ActivePerfect gets false as its second argument here and true in FEVERTIME.
			clayReward.ActivePerfect(true, false);
			
			progress_FeverChance.value = 0;
			fever_Thumb.spriteName = "ComboStar";
			fever_Thumb.MakePixelPerfect();
			
			spr_fever_Ring.transform.parent.gameObject.SetActive(false);
			TweenColor tween2 = TweenColor.Begin(spr_fever_Ring.gameObject, 0.1f, Color.white);
		}
		else if (feverAni == eFeverAni.FEVERSTART) {
			// The ring is placed on the thumb, then grows to 4x and fades to transparent over 1
			// second.
			progress_FeverBar.gameObject.SetActive(true);
			fever_Thumb.spriteName = "ComboStar2";
			fever_Thumb.MakePixelPerfect();
			parent_fever_Ring.localPosition = fever_Thumb.transform.localPosition;
			
			spr_fever_Ring.transform.parent.gameObject.SetActive(true);
			
			TweenScale tween = TweenScale.Begin(spr_fever_Ring.transform.parent.gameObject, 1, new Vector3(4,4,1));
			
			TweenAlpha tween2 = TweenAlpha.Begin(spr_fever_Ring.gameObject, 1, 0);
		}
		else if (feverAni == eFeverAni.FEVERTIME) {
			// The 0.001-second tweens replace any unfinished FEVERSTART scale and fade, so the
			// ring is back at normal size and opaque. fTimeColor 1 is above the 0.5 threshold, so
			// the first colour tween starts on the next Update.
			fTimeFever = 0;
			fTimeColor = 1;
			
			parent_fever_Ring.localScale = Vector3.one;
			TweenScale tween = TweenScale.Begin(spr_fever_Ring.transform.parent.gameObject,
							0.001f, Vector3.one);
			TweenAlpha tween2 = TweenAlpha.Begin(spr_fever_Ring.gameObject, 0.001f, 1);
			// For example, a stage fever time of 10 plus a festival bonus of 2 gives 12 seconds of
			// fever.
			fMaxFeverTime = (ClayPigeonShooter.currentStageInfo.fFeverTime+Managers.kingdomFestival.optType8);
			
			clayReward.ActivePerfect(true, true);
		}
	}
	
	/// <summary>
	/// If the flash is already showing, it restarts from the beginning; StopCoroutine with a string
	/// only stops coroutines started with that same string, which is why StartCoroutine uses one
	/// too.
	/// </summary>
	public void FeverUp()
	{
		if (spr_fever_ThumbEffect.gameObject.activeSelf) {
			StopCoroutine("FeverEffect");
			
			TweenAlpha tween2 = GetComponent<TweenAlpha>();
			if (tween2 != null) {
				tween2.enabled = false;
			}
			
			TweenScale tween3 = GetComponent<TweenScale>();
			if (tween3 != null) {
				tween3.enabled = false;
			}
		}

		StartCoroutine("FeverEffect");
	}
	
	/// <summary>
	/// Flash: fades in over 0.2 seconds while growing to 1.2x, fades out over 0.2 seconds, then
	/// hides.
	/// </summary>
	IEnumerator FeverEffect()
	{
		spr_fever_ThumbEffect.gameObject.SetActive(true);
		spr_fever_ThumbEffect.gameObject.transform.localScale = Vector3.one;
		spr_fever_ThumbEffect.alpha = 0;
		
		TweenAlpha tween2 = TweenAlpha.Begin(spr_fever_ThumbEffect.gameObject, 0.2f, 1);
		TweenScale tween3 = TweenScale.Begin(spr_fever_ThumbEffect.gameObject, 0.2f, new Vector3(1.2f, 1.2f, 1));
		
		yield return new WaitForSeconds(0.2f);
		
		tween2 = TweenAlpha.Begin(spr_fever_ThumbEffect.gameObject, 0.2f, 0);
		
		yield return new WaitForSeconds(0.2f);
		
		spr_fever_ThumbEffect.gameObject.SetActive(false);
	}
	
	public void OnPause()
	{
		ClaySoundManager.Inst.Play("click");
		
		// The pause popup only opens while a game is in play; NUIPause is looked up on this same
		// GameObject.
		if (clayShooting.bGamePlay) {
			GetComponent<NUIPause>().Show(true);
		}
	}
	
	public void ShowCongratulation(bool bShow)
	{
		objCongratulation.SetActive(bShow);
		
		if (bShow) {
			// The light starts fully transparent and stays that way until CompleteCong fades it
			// in.
			sprCong_Light.color = new Color(1,1,1,0);
			objCongratulation.transform.localPosition = new Vector3(-1050, 0, 0);
			TweenPosition tween = TweenPosition.Begin(objCongratulation, 1.0f, Vector3.zero);
			EventDelegate.Set(tween.onFinished, Con1);
		}
		else {
			// Disabling the slide-in tween stops it from advancing, so its onFinished never
			// reaches Con1.
			TweenPosition tween = objCongratulation.GetComponent<TweenPosition>();
			if (tween != null)
				tween.enabled = false;
			
			aniCong.Stop();
		}
	}
	
	/// <summary>
	/// Runs when the slide-in finishes and hooks the animation's frame events.
	/// </summary>
	void Con1()
	{
		aniCong.Play("Congratulation");
		aniCong.AnimationEventTriggered = EventTriCong;
	}
	
	/// <summary>
	/// Frames with eventInt 1 to 3 each launch a pooled firework at a fixed position, and 4 starts
	/// the light sweep; any other value does nothing.
	/// </summary>
	void EventTriCong(tk2dSpriteAnimator _ani, tk2dSpriteAnimationClip clip, int frame)
	{
		Transform trans = null;
		if (clip.GetFrame(frame).eventInt == 1) {
			trans = PoolEffect.Spawn(PoolEffect.prefabs["Firework"], new Vector3(-390, 100, -100), Quaternion.identity);
    		tk2dSpriteAnimator aniEffect = trans.GetComponent<tk2dSpriteAnimator>();
            aniEffect.Play("Firework");
		}
		else if (clip.GetFrame(frame).eventInt == 2) {
			trans = PoolEffect.Spawn(PoolEffect.prefabs["Firework"], new Vector3(155, -195+(-11), -100), Quaternion.identity);
    		tk2dSpriteAnimator aniEffect = trans.GetComponent<tk2dSpriteAnimator>();
            aniEffect.Play("Firework");
		}
		else if (clip.GetFrame(frame).eventInt == 3) {
			trans = PoolEffect.Spawn(PoolEffect.prefabs["Firework"], new Vector3(335+15, 102, -100), Quaternion.identity);
    		tk2dSpriteAnimator aniEffect = trans.GetComponent<tk2dSpriteAnimator>();
            aniEffect.Play("Firework");
		}
		else if (clip.GetFrame(frame).eventInt == 4) {
			CompleteCong();
		}
	}
	
	/// <summary>
	/// Resets the light's rotation, fades it in over 0.3 seconds while rotating it to 270 degrees
	/// over 1 second, then hands off to Con2.
	/// </summary>
	void CompleteCong()
	{
		sprCong_Light.transform.localRotation = Quaternion.identity;
		sprCong_Light.SetSprite(sprCong_Light.GetSpriteIdByName("con_light8"));
		TweenColorEx.Begin(sprCong_Light.gameObject, 0.3f, Color.white);
		TweenRotation tween = TweenRotation.Begin(sprCong_Light.gameObject, 1f, Quaternion.Euler(new Vector3(0, 0, 270)));
		EventDelegate.Set(tween.onFinished, Con2);
	}
	
	/// <summary>
	/// Last step of the chain: swaps the light sprite and fades it out over 0.5 seconds.
	/// </summary>
	void Con2()
	{
		sprCong_Light.SetSprite(sprCong_Light.GetSpriteIdByName("con_light9"));
		TweenColorEx tween = TweenColorEx.Begin(sprCong_Light.gameObject, 0.5f, new Color(1,1,1,0));
	}
	
}
