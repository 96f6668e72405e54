/*
 * Plays a timed egg-hatching reveal. StartEffect hides the effect sprites, shows the final score,
 * adds one percent of it to the egg-slot pet's exp, and starts a countdown that Update runs down
 * to zero on the score label over 2.5 seconds. Invoke calls then turn the sprites on and start
 * their tweens at 2.5 s, play a sound at 4.8 s, and at 8.0 s hide and reset everything and send
 * the pet panel back to Select unless the egg-hatch tutorial is running. SetData fills the egg and
 * pet icons that the reveal shows.
 */
using UnityEngine;

public class NGPetHatching : MonoBehaviour
{
	/// <summary>
	/// Seconds the score countdown lasts and the delay before the reveal; the later Invoke times
	/// are offsets from it.
	/// </summary>
	private const float EXP_DELTA_TIME = 2.5f;
	public UISprite uiSpriteFXFade;
	public UISprite uiSpriteSuccess;
	public UISprite uiSpriteFXFeed;
	public UILabel uiLabelDelta;
	public UITexture uiSpriteEffectHatch;
	public UITexture uiSpriteEffectHatchTemp;
	public GameObject goScore;
	public UILabel uiLabelScore;

	private NGPet ngPetEgg = null;
	/// <summary>
	/// Seconds left in the countdown, from EXP_DELTA_TIME down to 0.
	/// </summary>
	private float fExpDelta;
	private bool bExpEffect;
	private int nTotalScore;
	private int nEggLevel = 5;
	
	void Update()
	{
		if (bExpEffect)
		{
			fExpDelta -= Time.deltaTime;
			// Clamping to 0 on the frame that overshoots lets the last UpdateExp show exactly 0
			// before the flag clears.
			fExpDelta = Mathf.Clamp(fExpDelta, 0f, EXP_DELTA_TIME);
			UpdateExp();

			if (fExpDelta <= 0)
				bExpEffect = false;
		}
	}

	public void SetData(byte eggLevel, int petID)
	{
		nEggLevel = eggLevel;

		if (uiSpriteEffectHatch)
			NGPetPanel.GetBigIconEgg(eggLevel, uiSpriteEffectHatch);

		if (uiSpriteEffectHatchTemp)
			NGPetPanel.GetBigIcon(petID, uiSpriteEffectHatchTemp);
	}

	public void StartEffect()
	{
		ActiveAll(false);
		SetEndingScore();
		StartExpEffect();
		// With EXP_DELTA_TIME at 2.5 these fire at 2.5 s, 4.8 s and 8.0 s.
		Invoke("PlayAllEffect", EXP_DELTA_TIME);
		Invoke("PlaySound", EXP_DELTA_TIME + 2.3f);
		Invoke("EndEffect", 5.5f + EXP_DELTA_TIME);
	}

	void SetEndingScore()
	{
		nTotalScore = Managers.FamilyData.child.nTotalScore;

		if (uiLabelScore)
		{
			uiLabelScore.gameObject.SetActive(true);
			uiLabelScore.text = string.Format(StringDefine.Get(1225), nTotalScore);
		}

		if (UIManager.Inst.ngPetPanel != null)
			ngPetEgg = UIManager.Inst.ngPetPanel.GetNGPet(NGPetPanel.EGG_SLOT);

		if (ngPetEgg)
			ngPetEgg.petData.dwExp += (int)(nTotalScore * 0.01f);
	}

	void ActiveAll(bool bActive)
	{
		if (uiSpriteFXFade)
			uiSpriteFXFade.gameObject.SetActive(bActive);

		if (uiSpriteSuccess)
			uiSpriteSuccess.gameObject.SetActive(bActive);

		if (uiSpriteEffectHatch)
			uiSpriteEffectHatch.gameObject.SetActive(bActive);

		if (uiSpriteEffectHatchTemp)
			uiSpriteEffectHatchTemp.gameObject.SetActive(bActive);

		if (uiSpriteFXFeed)
			uiSpriteFXFeed.gameObject.SetActive(bActive);
	}

	void OnEnable()
	{
		uiLabelScore.gameObject.SetActive(true);
	}

	void OnDisable()
	{
		uiLabelScore.gameObject.SetActive(false);
	}

	void PlayAllEffect()
	{
		ActiveAll(true);

		if (uiSpriteFXFade)
			NGPetPanel.PlayAllTweeners(uiSpriteFXFade.gameObject);

		if (uiSpriteSuccess)
			NGPetPanel.PlayAllTweeners(uiSpriteSuccess.gameObject);

		if (uiSpriteEffectHatch)
			NGPetPanel.PlayAllTweeners(uiSpriteEffectHatch.gameObject);

		if (uiSpriteEffectHatchTemp)
			NGPetPanel.PlayAllTweeners(uiSpriteEffectHatchTemp.gameObject);

		if (uiSpriteFXFeed)
			NGPetPanel.PlayAllTweeners(uiSpriteFXFeed.gameObject);
	}

	public void EndEffect()
	{
		ActiveAll(false);
		ResetAllEffect();

		if (UIManager.Inst.ngPetPanel != null)
		{
			// During the egg-hatch tutorial the panel keeps its current state.
			if(false == Managers.FamilyData.IsTutorial(Constant.TUTORIAL_ORDER.EGG_HATCH))
				UIManager.Inst.ngPetPanel.ChangeState(ePetMenu.Select);
		}
	}

	void ResetAllEffect()
	{
		if (uiSpriteFXFade)
			NGPetPanel.ResetAllTweeners(uiSpriteFXFade.gameObject);

		if (uiSpriteSuccess)
			NGPetPanel.ResetAllTweeners(uiSpriteSuccess.gameObject);

		if (uiSpriteEffectHatch)
			NGPetPanel.ResetAllTweeners(uiSpriteEffectHatch.gameObject);

		if (uiSpriteEffectHatchTemp)
			NGPetPanel.ResetAllTweeners(uiSpriteEffectHatchTemp.gameObject);

		if (uiSpriteFXFeed)
			NGPetPanel.ResetAllTweeners(uiSpriteFXFeed.gameObject);
	}

	void PlaySound()
	{
		Managers.Audio.Play("E_Arb_Success");
	}

	void StartExpEffect()
	{
		bExpEffect = true;
		fExpDelta = EXP_DELTA_TIME;

		if (UIManager.Inst.ngPetPanel != null)
			ngPetEgg = UIManager.Inst.ngPetPanel.GetNGPet(NGPetPanel.EGG_SLOT);

		if (goScore)
			goScore.SetActive(true);

		if (uiLabelScore)
			uiLabelScore.gameObject.SetActive(true);
	}

	void UpdateExp()
	{
		// Fraction of the countdown elapsed, e.g. 1.0 s left gives 0.6, so a total of 1000 shows
		// 400.
		float fPortion = (EXP_DELTA_TIME - fExpDelta) / EXP_DELTA_TIME;
		fPortion = Mathf.Clamp(fPortion, 0, 1);

		if (uiLabelScore)
		{
			uiLabelScore.text = string.Format(StringDefine.Get(1225), (int)((float)nTotalScore * (1.0f - fPortion)));

			if (ngPetEgg)
			{
				// Refreshes the pet's display every countdown frame, but only when the score label
				// exists.
				ngPetEgg.UpdateInfo();
			}
		}
	}
}
