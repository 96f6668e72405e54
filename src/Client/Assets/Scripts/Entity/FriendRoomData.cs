/*
 * Switches the room scene between the player's own house and a visited friend's house, rebuilding
 * the friend's character, furniture, pets and pet feeding bubbles from a server packet. A visit
 * starts when a packet is parsed: StartFade stores a target in nTargetMoveRoom and starts a fade.
 * MoveRoom is then called and dispatches to FriendVisit, FriendVisitInAlbum or GoHome. The
 * friend's character loads asynchronously, and LoadComplete finishes dressing and scaling it and
 * then ends the fade. Pet feeding bubbles appear only after the food list, the help list and the
 * pet setup have all arrived, and Update checks for that. Per-account help slots are kept in two
 * dictionaries that hold three bytes per account.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class FriendRoomData
{
	public enum eFadeType { FriendRoom_OpenHouse = 1 }	// StartFade 의 이동할 방: 1 내 방, 2 친구 방, 3 앨범에서 친구 방
	public string szUserSid = string.Empty;

	/// <summary>
	/// Packet from a normal friend visit; SetfriendChildData() and FriendVisit read it, and
	/// GetEquipItems returns its items when bFriendDBInfo is false.
	/// </summary>
	public revPck_FriendVisit data = new revPck_FriendVisit();
	/// <summary>
	/// Packet from a visit started in the album; FriendVisitInAlbum reads it, and LoadComplete uses
	/// its items when the current daughter name matches its szDName.
	/// </summary>
	public revPck_FriendDBInfoAll dataInAlbum = new revPck_FriendDBInfoAll();

	/// <summary>
	/// Help slots sent, keyed by account, always three bytes per account; a 0 byte marks a free
	/// slot, which AddSendHelpList fills first.
	/// </summary>
	public Dictionary<string/*SID*/, List<byte/*dwEnding*/>> dicSendHelpList = new Dictionary<string/*SID*/, List<byte/*dwEnding*/>>();
	/// <summary>
	/// Help slots received, keyed by account, three bytes each; UpdateRevHelpList adds 100 to a
	/// slot to mark it, so values of 100 or more are already marked.
	/// </summary>
	public Dictionary<string/*SID*/, List<byte/*dwEnding*/>> dicRevHelpList = new Dictionary<string/*SID*/, List<byte/*dwEnding*/>>();

	/// <summary>
	/// Clothing the friend's character wears, keyed by item type, rebuilt on the first LoadComplete
	/// from the under top, top, bottom and both shoe types.
	/// </summary>
	public Dictionary<short, int> dicFriendCloth = new Dictionary<short, int>();

	/// <summary>
	/// Character built for the friend being visited; it is disposed and replaced on each visit and
	/// set to null by GoHome.
	/// </summary>
	public EntityMyself friendMyself;

	/// <summary>
	/// Copied from the packet at visit start so that LoadComplete and the clip load callback can
	/// scale bones without rereading the packet.
	/// </summary>
	private int nHeight;
	private int nWeight;
	private int dwChest;
	/// <summary>
	/// Body scale state computed in LoadComplete from nHeight and nWeight; clips loaded through
	/// LoadFriendAnimation before that use its default value.
	/// </summary>
	CharacterScale.SCALE_STATE scale;
	/// <summary>
	/// Target room set by StartFade and consumed by MoveRoom (1, 2 or 3), which resets it to 0
	/// afterwards.
	/// </summary>
	public int nTargetMoveRoom;

	/// <summary>
	/// True while a friend's room is shown; SetMainMenu uses it to show either the room menu or the
	/// friend menu.
	/// </summary>
	public bool bIsFrienRoom;

	public string szFamilyName = string.Empty;
	public string szDaughterName = string.Empty;
	public string szGrade = string.Empty;

	public DateTime dtBirthday;
	public DateTime dtCurday;
	public byte byAge = 10;
	public byte byDietType = 1;
	public byte byBodyType = 1;
	public byte byDisease = 1;
	public short wEndingCount;

	public Dictionary<int, PckGuestBookText> dicGuestBookTextData = new Dictionary<int, PckGuestBookText>();
	public bool bGuestBookFirstOpen;

	/// <summary>
	/// Depth used for pets that stand at a stored room position; an equipped pet uses the slightly
	/// nearer PET_POS_Z_EQUIPPED next to the character.
	/// </summary>
	private const float PET_POS_Z = 33.0f;
	private const float PET_POS_Z_EQUIPPED = 32.50f;

	/// <summary>
	/// Pet objects spawned for the friend's room, destroyed by ClearAllFriendPet on the next visit
	/// or on GoHome.
	/// </summary>
	List<GameObject> listFriendPet = new List<GameObject>();
	Vector3 vPetRot = new Vector3(0.0f, 180.0f, 0.0f);
	Vector3 vPetScale = new Vector3(0.6f, 0.6f, 0.6f);
	/// <summary>
	/// Base scale of a feeding bubble; the constructor adjusts it to the screen width.
	/// </summary>
	Vector3 vSNGInitScale = new Vector3(0.004f, 0.004f, 0.004f);

	List<PetFood> listPetFood = new List<PetFood>();
	List<PetHelp> listPetHelp = new List<PetHelp>();

	/// <summary>
	/// Feeding bubbles keyed by pet slot, so PetHelpResult can find the bubble for a slot.
	/// </summary>
	Dictionary<short, NGPetSNG> dicPetSNG = new Dictionary<short, NGPetSNG>();

	/// <summary>
	/// These three flags gate InitSNGFood in Update; they can be set in any order and are cleared
	/// together once the bubbles are built.
	/// </summary>
	bool bReceiveFoodList = false;
	bool bReceiveHelpList = false;
	bool bPetLoad = false;

	public ChildData friendChildData = new ChildData();

	GameRoom gameroom = null;
	public bool bFriendDBInfo = false;
	public bool bEndingChildVisitInAlbum = false;
	bool bFirstLoad = false;
	int nEquipCount = 0;
	bool bDress = false;

	/// <summary>
	/// Scales the bubble size to the screen width. A 1000 px screen gives (1000 + 400) / 1280 =
	/// 1.09375, so the scale becomes about 0.0044. A 1920 px screen gives 1280 / 1920 ≈ 0.667, so
	/// the scale becomes about 0.0027.
	/// </summary>
	public FriendRoomData()
	{
		float fScreenWidthScale = 0.0f;
		if (Screen.width < 1280)
		{
			fScreenWidthScale = (Screen.width + 400) / 1280.0f;
		}
		else
		{
			fScreenWidthScale = 1280.0f / Screen.width;
		}
		vSNGInitScale *= fScreenWidthScale;
	}

	/// <summary>
	/// Fills friendChildData from the visit packet in the data field, so it must run after that
	/// field is assigned. Stat i goes to ability index i + 1. Body values go to both the base and
	/// the current ability sets. The base MISDEED is fixed at 100, while the current one comes from
	/// wPersonalConnection. The method also writes corrected values back into the packet.
	/// </summary>
	void SetfriendChildData()
	{
		for (int i = 0; i < data.wStat.Length; i++)
		{
			friendChildData.abilityBase.SetAbility((byte)(i + 1), data.wStat[i]);
			friendChildData.ability.SetAbility((byte)(i + 1), data.wStat[i]);
		}

		friendChildData.abilityBase.SetAbility((byte)EPARAM_TYPE.CHEST, (int)data.dwChest);
		friendChildData.abilityBase.SetAbility((byte)EPARAM_TYPE.HIP, (int)data.dwHip);
		friendChildData.abilityBase.SetAbility((byte)EPARAM_TYPE.HEIGHT, (int)data.dwHeight);
		friendChildData.abilityBase.SetAbility((byte)EPARAM_TYPE.WEIGHT, (int)data.dwWeight);
		friendChildData.abilityBase.SetAbility((byte)EPARAM_TYPE.MISDEED, (int)100);

		friendChildData.ability.SetAbility((byte)EPARAM_TYPE.CHEST, (int)data.dwChest);
		friendChildData.ability.SetAbility((byte)EPARAM_TYPE.HIP, (int)data.dwHip);
		friendChildData.ability.SetAbility((byte)EPARAM_TYPE.HEIGHT, (int)data.dwHeight);
		friendChildData.ability.SetAbility((byte)EPARAM_TYPE.WEIGHT, (int)data.dwWeight);
		friendChildData.ability.SetAbility((byte)EPARAM_TYPE.MISDEED, (short)data.wPersonalConnection);

		friendChildData.name = data.szDName;
		friendChildData.age = data.byAge;

		// A month or day of 0 is raised to 1 so the DateTime below can be built, and the year is
		// fixed at 1200.
		if (data.byCMonth < 1)
			data.byCMonth = 1;
		if (data.byCDay < 1)
			data.byCDay = 1;

		// 생년월일
		friendChildData.birthday = new DateTime(1200, data.byCMonth, data.byCDay);
		friendChildData.blood = data.byBlood;


		// An ending id that is missing from the table is replaced with 228 so that the table
		// lookup on the next line finds an entry.
		if (!Managers.table.m_tbl_Ending.ContainsKey(data.dwTargetEnding))
		{
			data.dwTargetEnding = 228;
		}
		friendChildData.byHopeSelect = Managers.table.m_tbl_Ending[data.dwTargetEnding].bJobType;
		friendChildData.Disease = data.byDisease;
		friendChildData.Misdeed = data.byMisdeed;
		friendChildData.horoscope = data.byhoroscope;
		friendChildData.targetEndingid = data.dwTargetEnding;
		
		friendChildData.bAniRepeatPlayFlag = (data.byAniRepeatPlayFlag == 1) ? true : false;
		friendChildData.bGroupDanceFlag = (data.byGroupDance == 1) ? true : false;
		
		// An x position left of the family rank's wall position or right of 34 is reset to 32.
		// FriendVisit later places the character at this x.
		if (data.fPosX < Managers.FamilyData.GetWallPos(data.byFamilyRank) || data.fPosX > 34.0f)
		{
			data.fPosX = 32.0f;
		}
		friendChildData.position.x = data.fPosX;
	}
	/// <summary>
	/// Same mapping as the parameterless overload, but it reads the album packet. The wall position
	/// check still uses the family rank from the visit packet field.
	/// </summary>
	void SetfriendChildData(revPck_FriendDBInfoAll data)
	{
		for (int i = 0; i < data.wStat.Length; i++)
		{
			friendChildData.abilityBase.SetAbility((byte)(i + 1), data.wStat[i]);
			friendChildData.ability.SetAbility((byte)(i + 1), data.wStat[i]);
		}

		friendChildData.abilityBase.SetAbility((byte)EPARAM_TYPE.CHEST, (int)data.dwChest);
		friendChildData.abilityBase.SetAbility((byte)EPARAM_TYPE.HIP, (int)data.dwHip);
		friendChildData.abilityBase.SetAbility((byte)EPARAM_TYPE.HEIGHT, (int)data.dwHeight);
		friendChildData.abilityBase.SetAbility((byte)EPARAM_TYPE.WEIGHT, (int)data.dwWeight);
		friendChildData.abilityBase.SetAbility((byte)EPARAM_TYPE.MISDEED, (int)100);

		friendChildData.ability.SetAbility((byte)EPARAM_TYPE.CHEST, (int)data.dwChest);
		friendChildData.ability.SetAbility((byte)EPARAM_TYPE.HIP, (int)data.dwHip);
		friendChildData.ability.SetAbility((byte)EPARAM_TYPE.HEIGHT, (int)data.dwHeight);
		friendChildData.ability.SetAbility((byte)EPARAM_TYPE.WEIGHT, (int)data.dwWeight);
		friendChildData.ability.SetAbility((byte)EPARAM_TYPE.MISDEED, (short)data.wPersonalConnection);

		friendChildData.name = data.szDName;
		friendChildData.age = data.byAge;

		if (data.byCMonth < 1)
			data.byCMonth = 1;
		if (data.byCDay < 1)
			data.byCDay = 1;

		// 생년월일
		friendChildData.birthday = new DateTime(1200, data.byCMonth, data.byCDay);
		friendChildData.blood = data.byBlood;


		if (!Managers.table.m_tbl_Ending.ContainsKey(data.dwTargetEnding))
		{
			data.dwTargetEnding = 228;
		}
		friendChildData.byHopeSelect = Managers.table.m_tbl_Ending[data.dwTargetEnding].bJobType;
		friendChildData.Disease = data.byDisease;
		friendChildData.Misdeed = data.byMisdeed;
		friendChildData.horoscope = data.byhoroscope;
		friendChildData.targetEndingid = data.dwTargetEnding;

		friendChildData.bAniRepeatPlayFlag = (data.byAniRepeatPlayFlag == 1) ? true : false;
		friendChildData.bGroupDanceFlag = (data.byGroupDance == 1) ? true : false;

		if (data.fPosX < Managers.FamilyData.GetWallPos(this.data.byFamilyRank) || data.fPosX > 34.0f)
		{
			data.fPosX = 32.0f;
		}
		friendChildData.position.x = data.fPosX;
	}

	/// <summary>
	/// Handles the visit reply. Open friend and family info panels are hidden. The packet is stored
	/// and the fade started only when the current state is GameRoom; otherwise nothing is kept.
	/// SetfriendChildData runs after the assignment because it reads the field.
	/// </summary>
	public void ParserFriendVisit(revPck_FriendVisit data)
	{
		if (UIManager.Inst.ngFriendInfo != null)
		{
			if (UIManager.Inst.ngFriendInfo.IsShow())
				UIManager.Inst.ngFriendInfo.Show(false);
		}

		if (UIManager.Inst.ngFamilyIInfo != null)
		{
			if (UIManager.Inst.ngFamilyIInfo.IsShow())
				UIManager.Inst.ngFamilyIInfo.Show(false);
		}

		if (Managers.Procedure.CurrentStateType == typeof(GameRoom))
		{
			StartFade(2);
			this.data = data;

			SetfriendChildData();
			EntityMgr.Instance.DelInviteChar();
		}
	}

	/// <summary>
	/// Builds the friend's room, called from MoveRoom for target 2. It disposes any previous friend
	/// character and builds a new one from the packet's looks with own socket id. It moves the
	/// player's own entity to the origin and turns off its gravity, lays out furniture and pets,
	/// and sets up menus and camera. The dressing and the end of the fade happen later, in
	/// LoadComplete.
	/// </summary>
	public void FriendVisit()
	{
		bFriendDBInfo = false;
		bEndingChildVisitInAlbum = false;
		ClearFriendCharacter();
		EntityMyself entityMyself = EntityMgr.Instance.GetEntityMySelf();
		bFirstLoad = true;
		bDress = false;

		nHeight = data.dwHeight;
		nWeight = data.dwWeight;
		dwChest = data.dwChest;

		bIsFrienRoom = true;
		// Gravity is turned off because the player's own entity is parked at the origin while the
		// friend's room is shown; GoHome moves it back.
		entityMyself.entityGO.GetComponent<Rigidbody>().useGravity = false;

		UserIn user = new UserIn();
		user.bySkinColor = data.bySkinColor;
		user.byEyeColor = data.byEyeColor;
		user.byHairColor = data.byHairColor;

		user.byHairType = data.byHairType;
		user.byTatooType = data.byTatooType;

		user.nCustomEyeShadow = data.nCustomEyeShadow;
		user.nCustomEyelashes = data.nCustomEyelashes;
		user.nCustomBrush = data.nCustomBrush;
		user.nCustomLib = data.nCustomLib;

		user.nFaceType = data.nFaceType;

		user.dwHeight = data.dwHeight;
		user.dwWeight = data.dwWeight;
		user.dwBreastType = data.dwChest;
		user.dwHipType = data.dwHip;
		user.strDaughter = data.szDName;
		user.sid = EntityMgr.Instance.MySocketID;

		friendMyself = new EntityMyself();
		if (friendMyself != null)
		{
			bool retVal = friendMyself.EntityCharBuild(user);
			// LoadComplete runs each time the character generator reports a finished load, and its
			// first run equips the friend's items.
			friendMyself.gen.OnCharacterLoadComplete = LoadComplete;
			friendMyself.ShadowSetting();
		}

		// If the model is already present, the clothing slots are cleared right away; otherwise
		// the generator's coroutine version is started.
		if (friendMyself.gen != null && friendMyself.gen.character != null)
		{
			friendMyself.gen.UnEquipItem((short)UIIconType.TOP);
			friendMyself.gen.UnEquipItem((short)UIIconType.BOTTOM);
			friendMyself.gen.UnEquipItem((short)UIIconType.UNDER_TOP);
			friendMyself.gen.UnEquipItem((short)UIIconType.SHOES);
		}
		else
			friendMyself.gen.StartCoroutine(friendMyself.gen.UnEquipItem());

		szUserSid = data.strAccount;

		if (friendMyself.entityGO)
		{
			// The character stands at the x that SetfriendChildData checked, at depth 31.99,
			// turned 180 degrees to face the camera.
			friendMyself.entityGO.transform.position = new Vector3(friendChildData.position.x, 0.0f, 31.99f);
			friendMyself.entityGO.transform.eulerAngles = new Vector3(0.0f, 180.0f, 0.0f);
			friendMyself.AniRepeat = (data.byAniRepeatPlayFlag == 1) ? true : false;
			friendMyself.GroupDance = (data.byGroupDance == 1) ? true : false;

			// A scene object named Field_Camera is destroyed and the character's camera controller
			// is cleared.
			GameObject GO = GameObject.Find("Field_Camera");
			if (GO)
				GameObject.Destroy(GO);
			friendMyself.CameraCon = null;
		}

		if (entityMyself != null)
		{
			if (entityMyself.entityGO)
			{
				entityMyself.entityGO.transform.position = Vector3.zero;

				Event_Script eventScript = entityMyself.entityGO.GetComponentInChildren<Event_Script>();
				if (eventScript)
				{
					eventScript.bFireFX = false;
				}
			}
		}

		wEndingCount = data.wEndDaughterCount;
		szUserSid = data.strAccount;

		szDaughterName = data.szDName;
		szFamilyName = data.strName;

		// The age is never below 10. The raw packet age still feeds the date below, so an age of
		// 12 with month 3 and day 15 gives the text "1212-3-15".
		byAge = (byte)Mathf.Max((int)data.byAge, 10);
		byDietType = data.byDietType;
		byBodyType = data.byBodyType;
		byDisease = data.byDisease;

		// If the text does not parse, the date falls back to 1 January 1200. The same fallback
		// applies to dtCurday.
		if (!DateTime.TryParse("1200-" + data.byMonth + "-" + data.byDay, out dtBirthday))
		{
			dtBirthday = new DateTime(1200, 1, 1);
		}
		if (!DateTime.TryParse((1200 + data.byAge) + "-" + data.byMonth + "-" + data.byDay, out dtCurday))
		{
			dtCurday = new DateTime(1200, 1, 1);
		}

		// The grade comes from the friends list only when the account is in it; otherwise the
		// value from an earlier visit stays.
		if (Managers.FriendsData.dicFriendData.ContainsKey(szUserSid))
			szGrade = Managers.FriendsData.dicFriendData[szUserSid].szGrade;

		ChangePicture(szUserSid);

		bIsFrienRoom = true;

		SetMainMenu();

		EnvHouseCommon.SetFriendRankHouse(data.byFamilyRank);

		Managers.evnMgr.SettingRoomObject();

		byte bItemType = 0;
		// Only furniture-type items are placed. Items with a non-zero dwINFO are placed using that
		// value and their pattern and color fields. With dwINFO 0, item type 11 uses the item id
		// with those fields. Any other type uses the item id alone. Empty slots (id 0) are
		// skipped.
		foreach (SimpleItemData item in data.equipItem)
		{
			int equipItemID = item.dwItemID;
			if (equipItemID == 0)
				continue;

			bItemType = TableHelper.GetItemType(equipItemID);
			if (EnvHouseCommon.IsFurnitureInventory(bItemType))
			{
				if (item.dwINFO > 0)
					EnvHouseCommon.EquipSlotItem((UIIconType)bItemType, item.dwINFO, item.byPattUse, item.byValue, item.dwPattColor, item.dwWallColor);
				else if (bItemType == 11)
				{
					EnvHouseCommon.EquipSlotItem((UIIconType)bItemType, equipItemID, item.byPattUse, item.byValue, item.dwPattColor, item.dwWallColor);
				}
				else
					EnvHouseCommon.EquipSlotItem((UIIconType)bItemType, equipItemID);
			}
		}

		EnvHouseCommon.UpdateFurnitureEffect();

		// Pet objects load asynchronously, so they may appear after this method returns.
		CreateFriendPet();

		if (UIManager.Inst.ngStatus)
			UIManager.Inst.ngStatus.SetFriendRoom(bIsFrienRoom);

		if (UIManager.Inst.ngRoomInput)
			UIManager.Inst.ngRoomInput.RoomInputClear();

		if (Camera.main)
		{
			Vector3 vCamPos = Camera.main.transform.localPosition;
			Camera.main.transform.localPosition = new Vector3(32.0f, vCamPos.y, vCamPos.z);
		}

		bGuestBookFirstOpen = true;

		// 킹덤페스티벌 애니메이션 처리
		UIManager.Inst.ngStatus.goStatusFriend.GetComponent<NGStatusFriend>().SetFriendInfo();
		UIManager.Inst.ngFriendMenu.SetFriendInfo();

		// The reply handler is set before the request is sent so that the answer reaches
		// recv_GameFriendFeature; GoHome clears it.
		Managers.kingdomFestival.OnRecv_GameFriendFeature = recv_GameFriendFeature;
		PacketHandler.Instance.send_KFFriendFeature(szUserSid, szDaughterName);
	}

	/// <summary>
	/// Adds up to five extra repeat animations to the friend's character, in field order, skipping
	/// any field that is 0.
	/// </summary>
	private void recv_GameFriendFeature(revPck_KFFriendFeature recv)
	{
		if (recv.byAniRepeat1 > 0)
			friendMyself.AddAniRepeat(recv.byAniRepeat1);
		if (recv.byAniRepeat2 > 0)
			friendMyself.AddAniRepeat(recv.byAniRepeat2);
		if (recv.byAniRepeat3 > 0)
			friendMyself.AddAniRepeat(recv.byAniRepeat3);
		if (recv.byAniRepeat4 > 0)
			friendMyself.AddAniRepeat(recv.byAniRepeat4);
		if (recv.byAniRepeat5 > 0)
			friendMyself.AddAniRepeat(recv.byAniRepeat5);
	}

	/// <summary>
	/// Album variant of ParserFriendVisit. It hides the album, starts the fade with target 3 and
	/// maps the album packet into friendChildData. Unlike ParserFriendVisit, it does not check the
	/// current state.
	/// </summary>
	public void ParserFriendVisitInAlbum(revPck_FriendDBInfoAll data)
	{
		if (UIManager.Inst.ngAlbum != null)
		{
			if (UIManager.Inst.ngAlbum.IsVisible())
				UIManager.Inst.ngAlbum.Show(false);
		}

		StartFade(3);
		dataInAlbum = data;

		SetfriendChildData(dataInAlbum);
		EntityMgr.Instance.DelInviteChar();
	}

	/// <summary>
	/// bForceDispose stays true only while the friend character is disposed, and it is reset right
	/// after.
	/// </summary>
	public void ClearFriendCharacter()
	{
		EntityMgr.bForceDispose = true;

		if (friendMyself != null)
			friendMyself.Dispose();

		friendMyself = null;

		EntityMgr.bForceDispose = false;
	}

	/// <summary>
	/// Album variant of FriendVisit that reads dataInAlbum. It sets bFriendDBInfo so that
	/// GetEquipItems returns the album items. Compared with FriendVisit it skips the shadow setup,
	/// the picture change, the rank house, the pets, the grade and family name fields and the
	/// moving of the player's own entity. It also toggles the friend status object off and on.
	/// </summary>
	public void FriendVisitInAlbum()
	{
		bFriendDBInfo = true;

		ClearFriendCharacter();

		EntityMyself entityMyself = EntityMgr.Instance.GetEntityMySelf();
		bFirstLoad = true;
		bDress = false;

		nHeight = dataInAlbum.dwHeight;
		nWeight = dataInAlbum.dwWeight;
		dwChest = dataInAlbum.dwChest;

		bIsFrienRoom = true;
		entityMyself.entityGO.GetComponent<Rigidbody>().useGravity = false;

		UserIn user = new UserIn();
		user.bySkinColor = dataInAlbum.bySkinColor;
		user.byEyeColor = dataInAlbum.byEyeColor;
		user.byHairColor = dataInAlbum.byHairColor;

		user.byHairType = dataInAlbum.byHairType;
		user.byTatooType = dataInAlbum.byTatooType;

		user.nCustomEyeShadow = dataInAlbum.nCustomEyeShadow;
		user.nCustomEyelashes = dataInAlbum.nCustomEyelashes;
		user.nCustomBrush = dataInAlbum.nCustomBrush;
		user.nCustomLib = dataInAlbum.nCustomLib;

		user.nFaceType = dataInAlbum.nFaceType;

		user.dwHeight = dataInAlbum.dwHeight;
		user.dwWeight = dataInAlbum.dwWeight;
		user.dwBreastType = dataInAlbum.dwChest;
		user.dwHipType = dataInAlbum.dwHip;
		user.strDaughter = dataInAlbum.szDName;
		user.sid = EntityMgr.Instance.MySocketID;

		friendMyself = new EntityMyself();
		if (friendMyself != null)
		{
			bool retVal = friendMyself.EntityCharBuild(user);
			friendMyself.gen.OnCharacterLoadComplete = LoadComplete;
		}

		if (friendMyself.gen != null && friendMyself.gen.character != null)
		{
			friendMyself.gen.UnEquipItem((short)UIIconType.TOP);
			friendMyself.gen.UnEquipItem((short)UIIconType.BOTTOM);
			friendMyself.gen.UnEquipItem((short)UIIconType.UNDER_TOP);
			friendMyself.gen.UnEquipItem((short)UIIconType.SHOES);
		}
		else
			friendMyself.gen.StartCoroutine(friendMyself.gen.UnEquipItem());

		szUserSid = dataInAlbum.strAccount;

		if (friendMyself.entityGO)
		{
			friendMyself.entityGO.transform.position = new Vector3(friendChildData.position.x, 0.0f, 31.99f);
			friendMyself.entityGO.transform.eulerAngles = new Vector3(0.0f, 180.0f, 0.0f);
			friendMyself.AniRepeat = (dataInAlbum.byAniRepeatPlayFlag == 1) ? true : false;
			friendMyself.GroupDance = (dataInAlbum.byGroupDance == 1) ? true : false;

			GameObject GO = GameObject.Find("Field_Camera");
			if (GO)
				GameObject.Destroy(GO);
			friendMyself.CameraCon = null;
		}

		szUserSid = dataInAlbum.strAccount;

		szDaughterName = dataInAlbum.szDName;
		byAge = (byte)Mathf.Max((int)dataInAlbum.byAge, 10);
		byDietType = dataInAlbum.byDietType;
		byBodyType = dataInAlbum.byBodyType;
		byDisease = dataInAlbum.byDisease;

		if (!DateTime.TryParse("1200-" + dataInAlbum.byMonth + "-" + dataInAlbum.byDay, out dtBirthday))
		{
			dtBirthday = new DateTime(1200, 1, 1);
		}
		if (!DateTime.TryParse((1200 + dataInAlbum.byAge) + "-" + dataInAlbum.byMonth + "-" + dataInAlbum.byDay, out dtCurday))
		{
			dtCurday = new DateTime(1200, 1, 1);
		}

		if (Managers.FriendsData.dicFriendData.ContainsKey(szUserSid))
			szGrade = Managers.FriendsData.dicFriendData[szUserSid].szGrade;

		bIsFrienRoom = true;

		SetMainMenu();

		Managers.evnMgr.SettingRoomObject();

		byte bItemType = 0;
		foreach (SimpleItemData item in dataInAlbum.equipItem)
		{
			int equipItemID = item.dwItemID;
			if (equipItemID == 0)
				continue;

			bItemType = TableHelper.GetItemType(equipItemID);
			if (EnvHouseCommon.IsFurnitureInventory(bItemType))
			{
				if (item.dwINFO > 0)
					EnvHouseCommon.EquipSlotItem((UIIconType)bItemType, item.dwINFO, item.byPattUse, item.byValue, item.dwPattColor, item.dwWallColor);
				else if (bItemType == 11)
				{
					EnvHouseCommon.EquipSlotItem((UIIconType)bItemType, equipItemID, item.byPattUse, item.byValue, item.dwPattColor, item.dwWallColor);
				}
				else
					EnvHouseCommon.EquipSlotItem((UIIconType)bItemType, equipItemID);
			} 
		}

		EnvHouseCommon.UpdateFurnitureEffect();

		if (UIManager.Inst.ngStatus)
			UIManager.Inst.ngStatus.SetFriendRoom(bIsFrienRoom);

		// Deactivating and reactivating the friend status object makes its enable handlers run
		// again for the new data.
		UIManager.Inst.ngStatus.goStatusFriend.SetActive(false);
		UIManager.Inst.ngStatus.goStatusFriend.SetActive(true);

		if (UIManager.Inst.ngRoomInput)
			UIManager.Inst.ngRoomInput.RoomInputClear();

		if (Camera.main)
		{
			Vector3 vCamPos = Camera.main.transform.localPosition;
			Camera.main.transform.localPosition = new Vector3(32.0f, vCamPos.y, vCamPos.z);
		}

		// 킹덤페스티벌 애니메이션 처리
		Managers.kingdomFestival.OnRecv_GameFriendFeature = recv_GameFriendFeature;
		PacketHandler.Instance.send_KFFriendFeature(szUserSid, szDaughterName);
	} 

	/// <summary>
	/// Plays a looping clip on a friend object unless that clip is already playing. A clip that is
	/// not on the object yet is loaded asynchronously, and funcClipLoadCompletedFriend adds it
	/// after applying bone scaling.
	/// </summary>
	public void LoadFriendAnimation(string name, GameObject go)
	{
		if (go != null)
		{
			Animation _anim = go.GetComponent<Animation>();
			if (_anim == null)
				_anim = go.AddComponent<Animation>();

			if (!_anim.IsPlaying(name))
			{
				_anim.wrapMode = WrapMode.Loop;

				_anim.clip = _anim.GetClip(name);
				if (_anim.clip == null)
					AssetBundleManager.ObjectLoader.LoadObject(name, funcClipLoadCompletedFriend, go);
				else
					_anim.Play();
			}
		}
	}

	private void funcClipLoadCompletedFriend(object res, object param)
	{
		AnimationClip act = res as AnimationClip;

		if (act != null)
		{
			// Scales the clip's bones using the height, chest and scale state kept from the
			// current visit, before the clip is added and played.
			EntityMgr.Instance.charcterAnimationMgr.boneScaler.SetBoneScale(nHeight, act, scale, (int)dwChest);
			GameObject _go = (GameObject)param;
			if (_go != null)
			{
				if (_go.animation != null)
				{
					_go.animation.AddClip(act, act.name);
					_go.animation.Play(act.name);
				}
			}
		}
	}

	/// <summary>
	/// Hides the player's own pets and rebuilds the friend's pets from the visit packet. A pet in
	/// the packet's equipped slot is placed beside the character. Other pets need a dwPos of 100 or
	/// more. Previous friend pets, bubbles, and food and help lists are cleared first, and the
	/// method then marks the pet step done for Update.
	/// </summary>
	void CreateFriendPet()
	{
		EntityMgr.Instance.petContainer.HideAllObjects();

		EntityPet entityPet = EntityMgr.Instance.GetEntityPet();

		if (entityPet != null)
		{
			entityPet.HideModel();
		}

		if (data != null)
		{
			ClearAllFriendPet();
			ClearAllPetSNG();

			listPetFood.Clear();
			listPetHelp.Clear();
			foreach (FriendPetInfo petInfo in data.listFriendPetInfo)
			{
				if (petInfo.bySlot == data.byPetSlot)
				{
					CreateEquippedPetObject(petInfo.dwItemID);
				}
				else
				{
					// A dwPos below 100 is skipped because GetPetPosition(int) removes the last
					// two digits, so such values carry no position.
					if (petInfo.dwPos == 0 || petInfo.dwPos < 100) // 장착X or 위치X
						continue;

					CreatePetObject(petInfo.dwItemID, petInfo.dwPos);
				}
			}
		}

		bPetLoad = true;
	}

	private void CreateEquippedPetObject(int dwItemID)
	{
		if (Managers.table.m_tbl_Item.ContainsKey(dwItemID))
		{
			GameTableStruct.ITEM_TABLE tableItem = Managers.table.m_tbl_Item[dwItemID];
			// A null parameter tells funcPetLoadCompleted to place this pet beside the friend
			// character instead of at a stored position.
			AssetBundleManager.ObjectLoader.LoadObject(tableItem.szItemModelName, funcPetLoadCompleted, null);
		}
	}

	private void CreatePetObject(int dwItemID, int dwPos)
	{
		if (Managers.table.m_tbl_Item.ContainsKey(dwItemID))
		{
			GameTableStruct.ITEM_TABLE tableItem = Managers.table.m_tbl_Item[dwItemID];
			// The position is passed boxed as the load parameter, and funcPetLoadCompleted unboxes
			// it as an int.
			AssetBundleManager.ObjectLoader.LoadObject(tableItem.szItemModelName, funcPetLoadCompleted, dwPos);
		}
	}

	void ClearAllFriendPet()
	{
		foreach (GameObject pet in listFriendPet)
		{
			if (pet)
			{
				GameObject.Destroy(pet);
			}
		}
		listFriendPet.Clear();
	}

	/// <summary>
	/// Instantiates a loaded pet model and places it by the load parameter: null means beside the
	/// character, and an int is a stored position. It applies the shared rotation and scale, starts
	/// the idle animation and tracks the object for clearing.
	/// </summary>
	private void funcPetLoadCompleted(object res, object param)
	{
		UnityEngine.Object obj = res as UnityEngine.Object;

		if (obj != null)
		{
			GameObject gameObj = UnityEngine.Object.Instantiate(obj) as GameObject;

			if (gameObj)
			{
				if (param == null)
					gameObj.transform.position = GetPetPosition();
				else
					gameObj.transform.position = GetPetPosition((int)param);

				gameObj.transform.localEulerAngles = vPetRot;
				gameObj.transform.localScale = vPetScale;
				PetAnimationLoad(gameObj);
				listFriendPet.Add(gameObj);
			}
		}
	}

	/// <summary>
	/// Returns a spot 0.5 left of the friend character, using the character's position when the
	/// load finishes. If no character exists it returns the origin.
	/// </summary>
	private Vector3 GetPetPosition()
	{
		Vector3 result = Vector3.zero;

		if (friendMyself != null)
		{
			if (friendMyself.entityGO)
			{
				result = new Vector3(friendMyself.entityGO.transform.position.x - 0.5f, 0.0f, PET_POS_Z_EQUIPPED);
			}
		}

		return result;
	}

	/// <summary>
	/// Decodes a packed position. The last two digits are dropped, x is the value rounded down to
	/// 100000 and divided by 10^7, and y is the remainder divided by 10^4 and capped at 0.3. For
	/// example, 320001599 becomes 320001500, which gives x 32.0 and y about 0.15.
	/// </summary>
	private Vector3 GetPetPosition(int dwPos)
	{
		Vector3 result = Vector3.zero;

		int dwConvertPos = dwPos / 100 * 100;

		int temp = dwConvertPos / 100000 * 100000;
		float x = temp / 10000000.0f;
		float y = (dwConvertPos - x * 10000000.0f) / 10000.0f;

		if (y > 0.3f)
			y = 0.3f;

		result = new Vector3(x, y, PET_POS_Z);

		return result;
	}

	/// <summary>
	/// Builds the idle clip name from the instance name. It strips "_00_00(Clone)", drops one more
	/// character and appends "_IdleAll". For example, "Pet1_00_00(Clone)" becomes "Pet1", then
	/// "Pet", then "Pet_IdleAll".
	/// </summary>
	void PetAnimationLoad(GameObject go)
	{
		string _szName = go.name.Replace("_00_00(Clone)", string.Empty);
		_szName = _szName.Remove(_szName.Length - 1);
		_szName += "_IdleAll";
		LoadAnimation(_szName, go);
	}

	/// <summary>
	/// Unlike LoadFriendAnimation, it does not check whether the clip is playing, and the loaded
	/// clip is added without bone scaling.
	/// </summary>
	void LoadAnimation(string name, GameObject go)
	{
		if (go != null)
		{
			Animation _anim = go.GetComponent<Animation>();
			if (_anim == null)
				_anim = go.AddComponent<Animation>();

			_anim.wrapMode = WrapMode.Loop;

			_anim.clip = _anim.GetClip(name);
			if (_anim.clip == null)
				AssetBundleManager.ObjectLoader.LoadObject(name, funcClipLoadCompleted, go);
			else
				_anim.Play();
		}
	}

	private void funcClipLoadCompleted(object res, object param)
	{
		AnimationClip act = res as AnimationClip;

		if (act != null)
		{
			GameObject _go = (GameObject)param;
			if (_go != null)
			{
				if (_go.animation != null)
				{
					_go.animation.AddClip(act, act.name);
					_go.animation.Play(act.name);
				}
			}
		}
	}

	/// <summary>
	/// Creates a feeding bubble for each food entry whose slot matches one of the friend's pets. A
	/// slot is skipped when the help list already has an entry for that slot from the current user,
	/// compared without case. The bubble uses the matching pet's stored dwPos, including for the
	/// equipped pet.
	/// </summary>
	void InitSNGFood()
	{
		if (data != null)
		{
			for (int i = 0; i < data.listFriendPetInfo.Count; i++)
			{
				int foodCount = 0;
				for (; foodCount < listPetFood.Count; foodCount++)
				{
					if (listPetFood[foodCount] != null)
					{
						if (listPetFood[foodCount].bySlot == data.listFriendPetInfo[i].bySlot)
						{
							bool isHelp = false;
							for (int helpCount = 0; helpCount < listPetHelp.Count; helpCount++)
							{
								if (listPetHelp[helpCount].bySlot == listPetFood[foodCount].bySlot)
								{
									if (listPetHelp[helpCount].szAccount.ToLower() == Managers.mProfile.szUserID.ToLower())
									{
										isHelp = true;
										break;
									}
								}
							}

							if (!isHelp)
							{
								CreatePetSNG(listPetFood[foodCount], GetPetPosition(data.listFriendPetInfo[i].dwPos));
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// The list reference is kept, not copied. The flag lets Update build bubbles once the help
	/// list and the pets are also ready.
	/// </summary>
	public void SetFoodList(List<PetFood> listFood)
	{
		listPetFood = listFood;
		bReceiveFoodList = true;
	}

	public void LoadPetHelp(List<PetHelp> listHelp)
	{
		listPetHelp = listHelp;
		bReceiveHelpList = true;
	}

	/// <summary>
	/// Clones the bubble template from the UI manager and parents it under the UI camera. The world
	/// position is taken from the pet position, and the screen-adjusted scale is applied. Nothing
	/// is created if the template is missing.
	/// </summary>
	void CreatePetSNG(PetFood petFood, Vector3 vParentPos)
	{
		GameObject goSNG = null;

		if (UIManager.Inst.ngPetSNG != null)
			goSNG = UnityEngine.Object.Instantiate(UIManager.Inst.ngPetSNG.gameObject) as GameObject;

		if (goSNG)
		{
			if (UIManager.Inst.uiCamera != null)
			{
				goSNG.transform.parent = UIManager.Inst.uiCamera.transform;
			}

			goSNG.transform.position = GetSNGPosition(vParentPos);
			goSNG.transform.localScale = vSNGInitScale;
			goSNG.SetActive(true);

			SetPetSNGData(goSNG, petFood);
		}
	}

	/// <summary>
	/// Passes the help result to the bubble for that slot, if one exists; the time argument is not
	/// read.
	/// </summary>
	public void PetHelpResult(byte result, byte slot, int time)
	{
		if (dicPetSNG.ContainsKey(slot))
		{
			if (dicPetSNG[slot] != null)
			{
				dicPetSNG[slot].FriendHelpEffect(result);
			}
		}
	}

	/// <summary>
	/// Starts the bubble with the food's slot, time and experience, and registers it by slot. A
	/// later bubble for the same slot replaces the dictionary entry.
	/// </summary>
	void SetPetSNGData(GameObject go, PetFood petFood)
	{
		NGPetSNG petSNG = go.GetComponent<NGPetSNG>();

		if (petSNG != null && petFood != null)
		{
			petSNG.SetData(petFood.bySlot, petFood.dwTime, petFood.dwExp);
			if (dicPetSNG.ContainsKey(petFood.bySlot))
			{
				dicPetSNG[petFood.bySlot] = petSNG;
			}
			else
			{
				dicPetSNG.Add(petFood.bySlot, petSNG);
			}
		}
	}

	/// <summary>
	/// Lifts the bubble above the pet. For a pet at y 0.15, the result is 0.15 + 0.9 = 1.05, plus
	/// 0.4 because y is above 0.1, giving 1.45. The result is capped at 1.6, and z moves 0.1 toward
	/// the camera.
	/// </summary>
	Vector3 GetSNGPosition(Vector3 rootPos)
	{
		Vector3 result = rootPos;

		float fYPos = result.y + 0.9f;
		if (rootPos.y > 0.1f)
			fYPos += 0.4f;

		if (fYPos > 1.6f)
			fYPos = 1.6f;

		result = new Vector3(result.x, fYPos, result.z - 0.1f);

		return result;
	}

	void ClearAllPetSNG()
	{
		foreach (NGPetSNG sng in dicPetSNG.Values)
		{
			if (sng != null)
				GameObject.Destroy(sng.gameObject);
		}

		dicPetSNG.Clear();
	}

	/// <summary>
	/// Returns to the player's own room, called from MoveRoom for target 1. It disposes the friend
	/// character and restores the player's own entity position, collider, height and fire effect
	/// from the family data. It moves the camera and room input to that entity. It also rebuilds
	/// the furniture and clothing from the inventory, removes the friend pets and bubbles, brings
	/// back the player's own pets, ends the fade and restarts the room.
	/// </summary>
	public void GoHome()
	{
		EntityMgr.bForceDispose = true;

		if (friendMyself != null)
			friendMyself.Dispose();

		friendMyself = null;

		EntityMgr.bForceDispose = false;

		EntityMyself entityMyself = EntityMgr.Instance.GetEntityMySelf();
		if (entityMyself != null)
		{
			if (entityMyself.entityGO)
			{
				entityMyself.m_Collider = entityMyself.entityGO.GetComponent<CapsuleCollider>();
				entityMyself.nHeight = (int)Managers.FamilyData.child.ability.GetAbility((byte)EPARAM_TYPE.HEIGHT);
				entityMyself.entityGO.transform.position = new Vector3(Managers.FamilyData.child.position.x, 0.0f, 31.99f);

				Event_Script eventScript = entityMyself.entityGO.GetComponentInChildren<Event_Script>();
				if (eventScript)
				{
					eventScript.bFireFX = true;
				}

				if (Camera.main)
				{
					Vector3 vCamPos = Camera.main.transform.position;
					Camera.main.transform.position = new Vector3(entityMyself.entityGO.transform.position.x, vCamPos.y, vCamPos.z);
				}

				if (UIManager.Inst.ngRoomInput)
				{
					Vector3 vCamPos = UIManager.Inst.ngRoomInput.transform.position;
					UIManager.Inst.ngRoomInput.transform.position = new Vector3(entityMyself.entityGO.transform.position.x, vCamPos.y, vCamPos.z);

					UIManager.Inst.ngRoomInput.RoomInputClear();
				}
			}
		}

		EnvHouseCommon.SettingRoomPicture();

		bIsFrienRoom = false;

		SetMainMenu();

		szUserSid = string.Empty;

		EnvHouseCommon.SetMyRankHouse();

		Managers.evnMgr.SettingRoomObject();

		// Furniture and interior items are placed as in FriendVisit, but with the inventory's
		// fields. Other equipped items go on the player's own character, using dwExp when it is
		// non-zero and the item id otherwise. Name tags are skipped.
		foreach (KeyValuePair<short, EquipItem> _item in EntityMgr.Instance.playerInventory.EquipItemList)
		{
			if (EnvHouseCommon.IsFurnitureItem(_item.Value.dwItemID) || EnvHouseCommon.IsInteriorMaterialItem(_item.Value.dwItemID))
			{
				if (_item.Value.dwExp > 0)
					EnvHouseCommon.EquipSlotItem((UIIconType)_item.Key, _item.Value.dwExp, _item.Value.byValue, _item.Value.byLevel, _item.Value.dwPosEnchant, _item.Value.dwWallColor);
				else if (_item.Key == 11)
				{
					EnvHouseCommon.EquipSlotItem((UIIconType)_item.Key, _item.Value.dwItemID, _item.Value.byValue, _item.Value.byLevel, _item.Value.dwPosEnchant, _item.Value.dwWallColor);
				}
				else
					EnvHouseCommon.EquipSlotItem((UIIconType)_item.Key, _item.Value.dwItemID);
			}
			else
			{
				if (_item.Key == (short)UIIconType.NAME_TAG)
					continue;

				if (EntityMgr.Instance.playerInventory.EquipItemList.ContainsKey(_item.Key))
				{
					if (EntityMgr.Instance.playerInventory.EquipItemList[_item.Key].dwExp != 0)
					{
						entityMyself.gen.EquipItem(_item.Key, EntityMgr.Instance.playerInventory.EquipItemList[_item.Key].dwExp);
					}
					else
					{
						entityMyself.gen.EquipItem(_item.Key, EntityMgr.Instance.playerInventory.EquipItemList[_item.Key].dwItemID);
					}
				}
			}
		}

		EnvHouseCommon.UpdateFurnitureEffect();

		ClearAllFriendPet();
		ClearAllPetSNG();

		listPetFood.Clear();
		listPetHelp.Clear();

		EntityMgr.Instance.petContainer.ReActiveAllObjects();

		EntityPet entityPet = EntityMgr.Instance.GetEntityPet();
		if (entityPet != null)
		{
			entityPet.ReActiveModel();
		}

		if (UIManager.Inst.ngStatus)
			UIManager.Inst.ngStatus.SetFriendRoom(bIsFrienRoom);

		UIManager.Inst.ngEventFade.SceneChangeEnd();

		EntityMgr.Instance.DelInviteChar();
		GameRoom.Inst.OnStartRoom(false);

		// The festival reply handler set by a visit is cleared so that later replies do not touch
		// a disposed friend character.
		Managers.kingdomFestival.OnRecv_GameFriendFeature = null;
	}

	/// <summary>
	/// Loads the given house scene and switches the procedure to the GameHouse state. curScene is
	/// cleared before the load. The method also resets the zone id and sets the current schedule to
	/// 90001.
	/// </summary>
	void OnMyHouse(string szHouseScene)
	{
		Managers.Procedure.sCurZoneID = 0;

		AssetBundleManager.Instance.curScene = string.Empty;
		AssetBundleManager.Instance.LoadScene(szHouseScene);

		Component f = Managers.Procedure.SetState(typeof(GameHouse));

		Managers.FamilyData.dwCurSchedule = 90001;

		UIManager.Inst.ngEventFade.SceneInfoStart();
	}

	/// <summary>
	/// Builds the feeding bubbles once the food list, the help list and the pet setup have all
	/// arrived, then clears the three flags so the bubbles are built once per round.
	/// </summary>
	public void Update()
	{
		if (bReceiveFoodList && bReceiveHelpList && bPetLoad)
		{
			InitSNGFood();
			bReceiveFoodList = false;
			bReceiveHelpList = false;
			bPetLoad = false;
		}
	}

	/// <summary>
	/// Runs on every character load event and counts the events in nEquipCount. On the first run
	/// after a visit it equips the friend's items. It then overwrites the counter with the number
	/// of shoe items, so the fade ends after later events. With one shoe item the counter starts at
	/// 1 and needs two more events to reach 3. With no shoes it starts at 0 and needs one more
	/// event.
	/// </summary>
	private void LoadComplete()
	{
		nEquipCount++;
		if (bFirstLoad)
		{
			bFirstLoad = false;

			byte bItemType = 0;

			int nTest = 0;
			// The album items are used when the current daughter name matches the album packet's
			// name; otherwise the visit packet's items are used.
			SimpleItemData[] tarItem = data.equipItem;
			if (szDaughterName == dataInAlbum.szDName)
				tarItem = dataInAlbum.equipItem;

			foreach (SimpleItemData item in tarItem)
			{
				// A non-zero dwINFO takes the place of the item id for dressing, and empty entries
				// are skipped.
				int equipItemID = 0;
				if (item.dwINFO > 0)
					equipItemID = item.dwINFO;
				else
					equipItemID = item.dwItemID;

				if (equipItemID == 0)
					continue;

				bItemType = TableHelper.GetItemType(equipItemID);

				// Body and name tag items are not equipped on the friend's character.
				if (bItemType == (short)UIIconType.BODY || bItemType == (short)UIIconType.NAME_TAG)
					continue;

				// The under top index is recorded before equipping, so the generator knows which
				// under top is being worn.
				if (bItemType == (short)UIIconType.UNDER_TOP)
					friendMyself.gen.currentUnderIdx = equipItemID;

				friendMyself.gen.EquipItem(bItemType, equipItemID);
				if (bItemType == (short)UIIconType.SHOES || bItemType == (short)UIIconType.SHOES_V2)
				{
					nTest++;
					bDress = true;
					if (bItemType == (short)UIIconType.SHOES)
					{
						friendMyself.bDress = (TableHelper.GetItemDressType(equipItemID) != 0) ? true : false;
					}
				}
			}

			nEquipCount = nTest;

			// The scale state is computed from the copied height and weight before the idle clip
			// and the model are scaled, and later clip loads reuse it.
			scale = EntityPlayer.GetEntityScaleState(nHeight, nWeight);
			EntityMgr.Instance.charcterAnimationMgr.boneScaler.SetBoneScale(nHeight, CharacterCommon.idleClip, scale, dwChest);
			EntityMgr.Instance.charcterAnimationMgr.boneScaler.SetGameObjectScale(nHeight, friendMyself.gen.character, scale);

			friendMyself.InitMorph();

			friendMyself.szIdleAni = friendMyself.GetIdleAnimation();
			friendMyself.PlayAnimation(friendMyself.szIdleAni);

			GameRoom.Inst.OnStartRoom(false);

			dicFriendCloth.Clear();

			foreach (SimpleItemData item in tarItem)
			{
				int equipItemID = 0;
				if (item.dwINFO > 0)
					equipItemID = item.dwINFO;
				else
					equipItemID = item.dwItemID;

				if (equipItemID == 0)
					continue;

				short nType = TableHelper.GetItemType(equipItemID);

				if (nType == (short)UIIconType.UNDER_TOP ||
					nType == (short)UIIconType.TOP ||
					nType == (short)UIIconType.BOTTOM ||
					nType == (short)UIIconType.SHOES ||
					nType == (short)UIIconType.SHOES_V2)
					dicFriendCloth[nType] = equipItemID;
			}
		}

		// bDress means some shoe item was found; in that case three load events are required
		// instead of one before the fade ends.
		if (bDress)
		{
			if (nEquipCount >= 3)
			{
				PlayerShapeDone();
			}
		}
		else
		{
			if (nEquipCount >= 1)
			{
				PlayerShapeDone();
			}
		}
	}

	/// <summary>
	/// Ends the scene change fade started by StartFade.
	/// </summary>
	void PlayerShapeDone()
	{
		UIManager.Inst.ngEventFade.SceneChangeEnd();
	}

	public void SetMainMenu()
	{
		if (UIManager.Inst.ngRoomMenu)
			UIManager.Inst.ngRoomMenu.gameObject.SetActive(!bIsFrienRoom);
		if (UIManager.Inst.ngFriendMenu)
			UIManager.Inst.ngFriendMenu.gameObject.SetActive(bIsFrienRoom);
	}

	/// <summary>
	/// Starts the fade with resource unloading and marks any current GameRoom as moving. It stores
	/// the target room for MoveRoom, which the fade flow calls afterwards.
	/// </summary>
	public void StartFade(int troom)
	{
		UIManager.Inst.ngEventFade.bUnloadResource = true;
		UIManager.Inst.ngEventFade.SceneChangeStart();

		gameroom = Managers.Procedure.CurrentComponent as GameRoom;
		if (gameroom != null)
		{
			gameroom.bIsRoomMove = true;
		}
		nTargetMoveRoom = troom;
	}

	/// <summary>
	/// Dispatches the stored target: 1 goes home, 2 visits a friend, 3 visits from the album. Other
	/// values only refresh the flowers. The target is reset to 0 in every case.
	/// </summary>
	public void MoveRoom()
	{
		if (nTargetMoveRoom == 1)
		{
			GoHome();
		}
		else if (nTargetMoveRoom == 2)
		{
			FriendVisit();
		}
		else if (nTargetMoveRoom == 3)
		{

			FriendVisitInAlbum();
		}

		EnvHouseCommon.HouseFlowerChange(true);

		nTargetMoveRoom = 0;
	}

	/// <summary>
	/// Finds the scene object named Picture_01 and sets the main texture of its materials whose
	/// names contain Picture_01 to the profile image for the given user id.
	/// </summary>
	void ChangePicture(string szUserID)
	{
		GameObject goPic01 = GameObject.Find("Picture_01");

		if (goPic01)
		{
			MeshRenderer mrPic01 = goPic01.GetComponent<MeshRenderer>();

			if (mrPic01)
			{
				Material[] picMaterials = mrPic01.materials;
				foreach (Material mat in picMaterials)
				{
					if (mat)
					{
						if (mat.name.Contains("Picture_01"))
						{
							Texture texPicture = KakaoManager.Instance.GetProfileImg(szUserID);
							mat.SetTexture("_MainTex", texPicture);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Rebuilds the send or the receive dictionary from the packet. Each sender account gets three
	/// bytes from byType1 to byType3. If an account appears twice, the later entry overwrites the
	/// earlier one.
	/// </summary>
	public void ParserHelpList(revPck_ResultHelpList pck, bool bSend)
	{
		if (bSend)
		{
			dicSendHelpList.Clear();
			foreach (HelpAC help in pck.HelpList)
			{
				if (!dicSendHelpList.ContainsKey(help.strSenderAccount))
					dicSendHelpList.Add(help.strSenderAccount, new List<byte> { 0, 0, 0 });

				dicSendHelpList[help.strSenderAccount][0] = help.byType1;
				dicSendHelpList[help.strSenderAccount][1] = help.byType2;
				dicSendHelpList[help.strSenderAccount][2] = help.byType3;
			}
		}
		else
		{
			dicRevHelpList.Clear();
			foreach (HelpAC help in pck.HelpList)
			{
				if (!dicRevHelpList.ContainsKey(help.strSenderAccount))
					dicRevHelpList.Add(help.strSenderAccount, new List<byte> { 0, 0, 0 });

				dicRevHelpList[help.strSenderAccount][0] = help.byType1;
				dicRevHelpList[help.strSenderAccount][1] = help.byType2;
				dicRevHelpList[help.strSenderAccount][2] = help.byType3;
			}
		}
	}

	/// <summary>
	/// Puts the type into the first free (0) slot of the account's three slots. If all three are
	/// taken, the type is dropped.
	/// </summary>
	public void AddSendHelpList(string strAccount, byte type)
	{
		if (!dicSendHelpList.ContainsKey(strAccount))
			dicSendHelpList.Add(strAccount, new List<byte> { 0, 0, 0 });

		for (int i = 0; i < 3; i++)
		{
			if (dicSendHelpList[strAccount][i] == 0)
			{
				dicSendHelpList[strAccount][i] = type;
				break;
			}
		}
	}

	/// <summary>
	/// Slot numbers run from 1 to 3. A slot of 0 wraps to 255 when decremented and is rejected by
	/// the upper bound. A value below 100 gets 100 added once, so a type 2 becomes 102 and a second
	/// call leaves it as is.
	/// </summary>
	public void UpdateRevHelpList(string strAccount, byte slot)
	{
		if (!dicRevHelpList.ContainsKey(strAccount))
			dicRevHelpList.Add(strAccount, new List<byte> { 0, 0, 0 });

		slot -= 1;
		if (slot < 0 || slot > 2)
			return;
		if (dicRevHelpList[strAccount][slot] < 100)
			dicRevHelpList[strAccount][slot] += 100;
	}

	/// <summary>
	/// Fills the first free received slot, in the same way as AddSendHelpList.
	/// </summary>
	public void AddRevHelpList(string strAccount, byte type)
	{
		if (!dicRevHelpList.ContainsKey(strAccount))
			dicRevHelpList.Add(strAccount, new List<byte> { 0, 0, 0 });

		for (int i = 0; i < 3; i++)
		{
			if (dicRevHelpList[strAccount][i] == 0)
			{
				dicRevHelpList[strAccount][i] = type;
				break;
			}
		}
	}

	/// <summary>
	/// Returns the stored list itself, not a copy. An account that is not stored yet is added with
	/// three empty slots as a side effect.
	/// </summary>
	public List<byte> GetSendHelpList(string strAccount)
	{
		if (!dicSendHelpList.ContainsKey(strAccount))
			dicSendHelpList.Add(strAccount, new List<byte> { 0, 0, 0 });

		return dicSendHelpList[strAccount];
	}

	/// <summary>
	/// Counts the non-zero slots. An unknown account returns 0 and, unlike GetSendHelpList, is not
	/// added.
	/// </summary>
	public int GetSendHelpCount(string strAccount)
	{
		int iResult = 0;

		if (dicSendHelpList.ContainsKey(strAccount))
		{
			foreach (byte type in dicSendHelpList[strAccount])
			{
				if (type != 0)
					iResult++;
			}
		}

		return iResult;
	}

	/// <summary>
	/// Returns the album packet's items after an album visit and the normal visit packet's items
	/// otherwise.
	/// </summary>
	public SimpleItemData[] GetEquipItems()
	{
		if (bFriendDBInfo)
			return dataInAlbum.equipItem;
		return data.equipItem;
	}

	/// <summary>
	/// Forgets the friend character reference without disposing it, clears the friend room flag and
	/// hides the friend menu.
	/// </summary>
	public void InitFriendRoomData()
	{
		friendMyself = null;
		bIsFrienRoom = false;

		if (UIManager.Inst.ngFriendMenu)
			UIManager.Inst.ngFriendMenu.gameObject.SetActive(false);
	}
}
