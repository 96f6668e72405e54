/*
 * Shows per-ability progress rows measured against limits taken from the child's target ending,
 * and totals equipment bonuses into four category estimates. Each EstimateData row is primed with
 * Set and given its limit by SetAbilityData, which calls the static AbilityMax. It is then updated
 * with SetDelta, SetFixData or SetCurData and drawn by Refresh. SetOption walks every equipped
 * item and routes each of its eight option pairs through GetEstimate into the warrior, magic,
 * social or housework total.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class NGEstimate : MonoBehaviour
{
	[Serializable]
	public class EstimateData
	{
		public GameObject go;
		public UISprite bar1, bar2, bar3;
		public UILabel label;

		/// <summary>
		/// CompleteType 0 hides the row and 2 draws the limit in red; Max stays 0 until
		/// SetAbilityData runs.
		/// </summary>
		int CompleteType;
		int Max;
		int abilityType;
		/// <summary>
		/// curData is the baseline, delta the change since that baseline, and fix a separate bonus
		/// shown beside it.
		/// </summary>
		int curData;
		int delta;
		int fix;

		public void Set(int abilityType)
		{
			this.abilityType = abilityType;
			// Takes the baseline and clears delta and fix; the short cast truncates the ability
			// value.
			this.curData = (short)Managers.FamilyData.child.ability.GetAbility(abilityType);
			this.delta = 0;
			this.fix = 0;
		}

		public void SetDelta()
		{
			int data = (short)Managers.FamilyData.child.ability.GetAbility(abilityType);
			// Change since the baseline; for example a baseline of 40 and a current value of 55
			// give 15.
			delta = data - curData;
		}

		public void SetCurData()
		{
			// Moves the baseline to the current value.
			curData = (short)Managers.FamilyData.child.ability.GetAbility(abilityType);
		}

		public void SetFixData(int fix)
		{
			this.fix = fix;
		}

		public void SetAbilityData()
		{
			// Must run before Refresh; AbilityMax never returns 0, so the divisions there stay
			// finite.
			AbilityMax(this.abilityType, out this.Max, out this.CompleteType);
		}

		public void Refresh(ref int y)
		{
			if (CompleteType == 0)
			{
				go.SetActive(false);
				return;
			}
			else
			{
				go.SetActive(true);
			}

			// bar1 shows the fix bonus as a share of the limit.
			bar1.fillAmount = (float)fix / (float)Max;

			// Color codes are NGUI inline tags. With curData 40, delta 15, fix 5 and Max 200 the
			// text reads 55(+5) / 200; a negative fix prints as (-5), and 0 prints nothing because
			// the third format section is empty.
			label.text = string.Format("[FFFFFF]{0}[10FFDB]{1:(+0);(-0);}[FFFFFF] / {2}{3}", curData + delta, fix, (CompleteType == 2 ? "[FF5555]" : string.Empty), Max);

			// A gain draws the old value on bar2 and the new one on bar3 in blue, so the blue part
			// past bar2 is the gain.
			if (delta >= 0)
			{
				bar2.fillAmount = (float)curData / (float)Max;
				bar3.fillAmount = (float)(curData + delta) / (float)Max;
				bar3.color = UICommon.Color(76, 196, 255, 255);
			}
			else
			{
				// A loss swaps them: for example curData 40, delta -10 and Max 200 give bar2 0.15
				// and bar3 0.2, with the lost part drawn in orange-red.
				bar2.fillAmount = (float)(curData + delta) / (float)Max;
				bar3.fillAmount = (float)curData / (float)Max;
				bar3.color = UICommon.Color(255, 76, 0, 255);
			}
		}
	}

	public GameObject goEstimate;

	public Type state;

	public EstimateData[] estimateData = new EstimateData[4];

	void Start()
	{
	}

	public void SetEstimate()
	{
	}

	public void UpdateOption()
	{
	}

	public void SetOption(out int nWarrior, out int nMagic, out int nSocial, out int nHousework)
	{
		// Outputs start at zero so each category is a plain sum over all equipped items.
		nWarrior = nMagic = nSocial = nHousework = 0;

		Dictionary<short, EquipItem> _equipItemList = EntityMgr.Instance.playerInventory.EquipItemList;
		foreach (short slot in _equipItemList.Keys)
		{
			EquipItem _item = _equipItemList[slot];

			GameTableStruct.ITEM_TABLE _tableItem;
			// An item missing from the table is skipped entirely, including its own per-item
			// abilities.
			if (!Managers.table.m_tbl_Item.TryGetValue(_item.dwItemID, out _tableItem))
				continue;

			// The four basic options come from the item table.
			GetEstimate(_tableItem.bBasicOptionType01, _tableItem.IBasicOptionValue01, ref nWarrior, ref nMagic, ref nSocial, ref nHousework);
			GetEstimate(_tableItem.bBasicOptionType02, _tableItem.IBasicOptionValue02, ref nWarrior, ref nMagic, ref nSocial, ref nHousework);
			GetEstimate(_tableItem.bBasicOptionType03, _tableItem.IBasicOptionValue03, ref nWarrior, ref nMagic, ref nSocial, ref nHousework);
			GetEstimate(_tableItem.bBasicOptionType04, _tableItem.IBasicOptionValue04, ref nWarrior, ref nMagic, ref nSocial, ref nHousework);
			// The four ability pairs stored on the item itself.
			GetEstimate(_item.byAbilIndex1, _item.sAblity1, ref nWarrior, ref nMagic, ref nSocial, ref nHousework);
			GetEstimate(_item.byAbilIndex2, _item.sAblity2, ref nWarrior, ref nMagic, ref nSocial, ref nHousework);
			GetEstimate(_item.byAbilIndex3, _item.sAblity3, ref nWarrior, ref nMagic, ref nSocial, ref nHousework);
			GetEstimate(_item.byAbilIndex4, _item.sAblity4, ref nWarrior, ref nMagic, ref nSocial, ref nHousework);
		}
	}

	void GetEstimate(byte type, int value, ref int nWarrior, ref int nMagic, ref int nSocial, ref int nHousework)
	{
		// Types outside these twelve add nothing.
		switch (type)
		{
			case (int)AbilityType.AttackSkill:
			case (int)AbilityType.AttackPower:
			case (int)AbilityType.Defence:
				nWarrior += value; break;
			case (int)AbilityType.MagicSkill:
			case (int)AbilityType.MagicPower:
			case (int)AbilityType.MagicDefence:
				nMagic += value; break;
			case (int)AbilityType.Manner:
			case (int)AbilityType.Tact:
			case (int)AbilityType.Talk:
				nSocial += value; break;
			case (int)AbilityType.Cooking:
			case (int)AbilityType.Clean:
			case (int)AbilityType.Makeup:
				nHousework += value; break;
		}
	}

	public void EstimateButton()
	{
		UIManager.Inst.LoadStatusDetail(true);
	}

	public static void AbilityMax(int abilityType, out int outValue, out int outType)
	{
		outType = outValue = 0;

		if ((int)AbilityType.Stress == abilityType)
		{
			// The stress limit is 1.5 times SaveHp; for example SaveHp 120 gives 180. outType
			// stays 0, so Refresh hides a stress row.
			outValue = (int)((short)Managers.FamilyData.child.ability.GetAbility((int)AbilityType.SaveHp) * 1.5f);
		}
		else
		{
			GameTableStruct.ENDINGABILITY_TABLE _table = null;
			// Looked up by the child's target ending; a missing entry or an unlisted type leaves
			// 0, which becomes 1 below.
			Managers.table.m_tbl_EndingAbility.TryGetValue(Managers.FamilyData.child.targetEndingid, out _table);
			if (_table != null)
			{
				switch (abilityType)
				{
					case (int)AbilityType.SaveHp:		outValue = _table.wStamina; outType = _table.bAbilityType01; break;
					case (int)AbilityType.SaveMp:		outValue = _table.wStrength; outType = _table.bAbilityType02; break;
					case (int)AbilityType.IQ:			outValue = _table.wIntelligence; outType = _table.bAbilityType03; break;
					case (int)AbilityType.Graceful:		outValue = _table.wGrace; outType = _table.bAbilityType04; break;
					case (int)AbilityType.Charm:		outValue = _table.wCharm; outType = _table.bAbilityType05; break;
					case (int)AbilityType.Morality:		outValue = _table.wMorality; outType = _table.bAbilityType06; break;
					case (int)AbilityType.Faith:		outValue = _table.wFaith; outType = _table.bAbilityType07; break;
					case (int)AbilityType.Luck:			outValue = _table.wDestiny; outType = _table.bAbilityType08; break;
					case (int)AbilityType.Sensitivty:	outValue = _table.wSensitivity; outType = _table.bAbilityType09; break;
					case (int)AbilityType.AttackSkill:	outValue = _table.wAttackskill; outType = _table.bAbilityType10; break;
					case (int)AbilityType.AttackPower:	outValue = _table.wAttackpower; outType = _table.bAbilityType11; break;
					case (int)AbilityType.Defence:		outValue = _table.wDefence; outType = _table.bAbilityType12; break;
					case (int)AbilityType.MagicSkill:	outValue = _table.wMagicskill; outType = _table.bAbilityType13; break;
					case (int)AbilityType.MagicPower:	outValue = _table.wMagicpower; outType = _table.bAbilityType14; break;
					case (int)AbilityType.MagicDefence:	outValue = _table.wMagicdefence; outType = _table.bAbilityType15; break;
					case (int)AbilityType.W_Ability:	outValue = _table.wWarriorEstimate; outType = _table.bAbilityType16; break;
					case (int)AbilityType.M_Ability:	outValue = _table.wMagicEstimate; outType = _table.bAbilityType17; break;
					case (int)AbilityType.S_Ability:	outValue = _table.wSocialEstimate; outType = _table.bAbilityType18; break;
					case (int)AbilityType.H_Ability:	outValue = _table.wHouseworkEstimate; outType = _table.bAbilityType19; break;
					case (int)AbilityType.Manner:		outValue = _table.wManner; outType = _table.bAbilityType20; break;
					case (int)AbilityType.Tact:			outValue = _table.wArt; outType = _table.bAbilityType21; break;
					case (int)AbilityType.Talk:			outValue = _table.wSpeech; outType = _table.bAbilityType22; break;
					case (int)AbilityType.Cooking:		outValue = _table.wCook; outType = _table.bAbilityType23; break;
					case (int)AbilityType.Clean:		outValue = _table.wCleaning; outType = _table.bAbilityType24; break;
					case (int)AbilityType.Makeup:		outValue = _table.wPersonality; outType = _table.bAbilityType25; break;
					// The four estimate values get a fixed limit of 200 with outType 0, so Refresh
					// hides their rows.
					case (int)AbilityType.EstimateValue1:	outValue = 200; break;
					case (int)AbilityType.EstimateValue2:	outValue = 200; break;
					case (int)AbilityType.EstimateValue3:	outValue = 200; break;
					case (int)AbilityType.EstimateValue4:	outValue = 200; break;
				}
			}
		}

		if (0 == outValue)
		{
			outValue = 1;	// invalid value to divide
		}
	}
}
