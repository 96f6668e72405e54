/*
 * Login runs as a chain of replies that each send the next request. The session login reply stores
 * the OTP strings and asks for the server list; the server list reply moves the procedure to
 * ServerSelect and logs into the game server; the game server reply connects there with
 * sendCharacterVersion handed over as the callback; an accepted version sends the character load;
 * the load fills the child slots and starts _ParserCharSelect, and a create reply sends the
 * select. The my-info replies then fill FamilyData and its ChildData, and zone change and user-in
 * replies update the world. CalendarDate and DayIndexDate turn packet date fields into DateTime
 * values.
 */
using System;
using UnityEngine;

// Replies of the session login, the game server's character version, load, create, select, and the entry to the zone.
public partial class PacketHandler : MonoBehaviour
{
	public void sendSessionLoginServerlist()
	{
		sendPck_SessionLoginServerlist data = new sendPck_SessionLoginServerlist();
		// The same SessionLogin.gamever is copied to iGameServerVersion once the game server
		// accepts the version.
		data.dwVersion = SessionLogin.gamever;
		SendPacket("sendSessionLoginServerlist", PacketID.SessionLogin, SessionLoginSubID.Serverlist, data);
	}

	public void ParserSessionLoginUserInfo(revPacket packet)
	{
		revPck_SessionLoginUserInfo pck = new revPck_SessionLoginUserInfo();
		packet.makeClass(pck);

		// The account id comes from the Userid already held by the client, not from the packet.
		Managers.FamilyData.Account.id = Managers.FamilyData.Userid;
		Managers.FamilyData.Account.otp = pck.strOPT;
		Managers.FamilyData.Account.webotp = pck.strWebOPT;
		Managers.FamilyData.Account.cotp = pck.strCOPT;

		sendSessionLoginServerlist();
	}

	public void ParserSessionLoginServerlist(revPacket packet)
	{
		revPck_SessionLoginServerlist pck = new revPck_SessionLoginServerlist();
		packet.makeClass(pck);

		// A null room id is stored as an empty string, so later reads never meet null.
		SessionLogin.pcroomid = pck.strPCroomID ?? string.Empty;

		// The procedure state is set before LoginGameserver is called.
		Managers.Procedure.SetState(typeof(ServerSelect));
		ServerSelect.LoginGameserver();
	}

	public void ParserSessionLoginGameServer(revPacket packet)
	{
		revPck_SessionLoginGameServer pck = new revPck_SessionLoginGameServer();
		packet.makeClass(pck);

		szIP_SS = pck.strIP;
		nPort_SS = pck.nPort;
		// The address is kept in the szIP_SS and nPort_SS fields as well as being passed on.
		ServerConnect(szIP_SS, nPort_SS, GAME, sendCharacterVersion);
	}

	public void ParserCharacterVersion(revPacket packet)
	{
		revPck_CharacterVersion pck = new revPck_CharacterVersion();
		packet.makeClass(pck);

		// Any byState other than 1 stops the chain: a message box with ClientVersionOKEvent opens
		// and no load is sent.
		if (pck.byState != 1)
		{
			NGMessageBox.Inst.Open(string.Empty, StringDefine.PreString(5), NGMessageBox.eMessageBoxType.okey, ClientVersionOKEvent);
			return;
		}

		iGameServerVersion = SessionLogin.gamever;
		sendCharacterLoad();
	}

	public void ParserCharacterLoad(revPacket packet)
	{
		revPck_Characterload pck = new revPck_Characterload();
		packet.makeClass(pck);

		// A nonzero sError drops the reply before any family data is changed.
		if (pck.sError != 0)
			return;

		FamilyData family = Managers.FamilyData;
		family.parent.byIsFamily = pck.byIsFamily;
		family.parent.age = pck.parentAge;
		if (pck.byIsFamily != 0)
			family.FamilyName = pck.strFamilyName;
		family.Sex = pck.bySex;
		family.bGStar = pck.byGStarAccount != 0;
		family.byEndingCheck = pck.byEndingCheck;

		// All slots are cleared first, then each daughter fills the slot of her byRoomNum; a room
		// number past the array is skipped, so with 3 slots a daughter in room 3 is ignored.
		for (int i = 0; i < family.childSolt.Length; i++)
			family.childSolt[i].Clear();
		foreach (Daughter daughter in pck.DaughterList)
		{
			if (daughter.byRoomNum >= family.childSolt.Length)
				continue;
			ChildSoltData slot = family.childSolt[daughter.byRoomNum];
			slot.ucid = daughter.sUID;
			slot.state = 1;
			slot.name = daughter.strName;
			slot.zoneid = daughter.sZoneID;
			slot.roomid = daughter.sRoomID;
			slot.age = daughter.byDaughterAge;
			slot.endingIndex = daughter.nEndingIndex;
			slot.deathState = daughter.byDeathState;
		}

		// The selected character is dwUCID, or else the first daughter. With byIsFamily 0 the
		// coroutine gets bCreate true; with a family but ucid still 0 (no dwUCID and no daughters)
		// it gets bRCreate true; otherwise both are false and ucid is the one to select.
		int ucid = pck.dwUCID;
		if (ucid == 0 && pck.DaughterList.Count > 0)
			ucid = pck.DaughterList[0].sUID;

		bool bCreate = pck.byIsFamily == 0;
		bool bRCreate = !bCreate && ucid == 0;
		StartCoroutine(_ParserCharSelect(bRCreate, bCreate, ucid));
	}

	public void ParserCharacterCreate(revPacket packet)
	{
		revPck_CharacterCreate pck = new revPck_CharacterCreate();
		packet.makeClass(pck);

		// A zero nUID ends the handler with nothing stored or sent.
		if (pck.nUID == 0)
			return;

		Managers.FamilyData.FamilyName = pck.strFamilyName;
		Managers.FamilyData.child.ucid = pck.nUID;
		Managers.FamilyData.child.name = pck.strName;
		sendCharacterSelect(pck.nUID);
	}

	public void ParserCharacterDelete(revPacket packet)
	{
		revPck_CharacterDelete pck = new revPck_CharacterDelete();
		packet.makeClass(pck);

		// The remaining count is stored whatever the error; the list is reloaded only when
		// wErrorCode is 0.
		Managers.FamilyData.byRemainDelCount = pck.byRemainDelCount;
		if (pck.wErrorCode == 0)
			sendCharacterLoad();
	}

	public void ParserMyInfoCharacter(revPacket packet)
	{
		revPck_MyInfoCharacter pck = new revPck_MyInfoCharacter();
		packet.makeClass(pck);

		// ParserUserIn compares against MySocketID to skip the player's own entry.
		EntityMgr.Instance.MySocketID = pck.sid;

		FamilyData family = Managers.FamilyData;
		family.szName = pck.parentName;
		family.parent.name = pck.parentName;
		family.parent.age = pck.parentAge;
		// The parent keeps the stored birthday year and takes month and day from the packet; an
		// invalid pair keeps the old birthday.
		family.parent.birthday = CalendarDate(family.parent.birthday.Year, pck.parentM, pck.parentD, family.parent.birthday);
		if (!string.IsNullOrEmpty(pck.szCFamilyName))
			family.FamilyName = pck.szCFamilyName;
		family.ruby = pck.dwRuby;
		family.ufid = pck.ufid;
		family.familyPoint = pck.fFamilyPoint;
		family.sociality = pck.fSociality;
		family.FamilyRank = pck.byFamilyRanking;
		family.maxInvenSlot = pck.nMaxInvenSlot;
		family.gambleCoin = pck.byGambleCoin;
		family.rulletCoin = pck.byRulletCoin;
		family.Sex = pck.bySex;
		family.sEndingSlotCount = pck.sEndingSlotCount;
		family.endingDaughterCount = pck.endingDaughterCount;
		family.dwUseRuby1 = pck.dwUseRuby1;
		family.dwUseRuby2 = pck.dwUseRuby2;
		family.dwUseTiara1 = pck.dwUseTiara1;
		family.dwUseTiara2 = pck.dwUseTiara2;
		family.dwEventSociality = pck.dwEventSociality;
		family.dwMailCount = pck.dwMailCount;
		family.TiaraFlag = pck.byTiaraFlag;
		family.neckRate2 = pck.byNeckRate2;
		family.neckRate3 = pck.byNeckRate3;
		family.neckRate4 = pck.byNeckRate4;
		family.ringRate2 = pck.byRingRate2;
		family.ringRate3 = pck.byRingRate3;
		family.ringRate4 = pck.byRingRate4;
		family.byAdmin = pck.byAdminFlag;
		family.maxPetInvenSlot = pck.byPetInvenSlot;
		family.Prefer = pck.byPrefer;
		family.dwEndingIndex = pck.dwEndingIndex;
		family.byEquipPetSlot = pck.byEquipPetSlot;
		family.dwBreakAgeFlag = pck.dwBreakAgeFlag;
		family.byScheduleDoingFlag = pck.byScheduleDoingFlag;
		family.nTutorialStep = pck.byTutorialStep;
		family.bKakaoMsgBlock = pck.byKakaoMsgState != 0;

		ChildData child = family.child;
		child.ucid = pck.ucid;
		child.name = pck.childName;
		child.age = pck.childAge;
		// The birth year is counted back from the child's current date, e.g. a curDate year of 12
		// with childAge 10 gives year 2.
		child.birthday = CalendarDate(child.curDate.Year - pck.childAge, pck.childM, pck.childD, child.birthday);
		child.blood = pck.blood;
		child.horoscope = pck.horoscope;
		child.hairType = pck.hairType;
		child.hairColor = pck.hairColor;
		child.skinColor = pck.skinColor;
		child.eyeColor = pck.eyeColor;
		child.TatooType = pck.byTatooType;
		child.nCustomEyeShadow = pck.nCustomEyeShadow;
		child.nCustomEyelashes = pck.nCustomEyelashes;
		child.nCustomBrush = pck.nCustomBrush;
		child.nCustomLib = pck.nCustomLib;
		// nFaceType packs two values: the low four bits are the face and the higher bits the
		// eyebrow colour, so 0x35 gives face 5 and colour 3.
		child.nCustomFace = pck.nFaceType & 0x0f;
		child.nCustomEyeBrowClr = pck.nFaceType >> 4;
		child.endingid = pck.endingid;
		child.targetEndingid = pck.nTargetEnding;
		child.position = new Vector3(pck.fx, pck.fy, pck.fz);
		child.byDietType = pck.byDietType;
		child.pierroCount = pck.sPierroCount;
		child.byBreastUpCnt = pck.byBreastUpCnt;
		child.byHopeSelect = pck.byHopeSelect;
		child.byAniRepeatSlotCount = pck.byAniRepeatSlotCnt;
		child.byAniRepeat[0] = pck.byAniRepeat1;
		child.byAniRepeat[1] = pck.byAniRepeat2;
		child.byAniRepeat[2] = pck.byAniRepeat3;
		child.byAniRepeat[3] = pck.byAniRepeat4;
		child.byAniRepeat[4] = pck.byAniRepeat5;
		child.bAniRepeatPlayFlag = pck.byAniRepeatPlayFlag != 0;
		child.bGroupDanceFlag = pck.byGroupDance != 0;
		child.moneyDate = DayIndexDate(pck.nMoneyDate);
		child.communicationDate = DayIndexDate(pck.nCommunicationDate);
		child.preachingDate = DayIndexDate(pck.nPreachingDate);
		child.manConnectionDate = DayIndexDate(pck.nManConnectionDate);

		// The equip list is cleared and refilled under storage type 20, replacing what was there.
		EntityMgr.Instance.playerInventory.EquipItemList.Clear();
		foreach (EquipItem item in pck.EquipList)
			EntityMgr.Instance.playerInventory.AddSlot(20, item);

		Managers.Procedure.wZoneID = pck.zoneid;
		Managers.Procedure.wRoomID = pck.roomid;
		NGAchievement.SetData(pck.achieveLevel, pck.achieveData);
	}

	// the daughter's abilities: words 0..81 (arState, arState3, arState4), the body sizes as dwords, obesity and the states
	public void ParserMyInfoState(revPacket packet)
	{
		revPck_MyInfoState pck = new revPck_MyInfoState();
		packet.makeClass(pck);

		ChildData child = Managers.FamilyData.child;
		// The three word arrays are joined in the order arState, arState3, arState4, so an ability
		// index addresses the combined array directly.
		short[] words = new short[pck.arState.Length + pck.arState3.Length + pck.arState4.Length];
		pck.arState.CopyTo(words, 0);
		pck.arState3.CopyTo(words, pck.arState.Length);
		pck.arState4.CopyTo(words, pck.arState.Length + pck.arState3.Length);
		// Index 0 is never set. Indices from Breast to Weight take the dword arState2[i - Breast],
		// Obesity takes byObesity, and the rest take the word; ability and abilityBase always
		// receive the same value.
		for (int i = 1; i < words.Length; i++)
		{
			object value = i >= AbilityType.Breast && i <= AbilityType.Weight ? (object)pck.arState2[i - AbilityType.Breast] : i == AbilityType.Obesity ? (object)pck.byObesity : (object)words[i];
			child.ability.SetAbility(i, value);
			child.abilityBase.SetAbility(i, value);
		}
		// Current HP and MP start equal to their maximum, both read from the SaveHp and SaveMp
		// words.
		child.dwHP = child.dwMaxHP = words[AbilityType.SaveHp];
		child.dwMP = child.dwMaxMP = words[AbilityType.SaveMp];
		child.Disease = pck.byDisease;
		child.Misdeed = pck.byMisdeed;
		child.Love = pck.byLove;

		EntityMyself myself = EntityMgr.Instance.GetEntityMySelf();
		// While bSaveStatusUpdate is set the entity is not refreshed, though the data above is
		// already stored.
		if (myself != null && !myself.bSaveStatusUpdate)
		{
			myself.SetCharacterState();
			myself.OnCharacterStateChanged();
		}
	}

	public void ParserItemMoney(revPacket packet)
	{
		revPck_ItemMoney pck = new revPck_ItemMoney();
		packet.makeClass(pck);

		Managers.FamilyData.gold = pck.nMoney;
		UpdateMoneyInfo();
	}

	public void ParserZoneChange(revPacket packet)
	{
		revPck_ZoneChange pck = new revPck_ZoneChange();
		packet.makeClass(pck);

		// The target position is stored before ZoneChange is called.
		Managers.FamilyData.child.position = new Vector3(pck.targetX, pck.targetY, pck.targetZ);
		Managers.Procedure.byZoneFloorID = pck.byZoneFloorID;
		Managers.Procedure.ZoneChange(pck.zoneID, pck.byZoneFloorID);
	}

	public void ParserUserIn(revPacket packet)
	{
		revPck_UserIn pck = new revPck_UserIn();
		packet.makeClass(pck);

		foreach (UserIn user in pck.UserInList)
		{
			// Skipping the own socket id and ids already in Mgr means a repeated entry never
			// builds a second entity.
			if (user.sid == EntityMgr.Instance.MySocketID || EntityMgr.Instance.Mgr.ContainsKey(user.sid))
				continue;

			EntityPlayer player = new EntityPlayer();
			player.EntityCharBuild(user);
			EntityMgr.Instance.InsertEntity(player);
		}
	}

	static DateTime CalendarDate(int year, byte month, byte day, DateTime fallback)
	{
		// A year below 1 is raised to 1; an invalid month or day returns the fallback, e.g. 29
		// February in year 3 fails the 28-day check.
		if (month < 1 || month > 12 || day < 1 || day > DateTime.DaysInMonth(Math.Max(year, 1), month))
			return fallback;
		return new DateTime(Math.Max(year, 1), month, day);
	}

	static DateTime DayIndexDate(int dayIndex)
	{
		GameTableStruct.CALENDAR_TABLE data;
		// The day index is looked up in the calendar table; a missing index gives
		// default(DateTime).
		if (Managers.table.m_tbl_Calendar.TryGetValue(dayIndex, out data))
			return new DateTime(data.wYear, data.byMonth, data.byDay);
		return default(DateTime);
	}
}
