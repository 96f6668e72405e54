/*
 * Shows one child's full status sheet. Start runs InitStatusDetail once to wire the close button
 * and set the fixed titles. Each Show(true) then picks which child to display, caches that child's
 * ending-ability row, and fills every label and StatusDetailItem from them. CheckValidAbility and
 * GetAbilityInfo read only that cached row, so what they return depends on the child from the most
 * recent Show(true).
 */
using UnityEngine;

public class NGStatusDetail : MonoBehaviour
{
	/// <summary>
	/// Child picked by the latest Show(true); every label and item that Show fills is read from it.
	/// </summary>
	ChildData child;
	public UILabel labelTitleName;
	public UILabel labelTitleAge;
	public UILabel labelTitleHoroscope;
	public UILabel labelTitleBlood;
	public UILabel labelTitleHope;
	public UILabel labelName;
	public UILabel labelAge;
	public UILabel labelBirthday;
	public UILabel labelHoroscope;
	public UILabel labelBlood;
	public UILabel labelHope;
	public UILabel labelJob;
	public UILabel labelBodyType;
	public StatusDetailItem itemPersonalConnection;
	public StatusDetailItem itemDisease;
	public StatusDetailItem itemMisdeed;
	public StatusDetailItem itemHeight;
	public StatusDetailItem itemWeight;
	public StatusDetailItem itemBreast;
	public StatusDetailItem itemWaist;
	public StatusDetailItem itemHip;
	public StatusDetailItem itemStamina;
	public StatusDetailItem itemStrength;
	public StatusDetailItem itemIntelligence;
	public StatusDetailItem itemGrace;
	public StatusDetailItem itemCharm;
	public StatusDetailItem itemWarriorEstimate;
	public StatusDetailItem itemAttackskill;
	public StatusDetailItem itemAttackpower;
	public StatusDetailItem itemDefence;
	public StatusDetailItem itemSocialEstimate;
	public StatusDetailItem itemManner;
	public StatusDetailItem itemArt;
	public StatusDetailItem itemSpeech;
	public StatusDetailItem itemMorality;
	public StatusDetailItem itemFaith;
	public StatusDetailItem itemDestiny;
	public StatusDetailItem itemSensitivity;
	public StatusDetailItem itemStress;
	public StatusDetailItem itemMagicEstimate;
	public StatusDetailItem itemMagicskill;
	public StatusDetailItem itemMagicpower;
	public StatusDetailItem itemMagicdefence;
	public StatusDetailItem itemHouseworkEstimate;
	public StatusDetailItem itemCook;
	public StatusDetailItem itemCleaning;
	public StatusDetailItem itemPersonality;
	
	public static bool isLoading = false;
	
	public UIEventListener listenerTitleName;
	public UIEventListener listenerTitleAge;
	public UIEventListener listenerTitleHoroscope;
	public UIEventListener listenerTitleBlood;
	public UIEventListener listenerTitleHope;
	public UIEventListener listenerClose;
	
	public UISprite sprWeight;
	
	/// <summary>
	/// Ending-ability row found by the child's targetEndingid during Show. CheckValidAbility and
	/// GetAbilityInfo answer from this row alone.
	/// </summary>
	private GameTableStruct.ENDINGABILITY_TABLE tblAbility;
	private byte jobType = 0;
	/// <summary>
	/// True when the shown child counts as finished: album view, an album visit in a friend room,
	/// or a nonzero ending index. It switches the hope and job labels to ending-based text.
	/// </summary>
	private bool bEndChildInfo;
	
	void Start ()
	{
		InitStatusDetail();
	}
	
	/// <summary>
	/// Sets only text that does not depend on the child. Show later overwrites labelTitleHope on
	/// every call.
	/// </summary>
	public void InitStatusDetail()
	{
		listenerClose.onClick = OnClickClose;
		
		labelTitleName.text = StringDefine.Get(69);
		labelTitleAge.text = StringDefine.Get(18);
		labelTitleHoroscope.text = StringDefine.Get(4006);
		labelTitleBlood.text = StringDefine.Get(4007);
		labelTitleHope.text = StringDefine.Get(116);
		
		itemPersonalConnection.labelTitle.text = StringDefine.Get(233);
		itemDisease.labelTitle.text = StringDefine.Get(216);
		itemMisdeed.labelTitle.text = StringDefine.Get(217);
		itemHeight.labelTitle.text = StringDefine.Get(10073);
		itemWeight.labelTitle.text = StringDefine.Get(4009);
		itemBreast.labelTitle.text = StringDefine.Get(10071); //가슴
		itemWaist.labelTitle.text = StringDefine.Get(4008);
		itemHip.labelTitle.text = StringDefine.Get(4010);
	}
	
	public void EscClose()
	{
		Show(false);
	}

	/// <summary>
	/// Hiding resets the flag, deactivates the panel and removes Esc handling, then returns.
	/// Showing takes the child from the first source that applies: a visible album, then the friend
	/// room, then the player's own child.
	/// </summary>
	public void Show(bool bShow)
	{
		bEndChildInfo = false;
		
		gameObject.SetActive(bShow);
		UIManager.Inst.ShowUI(UIManager.NGType.StatusDetail, bShow);
		UIManager.Inst.SetEscClose(UIManager.NGType.StatusDetail, bShow, EscClose);
		
		if(bShow == false)
			return;
		
		if(UIManager.Inst.ngAlbum != null && UIManager.Inst.ngAlbum.IsVisible() == true)
		{
			bEndChildInfo = true;
			child = Managers.FamilyData.Endchild;
			
			Managers.table.m_tbl_EndingAbility.TryGetValue(child.targetEndingid, out tblAbility);
		}
		else if(Managers.FriendRoomData.bIsFrienRoom == true)
		{
			//친구방 엔딩 육아목록에서 조회
			if(Managers.FriendRoomData.bEndingChildVisitInAlbum == true)
			{
				bEndChildInfo = true;
				child = Managers.FamilyData.Endchild;
			}
			else
			{
			    bEndChildInfo = false;
				child = Managers.FriendRoomData.friendChildData;
			}
			// Both friend-room branches reach this lookup, so tblAbility matches whichever child
			// was just chosen.
			Managers.table.m_tbl_EndingAbility.TryGetValue(child.targetEndingid, out tblAbility);
		}
		else
		{
			// A nonzero ending index marks the player's own child as finished, but the data still
			// comes from FamilyData.child.
			if(Managers.FamilyData.dwEndingIndex != 0)
			{
				bEndChildInfo = true;
			}
			else
			{
				bEndChildInfo = false;
			}
			
			child = Managers.FamilyData.child;
			Managers.table.m_tbl_EndingAbility.TryGetValue(child.targetEndingid, out tblAbility);
		}
		
		// Finished children get aptitude and job text from the endingid they reached. Others get
		// their hope selection and the job name from the target-ending row.
		if(bEndChildInfo == true)
		{
			labelTitleHope.text = StringDefine.Get(2004010);      // 엔딩소질
			labelHope.text = child.GetJobTypeFromPMOEndingID(child.endingid);
			labelJob.text = child.GetJobNameFromPMOEndingID(child.endingid);
		}
		else
		{
			labelTitleHope.text = StringDefine.Get(116);
			labelHope.text = child.GetHopeSelect();
			jobType = tblAbility.bJobType;
			labelJob.text = tblAbility.szName;
		}
		
		labelName.text = child.name;
		labelAge.text = child.age.ToString();
		labelBirthday.text = child.birthday.ToString(StringDefine.Get(21));
		labelHoroscope.text = child.HoroscopeName();
		labelBlood.text = child.BloodName();

		
		itemPersonalConnection.Set(StringDefine.Get(10075), (short)child.ability.GetAbility(75), 999);
		itemDisease.Set(StringDefine.Get(216), (int)child.Disease, 100);
		itemMisdeed.Set(StringDefine.Get(217), (int)child.Misdeed, 100);

		// 키, 몸무게, 가슴, 허리, 엉덩이
		float height = (int)child.ability.GetAbility(73) * 0.01f;
		// Abilities 73 and 74 are divided by 100 and 1000, so 16000 gives 160.0 and 51000 gives
		// 51.0. The float values feed the body-type ratio; only the displayed items are truncated.
		float weight = (int)child.ability.GetAbility(74) * 0.001f;
		itemHeight.Set(StringDefine.Get(10073), (int)height, 171);
		itemWeight.Set(StringDefine.Get(4009), (int)weight, 80);
		// Breast and hip get the same /100 scaling and are cut to whole units, so 8512 gives 85.
		// Waist is used as stored.
		itemBreast.Set(StringDefine.Get(10071), (int)((int)child.ability.GetAbility(71) * 0.01f), 127);
		itemWaist.Set(StringDefine.Get(4008), child.Waist, 78);
		itemHip.Set(StringDefine.Get(4010), (int)((int)child.ability.GetAbility(72) * 0.01f), 127);
		
		// 체형
		float fBodyType = weight / ((height-100.0f)*0.85f);
		// The gauge fill is piecewise. Ratios below 0.9 map onto 0–0.4, and 0.9–1.1 maps onto
		// 0.4–0.72. Above 1.1 the fill rises from 0.72 by 0.28 per 0.2 and reaches 1.0 at a ratio
		// of 1.3.
		if(fBodyType < 0.9f)
		{
			// 마른체형
			labelBodyType.text = StringDefine.Get(213);
			sprWeight.fillAmount = fBodyType / 0.9f * 0.4f;
		}
		else if(fBodyType > 1.1f)
		{
			// 비만
			labelBodyType.text = StringDefine.Get(215);
			sprWeight.fillAmount = (0.72f + (fBodyType-1.1f) / 0.2f * 0.28f);
		}
		else
		{
			// 표준
			labelBodyType.text = StringDefine.Get(214);
			// For a ratio of 1.0: 0.4 + 0.1 / 0.2 × 0.32 = 0.56.
			sprWeight.fillAmount = (0.4f + (fBodyType-0.9f) / 0.2f * 0.32f);
		}
		
		// 전투 능력치
		itemStamina.Set(1); 
		// These numbers are the ability ids that CheckValidAbility and GetAbilityInfo take. Id 10
		// is the only one with no field in the ending row.
		itemStrength.Set(2);
		itemIntelligence.Set(3); 
		itemGrace.Set(4);
		itemCharm.Set(5);
		itemWarriorEstimate.Set(17);
		itemAttackskill.Set(11);	
		itemAttackpower.Set(12);
		itemDefence.Set(13);	
		// 사회 능력치
		itemSocialEstimate.Set(19); 
		itemManner.Set(21);
		itemArt.Set(22); 
		itemSpeech.Set(23);
		itemMorality.Set(6);
		itemFaith.Set(7);
		itemDestiny.Set(8);
		itemSensitivity.Set(9);
		itemStress.Set(10);
		// 마법 능력치
		itemMagicEstimate.Set(18);
		itemMagicskill.Set(14);	
		itemMagicpower.Set(15);
		itemMagicdefence.Set(16);
		// 가사 능력치
		itemHouseworkEstimate.Set(20);
		itemCook.Set(24);
		itemCleaning.Set(25);
		
		itemPersonality.Set(26);
	}
		
	void OnClickClose(GameObject go) { Show (false); }

	// 친구의 데이터인지 내 데이터인지 체크가 필요해서 이렇게름..
	public bool CheckValidAbility(int ability)
	{
		switch(ability)
		{
		case 1:
			return (tblAbility.bAbilityType01 != 0);
		case 2:
			return (tblAbility.bAbilityType02 != 0);
		case 3:
			return (tblAbility.bAbilityType03 != 0);
		case 4:
			return (tblAbility.bAbilityType04 != 0);
		case 5:
			return (tblAbility.bAbilityType05 != 0);
		case 6:
			return (tblAbility.bAbilityType06 != 0);
		case 7:
			return (tblAbility.bAbilityType07 != 0);
		case 8:
			return (tblAbility.bAbilityType08 != 0);
		case 9:
			return (tblAbility.bAbilityType09 != 0);
		case 10:
			return true;
		case 11:
			return (tblAbility.bAbilityType10 != 0);
		case 12:
			return (tblAbility.bAbilityType11 != 0);			
		case 13:
			return (tblAbility.bAbilityType12 != 0);			
		case 14:
			return (tblAbility.bAbilityType13 != 0);			
		case 15:
			return (tblAbility.bAbilityType14 != 0);			
		case 16:
			return (tblAbility.bAbilityType15 != 0);			
		case 17:
			return (tblAbility.bAbilityType16 != 0);			
		case 18:
			return (tblAbility.bAbilityType17 != 0);			
		case 19:
			return (tblAbility.bAbilityType18 != 0);			
		case 20:
			return (tblAbility.bAbilityType19 != 0);			
		case 21:
			return (tblAbility.bAbilityType20 != 0);			
		case 22:
			return (tblAbility.bAbilityType21 != 0);			
		case 23:
			return (tblAbility.bAbilityType22 != 0);			
		case 24:
			return (tblAbility.bAbilityType23 != 0);			
		case 25:
			return (tblAbility.bAbilityType24 != 0);			
		case 26:
			return (tblAbility.bAbilityType25 != 0);			
		}
		return false;
	}

	// 친구의 데이터인지 내 데이터인지 체크가 필요해서 이렇게름..
	public byte GetAbilityInfo(int ability, out ushort outValue)
	{
		switch(ability)
		{
		case 1:
			outValue = tblAbility.wStamina;
			return tblAbility.bAbilityType01;
		case 2:
			outValue = tblAbility.wStrength;
			return tblAbility.bAbilityType02;			
		case 3:
			outValue = tblAbility.wIntelligence;
			return tblAbility.bAbilityType03;			
		case 4:
			outValue = tblAbility.wGrace;
			return tblAbility.bAbilityType04;			
		case 5:
			outValue = tblAbility.wCharm;
			return tblAbility.bAbilityType05;			
		case 6:
			outValue = tblAbility.wMorality;
			return tblAbility.bAbilityType06;			
		case 7:
			outValue = tblAbility.wFaith;
			return tblAbility.bAbilityType07;			
		case 8:
			outValue = tblAbility.wDestiny;
			return tblAbility.bAbilityType08;			
		case 9:
			outValue = tblAbility.wSensitivity;
			return tblAbility.bAbilityType09;			
		case 11:
			outValue = tblAbility.wAttackskill;
			return tblAbility.bAbilityType10;			
		case 12:
			outValue = tblAbility.wAttackpower;
			return tblAbility.bAbilityType11;			
		case 13:
			outValue = tblAbility.wDefence;
			return tblAbility.bAbilityType12;			
		case 14:
			outValue = tblAbility.wMagicskill;
			return tblAbility.bAbilityType13;			
		case 15:
			outValue = tblAbility.wMagicpower;
			return tblAbility.bAbilityType14;			
		case 16:
			outValue = tblAbility.wMagicdefence;
			return tblAbility.bAbilityType15;			
		case 17:
			outValue = tblAbility.wWarriorEstimate;	
			return tblAbility.bAbilityType16;			
		case 18:
			outValue = tblAbility.wMagicEstimate;
			return tblAbility.bAbilityType17;			
		case 19:
			outValue = tblAbility.wSocialEstimate;
			return tblAbility.bAbilityType18;			
		case 20:
			outValue = tblAbility.wHouseworkEstimate;
			return tblAbility.bAbilityType19;			
		case 21:
			outValue = tblAbility.wManner;
			return tblAbility.bAbilityType20;			
		case 22:
			outValue = tblAbility.wArt;
			return tblAbility.bAbilityType21;			
		case 23:
			outValue = tblAbility.wSpeech;
			return tblAbility.bAbilityType22;			
		case 24:
			outValue = tblAbility.wCook;
			return tblAbility.bAbilityType23;			
		case 25:
			outValue = tblAbility.wCleaning;
			return tblAbility.bAbilityType24;			
		case 26:
			outValue = tblAbility.wPersonality;
			return tblAbility.bAbilityType25;			
		}
		
		outValue = 0;
		return 0;
	}
}
