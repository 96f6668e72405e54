/*
 * Runs the player's room scene once its scene has finished loading. Update waits in Load until no
 * level is loading, then calls OnStartRoom(true) to furnish the room, build the local daughter and
 * place the zone NPCs; after that, each frame handles selection input and updates every entity,
 * the room owner and the invited daughters. Friend-room mode, read from Managers.FriendRoomData,
 * switches the owner, the guest-book store and which setup steps run. The other public methods are
 * callbacks: server packet handlers and dialog-script commands that send packets, write results
 * into uiDialog and show follow-up dialogs.
 */
using UnityEngine;
using System.Collections.Generic;

// 방(MyRoom) 상태: 딸과 초대한 딸들, 큐브(집사)와의 대화, 방명록, 축제 신청, 엔딩 시작
public class GameRoom : MonoBehaviour
{
	public enum State
	{
		Load,
		None
	}

	// 엔딩 시작 (개발자 메뉴에서 엔딩 번호로 시험)
	public class EndingDialog
	{
		/// <summary>
		/// Stores the ending number first so that EndingStart, which only reads FamilyData, plays
		/// that ending; when no room instance exists, only the index is set.
		/// </summary>
		public void EndingStart(int nEnding)
		{
			Managers.FamilyData.dwEndingIndex = nEnding;
			if (GameRoom.Inst != null)
				GameRoom.Inst.EndingStart();
		}
	}

	/// <summary>
	/// Holds the most recently awakened room; OnDestroy clears it only if it still points to
	/// itself.
	/// </summary>
	static GameRoom instance;

	public ConAnimation conAnimation;
	public UIFestival uiFestival;
	public EndingDialog endingDialog;
	/// <summary>
	/// -2 means no press is pending; otherwise it is the m_nInviteNum of the daughter under the
	/// pointer when the button went down.
	/// </summary>
	public int clickEntityNum = -2;
	/// <summary>
	/// Set elsewhere to request a move to a friend's room; Update performs the move only after the
	/// fade finishes, then clears the flag so it happens once.
	/// </summary>
	public bool bIsRoomMove = false;

	State state = State.Load;
	EntityMyself selectEntity;

	public static GameRoom Inst
	{
		get { return instance; }
	}

	void Awake()
	{
		// The instance is published in Awake, so other objects can reach GameRoom.Inst before the
		// first Update runs.
		instance = this;
		conAnimation = new ConAnimation();
		uiFestival = new UIFestival();
		endingDialog = new EndingDialog();
		// 방 입력의 가운데(딸이 서 있는 자리)를 누르면 딸의 메뉴(표정, 꾸미기, 가구)를 연다.
		if (UIManager.Inst.ngRoomInput != null)
			UIEventListener.Get(UIManager.Inst.ngRoomInput.centerListener.gameObject).onClick = OnClickDaughter;
	}

	void OnClickDaughter(GameObject go)
	{
		if (UIManager.Inst.ngEmotion != null && !Managers.uiDialog.active)
			UIManager.Inst.ngEmotion.SetActive(true);
	}

	void OnDestroy()
	{
		// Checks identity so that destroying an older room cannot null out a newer room's
		// instance.
		if (instance == this)
			instance = null;
		selectEntity = null;
		if (UIManager.Inst != null && UIManager.Inst.ngSendButton != null)
			UIManager.Inst.ngSendButton.ShowButton(false, false);	// 고른 딸의 버튼도 거둔다 (꾸미기 등 방을 떠날 때)
	}

	void Update()
	{
		switch (state)
		{
			case State.Load:
				// Setup is held back until the asset bundle manager is absent or has finished
				// loading the level, so OnStartRoom sees the scene's objects.
				if (AssetBundleManager.Instance == null || AssetBundleManager.Instance.IsLoadingLevel == false)
				{
					state = State.None;
					OnStartRoom(true);
				}
				break;

			case State.None:
				UpdateInput();
				// Iterates a copy of the entity values because an entity's Update may add or
				// remove entities, and changing a Dictionary while enumerating it throws.
				foreach (Entity en in new List<Entity>(EntityMgr.Instance.Mgr.Values))
					en.Update();
				EntityMyself owner = GetRoomOwner();
				// The owner gets an extra Update only when it is a friend's daughter rather than
				// the local one, so the local entity is not updated twice in one frame.
				if (owner != null && owner != EntityMgr.Instance.GetEntityMySelf())
					owner.Update();
				foreach (EntityMyself invite in EntityMgr.Instance.dicInviteChar.Values)
				{
					if (invite == null)
						continue;
					invite.Update();
					invite.updateAniRepeat();
				}
				if (owner != null)
					owner.updateAniRepeat();
				conAnimation.Update();

				// 친구 방 이동 페이드가 끝나면 방을 옮긴다.
				if (bIsRoomMove && UIManager.Inst.ngEventFade != null && UIManager.Inst.ngEventFade.IsDone())
				{
					bIsRoomMove = false;
					Managers.FriendRoomData.MoveRoom();
				}
				break;
		}
	}

	void FixedUpdate()
	{
		// Physics steps run only after setup, matching Update, so entities are never stepped
		// before OnStartRoom.
		if (state != State.None)
			return;

		foreach (Entity en in new List<Entity>(EntityMgr.Instance.Mgr.Values))
			en.FixedUpdate();
	}

	void OnGUI()
	{
		EntityMgr.Instance.PlayerInputEvent();
	}

	EntityMyself GetRoomOwner()
	{
		// In a friend's room the friend's daughter is the owner when present; in every other case
		// it is the local daughter.
		if (Managers.FriendRoomData.bIsFrienRoom && Managers.FriendRoomData.friendMyself != null)
			return Managers.FriendRoomData.friendMyself;
		return EntityMgr.Instance.GetEntityMySelf();
	}

	// 방에 들어왔을 때(처음, 친구 방에서 돌아왔을 때) 방을 꾸미고 딸을 세운다.
	public void OnStartRoom(bool bFirst)
	{
		EntityMyself myself = EntityMgr.Instance.GetEntityMySelf();
		// A missing local daughter is built only on the first entry; on later calls a missing
		// entity stays missing.
		if (myself == null && bFirst)
			myself = CreateMyself();

		// Position, physics, input and appearance are reset only in the player's own room; in a
		// friend's room the local daughter is left untouched.
		if (myself != null && !Managers.FriendRoomData.bIsFrienRoom)
		{
			myself.PlayerPosSetting();
			myself.SettingRigidbody();
			myself.bInputCheck = true;
			myself.ShadowSetting(true);
			myself.SetCharacterState();
			myself.OnCharacterStateChanged();
		}

		// Selection is cleared on every entry so no previously chosen guest keeps input or the
		// send button.
		selectEntity = null;
		clickEntityNum = -2;
		if (UIManager.Inst.ngSendButton != null)
			UIManager.Inst.ngSendButton.ShowButton(false, false);	// 고른 딸의 버튼도 거둔다

		// First-entry work: close the intro screens, set up room objects, furnish the house, then
		// spawn NPCs. Furniture and pets are skipped in a friend's room.
		if (bFirst)
		{
			UIManager.Inst.DestroyIntro();	// 로딩 화면과 로그인 화면을 닫는다
			Managers.evnMgr.SettingRoomObject();
			if (!Managers.FriendRoomData.bIsFrienRoom)
				EquipMyHouse();
			EntityMgr.Instance.CreateReadyNpcObject();
			CreateRoomNpc();
			if (!Managers.FriendRoomData.bIsFrienRoom)
				EntityMgr.Instance.petContainer.InitAllPetPosition();	// 방에 놓아 둔 펫

			EntityMgr.Instance.DelInviteChar();	// 지난 씬과 함께 사라진 초대한 딸들
		}
		// 처음이나 친구 방에서 돌아왔을 때: 초대한 딸들의 목록을 다시 받아 세운다
		if (Managers.FamilyData.child.roomInvite != null && !Managers.FriendRoomData.bIsFrienRoom)
			Managers.Packet.SendInviteRoomList(Managers.FamilyData.Userid, Managers.FamilyData.child.name);

		if (UIManager.Inst.ngStatus)
			UIManager.Inst.ngStatus.SetFriendRoom(Managers.FriendRoomData.bIsFrienRoom);
		if (UIManager.Inst.ngEventFade)
			UIManager.Inst.ngEventFade.SceneInfoEnd();
	}

	// 내 딸 엔티티가 아직 없으면 가족 데이터(딸의 외모)로 만든다.
	EntityMyself CreateMyself()
	{
		ChildData child = Managers.FamilyData.child;
		UserIn user = new UserIn();
		user.sid = EntityMgr.Instance.MySocketID;
		user.ucid = (int)child.ucid;
		user.strName = Managers.FamilyData.szName;
		user.strDaughter = child.name;
		user.byHairType = (byte)child.hairType;
		user.byHairColor = (byte)child.hairColor;
		user.bySkinColor = (byte)child.skinColor;
		user.byEyeColor = (byte)child.eyeColor;
		user.byTatooType = (byte)child.TatooType;
		user.nCustomEyeShadow = (int)child.nCustomEyeShadow;
		user.nCustomEyelashes = (int)child.nCustomEyelashes;
		user.nCustomBrush = (int)child.nCustomBrush;
		user.nCustomLib = (int)child.nCustomLib;
		// Packs two values into one int: the face type in the low four bits and the eyebrow colour
		// shifted left by 4. For example, face 3 with eyebrow colour 2 gives 3 | 32 = 35.
		user.nFaceType = (int)child.nCustomFace | ((int)child.nCustomEyeBrowClr << 4);
		foreach (EquipItem item in EntityMgr.Instance.playerInventory.EquipItemList.Values)
			user.EquipList.Add(item);

		EntityMyself myself = new EntityMyself();
		myself.EntityCharBuild(user);
		EntityMgr.Instance.InsertEntity(myself);
		return myself;
	}

	// 장착한 가구와 벽지, 바닥재를 방의 가구 자리에 놓는다.
	void EquipMyHouse()
	{
		// Slots are reset before equipping so that items from a previous furnishing are not kept.
		EnvHouseCommon.InitHouseSlots();
		foreach (KeyValuePair<short, EquipItem> item in EntityMgr.Instance.playerInventory.EquipItemList)
		{
			EquipItem equip = item.Value;
			if (!EnvHouseCommon.IsFurnitureItem(equip.dwItemID) && !EnvHouseCommon.IsInteriorMaterialItem(equip.dwItemID))
				continue;
			// When dwExp is positive it is passed in place of the item ID, together with the extra
			// attributes. The wall slot always takes that detailed call, using the item ID when
			// dwExp is zero, so its wall colour is applied.
			if (equip.dwExp > 0 || item.Key == (short)UIIconType.WallSlot)
				EnvHouseCommon.EquipSlotItem((UIIconType)item.Key, equip.dwExp > 0 ? equip.dwExp : equip.dwItemID, equip.byValue, equip.byLevel, equip.dwPosEnchant, equip.dwWallColor);
			else
				EnvHouseCommon.EquipSlotItem((UIIconType)item.Key, equip.dwItemID);
		}
	}

	// 이 존의 NPC (큐브 등)를 NPC 위치 테이블로 세운다.
	void CreateRoomNpc()
	{
		foreach (GameTableStruct.NPC_POS_TABLE pos in Managers.table.m_tbl_NpcPos.Values)
		{
			// Only positions for the current zone are used; entries with bMOBType 1 are skipped.
			if (pos.wZoneID != Managers.Procedure.sCurZoneID || pos.bMOBType == 1)
				continue;
			Entity old;
			// An NPC is rebuilt when it has no entry or its game object is gone; the stale entry
			// is then overwritten through the indexer below.
			if (EntityMgr.Instance.ObjectMgr.TryGetValue(pos.wID, out old) && old.entityGO != null)
				continue;	// 다른 씬을 다녀오면 NPC 오브젝트는 씬과 함께 사라졌다: 다시 세운다

			GameTableStruct.NPCMOB_TABLE mob;
			// A position whose NPC ID has no row in the NPC table is skipped silently.
			if (!Managers.table.m_tbl_NpcMob.TryGetValue(pos.wNPCID, out mob))
				continue;

			EntityNpc npc = new EntityNpc(pos.wNPCID, pos.wNPCID, pos.wID);
			npc.EntityNpcBuild(mob.szName, mob.szModelName, new Vector3(pos.fX, pos.fY, pos.fZ), new Vector3(0.0f, pos.wDirection, 0.0f), pos.fScale);
			EntityMgr.Instance.ObjectMgr[pos.wID] = npc;
			EntityMgr.Instance.InsertEntity(npc);
		}
	}

	#region 캐릭터 선택
	void UpdateInput()
	{
		// A press over UI is ignored, and a press on empty ground records -2, so the release below
		// does nothing.
		if (Input.GetMouseButtonDown(0) && !IsClickUI())
		{
			EntityMyself ent = EntityMgr.Instance.GetPickingPlayer();
			clickEntityNum = ent != null ? ent.m_nInviteNum : -2;
		}

		if (Input.GetMouseButtonUp(0))
		{
			// Selection needs the press and the release to land on the same daughter (same invite
			// number). Releasing on the owner clears the selection. The pending press is reset
			// after every release.
			if (!IsClickUI() && clickEntityNum > -2)
			{
				EntityMyself ent = EntityMgr.Instance.GetPickingPlayer();
				if (ent != null && ent.m_nInviteNum == clickEntityNum)
					SetSelectPlayer(ent == GetRoomOwner() ? null : ent);
			}
			clickEntityNum = -2;
		}
	}

	public EntityMyself GetSelectPlayer()
	{
		return selectEntity;
	}

	// 초대한 딸을 고르면 좌우 이동, 버튼이 그 딸을 향한다. null 이면 방 주인.
	public void SetSelectPlayer(EntityMyself entity)
	{
		EntityMyself owner = GetRoomOwner();
		// The previously selected guest is stopped and re-animated only when the selection
		// actually changes, so it does not keep walking unattended.
		if (selectEntity != null && selectEntity != entity)
		{
			selectEntity.StopMove();
			selectEntity.AnimationUpdate();
		}

		// Passing the owner is treated like null. The owner's own input is enabled only while no
		// guest is selected, so exactly one daughter responds to movement.
		selectEntity = (entity == owner) ? null : entity;
		EntityMgr.Instance.InputType = EntityMgr.InputState.None;
		if (owner != null)
			owner.bInputCheck = (selectEntity == null);

		if (UIManager.Inst.ngSendButton != null)
			UIManager.Inst.ngSendButton.ShowButton(selectEntity != null, selectEntity != null && selectEntity.AniRepeat);
	}

	public bool IsClickUI()
	{
		// Reports the pointer as busy when a full UI panel or dialog is open, the pet-position
		// panel is shown, an ending is running, or the last UI raycast hit anything other than the
		// room input collider.
		if (UIManager.Inst.bShowUI || Managers.uiDialog.active)
			return true;
		if (UIManager.Inst.ngPetPosition && UIManager.Inst.ngPetPosition.gameObject.activeSelf)
			return true;
		if (UIManager.Inst.ngEndingCollider && UIManager.Inst.ngEndingCollider.IsEnding())
			return true;
		if (UICamera.lastHit.collider != null && (UIManager.Inst.ngRoomInput == null || UIManager.Inst.ngRoomInput.transform != UICamera.lastHit.transform))
			return true;
		return false;
	}
	#endregion

	#region 초대
	public void RecvInviteRoomList(revPck_InviteDaughterList pck)
	{
		if (Managers.FamilyData.child.roomInvite != null)
			Managers.FamilyData.child.roomInvite.RecvInviteRoomList(pck);
	}

	public void RecvInviteRoomListFeature(revPck_InviteDaughterFeature pck)
	{
		InvitedDaughters invite = Managers.FamilyData.child.roomInvite;
		if (invite == null)
			return;

		invite.RecvInviteRoomListFeature(pck);
		foreach (KeyValuePair<int, EntityMyself> pair in EntityMgr.Instance.dicInviteChar)
		{
			// Only entities with a live game object and an invite number from 0 to 14 are moved.
			// Each is placed on the floor at (fPoint1, 0, fPoint2) from its invite entry.
			if (pair.Value == null || pair.Value.entityGO == null || pair.Key < 0 || pair.Key >= 15)
				continue;

			InviteDaughterInfo info = invite.GetInvitedDaughter(pair.Key);
			if (info != null)
				pair.Value.entityGO.transform.position = new Vector3(info.fPoint1, 0.0f, info.fPoint2);
		}
	}

	public void Recv_InviteDaughterInsertFeature(InviteDaughterInsertFeature pck)
	{
		InvitedDaughters invite = Managers.FamilyData.child.roomInvite;
		if (invite == null)
			return;

		// A single new invite is stored, then wrapped in a one-entry list packet with byCount 1,
		// so it is positioned by the same code as a full list.
		invite.SetInvite(pck.info.byInviteNum, pck.info);
		revPck_InviteDaughterFeature feature = new revPck_InviteDaughterFeature();
		feature.byCount = 1;
		feature.InviteList.Add(pck.feature);
		RecvInviteRoomListFeature(feature);
	}
	#endregion

	#region 큐브(집사), 딸과의 대화 명령 (대화 스크립트에서)
	// "Communion/대화종류"
	public void sendCommunicationGirl(string szType)
	{
		sendPck_Talk pck = new sendPck_Talk();
		byte byType;
		// A non-numeric type string leaves byType at 0, because TryParse writes 0 on failure, so a
		// talk of type 0 is still sent.
		byte.TryParse(szType, out byType);
		pck.byTalkType = byType;
		Managers.Packet.sendScheduleTalk(pck);
	}

	// "Cuve/명령/값": 용돈, 훈계, 다이어트, 치료, 공헌도
	public void sendCommunicationCuve(string[] ss)
	{
		// A command without a second token is dropped without advancing the dialog.
		if (ss.Length < 2)
			return;

		switch (ss[1])
		{
			case "PocketMoney":	Managers.Packet.sendSchedulePocketMoney(new sendPck_PocketMoney()); break;
			case "Preaching":	Managers.Packet.sendSchedulePreaching(new sendPck_Preaching()); break;
			case "Cure":		Managers.Packet.sendScheduleCure(); break;
			case "Contribution":	Managers.Packet.sendScheduleContribution(); break;
			case "Prince":		Managers.Packet.sendSchedulePrince(new sendPck_SchedulePrince()); break;
			case "Rest":		Managers.Packet.sendScheduleRestMenu(new sendPck_ScheduleRestMenu()); break;
			case "Diet":
			{
				sendPck_Diet pck = new sendPck_Diet();
				byte byDiet = 0;
				// The diet type is the optional third token; when it is missing or not a byte,
				// type 0 is sent.
				if (ss.Length > 2)
					byte.TryParse(ss[2], out byDiet);
				pck.byDietType = byDiet;
				Managers.Packet.sendScheduleDiet(pck);
				break;
			}
			default:
				// An unrecognised command sends nothing and just advances the dialog, so the
				// script does not stall.
				Managers.uiDialog.NextData();
				break;
		}
	}

	// "Personal/Enter" 인맥 들어가기, "Personal/Talk" 인맥 대화
	public void sendManConnection(string[] ss)
	{
		if (ss.Length > 1 && ss[1] == "Talk")
			Managers.Packet.sendScheduleTalkManConnection(new sendPck_TalkManConnection());
		else
			Managers.Packet.sendScheduleEnterManConnection(new sendPck_EnterManConnection());
	}

	// "Love" 연애 시작, "Love/번호" 연애 선택지
	public void sendLove(string[] ss)
	{
		byte bySelect;
		// A second token that parses as a byte answers a love choice; anything else, including no
		// token, starts a new love event.
		if (ss.Length > 1 && byte.TryParse(ss[1], out bySelect))
			Managers.Packet.sendScheduleLoveResult(bySelect);
		else
			Managers.Packet.sendScheduleLove(new sendPck_Love());
	}

	public void sendSalary(string[] ss)
	{
		Managers.Packet.sendScheduleSalary(new sendPck_ScheduleSalary());
	}

	// 대화문의 {f1} 에 다이어트 비용
	public void funcDietCost()
	{
		Managers.uiDialog.resultItem = Managers.scheduleDialog.nDietCost.ToString();
	}

	void ShowResult(string szDialog)
	{
		Managers.uiDialog.SetDialog(szDialog, DialogExcuteType.InsertExcute);
	}

	public void parserTalk(revPck_Talk pck)					{ ShowResult("Talk_result"); }
	/// <summary>
	/// Cure clears the disease flag and rebuilds the daughter's look before showing the success
	/// text.
	/// </summary>
	public void parserCure(revPck_Cure pck)					{ Managers.FamilyData.child.Disease = 0; RefreshCharacter(); ShowResult("Event_Town_Hospital_success"); }
	public void parserPocketMoney(revPck_PocketMoney pck)	{ ShowResult("PocketMoney_result"); }
	public void parserPreaching(revPck_Preaching pck)		{ ShowResult("Preaching_result"); }
	public void parserLove(revPck_Love pck)					{ ShowResult("Love_result"); }
	public void parserContribution(revPck_ScheduleContribution pck)	{ ShowResult("Event_Town_Church_success"); }
	public void parserTalkManConnection(revPck_TalkManConnection pck)	{ ShowResult("Personal_talk"); }

	public void parserDiet(revPck_Diet pck)
	{
		Managers.FamilyData.child.byDietType = pck.byDietType;
		ShowResult("Diet_result");
	}

	public void parserEnterManConnection(revPck_EnterManConnection pck)
	{
		UIManager.Inst.ngStatus.conversationBubble.parserEnterManConnection(pck.byPrince);
	}

	public void parserLoveResult(byte byResult)
	{
		// A result of 1 means success; every other value shows the failure text.
		ShowResult(byResult == 1 ? "Love_success" : "Love_fail");
	}

	// 왕자가 나타나는 곳 (세 지역)
	public void parserPrince(revPck_Prince pck)
	{
		// The three area numbers are joined for the dialog; for example, areas 1, 3 and 2 become
		// "1,3,2".
		Managers.uiDialog.resultName = pck.byAreaType1 + "," + pck.byAreaType2 + "," + pck.byAreaType3;
		ShowResult("Prince_result");
	}

	// 급료
	public void parserSalary(revPck_Salary pck)
	{
		// Any result other than 1 shows the failure text and leaves the gold unchanged.
		if (pck.byResult != 1)
		{
			ShowResult("Salary_fail");
			return;
		}

		// The paid amount is added to gold and also written into resultItem for the result dialog.
		Managers.FamilyData.gold += pck.dwMoney;
		Managers.uiDialog.resultItem = pck.dwMoney.ToString();
		ShowResult("Salary_result");
	}

	// 쉬기 메뉴: 쉬는 날의 능력치 변화를 상태창에서 보인다.
	public void parserScheduleRest(revPck_RestMenu pck)
	{
		if (UIManager.Inst.ngStatus)
			UIManager.Inst.ngStatus.StartRestEvent();
	}

	public void parserUpdateAblity(revPck_UpdateAbility pck)
	{
		if (UIManager.Inst.ngStatus)
			UIManager.Inst.ngStatus.UpdateMyStats();
	}

	void RefreshCharacter()
	{
		EntityMyself myself = EntityMgr.Instance.GetEntityMySelf();
		// Skipped while bSaveStatusUpdate is set, so the appearance is not rebuilt while that flag
		// is on.
		if (myself != null && !myself.bSaveStatusUpdate)
		{
			myself.SetCharacterState();
			myself.OnCharacterStateChanged();
		}
	}
	#endregion

	#region 방명록
	/// <summary>
	/// Resolves on each access to the friend's or the player's own guest-book store, so all
	/// handlers below write to the store of the room being shown.
	/// </summary>
	Dictionary<int, PckGuestBookText> GuestBookData
	{
		get { return Managers.FriendRoomData.bIsFrienRoom ? Managers.FriendRoomData.dicGuestBookTextData : Managers.FamilyData.dicGuestBookTextData; }
	}

	void UpdateGuestBook(NGGuestBook.eUpdateType type)
	{
		if (UIManager.Inst.ngGuestBook != null && UIManager.Inst.ngGuestBook.gameObject.activeSelf)
			UIManager.Inst.ngGuestBook.UpdateGuestBook(type);
	}

	public void ParserGuestBookText(revPck_GuestBookText pck)
	{
		if (pck.byResult != 1)
			return;
		// Insert or replace by message ID, so a resent message overwrites the earlier copy rather
		// than duplicating it.
		GuestBookData[pck.guestBookText.dwID] = pck.guestBookText;
		UpdateGuestBook(NGGuestBook.eUpdateType.eVisitText);
	}

	public void ParserGuestBookTextList(revPck_GuestBookTextList pck)
	{
		foreach (PckGuestBookText text in pck.listGuestBookText)
			GuestBookData[text.dwID] = text;
		UpdateGuestBook(NGGuestBook.eUpdateType.eAll);
	}

	public void ParserGuestBookTextDelete(int dwMessageID, int dwTotalCount)
	{
		// Removing an unknown ID is a no-op. The total visit count is kept only for the player's
		// own room.
		GuestBookData.Remove(dwMessageID);
		if (!Managers.FriendRoomData.bIsFrienRoom)
			Managers.FamilyData.dwTotalVisitTextCount = dwTotalCount;
		UpdateGuestBook(NGGuestBook.eUpdateType.eVisitText);
	}

	public void ParserGuestBookTextDeleteAll(byte byResult)
	{
		if (byResult != 1)
			return;
		GuestBookData.Clear();
		if (!Managers.FriendRoomData.bIsFrienRoom)
			Managers.FamilyData.dwTotalVisitTextCount = 0;
		UpdateGuestBook(NGGuestBook.eUpdateType.eVisitText);
	}

	public void ParserGuestBookNoticeWrite(revPck_GuestBookNoticeWrite pck)
	{
		if (pck.byResult != 1)
			return;
		if (!Managers.FriendRoomData.bIsFrienRoom)
			Managers.FamilyData.szGuestBookNotice = pck.szNotice;
		UpdateGuestBook(NGGuestBook.eUpdateType.eNotice);
	}
	#endregion

	#region 엔딩
	// 엔딩 연출 시작
	public void EndingStart()
	{
		// Ending mode is flagged before the ending UI is loaded, so StartEnding runs with the
		// flags already set. The start is skipped if NGEndDirect is still null after
		// LoadFromPreLoad.
		Managers.FamilyData.bEndingMode = true;
		UIManager.Inst.bEndingSequences = true;
		UIManager.Inst.LoadFromPreLoad("NGEndDirect");
		if (UIManager.Inst.ngEndDirect != null)
			UIManager.Inst.ngEndDirect.StartEnding();
	}

	// 대화 스크립트 "Ending/Start", "Ending/Letter", "Ending/End"
	public void SetEndingDialog(string[] ss)
	{
		// A missing sub-command becomes empty and matches no case, but the dialog still advances
		// below, as it does for every command.
		string szCmd = ss.Length > 1 ? ss[1] : string.Empty;
		switch (szCmd)
		{
			case "Start":	EndingStart(); break;
			case "Letter":	Managers.uiDialog.SetDialog("EndingLetter_start", DialogExcuteType.InsertExcute); break;
			case "End":
				if (UIManager.Inst.ngEndDirect != null)
					UIManager.Inst.ngEndDirect.funcEnd();
				break;
		}
		Managers.uiDialog.NextData();
	}
	#endregion
}
