/*
 * Shows the selected pet or egg and handles egg-potion use. SetSelectPetData picks the menu state
 * from the selected NGPet, where an index of zero means an egg. SetInfo then fills the icon, name,
 * level, experience slider, enchant, equipped label and grade markers, and the sub-panels are
 * switched to match the state. While an egg is selected, UpdatePotion enables the potion buttons
 * from inventory counts and from the egg level in byEggLevel. Using a potion sends an item-use
 * packet and shows an effect that a delayed Invoke hides. Use-all also starts a repeated sound
 * that Update ticks until its timer ends.
 */
using UnityEngine;

public enum eSelectPetMenu
{
	EggSelect = 0,
	EggConfirm,
	PetSelect,

	Max
}

public class NGPetSelectPanel : MonoBehaviour
{
	private const int PET_POTION_INDEX_1 = 2005002;
	private const int PET_POTION_INDEX_2 = 2005001;

	/// <summary>
	/// Length of the use-all sound in seconds; Update plays one clip per SOUND_ONE_TIME step until
	/// this is reached.
	/// </summary>
	private const float SOUND_TIME = 0.8f;
	private const float SOUND_ONE_TIME = 0.2f;
	

	//////////////////////////////////////////////////////////////
	// ui variable
	public UISprite uiSpriteIcon;
	public UILabel uiLabelName;
	public UILabel uiLabelLevel;
	public UILabel uiLabelEnchant;
	public UILabel uiLabelState;

	public UILabel uiLabelEggPotion_1;
	public UILabel uiLabelEggPotion_2;
	public UISlider uiSliderEggExp;
	public GameObject EggSelectObj;
	public GameObject EggConfirmObj;
	public GameObject PetSelectObj;

	public GameObject EggMenuObj_1;
	public GameObject EggMenuObj_2;

	public UIButton uiButtonPotion_1;
	public UIButton uiButtonPotion_2;

	public UIButton uiButtonPotion_1All;
	public UIButton uiButtonPotion_2All;

	public UIButton uiButtonEnchant;
	public UIButton uiButtonMerge;

	public GameObject fxEffect_1;
	public GameObject fxEffect_2;

	public GameObject fxLevelUp;
	public GameObject fxExplosion;

	public GameObject fxIconEffect;

	public UIEventListener	uiListenerHelp;								// 도움말버튼
	public UIEventListener	uiListenerHelpClose;						// 도움말 내용창 닫기
	public GameObject		goPetHelp;									// 도움말
	public UILabel 			labelPetHelp;								// 도움말 내용
	
	//////////////////////////////////////////////////////////////
	// variable
	private eSelectPetMenu	state;

	/// <summary>
	/// SetGrade needs at least four entries and lights the first byGrade of them.
	/// </summary>
	public	GameObject[] uiGradeObjs = new GameObject[4];
	
	/// <summary>
	/// bUseSound, nCurUseSound, fDelta and soundCnt are written by PlaySound and consumed by Update
	/// for the use-all sound.
	/// </summary>
	private bool bUseSound;
	private int nCurUseSound;
	private float fDelta;
	private int soundCnt;

	// 선택시에는 펫의 슬롯값은 양수이기 때문에
	// 초기값을 -1 로 잡는다.
	private int lastSlot = -1;

	/// <summary>
	/// Level of the last selected egg, read by CheckMaxLevel; selecting a pet leaves it unchanged.
	/// </summary>
	private byte byEggLevel;

	/// <summary>
	/// Both help buttons call the same toggle, so opening and closing the help window are one
	/// action.
	/// </summary>
	void Awake()
	{
		if(uiListenerHelp)
			uiListenerHelp.onClick = onClickHelp;
		if(uiListenerHelpClose)
			uiListenerHelpClose.onClick = onClickHelp;
	}

	void Update()
	{
		if(bUseSound)
		{
			fDelta += Time.deltaTime;

			// With 0.2 s steps, clips play once fDelta passes 0, 0.2, 0.4 and 0.6, so a use-all
			// gives about four clips, at most one per frame; a fifth can play if the frame that
			// crosses 0.8 lands past it.
			if(fDelta > SOUND_ONE_TIME * soundCnt)
			{
				soundCnt++;
				// Use Item Sound
				AudioManager.Instance.PlayItemUseSound(nCurUseSound);
			}

			// Clearing soundCnt here lets the next PlaySound start counting from zero.
			if(fDelta >= SOUND_TIME)
			{
				bUseSound = false;
				soundCnt = 0;
			}
		}
	}

	/// <summary>
	/// A null pet leaves state and the shown info from the previous call, but the sub-panels are
	/// still toggled from that old state. While bHatching is true, the egg menus stay hidden even
	/// for an egg.
	/// </summary>
	public void SetSelectPetData(NGPet ngPet, bool bHatching)
	{
		if(ngPet != null)
		{
			if(ngPet.dwIndex == 0)
			{
				state = eSelectPetMenu.EggSelect;
				byEggLevel = ngPet.byLevel;
			}
			else
			{
				state = eSelectPetMenu.PetSelect;
			}

			SetInfo(ngPet);
		}

		if(EggSelectObj)
		{
			EggSelectObj.SetActive(state == eSelectPetMenu.EggSelect && bHatching == false);
		}
		if(EggConfirmObj)
		{
			EggConfirmObj.SetActive(state == eSelectPetMenu.EggConfirm);
		}
		if(PetSelectObj)
		{
			PetSelectObj.SetActive(state == eSelectPetMenu.PetSelect);
		}

		if(EggMenuObj_1)
		{
			EggMenuObj_1.SetActive(state == eSelectPetMenu.EggSelect && bHatching == false);
		}
		
		if(EggMenuObj_2)
		{
			EggMenuObj_2.SetActive(state == eSelectPetMenu.EggSelect && bHatching == false);
		}

		// Only egg selection refreshes the potion buttons and counts.
		switch(state)
		{
		case eSelectPetMenu.EggSelect:
			UpdatePotion();
			break;
		case eSelectPetMenu.PetSelect:
			break;
		}
	}

	/// <summary>
	/// Hides the three sub-panels but leaves EggMenuObj_1 and EggMenuObj_2 as they are.
	/// </summary>
	public void DeActiveAllObjects()
	{
		if(EggSelectObj)
		{
			EggSelectObj.SetActive(false);
		}
		if(EggConfirmObj)
		{
			EggConfirmObj.SetActive(false);
		}
		if(PetSelectObj)
		{
			PetSelectObj.SetActive(false);
		}
	}

	/// <summary>
	/// Enchant is disabled at enchant 5 or more. Merge needs level 20 or more, enchant 5 or more
	/// and grade below 4: level 20, enchant 5 and grade 3 enable it, while grade 4 disables it.
	/// </summary>
	private void CheckEnchant(NGPet ngPet)
	{
		if(ngPet == null)
			return;
		
		// 강화버튼 체크
		if(uiButtonEnchant)
		{
			if(ngPet.nEnchant >= 5)
			{
				UIManager.SetBtnEnable(uiButtonEnchant, false, true);
			}
			else
			{
				UIManager.SetBtnEnable(uiButtonEnchant, true, true);
			}
		}

		// 책혼 버튼 체크
		if(uiButtonMerge)
		{
			if(ngPet.byLevel < 20 || ngPet.nEnchant < 5 || 
				ngPet.byGrade >= 4)
			{
				UIManager.SetBtnEnable(uiButtonMerge, false, true);
			}
			else
			{
				UIManager.SetBtnEnable(uiButtonMerge, true, true);
			}
		}
	}

	/// <summary>
	/// lastSlot holds the previously shown slot, with -1 for eggs. bSlot is true when the same slot
	/// is shown again, and is passed to the slider's SetNumber. If petData is null, bSlot stays
	/// false and lastSlot is kept.
	/// </summary>
	public void SetInfo(NGPet ngPet)
	{
		if(ngPet != null)
		{
			bool bSlot = false;

			if(ngPet.petData != null)
			{
				short sSlot = ngPet.petData.wSlot;

				// 알 선택시는 -1
				if(ngPet.dwIndex == 0)
				{
					sSlot = -1;		// 알
				}

				// Example: showing slot 3 after an egg compares 3 with -1, giving false; showing
				// slot 3 again gives true, and so does an egg after an egg.
				bSlot = lastSlot == sSlot ? true:false;

				lastSlot = sSlot;
			}


			if(ngPet.dwIndex == 0)
			{
				// 알
				NGPetPanel.GetBigIconEgg(ngPet.byLevel, uiSpriteIcon);

				uiSliderEggExp.numbers = TableHelper.GetEggExperience();
			}
			else
			{
				// 펫
				NGPetPanel.GetBigIcon(ngPet.dwIndex, uiSpriteIcon);
				uiSliderEggExp.numbers = TableHelper.GetPetExperience(ngPet.dwIndex);
			}

			SetName(ngPet.szName);
			SetLevel(ngPet.byLevel);
			
			if(uiSliderEggExp != null)
				uiSliderEggExp.SetNumber(ngPet.nExpAbsolute, bSlot);

			SetEnchant(ngPet.nEnchant);
			// The equipped label uses ngPet.wSlot, not the petData.wSlot used for lastSlot above.
			SetState(ngPet.wSlot);
			SetGrade(ngPet.byGrade);
		}
	}

	private void SetName(string name)
	{
		if(uiLabelName != null)
		{
			uiLabelName.text = name;
		}
	}

	private void SetLevel(byte byLevel)
	{
		if(uiLabelLevel != null)
		{
			uiLabelLevel.text = string.Format("Lv.{0}", byLevel);
		}
	}

	private void SetEnchant(int nEnchant)
	{
		if(uiLabelEnchant != null)
		{
			uiLabelEnchant.gameObject.SetActive(state == eSelectPetMenu.PetSelect);
			uiLabelEnchant.text = string.Format("+{0}", nEnchant);
		}
	}

	private void SetState(short slot)
	{
		if(uiLabelState != null)
		{
			// The label gets string 1210 only when the slot equals the family's equipped pet slot;
			// any other slot shows an empty string.
			uiLabelState.text = slot == Managers.FamilyData.byEquipPetSlot ? StringDefine.Get(1210) : string.Empty;
		}
	}

	private void SetGrade(byte byGrade)
	{
		// 4개 활성/비활성 처리해줘야함.
		if(uiGradeObjs != null)
		{
			// With fewer than four entries, every marker is left as it was.
			if(uiGradeObjs.Length > 3)
			{
				for(int i = 0; i < 4; ++i)
				{
					if(uiGradeObjs[i] != null)
					{
						// Grade 2 activates entries 0 and 1 and hides 2 and 3; grade 0 hides all
						// four.
						uiGradeObjs[i].SetActive(i <= ((int)byGrade - 1));
					}
				}
			}
		}
	}

	private void CheckMaxLevel()
	{
		// 알의 레벨이 5면
		if(byEggLevel >= 5)
		{
			// 물약 사용 버튼 비활성 처리
			if(uiButtonPotion_1)
			{
				UIManager.SetBtnEnable(uiButtonPotion_1, false, true);
			}
			
			if(uiButtonPotion_1All)
			{
				UIManager.SetBtnEnable(uiButtonPotion_1All, false, true);
			}
			
			if(uiButtonPotion_2)
			{
				UIManager.SetBtnEnable(uiButtonPotion_2, false, true);
			}
			
			if(uiButtonPotion_2All)
			{
				UIManager.SetBtnEnable(uiButtonPotion_2All, false, true);
			}
		}
	}

	public void UpdatePotion()
	{
		CheckPotion_1();
		CheckPotion_2();

		SetEggPotion_1();
		SetEggPotion_2();
		
		// Must run after CheckPotion_1 and CheckPotion_2. At egg level 5 or more it overrides
		// their count-based enabling; below 5 it changes nothing.
		CheckMaxLevel();	// 레벨을 검사한다.
	}

	/// <summary>
	/// Both buttons for the first potion are enabled only when the item is found with a nonzero
	/// count.
	/// </summary>
	private void CheckPotion_1()
	{
		EquipItem item = EntityMgr.Instance.playerInventory.FindItem_AtAllInven(PET_POTION_INDEX_1);
		
		if(item != null)
		{
			if(uiButtonPotion_1)
			{
				UIManager.SetBtnEnable(uiButtonPotion_1, item.sItemCount == 0 ? false : true);
			}
			if(uiButtonPotion_1All)
			{
				UIManager.SetBtnEnable(uiButtonPotion_1All, item.sItemCount == 0 ? false : true);
			}
		}
		else
		{
			if(uiButtonPotion_1)
			{
				UIManager.SetBtnEnable(uiButtonPotion_1, false);
			}
			if(uiButtonPotion_1All)
			{
				UIManager.SetBtnEnable(uiButtonPotion_1All, false);
			}
		}
	}

	private void CheckPotion_2()
	{
		EquipItem item = EntityMgr.Instance.playerInventory.FindItem_AtAllInven(PET_POTION_INDEX_2);
		
		if(item != null)
		{
			if(uiButtonPotion_2)
			{
				UIManager.SetBtnEnable(uiButtonPotion_2, item.sItemCount == 0 ? false : true, true);
			}
			if(uiButtonPotion_2All)
			{
				UIManager.SetBtnEnable(uiButtonPotion_2All, item.sItemCount == 0 ? false : true, true);
			}
		}
		else
		{
			if(uiButtonPotion_2)
			{
				UIManager.SetBtnEnable(uiButtonPotion_2, false, true);
			}
			if(uiButtonPotion_2All)
			{
				UIManager.SetBtnEnable(uiButtonPotion_2All, false, true);
			}
		}
	}

	private void SetEggPotion_1()
	{
		if(uiLabelEggPotion_1 != null)
		{
			// The count is summed over all inventories and fills placeholder {0} of table string
			// 1217.
			int itemCount = EntityMgr.Instance.playerInventory.GetItemCount_AtAllInven(PET_POTION_INDEX_1);
			uiLabelEggPotion_1.text = string.Format(StringDefine.Get(1217), itemCount);
		}
	}

	private void SetEggPotion_2()
	{
		if(uiLabelEggPotion_2 != null)
		{
			int itemCount = EntityMgr.Instance.playerInventory.GetItemCount_AtAllInven(PET_POTION_INDEX_2);
			uiLabelEggPotion_2.text = string.Format(StringDefine.Get(1216), itemCount);
		}
	}

	/// <summary>
	/// Uses one potion from whichever bag holds it, sending bag byte 0 for the basic bag and 1
	/// otherwise. If the item is not found, nothing is sent or shown. The effect and sound start at
	/// once, without waiting for a reply.
	/// </summary>
	public void UseEggPotion1()
	{
		eSlotType bagIndex = eSlotType.noneType;
		
		EquipItem item = EntityMgr.Instance.playerInventory.FindItem_AtAllInven(PET_POTION_INDEX_1, out bagIndex);
		
		if(item != null)
		{
			if(bagIndex != eSlotType.noneType)
			{
				Managers.Packet.sendItemUse(item.sSlot, item.dwItemID, (byte)(bagIndex == eSlotType.basicType ? 0 : 1));
				
				SetEffect_1(true);
				
				PlaySound(PET_POTION_INDEX_1, false);
				
				// Cancelling first restarts the 0.6 s timer on repeated presses, so an earlier
				// timer cannot hide the newer effect early.
				CancelInvoke("EffectOff_1");
				Invoke("EffectOff_1", 0.6f);
			}
		}
	}

	public void UseEggPotion1_All()
	{
		Managers.Packet.sendItemUseAll(76);
		
		SetEffect_1(true);
		
		// Passing true starts the repeated sound in Update instead of one clip.
		PlaySound(PET_POTION_INDEX_1, true);
		
		CancelInvoke("EffectOff_1");
		Invoke("EffectOff_1", 0.6f);
	}

	private void EffectOff_1()
	{
		SetEffect_1(false);
	}

	/// <summary>
	/// Tweeners play when the effect is shown and are reset when it is hidden.
	/// </summary>
	private void SetEffect_1(bool bActive)
	{
		if(fxEffect_1)
		{
			fxEffect_1.SetActive(bActive);

			if(bActive)
			{
				NGPetPanel.PlayAllTweeners(fxEffect_1);
			}
			else
			{
				NGPetPanel.ResetAllTweeners(fxEffect_1);
			}
		}
	}

	public void UseEggPotion2()
	{
		eSlotType bagIndex = eSlotType.noneType;
		
		EquipItem item = EntityMgr.Instance.playerInventory.FindItem_AtAllInven(PET_POTION_INDEX_2, out bagIndex);
		
		if(item != null)
		{
			if(bagIndex != eSlotType.noneType)
			{
				Managers.Packet.sendItemUse(item.sSlot, item.dwItemID, (byte)(bagIndex == eSlotType.basicType ? 0 : 1));

				SetEffect_2(true);

				PlaySound(PET_POTION_INDEX_2, false);
				
				CancelInvoke("EffectOff_2");
				Invoke("EffectOff_2", 0.6f);
			}
		}
	}

	public void UseEggPotion2_All()
	{
		Managers.Packet.sendItemUseAll(88);

		SetEffect_2(true);

		PlaySound(PET_POTION_INDEX_2, true);
		
		CancelInvoke("EffectOff_2");
		Invoke("EffectOff_2", 0.6f);
	}

	private void EffectOff_2()
	{
		SetEffect_2(false);
	}

	private void SetEffect_2(bool bActive)
	{
		if(fxEffect_2)
		{
			fxEffect_2.SetActive(bActive);
			if(bActive)
			{
				NGPetPanel.PlayAllTweeners(fxEffect_2);
			}
			else
			{
				NGPetPanel.ResetAllTweeners(fxEffect_2);
			}
		}
	}

	/// <summary>
	/// A single use plays one clip now. Use-all records the item and resets the timer and counter,
	/// so a new use-all during a running one starts over.
	/// </summary>
	private void PlaySound(int itemID, bool bAllUse)
	{
		if(!bAllUse)
			AudioManager.Instance.PlayItemUseSound(itemID);
		else
		{
			nCurUseSound = itemID;

			bUseSound = bAllUse;
			fDelta = 0f;
			soundCnt = 0;
		}
	}

	/// <summary>
	/// The argument is ignored; it only reinitialises the pet panel.
	/// </summary>
	public void EggConfirm(GameObject go)
	{
		UIManager.Inst.ngPetPanel.InitPet();
	}

	/// <summary>
	/// Same pattern as the potion effects, with a 1.2 s timer that restarts on each call.
	/// </summary>
	public void StartLevelUpEffect()
	{
		SetEffectLevelUp(true);

		CancelInvoke("EffectOff_LevelUp");
		Invoke("EffectOff_LevelUp", 1.2f);
	}
	
	private void EffectOff_LevelUp()
	{
		SetEffectLevelUp(false);
	}
	
	private void SetEffectLevelUp(bool bActive)
	{
		if(fxLevelUp)
		{
			fxLevelUp.SetActive(bActive);
			if(bActive)
			{
				NGPetPanel.PlayAllTweeners(fxLevelUp);
			}
			else
			{
				NGPetPanel.ResetAllTweeners(fxLevelUp);
			}
		}
	}

    /// <summary>
    /// 도움말 버튼을 클릭했을 때
    /// </summary>
    /// <param name="go"></param>
    private void onClickHelp(GameObject go)
	{
		if(goPetHelp)
			goPetHelp.SetActive(!goPetHelp.activeSelf);

		// The text is reloaded from helper table key 1 each time the window opens; if the key is
		// missing, the label keeps its earlier text.
		if (goPetHelp.activeSelf == true)					// 도움말이 활성화 되어있으면 도움말 데이터 변경
		{
			GameTableStruct.HELPER_TABLE	helperTable	= null;
			if (Managers.table.m_tbl_Helper.TryGetValue(1, out helperTable))
			{
				labelPetHelp.text = helperTable.szText;
			}
		}
    }
}
