/*
 * Builds outgoing requests and applies incoming server replies for buffs, warps, items, pets,
 * character names, endings, the store and the schedule calendar. Senders either fill a sendPck_
 * object and pass it to SendPacket with a log name, a main message byte and a sub-message byte, or
 * write fields into a raw sendPacket in the order the server reads them and pass its Data to
 * SendPck. Parsers read a revPacket, either with makeClass into a revPck_ object or value by value
 * with ReadBYTE/ReadDWORD. They then write into Managers.FamilyData.child, the entity manager or
 * shop and status panels. Some replies send follow-up requests: recreate and ending-scene replies
 * call sendCharacterLoad, the ending schedule and AgeCheck call sendScheduleUpdateAge, and
 * schedule progress calls sendMyInfoStateReq. ParserDayIndex sets child.curDate before it calls
 * AgeCheck, which reads that date.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public partial class PacketHandler : MonoBehaviour {

	/// <summary>
	/// byType picks the action on the child's buffList. 1 appends a new buffData from byCnt and
	/// dwBuffID, 2 overwrites the data of the first entry with that ID, and 3 removes the first
	/// entry with that ID. Other type values, and updates or removals for an ID not in the list,
	/// change nothing. Add does not check for an existing ID, so two type-1 packets for one ID
	/// leave two entries, and later updates and removals reach only the first.
	/// </summary>
	public void parserMyInfoBuff(revPacket packet)
	{
		Managers.DebugLog("parserMyInfoBuff", 1);
		revPck_MyInfoBuff buff = new revPck_MyInfoBuff();
		packet.makeClass(buff);
		if(buff.byType == 1) // 버프 획득
		{
			Managers.FamilyData.child.buffList.Add(new buffData((int)buff.byCnt, buff.dwBuffID));

			// The list is re-sorted after every add because Add alone appends at the end, out of
			// BuffIconComparer order.
			Managers.FamilyData.child.buffList.Sort(new BuffIconComparer());
		}
		else if(buff.byType == 2) // 버프 갱신
		{
			// Find returns the first match or null. The incoming ID is cast to int to compare with
			// the stored one.
			buffData buff1 = Managers.FamilyData.child.buffList.Find(x => x.dwBuffID == (int)buff.dwBuffID);
			if(buff1 != null)
			{
				buff1.data = (int)buff.byCnt;
			}
		}
		else if(buff.byType == 3) // 버프 해제
		{
			buffData buff2 = Managers.FamilyData.child.buffList.Find(x => x.dwBuffID == (int)buff.dwBuffID);
			if(buff2 != null)
			{
				Managers.FamilyData.child.buffList.Remove(buff2);
			}
		}
	}

	public void parserUserWarp(revPacket packet)
	{
		// Only logs. The packet body is never read.
		Managers.DebugLog("parserUserWarp", 1);
	}

	public void sendUserWarp()
	{
		// Sends just the sync message byte, with no sub-message and no payload object.
		SendPacket("sendUserWarp",(byte)PacketType._CG_SYNC.MSG_CG_SYNC_USER_WARP_REQ);
	}

	public void sendUserRegion(sendPck_userRegion data)
	{
		// These sync messages pass 0 as the sub-message byte, while item messages pass a
		// _CG_ITEM_MSG value there.
		SendPacket("sendUserRegion",(byte)PacketType._CG_SYNC.MSG_CG_SYNC_USERREGION_NTY,0,data);
	}
	
	public void sendUserMove(sendPck_userMove data)

	{
		// Passes string.Empty as the log name instead of a method name.
		SendPacket(string.Empty,
		           (byte)PacketType._CG_SYNC.MSG_CG_SYNC_USERMOVE_NTY,0,data);
	}

	public void sendWarpRequest(sendPck_warpRequest data)
	{
		SendPacket("sendWarpRequest",(byte)PacketType._CG_TEAM.MSG_CG_TEAM_WARP_REQUEST_REQ,0,data);
	}

	public void sendChatCommand(sendPck_chatCommand data)
	{
		// The second byte here is an eGUActID value, not a PacketType sub-message.
		SendPacket("sendChatCommand",(byte)PacketType._CG_CHAT.MSG_CG_CHAT_CMD_REQ,(byte) eGUActID.CHAT_QUEST_RESULT_NTY,data);
	}
	public void sendItemMoney()
	{
		SendPacket("sendItemMoney",(byte)PacketType._CG_ITEM.MSG_CG_ITEM_MSG,(byte)PacketType._CG_ITEM_MSG.MSG_CG_ITEM_OWNED_MONEY_REQ);
	}

	public void SendItemPckMove(byte fType, short fSlot, int fItemID, byte tType, short tSlot, int tItemID)
	{
		// Copies the six arguments into a move packet and hands it to Managers.Packet rather than
		// this instance. When Managers.Packet is null, the move is dropped without a send or a
		// log.
		sendPck_ItemMove data = new sendPck_ItemMove();

		data.fromType =  fType;
		data.fromSlot =  fSlot;
		data.fromItemID= fItemID;
		data.toType   =  tType;
		data.toSlot   =  tSlot;
		data.toItemID =  tItemID;

		if(Managers.Packet != null)
			Managers.Packet.sendItemMove(data);
	}


	public void sendItemMove(sendPck_ItemMove data)
	{
		// The log text lists both ends of the move. For fromType 1, fromSlot 3, fromItemID 500 it
		// contains "From : 1,3,500".
		SendPacket("sendChatCommand: From : "+ data.fromType + "," + data.fromSlot + "," + data.fromItemID + 
                   " To : " + data.toType + "," + data.toSlot + "," + data.toItemID ,
                   (byte)PacketType._CG_ITEM.MSG_CG_ITEM_MSG,(byte)PacketType._CG_ITEM_MSG.MSG_CG_ITEM_MOVE_REQ,data);
	}
	
	public void sendItemBreak(sendPck_ItemBreak data)
	{
		SendPacket("sendItemBreaksSlot : " + data.sSlot + ", nItemID : " + data.nItemID + ", sCount : " + data.sCount + ", byType : " + data.byType,
		           (byte)PacketType._CG_ITEM.MSG_CG_ITEM_MSG,(byte)PacketType._CG_ITEM_MSG.MSG_CG_ITEM_BREAKS_REQ,data);
	}
	
	public void sendItemUse(short slot , int itemID, byte byInvenType)
	{
		// byInvenType tells the server which inventory the slot number refers to.
		sendPck_ItemUse data = new sendPck_ItemUse();
		data.sSlot = slot;
		data.nItemID = itemID;
		data.byInvenType = byInvenType;
		SendPacket("sendItemUse",(byte)PacketType._CG_ITEM.MSG_CG_ITEM_MSG,(byte)PacketType._CG_ITEM_MSG.MSG_CG_ITEM_USE_REQ,data);
	}
	
	// 도박 사용 요청 ITEM_GAMBLE
	public void sendItemGamble(byte byType, byte byLevel)
	{
		sendPck_ItemGamble data = new sendPck_ItemGamble();
		data.byGambleType = byType;
		data.byLevel = byLevel;
		SendPacket("sendItemGamble",(byte)PacketType._CG_ITEM.MSG_CG_ITEM_MSG,(byte)PacketType._CG_ITEM_MSG.MSG_CG_ITEM_GAMBLE_REQ,data);
	}
	// 룰렛 사용 요청 ITEM_RULLET
	public void sendItemRullet()
	{
		// Sends a freshly created sendPck_ItemRullet with no fields set.
		sendPck_ItemRullet data = new sendPck_ItemRullet();
		SendPacket("sendItemRullet",(byte)PacketType._CG_ITEM.MSG_CG_ITEM_MSG,(byte)PacketType._CG_ITEM_MSG.MSG_CG_ITEM_RULLET_START_REQ,data);
	}
	// 헤어 바꾸기 요청 
	public void sendItemChangeFace(byte byHairType, byte byHairColor, byte byEyeColor, byte bySkinColor, byte byTatooType, int nCustomEyeShadow, int nCustomEyelashes, int nCustomBrush, int nCustomLib, int nFaceType)
	{
		// Each of the ten appearance arguments is copied one to one into the packet. The debug log
		// is written only after the send call.
		sendPck_ItemChangeFace data = new sendPck_ItemChangeFace();
		data.byHairType = byHairType;
		data.byHairColor = byHairColor;
		data.byEyeColor = byEyeColor;
		data.bySkinColor = bySkinColor;
		data.byTatooType = byTatooType;
		data.nCustomEyeShadow = nCustomEyeShadow;
		data.nCustomEyelashes = nCustomEyelashes;
		data.nCustomBrush = nCustomBrush;
		data.nCustomLib = nCustomLib;
		data.nFaceType = nFaceType;
		
		SendPacket("sendItemChangeFace",(byte)PacketType._CG_ITEM.MSG_CG_ITEM_MSG,(byte)PacketType._CG_ITEM_MSG.MSG_CG_ITEM_CHANGE_FACE_REQ,data);
		
		Managers.DebugLog("[ChangeFace]hairType : " + byHairType 
		             	+ ", hairColor : " + byHairColor 
		             	+ ", eyeColor : " + byEyeColor
		             	+ ", skinColor : " + bySkinColor
		             	+ ", nCustomEyeShadow : " + nCustomEyeShadow
		             	+ ", nCustomEyelashes : " + nCustomEyelashes
		             	+ ", nCustomBrush : " + nCustomBrush
		             	+ ", nCustomLib : " + nCustomLib
		             	+ ", nFaceType : " + nFaceType);
	}


	public void sendItemChangeOption(short fromSlot, int fromItemID, byte toType, short toSlot, int toItemID, byte byInvenType)
	{
		// Only the target side carries a type byte. The source is given by slot, item ID and
		// byInvenType.
		sendPck_ItemChangeOption data = new sendPck_ItemChangeOption();
		data.fromSlot = fromSlot;
		data.fromItemID = fromItemID;
		data.toType = toType;
		data.toSlot = toSlot;
		data.toItemID = toItemID;
		data.byInvenType = byInvenType;

		SendPacket("sendItemChangeOption"+ "fromItem : " + fromSlot + ", " + fromItemID + 
				                   " ToItem :" + toType + ", " + toSlot + ", " + toItemID,
		           (byte)PacketType._CG_ITEM.MSG_CG_ITEM_MSG,(byte)PacketType._CG_ITEM_MSG.MSG_CG_ITEM_CHANGE_OPTION_REQ,data);
	}
	
	// 도박 코인구매 ITEM_BUY_GAMBLE_COIN
	public void sendItemBuyGambleCoin()
	{
		// Unlike the other coin and slot purchases below, this one does not call ShopBuyStart.
		sendPck_ItemBuyGambleCoin data = new sendPck_ItemBuyGambleCoin();
		SendPacket("sendItemBuyGambleCoin",(byte)PacketType._CG_ITEM.MSG_CG_ITEM_MSG,(byte)PacketType._CG_ITEM_MSG.MSG_CG_ITEM_BUY_GAMBLE_COIN_REQ,data);
	}
	
	// 룰렛 코인구매 ITEM_BUY_RULLET_COIN
	public void sendItemBuyRulletCoin(byte byCount)
	{
		sendPck_ItemBuyRulletCoin data = new sendPck_ItemBuyRulletCoin();
		data.byCount = byCount;			//1회의 구매가능량
		SendPacket("sendItemBuyRulletCoin",(byte)PacketType._CG_ITEM.MSG_CG_ITEM_MSG,(byte)PacketType._CG_ITEM_MSG.MSG_CG_ITEM_BUY_RULLET_COIN_REQ,data);
		// ShopBuyStart follows the send on these purchase paths. ParserStoreTranPresent calls
		// ShopBuyEnd.
		UIManager.Inst.ngShop.ShopBuyStart();
	}
	
	// 아이템슬롯확장구매 ITEM_BUY_ADD_MAX_INVEN_SLOT
	public void sendItemAddMaxInvenSlot(byte type)
	{
		sendPck_ItemBuyAddMaxInvenSlot data = new sendPck_ItemBuyAddMaxInvenSlot();
		data.byType = type; //ITEM_ADD_MAX_INVEN_SLOT_TYPE 1 : 조합석 2: 가방 3: 펫 가방 4: 대표 가방
		SendPacket("sendItemAddMaxInvenSlot",(byte)PacketType._CG_ITEM.MSG_CG_ITEM_MSG,(byte)PacketType._CG_ITEM_MSG.MSG_CG_ITEM_BUY_ADD_MAX_INVEN_SLOT_REQ,data);
		UIManager.Inst.ngShop.ShopBuyStart();
	}
	// 엔딩슬롯확장구매 ITEM_BUY_ADD_MAX_ENDING_SLOT
	public void sendItemAddMaxEndingSlot(byte byAddAlbum = 0)
	{
		// Callers that pass no argument send byAddAlbum as 0.
		sendPck_ItemBuyAddMaxEndingSlot data = new sendPck_ItemBuyAddMaxEndingSlot();
		data.byAddAlbum = byAddAlbum;
		SendPacket("sendItemAddMaxEndingSlot",(byte)PacketType._CG_ITEM.MSG_CG_ITEM_MSG,(byte)PacketType._CG_ITEM_MSG.MSG_CG_ITEM_BUY_ADD_MAX_ENDING_SLOT_REQ, data);
		UIManager.Inst.ngShop.ShopBuyStart();
	}
	
	// MSG_CG_ITEM_PET_UPGRADE_REQ 펫 강화 
	public void sendItemPetUpgrade(byte byStorageType, short wSlot, byte byRuby)
	{
		// byRuby travels in the packet but is not part of the log text.
		sendPck_ItemPetUpgrade data = new sendPck_ItemPetUpgrade();
		data.byStorageType = byStorageType;
		data.byRuby = byRuby;
		data.wSlot = wSlot;
		SendPacket("sendItemPetUpgrade : type " + byStorageType + ", slot " + wSlot,
		           (byte)PacketType._CG_ITEM.MSG_CG_ITEM_MSG,
		           (byte)PacketType._CG_ITEM_MSG.MSG_CG_ITEM_PET_UPGRADE_REQ,
		           data);
	}
	
	// MSG_CG_ITEM_PET_COMPOSE_REQ 펫 합성
	public void sendItemPetCompose(byte byStorageType, short wSlot, short wSlot2)
	{
		sendPck_ItemPetCompose data = new sendPck_ItemPetCompose();
		data.byStorageType = byStorageType;
		data.wSlot = wSlot;
		data.wSlot2 = wSlot2;
		SendPacket("sendItemPetCompose : type " + byStorageType + ", slot " + wSlot + ", slot2 " + wSlot2,
		           (byte)PacketType._CG_ITEM.MSG_CG_ITEM_MSG,
		           (byte)PacketType._CG_ITEM_MSG.MSG_CG_ITEM_PET_COMPOSE_REQ,
		           data);
	}
	
	// MSG_CG_ITEM_PET_POSITION_REQ 펫 위치설정
	public void sendItemPetPosition(byte bySlot, int nPosX, int nPosY)
	{
		// The slot is a single byte while the coordinates are 32-bit ints.
		sendPck_ItemPetPosition data = new sendPck_ItemPetPosition();
		data.bySlot = bySlot;
		data.nPosX = nPosX;
		data.nPosY = nPosY;
		SendPacket("sendItemPetPosition : slot " + bySlot + ", x " + nPosX + ", y " + nPosY,
		           (byte)PacketType._CG_ITEM.MSG_CG_ITEM_MSG,
		           (byte)PacketType._CG_ITEM_MSG.MSG_CG_ITEM_PET_POSITION_REQ,
		           data);
	}
	
	// MSG_CG_ITEM_ADD_PET_SLOT_REQ 펫 슬롯개수 추가
	public void sendItemAddPetSlot()
	{
		sendPck_ItemAddPetSlot data = new sendPck_ItemAddPetSlot();
		SendPacket("sendItemAddPetSlot",
		           (byte)PacketType._CG_ITEM.MSG_CG_ITEM_MSG,
		           (byte)PacketType._CG_ITEM_MSG.MSG_CG_ITEM_ADD_PET_SLOT_REQ,
		           data);
		UIManager.Inst.ngShop.ShopBuyStart();
	}

	// MSG_CG_ITEM_PET_SUMMON_REQ 펫 찾기
	public void sendItemPetSummon(int item, byte slot)
	{
		sendPck_ItemPetSummon data = new sendPck_ItemPetSummon();
		data.dwItem = item;
		data.bySlot = slot;
		SendPacket("sendItemPetSummon",
		           (byte)PacketType._CG_ITEM.MSG_CG_ITEM_MSG,
		           (byte)PacketType._CG_ITEM_MSG.MSG_CG_ITEM_PET_SUMMON_REQ,
		           data);
	}
	public void sendItemUseAll(byte type)
	{
		// The sub-message used here is MSG_CG_ITEM_USE_ALL_REQ_COMMAND; byType is the only
		// payload.
		sendPck_ItemUseAll data = new sendPck_ItemUseAll();
		data.byType = type;
		SendPacket("sendItemUseAll",
		           (byte)PacketType._CG_ITEM.MSG_CG_ITEM_MSG,
		           (byte)PacketType._CG_ITEM_MSG.MSG_CG_ITEM_USE_ALL_REQ_COMMAND,
		           data);
	}
	public void sendReqUserIn(int sid)
	{
		// Raw packet: one sync message byte followed by sid as a DWORD, sent straight through
		// SendPck.
		Managers.DebugLog("sendReqUserIn: " + sid.ToString(), 1);
		sendPacket pck = new sendPacket((byte)PacketType._CG_SYNC.MSG_CG_SYNC_REQ_USERIN_CMD);
		pck.InsertDWORD(sid);
		SendPck(pck.Data);
	}
	
	public void sendCharacterDupcheck(byte byLength, string name)
	{
		Managers.DebugLog("sendCharacterDupcheck", 1);
		// The caller supplies byLength. sendCharacterNameCheck computes the length itself with
		// Managers.StrLength, but here the caller must keep byLength consistent with name.
		sendPacket pck = new sendPacket((byte)PacketType._CG_CHARACTER.MSG_CG_CHARACTER_MSG, (byte)PacketType._CG_CHARACTER_MSG.MSG_CG_CHARACTER_NICKNAMECHANGE_DUPCHECK_REQ);
		pck.InsertBYTE(byLength);
		pck.InsertString(name);
		SendPck(pck.Data);
	}
	
	public void ParserCharacterDupcheck(revPacket packet)
	{
		Managers.DebugLog("ParserCharacterDupcheck", 1);
		// The single result byte goes unchanged to ngCreate.ParserNameDupCheck.
		// ParserFamilyDupCheck uses the same handler.
		UIManager.Inst.ngCreate.ParserNameDupCheck(packet.ReadBYTE()); // 결과
	}
	
	public void sendCharacterNameCheck(string name)
	{
		Managers.DebugLog("sendCharacterNameCheck", 1);
		sendPacket pck = new sendPacket((byte)PacketType._CG_CHARACTER.MSG_CG_CHARACTER_MSG, (byte)PacketType._CG_CHARACTER_MSG.MSG_CG_CHARACTER_NUMBER_ID_CHECK_REQ);
		// The length is cast to byte, so a length above 255 wraps. For example, 300 is written as
		// 44.
		pck.InsertBYTE((byte)Managers.StrLength(name));
		pck.InsertString(name);
		SendPck(pck.Data);
	}
	
	public void ParserCharacterNameCheck(revPacket packet)
	{
		Managers.DebugLog("ParserCharacterNameCheck", 1);
		// Only the single result byte is read from this reply.
		byte	result = packet.ReadBYTE();		// byResult
		if(result == (byte)PacketType._CG_CHARACTER_NUMERIC_DUPCHECK.CHARACTER_NUMERIC_DUPCHECK_ALREADY_NUM)
		{
		}
		
	}


	public void ParserCharacterStatusUpdate(revPacket packet)
	{
		// Body measurements are applied to any player found for dwSID. The explicit cast requires
		// that entity to be an EntityPlayer.
		revPck_CharacterStatusUpdate data = new revPck_CharacterStatusUpdate();
		packet.makeClass(data);

		EntityPlayer player = (EntityPlayer)EntityMgr.Instance.FindSocketID(data.dwSID);
		if(player != null)
		{
			player.nBreastType = data.dwBreast;
			player.nHipType = data.dwHip;
			player.nHeight = data.dwHeight;
			player.nWeight = data.dwWeight;
			// Stress is set only for the local player, and only when that player's entity exists.
			if(EntityMgr.Instance.MySocketID == data.dwSID)
				Managers.FamilyData.child.ability.SetAbility((int)ABILITY.STRESS, data.sStress);			//스트레스				

		}
		
		// Disease, misdeed and love are stored for the local child even when no entity was found.
		if(EntityMgr.Instance.MySocketID == data.dwSID)
		{
			Managers.FamilyData.child.Disease = data.bySick;
			Managers.FamilyData.child.Misdeed = data.byBad;
			Managers.FamilyData.child.Love = data.byLove;
			// ParserScheduleProgressCheck sets bSaveStatusUpdate to true for field schedules.
			// While it is true, the state refresh here is skipped.
			if(player != null && player.bSaveStatusUpdate == false)
			{
				player.SetCharacterState();
				player.OnCharacterStateChanged();
			}
		}
	}
	
	public void ParserCharacterFamilyPoint(revPacket packet)
	{
		revPck_CharacterFamilyPoint data = new revPck_CharacterFamilyPoint();
		packet.makeClass(data);
	
		// Overwrites the three family-wide values with the server figures.
		Managers.FamilyData.familyPoint = data.fFamilyPoint;		//가족포인트
		Managers.FamilyData.sociality = data.fSociality;			//사회성
		Managers.FamilyData.FamilyRank = data.byFamilyRank;			//최대치 합산 가족의 레벨
		
	}
	
	public void ParserCharacterLeave(revPacket packet)
	{
		revPck_CharacterLeave data = new revPck_CharacterLeave();
		packet.makeClass(data);
	}
	public void ParserCharacterReCreate(revPacket packet)
	{
		// The new ucid is stored in child before sendCharacterLoad is called.
		revPck_CharacterReCreate data = new revPck_CharacterReCreate();
		packet.makeClass(data);
		
		Managers.DebugLog("Ucid : " + data.dwUcid);
		Managers.FamilyData.child.ucid = data.dwUcid;
		
		//now Recall CharacterLoad packet
		sendCharacterLoad();
		
	}
	
	public void sendPckCharacterLeave()
	{
		// Leave request with no payload object.
		SendPacket("sendPckCharacterLeave",(byte)PacketType._CG_CHARACTER.MSG_CG_CHARACTER_MSG, (byte)PacketType._CG_CHARACTER_MSG.MSG_CG_CHARACTER_LEAVE_REQ);
		
	}
	
	public void sendPckCharacterReCreate(sendPck_CharacterReCreate data)
	{
		SendPacket("sendPckCharacterReCreate",(byte)PacketType._CG_CHARACTER.MSG_CG_CHARACTER_MSG, (byte)PacketType._CG_CHARACTER_MSG.MSG_CG_CHARACTER_RECREATE_REQ,data);
	}
	
	public void sendFamilyDupCheck(byte byLength, string name)
	{
		Managers.DebugLog("sendFamilyDupCheck", 1);
		
		// Same layout as the nickname check: a caller-supplied length byte, then the string.
		sendPacket pck = new sendPacket((byte)PacketType._CG_CHARACTER.MSG_CG_CHARACTER_MSG, (byte)PacketType._CG_CHARACTER_MSG.MSG_CG_CHARACTER_FAMILYNAME_DUPCHECK_REQ);
		pck.InsertBYTE(byLength);
		pck.InsertString(name);
		
		SendPck(pck.Data);
		
	}
	
	public void ParserFamilyDupCheck(revPacket packet)
	{
		Managers.DebugLog("ParserFamilyDupCheck", 1);
		
		// The family-name result uses the same create-screen handler as the character nickname
		// check.
		UIManager.Inst.ngCreate.ParserNameDupCheck(packet.ReadBYTE());	//중복체크 결과
	}

	public void ParserEnding(revPacket packet)
	{	 
		//나이가 10살이 되는 순간에는 SocketID가 살아있으므로 바로 엔딩데이터를 받을 수 있다.

		//iso-1308
		Managers.FamilyData.bIsEndDirect = true;
		// Both ending flags are set before RecvEndStart is called. The packet body is not read.
		Managers.FamilyData.bIsTempEnding = false;
		UIManager.Inst.ngEndingResult.RecvEndStart();
	}
	
	public void ParserEndingScene(revPacket packet)
	{
		//iso-1308 
		// PMO_Start 씬으로 이동. 엔딩 관련 데이터를 초기화하고, 캐릭터 다시 로드.
		// 튜토리얼 관련업적 진행할때 겹치기 때문에 이 타이밍에 튜토리얼 관련 업적 처리.
		Managers.evnMgr.SettingRoomObject();
		
		// Order matters below. GetEntityMySelf and GetEntityPet look up through the entity
		// manager, so the own GameObject is destroyed and the pet disposed before Mgr.Clear
		// empties it. Ending, quest and month data are reset before PMO_Start loads and
		// sendCharacterLoad goes out.
		Managers.DebugLog("ParserEndingScene", 1);

		// Achievement list request with no body.
		sendPacket pck = new sendPacket((byte)PacketType._CG_ACHIEVE.MSG_CG_ACHIEVE_MSG, (byte)PacketType._CG_ACHIEVE_MSG.MSG_CG_ACHIEVE_MY_LIST_LOAD_REQ);
		SendPck(pck.Data);



		QuestManager.Instans.IsEnding = false;
		Managers.FamilyData.bFirstLogin = true;
		Managers.FamilyData.bEndingMode = false;

		// MonthData.Clear receives the field by ref, so it can replace the field itself, not only
		// its contents.
		MonthData.Clear(ref Managers.FamilyData.child.monthData);

		EntityMyself entity = EntityMgr.Instance.GetEntityMySelf();
		if(entity != null)
		{
			if(entity.entityGO != null)
				Destroy(entity.entityGO);
		}
		
		//pet terminate
		EntityPet pet = EntityMgr.Instance.GetEntityPet();
		if(pet != null)
			pet.Dispose();
		
		EntityMgr.Instance.Mgr.Clear();

		// Unity's bool conversion is false for a null or destroyed panel, so the schedule clear is
		// skipped when no option panel exists.
		if(UIManager.Inst.ngOption)
			UIManager.Inst.ngOption.ClearLastSchedlue();

		AssetBundleManager.Instance.LoadScene("PMO_Start");
		sendCharacterLoad();

		Managers.uiDialog.active = false;
		Managers.uiDialog.EndDialog();

		ConAnimation.nZoom = 0;
		NGRoomInput.roomInput = false;
	}
	
	public void ParserEndingSchedule(revPacket packet)
	{
		// During the EndMsg tutorial step this returns at once: ending mode stays unchanged and no
		// age update is requested.
		Managers.DebugLog("ParserEndingSchedule", 1);
		if(Managers.FamilyData.IsTutorial((int)eTutoMsg.EndMsg))
			return;

		//1. EndmingMode 로 만들고, 메신저 폐쇄..
		Managers.FamilyData.bEndingMode = true;

		{
			// The sequence panel is loaded from preload first. EndingReady runs only if the panel
			// exists after that load.
			UIManager.Inst.LoadFromPreLoad("NGEndingSeq");
			if(UIManager.Inst.ngEndingSeq)
				UIManager.Inst.ngEndingSeq.EndingReady();
		}

		//2. 스케쥴 테이블로 이동 
		sendScheduleUpdateAge();
	}
	
	public void ParserTempEndingStart(revPacket packet)
	{
		Managers.DebugLog("ParserTempEndingStart", 1);

		// Copies every ending score into child. The loop copies ABILITY.MAX detail scores, so both
		// arrays need at least that many entries.
		revPck_Ending packetEnding = new revPck_Ending();
		packet.makeClass(packetEnding);
		Managers.FamilyData.child.endingid = packetEnding.wEndingId;
		Managers.FamilyData.child.weddingid = packetEnding.wWeddingId;
		Managers.FamilyData.child.nBasicScore = packetEnding.nBasicScore;		//기본점수
		Managers.FamilyData.child.nWeddingScore = packetEnding.nWeddingScore;	//배우자 스탯
		Managers.FamilyData.child.nJobScore = packetEnding.nJobScore;			//직업 점수
		Managers.FamilyData.child.nSuccessScore = packetEnding.nSuccessScore;	//결혼 운 점수
		Managers.FamilyData.child.nTotalScore = packetEnding.nTotalScore;		//총점
		Managers.FamilyData.child.nFirstEndingScore = packetEnding.nFirstEndingScore;		//첫번째 엔딩점수
		Managers.FamilyData.child.nDaughterScore = packetEnding.nDaughterScore;	//며느리 점수
		Managers.FamilyData.child.nItemEndingScore = packetEnding.nItemScore;	//아이템 점수
		for(int	i = 0; 	i < (int)ABILITY.MAX; 	++i)						//능력치 상세 점수
		{
			Managers.FamilyData.child.nDetailscore[i] = packetEnding.DetailScore[i];
		}	
		
		QuestManager.Instans.IsEnding = true;
		// The ending starts only in GameRoom. If events are queued, Communication.EndingAfterEvent
		// is set to run after the flush; otherwise EndingStart runs now. In any other state only
		// the data is stored.
		if(Managers.Procedure.CurrentStateType == typeof(GameRoom))
		{
			if(Managers.eventMgr.GetEventReadyCount() != 0)
			{
                // AfterEventFlush is a single static slot, so this assignment replaces any
                // callback set before.
                EventMgr.AfterEventFlush = new EventFunc(Communication.EndingAfterEvent);
			}
			else
			{
				(Managers.Procedure.CurrentComponent as GameRoom).EndingStart();
			}
		}//end of (Managers.Procedure.CurrentStateType == typeof(GameRoom))
	}	
	
	public void sendEndingStart()
	{
		// The three ending requests differ only in sub-message and carry no body.
		SendPacket("sendEndingStart",(byte)PacketType._CS_ENDINGMSG.MSG_CS_ENDINGMSG,(byte)PacketType._CS_ENDINGMSG_MSG.MSG_CS_ENDINGMSG_ENDING_START_REQ);
	}
	public void sendEndingScene()
	{
		SendPacket("sendEndingScene",(byte)PacketType._CS_ENDINGMSG.MSG_CS_ENDINGMSG,(byte)PacketType._CS_ENDINGMSG_MSG.MSG_CS_ENDINGMSG_ENDING_SCENE_REQ);
	}
	
	
	public void sendTempEnding_Start()
	{
		SendPacket("sendTempEnding_Start",(byte)PacketType._CS_ENDINGMSG.MSG_CS_ENDINGMSG,(byte)PacketType._CS_ENDINGMSG_MSG.MSG_CS_ENDINGMSG_TEMP_ENDING_START_REQ);
	}
	
	public void SendStoreBuy(byte byTabType, int dwItemID, short wCount)
	{
		// byTabType is sent as byStoreType. The shop is put in its buying state and the shop-use
		// achievement event is fired after the request goes out.
		sendPck_StoreTranBuy tranBuy = new sendPck_StoreTranBuy();
		tranBuy.byStoreType = byTabType;
		tranBuy.dwItemID = dwItemID;
		tranBuy.wCount = wCount;
		sendStoreTranBuy(tranBuy);
		UIManager.Inst.ngShop.ShopBuyStart();
        NGAchievement.EventButtonClick(AchievementUIType.Shop_Use);
    }
	
	
	public void sendStoreTranBuy(sendPck_StoreTranBuy data)
	{
		SendPacket("sendStoreTranBuy",(byte)PacketType._CG_STORE.MSG_CG_STORE,(byte)PacketType._CG_STORE_MSG.MSG_CG_STORE_TRAN_BUY_REQ,data);
	}
	
	public void sendStoreTranOpen()
	{
		Managers.DebugLog("sendStoreTranOpen", 1);

		// Open request with no body; the reply arrives in ParserStoreTranOpen.
		sendPacket pck = new sendPacket((byte)PacketType._CG_STORE.MSG_CG_STORE, (byte)PacketType._CG_STORE_MSG.MSG_CG_STORE_TRAN_OPEN_REQ);
		SendPck(pck.Data);
	}
		
	public void ParserStoreTranOpen(revPacket packet)
	{
		Managers.DebugLog("ParserStoreTranOpen", 1);
		revPck_StoreTranOpen aPck = new revPck_StoreTranOpen();
		packet.makeClass(aPck);
		
		// The event item list is kept in the static NGShop.listEventItem and also handed to
		// TableHelper.SetEventItem with the whole reply.
		NGShop.listEventItem = aPck.eventItemList;

        TableHelper.SetEventItem(aPck);

        // UI에 표시 
        if (UIManager.Inst.ngShop)
        {
            // The limited-event panel reloads only when the shop and the panel both exist and the
            // panel is active. Otherwise the new data waits for the next time it is shown.
            if (UIManager.Inst.ngShop.panelLimitedEvent)
            {
                if (UIManager.Inst.ngShop.panelLimitedEvent.gameObject.activeSelf)
                {
                    UIManager.Inst.ngShop.panelLimitedEvent.ReloadTabel();
                }
            }
        }
    }
	public void ParserStoreTranBuy(revPacket packet)
	{
		Managers.DebugLog("ParserStoreTranBuy", 1);
		revdPck_StoreBuyResult rPck = new revdPck_StoreBuyResult();
		packet.makeClass(rPck);
		// The result byte is forwarded to the shop panel unchanged.
		UIManager.Inst.ngShop.ParserStoreTranBuy(rPck.byResult);
	}
	public void sendStoreTranSell(List<StoreSellItem> storeSellList)
	{
		sendPck_StoreTranSell data = new sendPck_StoreTranSell();
		// A null list sends nothing. The count is cast to byte, so a list of 256 items is sent
		// with byCount 0.
		if(storeSellList != null)
		{
			data.byCount = (byte)storeSellList.Count;
			data.storeSellList = storeSellList;
			SendPacket("sendStoreTranSell",(byte)PacketType._CG_STORE.MSG_CG_STORE,(byte)PacketType._CG_STORE_MSG.MSG_CG_STORE_TRAN_SELL_REQ,data);
		}
	}
	
	public void ParserStoreTranSell(revPacket packet)
	{
		Managers.DebugLog("ParserStoreTranSell", 1);
		byte   result	= packet.ReadBYTE();	//팔기 성공 여부 -> 1: 성공, 0:실패
		// Only failure shows a message box. Success produces no UI from this handler.
		if(result == 0)
        {
			//message to user(판매 실패)
			NGMessageBox.Inst.Open(StringDefine.Get(9002), StringDefine.Get(1078), NGMessageBox.eMessageBoxType.okey, null);
        }
    }
	
	public void sendStoreTranPresent(string szAccount, byte byStoreType, int dwItemID)
	{
		// Field order: account length byte, account string, store type byte, item ID as DWORD,
		// then a constant 1 labelled paramCount.
		sendPacket pck = new sendPacket((byte)PacketType._CG_STORE.MSG_CG_STORE, (byte)PacketType._CG_STORE_MSG.MSG_CG_STORE_TRAN_PRESENT_REQ);
		pck.InsertBYTE((byte)Managers.StrLength(szAccount));
		pck.InsertString(szAccount);
		pck.InsertBYTE(byStoreType);
		pck.InsertDWORD(dwItemID);
		pck.InsertBYTE(1); // paramCount
		SendPck(pck.Data);

		// The recipient account is remembered in szPresentAccount after the send.
		szPresentAccount = szAccount;
	}
	
	public void ParserStoreTranPresent(revPacket packet)
	{
		// The result byte is read first, then the rest of the body is parsed into storeTran.
		byte result  = packet.ReadBYTE();		//선물보내기 성공여부
		revdPck_StoreTranPresent storeTran = new revdPck_StoreTranPresent();
		packet.makeClass(storeTran);

		// Result 0 shows message 1080 and any other value shows 1081. ShopBuyEnd runs in both
		// cases.
		if(result == 0)
        {
            NGMessageBox.Inst.Open(string.Empty, StringDefine.Get(1080), NGMessageBox.eMessageBoxType.okey, null);

        }
        else
        {
			NGMessageBox.Inst.Open(string.Empty, StringDefine.Get(1081), NGMessageBox.eMessageBoxType.okey, null);
        }
		
		//Item UI Close
		UIManager.Inst.ngShop.ShopBuyEnd();
    }
	
	public void sendStoreTranBuyRandomBox(int dwItemID,byte byPurchaseType, byte byAbilityType)
	{
		// Raw packet: item ID DWORD, purchase type byte, ability type byte. It is followed by the
		// same shop start and achievement event as SendStoreBuy.
		sendPacket pck = new sendPacket((byte)PacketType._CG_STORE.MSG_CG_STORE, (byte)PacketType._CG_STORE_MSG.MSG_CG_STORE_TRAN_BUY_RANDOM_BOX_REQ);
		pck.InsertDWORD(dwItemID);			//비디오의 Reward ID, 보상 아이템 ID
		pck.InsertBYTE(byPurchaseType);		//1: 운석 2: 루비
		pck.InsertBYTE(byAbilityType);		//The type of ability ( In Sample)
		SendPck(pck.Data);
		UIManager.Inst.ngShop.ShopBuyStart();
        NGAchievement.EventButtonClick(AchievementUIType.Shop_Use);
    }
	
	public void ParserStoreTranBuyRandomBox(revPacket packet)
	{
		// The four values are read in wire order. dwItemID is read so the reader moves past it,
		// although only the other three are forwarded.
		int    dwItemID			= packet.ReadDWORD();	//MINISTORY 구매한 상품의 ID (아이템 ID 또는 rewardID) ----ERROR값은 0
		byte    byResult		= packet.ReadBYTE();	//TRAN_RESULT, 0:성공 2:구매할 수 없음 3:중지가 부족함 4 : 에러 (포함된 임무를 클리어 한 번 더 시도)
		int     dwLifeItem	    = packet.ReadDWORD();	//LIFE_SKIRTS 가게에 놓을 필요가 구입 한 경우 획득 한 아이템 소모품 돈 유형 (DWORD)
		int 	nValue			= packet.ReadDWORD(); //GIFTBOX , 랜덤박스 갯수 값
		
		UIManager.Inst.ngShop.ParserStoreTranBuyRandomBox(byResult,nValue,dwLifeItem);
	}

	public void ParserStorePrivateLimitCount(revPacket packet)
	{
		// The index byte selects the slot in the static NGShop.limitEventItem that receives the
		// new count. The visible panel then reloads under the same checks as ParserStoreTranOpen.
		byte index		= packet.ReadBYTE();
		byte limitCount	= packet.ReadBYTE();
		
		NGShop.limitEventItem[index] = limitCount;
		
		if(UIManager.Inst.ngShop)
		{
			if(UIManager.Inst.ngShop.panelLimitedEvent)
			{
				if(UIManager.Inst.ngShop.panelLimitedEvent.gameObject.activeSelf)
				{
					UIManager.Inst.ngShop.panelLimitedEvent.ReloadTabel();
				}
			}
		}
	}

	public void sendReqSchedule(sendPck_ProgressReq data)
	{
		SendPacket("sendReqSchedule",(byte)PacketType._CS_PROGRESS.MSG_CS_PROGRESS,(byte)PacketType._CS_PROGRESS_MSG.MSG_CS_PROGRESS_REQ_SCHEDULE_REQ,data);
	}
	public void sendDayIndex(sendPck_DayIndex data)
	{
		SendPacket("sendDayIndex",(byte)PacketType._CS_PROGRESS.MSG_CS_PROGRESS,(byte)PacketType._CS_PROGRESS_MSG.MSG_CS_PROGRESS_CGET_DAYINDEX_REQ,data);
	}
	public void ParserActingPower(revPacket packet)
	{
		revPck_ScheduleActPower actingPower = new revPck_ScheduleActPower();
		packet.makeClass(actingPower);
		// Acting-power updates are ignored while roulette mode is on. Otherwise the status display
		// and the stored value are both set, and the storage info refreshes only when that panel
		// is active.
		if(!Managers.FamilyData.child.bRouletteMode)
		{
			NGStatus.SetActingPower(actingPower.wActingPower,actingPower.wMaxActingPower,actingPower.wRemainSec);
			Managers.FamilyData.child.actingPower = actingPower.wActingPower;
			if(UIManager.Inst.ngStorage.gameObject.activeSelf)
				UIManager.Inst.ngStorage.UpdateInfo();

		}

	}
	// 수태등록시간(현재 날짜)를 기준으로 스케쥴 시간을 맞춰준다.
	public void ParserDayIndex(revPacket packet)
	{
		// bMainQuestIC is cleared even when the early return below is taken.
		Managers.FamilyData.bMainQuestIC = false;

		// With RemainDate nonzero during travel or battle, the method returns before the packet
		// body is parsed, so curDate and all flags keep their old values.
		if(Managers.evnMgr.RemainDate != 0 )
		{
			if(Managers.Procedure.CurrentStateType == typeof(GameField) || Managers.Procedure.CurrentStateType == typeof(GameFieldBattle))
			{
				//여행,전투 중일때는 return
				return;
			}
		}
		
		revPck_DayIndex dayIndex = new revPck_DayIndex();
		packet.makeClass(dayIndex);

		GameTableStruct.CALENDAR_TABLE data;

		// Indexes 10000 to 10002 are handled apart from the calendar. With no ending index,
		// curDate is reset to the birthday. Otherwise idx % 10000 gives 0 to 2 and selects row
		// 3013 + 10 * idx; for example, 10002 gives 2 and row 3033. This branch returns before the
		// monthly flags and AgeCheck.
		if(dayIndex.dwDayIndex >= 10000 && dayIndex.dwDayIndex < 10003 )		// 엔딩
		{
			if (Managers.FamilyData.dwEndingIndex == 0)
			{
				Managers.FamilyData.child.curDate = Managers.FamilyData.child.birthday;
				return;
			}
			int idx = dayIndex.dwDayIndex;
			idx %= 10000;

			int dateIndex = 3013 + 10 * idx;
			if (Managers.table.m_tbl_Calendar.TryGetValue(dateIndex, out data))
			{
				Managers.FamilyData.child.curDate = new DateTime(data.wYear, data.byMonth, data.byDay);
			}
			return;
		}
		else if (dayIndex.dwDayIndex == 0)
		{
			// Index 0 sets a fixed start date instead of looking up the calendar.
			Managers.FamilyData.child.curDate = new DateTime(1210, 1, 1);
		}
		else
		{
			// If the index is not in the calendar table, curDate keeps its previous value but the
			// checks below still run.
			if (Managers.table.m_tbl_Calendar.TryGetValue(dayIndex.dwDayIndex, out data))
			{
				Managers.FamilyData.child.curDate = new DateTime(data.wYear, data.byMonth, data.byDay);
			}
		}
		
		// The first day of any month sets the talk flag. Only other February days reach the
		// February check, so 1 February takes the first branch.
		if(Managers.FamilyData.child.curDate.Day == 1)
		{
			MenuMgr.SetManTalkFlag();
		}
		else if(Managers.FamilyData.child.curDate.Month == 2)
		{
			MenuMgr.Check2MonthManTalkFlag();
		}

		// Each of the four flags is false when the stored date's year is before curDate's year, or
		// when the date one month later is in curDate's year with a month no later than curDate's;
		// otherwise it is true. Day numbers are ignored. For a stored date of 1212-03-15, curDate
		// 1212-04-01 gives false (April 15 is month 4, and 4 <= 4), while curDate 1212-03-20 gives
		// true. A December date of 1212-12-10 moves to 1213, so a curDate of 1212-12-20 gives
		// true.
		DateTime tempTime = Managers.FamilyData.child.communicationDate.AddMonths(1);
		Managers.FamilyData.child.bCommunication = Managers.FamilyData.child.communicationDate.Year < Managers.FamilyData.child.curDate.Year || (tempTime.Year == Managers.FamilyData.child.curDate.Year && tempTime.Month <= Managers.FamilyData.child.curDate.Month) ? false : true;

		tempTime = Managers.FamilyData.child.moneyDate.AddMonths(1);
		Managers.FamilyData.child.bPocketMoney = Managers.FamilyData.child.moneyDate.Year < Managers.FamilyData.child.curDate.Year || (tempTime.Year == Managers.FamilyData.child.curDate.Year && tempTime.Month <= Managers.FamilyData.child.curDate.Month) ? false : true;

		tempTime = Managers.FamilyData.child.preachingDate.AddMonths(1);
		Managers.FamilyData.child.bPreaching = Managers.FamilyData.child.preachingDate.Year < Managers.FamilyData.child.curDate.Year || (tempTime.Year == Managers.FamilyData.child.curDate.Year && tempTime.Month <= Managers.FamilyData.child.curDate.Month) ? false : true;
		
		tempTime = Managers.FamilyData.child.manConnectionDate.AddMonths(1);
		Managers.FamilyData.child.bManConnection = Managers.FamilyData.child.manConnectionDate.Year < Managers.FamilyData.child.curDate.Year || (tempTime.Year == Managers.FamilyData.child.curDate.Year && tempTime.Month <= Managers.FamilyData.child.curDate.Month) ? false : true;

		// The festival flag is only ever set here, on 1 October when age is above 10. It is never
		// cleared in this method.
		if(Managers.FamilyData.child.curDate.Month == 10)
		{
			if(Managers.FamilyData.child.curDate.Day == 1 && Managers.FamilyData.child.age > 10)
			{
				Managers.FamilyData.bFestivalMonth = true;
			}

		}
		
		//now check birthday
		AgeCheck();
		
		
	}
	
	public void AgeCheck()
	{
		// The age request goes only on day 1 of the month right after the birthday month, and only
		// when the year is at least 1210 and age is at least 10. For a May birthday that is 1
		// June. A December birthday wraps to 1 January.
		if(Managers.FamilyData.child.curDate.Year < 1210)
			return;
		if(Managers.FamilyData.child.age < 10)
			return;
		if(Managers.FamilyData.child.curDate.Day != 1)
			return;

		if(Managers.FamilyData.child.birthday.Month < 12)
		{
			if(Managers.FamilyData.child.curDate.Month == Managers.FamilyData.child.birthday.Month + 1)
			{
				sendScheduleUpdateAge();
			}
		}
		else
		{
			if(Managers.FamilyData.child.curDate.Month == 1)
			{
				sendScheduleUpdateAge();
			}
		}
	}
	
	public void ParserScheduleProgress(revPacket packet)
	{
		revPck_ScheduleProgress progress = new revPck_ScheduleProgress();
		packet.makeClass(progress);
		
		// nCost is added as received, so its sign decides whether gold rises or falls. This
		// happens before parserScheduleSet sees the packet.
		Managers.FamilyData.gold += progress.nCost;

		//Data들 갱신 후
		Managers.scheduleDialog.parserScheduleSet(progress);

		// 스케줄 진행 후 보스 몬스터 소환이 가능할 수 있으니 바로 안 받아진 경우 변동사항 다시 받도록 함
		// 실수시는 상관없음
		// iso-16768
		Managers.Packet.sendMyInfoStateReq();

		// PlayerPrefs.GetInt returns 0 for a missing key, so the reset and Save run only when the
		// flag was stored as 1.
		if(PlayerPrefs.GetInt("Ignore_MonthlyRewardBox") == 1)
		{
			//reset a reward box ignore flag(false)
			
			PlayerPrefs.SetInt("Ignore_MonthlyRewardBox", 0);
			PlayerPrefs.Save();
		}
	}
	
	public void ParserScheduleProgressCheck(revPacket packet)
	{
		Managers.DebugLog("ParserScheduleProgressCheck", 1);
		revPck_ScheduleProgressCheck cheak = new revPck_ScheduleProgressCheck();
		packet.makeClass(cheak);
		// Only result 1 acts. The monthly stat container is cleared even when no state component
		// is current.
		if(cheak.byResult == 1) //성공하였습니다!
		{
			Managers.FamilyData.child.monthlyStatContainer.Clear();
			
			//check client state
			Component currentGameState = Managers.Procedure.CurrentComponent;
			
			if(currentGameState != null)
			{
				// For type 3, the own entity's bSaveStatusUpdate is set so
				// ParserCharacterStatusUpdate skips its state refresh. The schedule is then sent
				// with the type and both kinds from the reply.
				if(cheak.byType == 3) // Field, FieldBattle
				{
					EntityMyself entity = EntityMgr.Instance.GetEntityMySelf();
					if(entity != null)
					{
						entity.bSaveStatusUpdate = true;
					}
				}
				
				Managers.scheduleDialog.sendPckSchedule(cheak.byType, cheak.byKind, cheak.byKind2);
			}
		}
	}
	
	public void ParserScheduleUpdateAbility(revPacket packet)
	{
		revPck_UpdateAbility updateAbility = new revPck_UpdateAbility();
		packet.makeClass(updateAbility);
		// Schedule and daily progress updates add nothing to the abilities here. Every other type
		// adds each of the first byCount entries. In all cases the packet is then passed to the
		// current state.
		if (updateAbility.byType == (int)UpdateAbilityType.Schedule_Progress
		    || updateAbility.byType == (int)UpdateAbilityType.Daily_Progress)
		{
		}
		else
		{
			for (int i = 0; i < updateAbility.byCount; i++)
			{
				Managers.FamilyData.child.ability.AddAbility(updateAbility.UpdateAbilityList[i].byAbilityIndex,
				                                             updateAbility.UpdateAbilityList[i].sValue);
			}
		}
		Component currentGameState = Managers.Procedure.CurrentComponent;
		if (currentGameState != null)
		{
			// The handler is chosen by state name: only GameRoom and GameSchedule receive it, and
			// other states ignore it.
			switch (Managers.Procedure.CurrentState.name)
			{
			case "GameRoom":
				(currentGameState as GameRoom).parserUpdateAblity(updateAbility);
				break;
			case "GameSchedule":
				(currentGameState as GameSchedule).parserUpdateAblity(updateAbility);
				break;
			}
		}
	}
	
	public void ParserScheduleUpdateAge(revPacket packet)
	{
		// Age is overwritten from one byte. bAgeUpDirty is set only when age is above 10 with no
		// ending index, and it is not cleared here.
		Managers.FamilyData.child.age = packet.ReadBYTE();	// 나이
		if (Managers.FamilyData.child.age > 10 && Managers.FamilyData.dwEndingIndex == 0)
		{
			Managers.FamilyData.child.bAgeUpDirty = true;
		}
	}
	// 나이갱신 요청
	public void sendScheduleUpdateAge()
	{
		// Age update request with no body; the reply arrives in ParserScheduleUpdateAge.
		SendPacket("sendScheduleUpdateAge",(byte)PacketType._CS_PROGRESS.MSG_CS_PROGRESS,(byte)PacketType._CS_PROGRESS_MSG.MSG_CS_PROGRESS_UPDATE_AGE_REQ);
	}

	public void funGeust(NGMessageBox.eMessageBoxType param)
	{
		// Only the okey button deletes the stored GuestAccount key and restarts. Any other button
		// type leaves everything unchanged.
		if(param == NGMessageBox.eMessageBoxType.okey)
		{
			PlayerPrefs.DeleteKey("GuestAccount");
			Managers.reStart();
		}
	}


}
