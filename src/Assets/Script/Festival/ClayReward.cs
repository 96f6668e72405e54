/*
 * Shows up to four reward icons from the festival option values and pulses the glow effect of each
 * active reward. SetRewardIcon reads the options, and it must run before the other methods so that
 * the bReward flags are filled. ActiveRewardEffect only lights slots that have a reward, and
 * Update fades each lit effect. Slot 3 is the perfect reward, and it also drives a gauge sprite.
 * ActivePerfect shows that gauge as a fading sprite in normal mode or as a pulsing, scaling one in
 * fever mode.
 */
using UnityEngine;

public class ClayReward : MonoBehaviour
{
	private const int MAXREWARDCOUNT = 4;

	public UISprite[] spr_RewardIcon;

	public UISprite[] spr_RewardEffect;

	public UISprite sprPerfect_GaugeEff2;

	private Transform tf_GaugeEff2;

	private float fTimeEffect;

	private bool bFever;

	/// <summary>
	/// Slots whose option value was non-zero at the last SetRewardIcon, indexed 0 stage, 1 special,
	/// 2 combo, 3 perfect.
	/// </summary>
	private bool[] bReward = new bool[4];

	/// <summary>
	/// Slots whose effect is currently shown; only these are animated in Update.
	/// </summary>
	private bool[] bActiveReward = new bool[4];

	private void Start()
	{
		this.tf_GaugeEff2 = this.sprPerfect_GaugeEff2.gameObject.transform;
		for (int i = 0; i < 4; i++)
		{
			this.spr_RewardEffect[i].gameObject.SetActive(false);
		}
		this.SetRewardIcon();
	}

	private void Update()
	{
		// fTimeEffect grows 1.5 per second and PingPong folds it into 0 to 0.5, so doubling gives
		// alpha 0 to 1 with a full fade cycle about every 0.67 s.
		this.fTimeEffect += Time.deltaTime * 1.5f;
		float num = Mathf.PingPong(this.fTimeEffect, 0.5f);
		// Only slots 0 to 2 here; slot 3 is handled below because it also animates the gauge
		// sprite.
		for (int i = 0; i < 3; i++)
		{
			if (this.bActiveReward[i])
			{
				this.spr_RewardEffect[i].alpha = num * 2f;
			}
		}
		if (this.bActiveReward[3])
		{
			this.spr_RewardEffect[3].alpha = num * 2f;
			if (this.bFever)
			{
				// In fever the gauge grows from scale 1 to 1.5 and back instead of fading.
				this.tf_GaugeEff2.localScale = new Vector3(1f + num, 1f + num, 1f);
			}
			else
			{
				this.sprPerfect_GaugeEff2.alpha = num * 2f;
			}
		}
	}

	public void ActivePerfect(bool bActive, bool _bFever)
	{
		// Ignored entirely when no perfect reward is configured, so the gauge stays hidden.
		if (this.bReward[3])
		{
			if (bActive)
			{
				this.bFever = _bFever;
				this.sprPerfect_GaugeEff2.gameObject.SetActive(true);
				this.ActiveRewardEffect(3);
				if (_bFever)
				{
					this.sprPerfect_GaugeEff2.spriteName = "Perfect2_" + Managers.kingdomFestival.optType7;
				}
				else
				{
					this.sprPerfect_GaugeEff2.spriteName = "Perfect1_" + Managers.kingdomFestival.optType7;
				}
				this.sprPerfect_GaugeEff2.MakePixelPerfect();
				// Starts from an unscaled, opaque sprite; Update overwrites scale or alpha from
				// the next frame on.
				this.tf_GaugeEff2.localScale = Vector3.one;
				this.sprPerfect_GaugeEff2.alpha = 1f;
			}
			else
			{
				this.sprPerfect_GaugeEff2.gameObject.SetActive(false);
				this.DeActiveRewardEffect(3);
			}
		}
	}

	public void ActiveRewardEffect(int index)
	{
		// A slot without a configured reward is never lit, so later deactivation also does nothing
		// for it.
		if (this.bReward[index])
		{
			this.bActiveReward[index] = true;
			this.spr_RewardEffect[index].gameObject.SetActive(true);
		}
	}

	public void DeActiveRewardEffect(int index)
	{
		if (this.bActiveReward[index])
		{
			this.bActiveReward[index] = false;
			this.spr_RewardEffect[index].gameObject.SetActive(false);
		}
	}

	public void SetRewardIcon()
	{
		// A zero option hides its icon and clears its flag; otherwise the value picks the sprite,
		// e.g. optType6 of 2 gives "iconCombo2" in slot 2.
		if (Managers.kingdomFestival.optType5 == 0)
		{
			this.spr_RewardIcon[0].gameObject.SetActive(false);
			this.bReward[0] = false;
		}
		else
		{
			this.spr_RewardIcon[0].gameObject.SetActive(true);
			this.spr_RewardIcon[0].spriteName = "iconStage" + Managers.kingdomFestival.optType5;
			this.bReward[0] = true;
		}
		if (Managers.kingdomFestival.optType6 == 0)
		{
			this.spr_RewardIcon[2].gameObject.SetActive(false);
			this.bReward[2] = false;
		}
		else
		{
			this.spr_RewardIcon[2].gameObject.SetActive(true);
			this.spr_RewardIcon[2].spriteName = "iconCombo" + Managers.kingdomFestival.optType6;
			this.bReward[2] = true;
		}
		if (Managers.kingdomFestival.optType7 == 0)
		{
			this.spr_RewardIcon[3].gameObject.SetActive(false);
			this.bReward[3] = false;
			this.sprPerfect_GaugeEff2.gameObject.SetActive(false);
		}
		else
		{
			this.spr_RewardIcon[3].gameObject.SetActive(true);
			this.spr_RewardIcon[3].spriteName = "iconPerfect" + Managers.kingdomFestival.optType7;
			this.bReward[3] = true;
			this.sprPerfect_GaugeEff2.gameObject.SetActive(false);
			// Prepares the normal-mode gauge sprite but keeps it hidden until ActivePerfect.
			this.sprPerfect_GaugeEff2.spriteName = "Perfect1_" + Managers.kingdomFestival.optType7;
			this.sprPerfect_GaugeEff2.MakePixelPerfect();
		}
		if (Managers.kingdomFestival.optType8 == 0)
		{
			this.spr_RewardIcon[1].gameObject.SetActive(false);
			this.bReward[1] = false;
		}
		else
		{
			this.spr_RewardIcon[1].gameObject.SetActive(true);
			this.spr_RewardIcon[1].spriteName = "iconSpecial" + Managers.kingdomFestival.optType8;
			this.bReward[1] = true;
		}
	}
}
