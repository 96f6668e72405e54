/*
 * Drives one pet or egg slot in an NGUI list from a PetData record. SetPetInfo copies the slot
 * keys and calls UpdateInfo. UpdateInfo sets the experience slider's range, may raise the record's
 * level by one, then runs each Set* method to fill the background, icon, labels, grade objects,
 * toggle and marks. Throughout, an index of 0 is treated as the egg: it has its own experience
 * table, a level cap of 5 instead of 20, and a tooltip chosen from the child's hoped-for egg type.
 * Pet experience and option text come from linear scans of the pet tables in Managers.table.
 */
using UnityEngine;

public class NGPet : MonoBehaviour {

	// 백그라운드
	public UISprite uiSpriteBackground;
	// 아이콘
	public UISprite uiSpriteIcon;
	// 위치 마크
	public UISprite uiSpritePosMark;
	// 먹이 마크
	public UISprite uiSpriteEat;
	// 텍스쳐 아이콘
	public UITexture uiTextureIcon;
	
	// 이름
	public UILabel uiLabelName;
	// 툴팁
	public UILabel uiLabelTooltip;
	// 레벨
	public UILabel uiLabelLevel;
	// 강화
	public UILabel uiLabelEnchant;
	// 경험치
	public UILabel uiLabelExp;
	// 슬라이더
	public UISlider uiSliderExp;
	
	public UIToggle uiToggle;
	public UIButton uiButtonPet;
	public BoxCollider collider;
	public BoxCollider DisableCollider;
	public UIDragScrollView uiDrag;
	public UIDragScrollView uiDisableDrag;

	[HideInInspector]
	public string	szName = string.Empty;
	[HideInInspector]
	public string	szIcon = string.Empty;
	[HideInInspector]
	public int		dwIndex = 0;
	
	[HideInInspector]
	public byte		byLevel = 1;
	[HideInInspector]
	public int		nExpAbsolute = 0;	// 실제 경험치
	/// <summary>
	/// nExp is the experience above the previous level's threshold, and nMaxExp is the width of the
	/// current level's band; both are filled by SetExp.
	/// </summary>
	[HideInInspector]
	public int		nExp = 0;			// 보여 줄 경험치
	[HideInInspector]
	public int		nMaxExp = 1;		// 보여 줄 최대 경험치	
	[HideInInspector]
	public int		nEnchant = 0;
	[HideInInspector]
	public byte		byGrade = 0;
	
	[HideInInspector]
	public string	szTooltip = string.Empty;
	[HideInInspector]
	public bool		bSelect = false;
	[HideInInspector]
	public float	fPosX = 0.0f;
	[HideInInspector]
	public float	fPosY = 0.0f;
	[HideInInspector]
	public ePetType	petType = ePetType.LandPet;
	
	/// <summary>
	/// Holds one object per grade from 1 to 4; SetGrade shows only the object at grade minus one.
	/// </summary>
	public GameObject[] uiGradeObjs = new GameObject[4];

	[HideInInspector]
	public byte byStorageType;
	/// <summary>
	/// Compared with the family's equipped pet slot in SetState, and used as the pet container key
	/// by SetEatMark; it is the value copied in SetPetInfo.
	/// </summary>
	[HideInInspector]
	public short wSlot;
	
	public PetData petData = null;

	/// <summary>
	/// Keeps a reference to data rather than a copy, so the level raise in UpdateLevel is written
	/// back into the caller's PetData.
	/// </summary>
	public void SetPetInfo(PetData data)
	{
		byStorageType = data.byStorageType;
		wSlot = data.wSlot;
		dwIndex = data.dwIndex;
		petData = data;
		UpdateInfo();
	}

	/// <summary>
	/// Does nothing while petData is null. The slider's range comes from the egg table or the pet's
	/// own table before the labels are set.
	/// </summary>
	public void UpdateInfo()
	{
		if (petData != null)
		{
			if(uiSliderExp)
			{
				if(petData.dwIndex == 0)	
				{
					// 알의 경험치 최대값
					uiSliderExp.numbers = TableHelper.GetEggExperience();
				}
				else
				{
					// 펫의 경험치 최대값
					uiSliderExp.numbers = TableHelper.GetPetExperience(petData.dwIndex);
				}
			}

			// Runs before the setters so the level label, experience band and tooltip all use the
			// raised level.
			UpdateLevel();

			SetBackground(petData.bSelect);
			SetIcon(petData.szIconName);
			SetName(petData.szName);
			SetLevel(petData.byLevel);
			SetExp(petData.dwIndex, petData.dwExp, petData.byLevel);
			SetTooltip(petData);
			SetGrade(petData.byGrade);
			SetState(byStorageType, petData.petType);
			// Must stay after SetName: when there is no enchant label, SetEnchant appends "+N" to
			// the name text that SetName just wrote.
			SetEnchant(petData.nEnchant);
			SetPetType(petData.petType);
			SetPositionMark(petData.dwIndex,petData.wSlot);
			SetEatMark(petData.dwIndex,petData.wSlot);
		}
	}

	/// <summary>
	/// Raises the level by at most one per call, and only when experience exceeds the current
	/// level's threshold and the cap is not reached. For example, a pet at level 3 with a threshold
	/// of 300 and 350 experience moves to level 4.
	/// </summary>
	void UpdateLevel()
	{
		if(petData != null)
		{
			if(petData.dwExp > GetMaxExp(petData.dwIndex, petData.byLevel))
			{
				if(petData.byLevel < GetMaxLevel(petData.dwIndex))
				{
					++petData.byLevel;
				}
			}
		}
	}

	// 레벨별 최대값
	int GetMaxLevel(int index)
	{
		// An egg tops out at level 5 and a pet at level 20; the "MAX" test in SetExp uses the same
		// limits.
		if(index == 0)
		{
			return 5;
		}
		else
		{
			return 20;
		}
	}

	// 백그라운드 정보
	public void SetBackground(bool select)
	{
		bSelect = select;

		if(uiSpriteBackground != null)
		{
			uiSpriteBackground.spriteName = bSelect ? "Mui_rankarea01" : "Mui_rankarea02";
		}
	}

	// 아이콘 정보
	public void SetIcon(string icon)
	{
		szIcon = icon;

		if(uiSpriteIcon != null)
		{
			uiSpriteIcon.spriteName = szIcon;
		}
	}

	// 이름 정보
	void SetName(string name)
	{
		szName = name;
		if(uiLabelName != null)
		{
			uiLabelName.text = szName;
		}
	}

	// 레벨 정보
	void SetLevel(byte level)
	{
		byLevel = level;

		if(uiLabelLevel != null)
		{
			// A level of 0 leaves the label blank instead of showing "Lv.0".
			if(byLevel == 0)
			{
				uiLabelLevel.text = string.Empty;
			}
			else
			{
				uiLabelLevel.text = string.Format("Lv.{0}", byLevel);	
			}
		}
	}

	// 경험치 정보
	void SetExp(int index, int exp, byte byLevel)
	{
		nExpAbsolute = exp;
		// Thresholds are cumulative, so the shown values are relative to the previous level. For
		// example, with a level-2 threshold of 120 and a level-3 threshold of 300, 200 experience
		// at level 3 shows "80/180".
		int iPrev = GetPrevMaxExp(index, byLevel);
		nMaxExp = GetMaxExp(index, byLevel) - iPrev;
		nExp = exp - iPrev;

		if(uiLabelExp != null)
		{
			// An egg at level 5 or more, or any entry at level 20 or more, shows "MAX" instead of
			// the fraction.
			if((index == 0 && byLevel >= 5) || byLevel >= 20)
			{
				uiLabelExp.text = "MAX";
			}
			else
			{
				uiLabelExp.text = string.Format("{0}/{1}", nExp, nMaxExp);
			}
		}

		if(uiSliderExp != null)
		{
			// The slider receives absolute experience, measured against the range set in
			// UpdateInfo, not the relative nExp.
			uiSliderExp.SetNumber(nExpAbsolute);
		}
	}





	// 이전 단계의 경험치
	int GetPrevMaxExp(int index, byte byLevel)
	{
		// Looks up the threshold of the level below. For level 1 this looks up level 0, which
		// yields 0 unless the table has that row, so all experience counts toward the first band.
		if(index == 0)
		{
			return GetEggExp((byte)(byLevel - 1));
		}
		else
		{
			return GetMaxExp(index, (byte)(byLevel - 1));
		}
	}

	// 경험치
	int GetMaxExp(int index, byte byLevel)
	{
		int iReturn = 0;
		if(index == 0)
		{
			// 알
			iReturn = GetEggExp(byLevel);
		}
		else
		{
			// Takes the first pet table row that matches both the pet ID and the level. If no row
			// matches, the result is 0.
			foreach(GameTableStruct.PET_TABLE data in Managers.table.m_tbl_Pet.Values)
			{
				if(data.dwPetID == index && data.bPetLv == byLevel)
				{
					iReturn = (int)data.dPetExpMax;
					break;
				}
			}
		}

		return iReturn;
	}

	int GetEggExp(byte byLevel)
	{
		int iReturn = 0;
		GameTableStruct.EGG_EXP_TABLE table = null;
		// A missing egg-experience row for the level gives 0.
		if (Managers.table.m_tbl_EggExp.TryGetValue(byLevel, out table))
		{
			iReturn = (int)table.wEggExpMax;
		}
		return iReturn;
	}
	

	// 툴팁
	void SetTooltip(PetData data)
	{
		szTooltip = GetTooltipText(data);

		if(uiLabelTooltip != null)
		{
			uiLabelTooltip.text = szTooltip;
		}
	}

	string GetTooltipText(PetData data)
	{
		string szReturn = "";

		// 알
		if(data.dwIndex == 0)
		{
			// The egg tooltip fills format string 1218 with a tail-name string picked by the
			// child's hope selection. Unknown values fall back to the same text as RedTail.
			switch((eEggType)Managers.FamilyData.child.byHopeSelect)
			{
			default:	szReturn += string.Format(StringDefine.Get(1218), StringDefine.Get(20021)); break;
			case eEggType.RedTail: 	szReturn += string.Format(StringDefine.Get(1218), StringDefine.Get(20021)); break;
			case eEggType.YellowTail:	szReturn += string.Format(StringDefine.Get(1218), StringDefine.Get(20022)); break;
			case eEggType.WhiteTail: 	szReturn += string.Format(StringDefine.Get(1218), StringDefine.Get(20023)); break;
			case eEggType.BlueTail: 	szReturn += string.Format(StringDefine.Get(1218), StringDefine.Get(20024)); break;
			case eEggType.GoldTail: 	szReturn += string.Format(StringDefine.Get(1218), StringDefine.Get(20025)); break;
			case eEggType.BlackTail: 	szReturn += string.Format(StringDefine.Get(1218), StringDefine.Get(20026)); break;
			}
		}
		else
		{
			// The first matching row for this pet and level supplies two basic option names, one
			// per line.
			foreach(GameTableStruct.PET_TABLE item in Managers.table.m_tbl_Pet.Values)
			{
				if(item.dwPetID == data.dwIndex && item.bPetLv == data.byLevel)
				{
					szReturn += GetOptionName(item.wBasicOptionType1);
					szReturn += "\n";
					szReturn += GetOptionName(item.wBasicOptionType2);
					break;
				}
			}

			// An upgrade row matching the pet and its enchant value adds a third line. If none
			// matches, only the two basic lines remain.
			foreach(GameTableStruct.PETUPGRADE_TABLE item in Managers.table.m_tbl_PetUpgrade.Values)
			{
				if(item.dwPetID == data.dwIndex && item.bUpgradeValue == data.nEnchant)
				{
					szReturn += "\n";
					szReturn += GetOptionName(item.wUpOptionType);
					break;
				}
			}
		}

		return szReturn;
	}

	string GetOptionName(int optionIndex)
	{
		string szReturn = string.Empty;
		GameTableStruct.PETOPTION_TABLE table = null;
		// An option index with no table entry contributes an empty string.
		if (Managers.table.m_tbl_PetOption.TryGetValue(optionIndex, out table))
		{
			szReturn = table.szOptionName;
		}
		return szReturn;
	}

	// 등급
	void SetGrade(byte grade)
	{
		byGrade = grade;

		// The array needs at least 4 entries. Grade 2 shows only index 1, and grade 0 or a grade
		// above 4 hides them all.
		if(uiGradeObjs != null && uiGradeObjs.Length > 3)
		{
			for(int i = 0; i < 4; ++i)
			{
				if(uiGradeObjs[i] != null)
				{
					uiGradeObjs[i].SetActive(i == byGrade - 1 && true);
				}
			}
		}
	}

	// 토글 타입 정보
	public void SetState(byte byStorageType, ePetType pType)
	{
		// Eggs hide the toggle and clear it. Other types show it, and it is checked only when this
		// entry's wSlot field equals the family's equipped pet slot.
		switch(pType)
		{
		case ePetType.Egg:
			{
				if(uiToggle)
				{
					uiToggle.gameObject.SetActive(false);
					uiToggle.value = false;
				}
			}
			break;

		default:
			{
				if(uiToggle)
				{
					uiToggle.gameObject.SetActive(true);
					if(wSlot == Managers.FamilyData.byEquipPetSlot)
						uiToggle.value = true;
					else
						uiToggle.value = false;
				}
			}
			break;
		}
	}



	// 강화 정보
	void SetEnchant(int enchant)
	{
		nEnchant = enchant;

		if(uiLabelEnchant != null)
		{
			uiLabelEnchant.text = string.Format("+{0}", nEnchant);

		}
		else if(uiLabelName != null && dwIndex != 0)	// 보유펫이면
		{
			uiLabelName.text += string.Format("+{0}", nEnchant);
			
		}
	}

	// 펫 타입
	void SetPetType(ePetType type)
	{
		petType = type;
	}

	// 펫 토글 활성화
	public void SetToggleActive(bool bActive)
	{
		if(uiToggle)
		{
			uiToggle.gameObject.SetActive(bActive);

			// Also enables or disables the toggle's UIButton through UIManager, so the button
			// state follows the toggle's visibility.
			UIButton kBtn = uiToggle.GetComponent<UIButton>();
			if(kBtn)
			{
				UIManager.SetBtnEnable(kBtn, bActive);
			}
		}
	}

	// 펫 Collider ON/OFF
	public void SetColliderActive(bool bActive)
	{
		// The normal collider and drag pair and the disabled-state pair are always set to opposite
		// states, so exactly one pair responds to input.
		if(collider)
		{
			collider.enabled = bActive;
		}

		if(uiDrag)
		{
			uiDrag.enabled = bActive;
		}

		if(DisableCollider)
		{
			DisableCollider.enabled = !bActive;
		}

		if(uiDisableDrag)
		{
			uiDisableDrag.enabled = !bActive;
		}
	}

	/// <summary>
	/// For Quest
	/// 펫 마크 표시
	/// </summary>
	public void SetPositionMark(int index, short slot)
	{
		if(uiSpritePosMark)
		{
			// 펫 컨테이너에 들어있음?
			if(EntityMgr.Instance.petContainer != null && EntityMgr.Instance.petContainer.Contains(slot) && index != 0)
			{
				uiSpritePosMark.gameObject.SetActive(true);
			}
			else
			{
				uiSpritePosMark.gameObject.SetActive(false);
			}
		}
	}

	public void SetEatMark(int index, short slot)
	{
		if(uiSpriteEat)
		{
			// Hidden first, so any path that does not reach a matching state leaves it off.
			uiSpriteEat.gameObject.SetActive(false);
			if(EntityMgr.Instance.petContainer != null && EntityMgr.Instance.petContainer.Contains(slot) && index != 0)
			{
				PetContainerInfo info = EntityMgr.Instance.petContainer.GetPetInfo(slot);
				if(info != null)
				{
					var state = info.ngPetSNG.GetState();
					// 상태 메뉴일 경우 저장된 상태로 설정
					if(state == ePetState.Menu)
						state = info.ngPetSNG.savedState;

					if(state == ePetState.Ing)
					{
						uiSpriteEat.gameObject.SetActive(true);
						uiSpriteEat.spriteName = "MUI_helpicon13";
					}
					else if(state == ePetState.Complete)
					{
						uiSpriteEat.gameObject.SetActive(true);
						uiSpriteEat.spriteName = "MUI_helpicon14";
					}
					else if(state == ePetState.FriendHelp)
					{
						uiSpriteEat.gameObject.SetActive(true);
						if(info.ngPetSNG.timeSpan.TotalSeconds > 0)
						{
							uiSpriteEat.spriteName = "MUI_helpicon13";
						}
						else
						{
							uiSpriteEat.spriteName = "MUI_helpicon14";
						}
					}
					else
					{
						uiSpriteEat.gameObject.SetActive(false);
					}
				}
				else
				{
					uiSpriteEat.gameObject.SetActive(false);
				}
			}
		}
	}
}
