/*
 * Drives a status strip of two equipment slots and six buff slots, redrawn once a second by
 * UpdateStats after Start schedules it. Each tick first lets UpdateStatsBuff add, update or remove
 * schedule-derived entries in the child's shared buff list. It then draws list buffs into the
 * slots, fills the rest with inventory FBuffList items, and hides any slots still left. The equip
 * button toggles bIsArmor, which picks both the appearance slot EquipItem puts on the player model
 * and the entry the second equip slot shows. Schedule stats live in static fields seeded by
 * ScheduleStatInit and fed by the UpdateScheduleStates setters.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class NGBuff : MonoBehaviour
{
	public GameObject goEquip;

	/// <summary>
	/// Index 0 supplies inventory item icons and index 1 supplies buff icons.
	/// </summary>
	public UIAtlas[] atlasIcon = new UIAtlas[2];
	/// <summary>
	/// Filled in order each tick, list buffs first and FBuffList items after; unused slots are
	/// deactivated.
	/// </summary>
	public BuffSlot[] buffSlots = new BuffSlot[6];
	public BuffSlot[] equipSlots = new BuffSlot[2];

	/// <summary>
	/// The two inventory slot keys shown by equipSlots, rebuilt at the start of every UpdateStats.
	/// </summary>
	private int[] EquipNum = new int[2];
	public bool bIsArmor;

	[Serializable]
	public class BuffSlot
	{
		public UISprite slot;
		public UISprite image;
		public UILabel label;

		/// <summary>
		/// ID the slot last drew, so its atlas and sprite are set only when the ID changes; hidden
		/// slots are reset to 0 so a later entry with a different ID is redrawn.
		/// </summary>
		[HideInInspector] public int dwIconNumber = (int)-1;
	}

	void Start()
	{
		UIEventListener.Get(goEquip).onClick = OnEquipButton;

		// First call after one second, then once per second.
		InvokeRepeating("UpdateStats", 1.0f, 1.0f);
	}

	public void UpdateStats()
	{
		EquipNum[0] = 1;
		// The second slot shows the hair entry while bIsArmor is true and the armor entry
		// otherwise.
		EquipNum[1] = (int)(bIsArmor ? EquipItemIndex.HAIR_TYPE_0 + 1 : EquipItemIndex.ARMOR_TYPE_0 + 1);

		for (short i = 0; i < EquipNum.Length; ++i)
		{
			if (EntityMgr.Instance.playerInventory.EquipItemList.ContainsKey((short)EquipNum[i]))
			{
				EquipItem item = EntityMgr.Instance.playerInventory.EquipItemList[(short)EquipNum[i]];
				GameTableStruct.ITEM_TABLE tableItem;
				if (Managers.table.m_tbl_Item.TryGetValue(item.dwItemID, out tableItem))
				{
					equipSlots[i].image.enabled = true;
					// On the second slot a nonzero dwExp is itself looked up as an item ID, and
					// that item's icon replaces the equipped item's own.
					if (i == 1 && item.dwExp > 0)
					{
						GameTableStruct.ITEM_TABLE tableItemDye;
						if (Managers.table.m_tbl_Item.TryGetValue(item.dwExp, out tableItemDye))
						{
							// Comparing first avoids assigning the same sprite name every tick.
							if (equipSlots[i].image.spriteName != tableItemDye.dwIconNumber.ToString())
							{
								equipSlots[i].image.spriteName = tableItemDye.dwIconNumber.ToString();
							}
						}
					}
					else
					{
						if (equipSlots[i].image.spriteName != tableItem.dwIconNumber.ToString())
						{
							equipSlots[i].image.spriteName = tableItem.dwIconNumber.ToString();
						}
					}

					string rankIcon = string.Empty;
					// Rates 1 to 4 get a grade frame drawn Simple; any other rate, including 0,
					// falls back to the plain background drawn Sliced.
					switch (tableItem.bItemRate)
					{
						case 1:
							rankIcon = "MUI_itemgrade00";
							break;
						case 2:
							rankIcon = "MUI_itemgrade01";
							break;
						case 3:
							rankIcon = "MUI_itemgrade02";
							break;
						case 4:
							rankIcon = "MUI_itemgrade03";
							break;
						default:
							rankIcon = "MUI_iconbg01"; 
							break;
					}
					// The sprite type is changed only together with a frame name change.
					if (equipSlots[i].slot.spriteName != rankIcon)
					{
						equipSlots[i].slot.spriteName = rankIcon;

						switch (tableItem.bItemRate)
						{
							case 1:
							case 2:
							case 3:
							case 4:
								equipSlots[i].slot.type = UISprite.Type.Simple;
								break;
							default:
								equipSlots[i].slot.type = UISprite.Type.Sliced;
								break;
						}
					}
				}
				else
				{
					// A slot key present in the inventory but missing from the item table is drawn
					// as an empty slot.
					equipSlots[i].image.enabled = false;
					if (equipSlots[i].slot.spriteName != "MUI_iconbg01")
					{
						equipSlots[i].slot.spriteName = "MUI_iconbg01";
						equipSlots[i].slot.type = UISprite.Type.Sliced;
					}
				}
			}
			else
			{
				equipSlots[i].image.enabled = false;
				if (equipSlots[i].slot.spriteName != "MUI_iconbg01")
				{
					equipSlots[i].slot.spriteName = "MUI_iconbg01";
					equipSlots[i].slot.type = UISprite.Type.Sliced;
				}
			}
		}

		// Runs before the loop so schedule entries it adds or removes are drawn in this same tick.
		UpdateStatsBuff();

		short index = 0;
		for (int i = 0; i < Managers.FamilyData.child.buffList.Count; ++i)
		{
			buffData buff = Managers.FamilyData.child.buffList[i];
			string spriteName = TableHelper.GetBuffIconIndex(buff.dwBuffID);
			// Buffs without a sprite in atlasIcon[1] are skipped and take no slot.
			if (atlasIcon[1].GetSprite(spriteName) == null)
				continue;

			// Only buffType 5 and above take a slot here.
			if (buff.buffType >= 5)
			{
				if (buffSlots[index].dwIconNumber != buff.dwBuffID)
				{
					buffSlots[index].dwIconNumber = buff.dwBuffID;
					buffSlots[index].slot.gameObject.SetActive(true);

					if (buffSlots[index].image.spriteName != spriteName)
					{
						buffSlots[index].image.atlas = atlasIcon[1];
						buffSlots[index].image.spriteName = spriteName;
					}
				}

				// The label is rewritten every tick because the value can change while the ID
				// stays the same; 0 shows nothing.
				buffSlots[index].label.text = buff.data != 0 ? buff.data.ToString() : string.Empty;

				if (++index >= buffSlots.Length)
					break;
			}
		}

		// When list buffs fill all six slots, no FBuffList item is shown.
		if (index >= buffSlots.Length)
			return;
		
		int nIconNumber = 0;	
		int i2 = 0;
		while(i2 < EntityMgr.Instance.playerInventory.FBuffList.Length)
		{
			EquipItem item = EntityMgr.Instance.playerInventory.FBuffList[i2];
			// A nonzero dwExp overrides dwItemID as the icon number; an entry with both zero is
			// skipped and takes no slot.
			if (item.dwExp != 0)
			{
				nIconNumber = item.dwExp;
			}
			else
			{
				nIconNumber = item.dwItemID;
			}
			if (nIconNumber == 0)
			{
				i2++;
				continue;
			}
			if (buffSlots[index].dwIconNumber != nIconNumber)
			{
				buffSlots[index].dwIconNumber = nIconNumber;
				buffSlots[index].slot.gameObject.SetActive(true);
				string szIconImage, szIconNumber;
				// The sprite name in atlasIcon[0] comes from szIconNumber.
				TableHelper.GetItemSimpleIconInfo(nIconNumber, out szIconImage, out szIconNumber);
				if (buffSlots[index].image.spriteName != szIconNumber)
				{
					buffSlots[index].image.atlas = atlasIcon[0];
					buffSlots[index].image.spriteName = szIconNumber;
				}	
			}
			buffSlots[index].label.text = item.sItemCount == 0 ? string.Empty : item.sItemCount.ToString();
			if (++index >= buffSlots.Length)
				break;
			i2++;
		}

		// Slots past the last filled one are hidden.
		for (int i = index; i < buffSlots.Length; ++i)
		{
			buffSlots[i].dwIconNumber = 0;
			buffSlots[i].slot.gameObject.SetActive(false);
		}
	}

	public void OnEquipButton(GameObject go)
	{
		// Toggling is honored only in the GameRoom state.
		if (Managers.Procedure.CurrentState.name != "GameRoom")
			return;

		bIsArmor = !bIsArmor;
		Refresh();
	}

	public void Refresh()
	{
		// While the appearance-change window is open the model is left alone, but the strip is
		// still redrawn at once instead of on the next tick.
		if (!UIManager.Inst.ngChangingAppearance.ChangeWnd.gameObject.activeSelf)
		{
			// bIsArmor true equips the armor slot, false the hair slot.
			short slot = (short)(bIsArmor ? EquipItemIndex.ARMOR_TYPE_0 + 1 : EquipItemIndex.HAIR_TYPE_0 + 1);
			EquipItem(slot);
		}

		UpdateStats();
	}

	/// <summary>
	/// Applies the inventory entry for slot to the local player model, using dwExp in place of
	/// dwItemID when it is nonzero. Nothing happens unless the local entity exists and its shape is
	/// loaded.
	/// </summary>
	void EquipItem(short slot)
	{
		if (EntityMgr.Instance.playerInventory.EquipItemList.ContainsKey(slot))
		{
			EquipItem item = EntityMgr.Instance.playerInventory.EquipItemList[slot];

			if (EntityMgr.Instance.GetEntityMySelf() != null)
			{
				if(EntityMgr.Instance.GetEntityMySelf().IsShapeLoad)
				{
					if (item.dwExp != 0)
					{
						EntityMgr.Instance.GetEntityMySelf().gen.EquipItem(slot, item.dwExp);
					}
					else
					{
						EntityMgr.Instance.GetEntityMySelf().gen.EquipItem(slot, item.dwItemID);
					}
				}
			}
		}
		else
			if (slot == (short)(EquipItemIndex.ARMOR_TYPE_0 + 1) || slot == (short)(EquipItemIndex.HAIR_TYPE_0 + 1))
		{
			// Hair is equiped alwasy
			if (EntityMgr.Instance.playerInventory.EquipItemList.ContainsKey((short)(EquipItemIndex.HAIR_TYPE_0 + 1)))
			{
				// Reached only when the requested armor or hair slot is empty: the hair item is
				// then put on under the requested slot key.
				EquipItem item = EntityMgr.Instance.playerInventory.EquipItemList[(short)(EquipItemIndex.HAIR_TYPE_0 + 1)];

				if (EntityMgr.Instance.GetEntityMySelf() != null)
				{
					if(EntityMgr.Instance.GetEntityMySelf().IsShapeLoad)
					{
						if (item.dwExp != 0)
						{
							EntityMgr.Instance.GetEntityMySelf().gen.EquipItem(slot, item.dwExp);
						}
						else
						{
							EntityMgr.Instance.GetEntityMySelf().gen.EquipItem(slot, item.dwItemID);
						}
					}
				}
			}
			else
			{
				if (EntityMgr.Instance.GetEntityMySelf() != null)
				{
					if(EntityMgr.Instance.GetEntityMySelf().IsShapeLoad)
					{
						// With no hair item either, the hair slot is unequipped whichever slot was
						// requested.
						EntityMgr.Instance.GetEntityMySelf().gen.UnEquipItem((short)(EquipItemIndex.HAIR_TYPE_0 + 1));
					}
				}
			}
		}
		
	}

	/// <summary>
	/// Static, so every instance shares these values; UpdateStatsBuff reads them.
	/// </summary>
	public static int ScheduleLove = 0;
	public static float fCurHP = 0.0f;
	public static float fCurStress = 0.0f;
	public static float fCurMoral = 0.0f;
	public static float fCurFaith = 0.0f;
	
	int ScheduleDisease
	{
		get
		{
			// Stress above HP, clamped to 0..100; for example stress 70 and HP 50 give 20.
			return (int)Mathf.Clamp((fCurStress - fCurHP), 0.0f, 100.0f);
		}
	}

	int ScheduleMisdeed
	{
		get
		{
			// Stress above the larger of morality and faith, clamped to 0..100; for example stress
			// 80, morality 30 and faith 50 give 30.
			return (int)Mathf.Clamp((fCurStress - (fCurMoral > fCurFaith ? fCurMoral : fCurFaith)), 0.0f, 100.0f);
		}
	}

	public static void ScheduleStatInit()
	{
		ScheduleLove = Managers.FamilyData.child.Love;
		// The short cast truncates each ability value before it is stored as a float.
		fCurHP = (short)Managers.FamilyData.child.ability.GetAbility((int)AbilityType.SaveHp);
		fCurStress = (short)Managers.FamilyData.child.ability.GetAbility((int)AbilityType.Stress);
		fCurMoral = (short)Managers.FamilyData.child.ability.GetAbility((int)AbilityType.Morality);
		fCurFaith = (short)Managers.FamilyData.child.ability.GetAbility((int)AbilityType.Faith);
	}	

	public void UpdateScheduleStatesHP(float val)
	{
		fCurHP = val;
	}

	public void UpdateScheduleStatesStress(float val)
	{
		fCurStress =val;
	}

	public void UpdateScheduleStatesMoral(float val)
	{
		fCurMoral = val;
	}

	public void UpdateScheduleStatesFaith(float val)
	{
		fCurFaith = val;
	}

	public void UpdateScheduleStatesLove()
	{
		// Each call lowers love by one; its icon is removed once it reaches 0.
		ScheduleLove--;
	}

	void UpdateStatsBuff()
	{
		// Only in the GameSchedule state; elsewhere these entries keep whatever values they last
		// had.
		if (Managers.Procedure.CurrentStateType == typeof(GameSchedule))
		{
			// The stress entry is always present during a schedule, with its value truncated to an
			// int.
			AddOrUpdateBuffIcon(BuffIcon.eStressState, (int)fCurStress);

			// Disease and misdeed appear from 10 upward and are removed below that.
			if (ScheduleDisease >= 10)
				AddOrUpdateBuffIcon(BuffIcon.eDiseaseState, ScheduleDisease);
			else
				RemoveBuffIcon(BuffIcon.eDiseaseState);

			if (ScheduleLove > 0)
				AddOrUpdateBuffIcon(BuffIcon.eLoveState, ScheduleLove);
			else
				RemoveBuffIcon(BuffIcon.eLoveState);

			if (ScheduleMisdeed >= 10)
				AddOrUpdateBuffIcon(BuffIcon.eMisdeedState, ScheduleMisdeed);
			else
				RemoveBuffIcon(BuffIcon.eMisdeedState);
		}
	}
	
	void AddOrUpdateBuffIcon(BuffIcon type, int buffValue)
	{
		// Matches the first entry whose buffType equals the enum value.
		buffData _data = Managers.FamilyData.child.buffList.Find(data => (int)type == data.buffType);
		if (_data == null)
		{
			// New entries get ID 100, or 50 for type value 0; the list is re-sorted after each
			// insert.
			int statusBuffID = 100;
			if ((int)type == 0)
				statusBuffID = 50;

			buffData data = new buffData(buffValue, statusBuffID, type);

			Managers.FamilyData.child.buffList.Add(data);
			Managers.FamilyData.child.buffList.Sort(new BuffIconComparer());
		}
		else
		{
			_data.data = buffValue;
		}
	}

	public void AddBuffIcon(BuffIcon type)
	{
		buffData buffIcon = Managers.FamilyData.child.buffList.Find(data => (int)type == data.buffType);
		if (buffIcon == null)
		{
			// Adds a zero-valued entry only if none of this type exists; an existing entry is left
			// unchanged.
			buffData data = new buffData(0, 0, type);
			Managers.FamilyData.child.buffList.Add(data);
			Managers.FamilyData.child.buffList.Sort(new BuffIconComparer());
		}
	}

	void RemoveBuffIcon(BuffIcon type)
	{
		buffData data = Managers.FamilyData.child.buffList.Find(_data => (int)type == _data.buffType);
		// Only the first entry of this type is removed.
		Managers.FamilyData.child.buffList.Remove(data);
	}

	public static bool HaveConcentrationBuff()
	{
		// True when any entry in the child's buff list has buffUsage 3.
		buffData data = Managers.FamilyData.child.buffList.Find(_data => _data.buffUsage == 3);
		if (data == null)
		{
			return false;
		}
		return true;
	}
}
