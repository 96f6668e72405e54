/*
 * On its first call this builds a table mapping the combined key (ID << 8) | SubID to a handler.
 * Each call then goes through the socket slots, fires a slot's connect callback once per
 * connection, and drains its queued bodies, wrapping each in a revPacket and calling the handler
 * for its ID and sub ID. Pairs with no handler are logged and dropped. Registration uses
 * Dictionary.Add, so InitParsers may list each byte pair only once, even when two names stand for
 * the same bytes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class PacketHandler : MonoBehaviour
{
	/// <summary>
	/// The key packs two bytes into one int, the ID in bits 8–15 and the SubID in bits 0–7.
	/// Example: Item 89 with Inventory 0x38 (56) gives 89 × 256 + 56 = 22840.
	/// </summary>
	private Dictionary<int, Action<revPacket>> parsers;

	// each frame: the connect callbacks, then every received packet of both sockets to its parser
	public void PacketParser()
	{
		// The table is built lazily, once, on the first call.
		if (parsers == null)
			InitParsers();

		// Slots are handled in array order, so within one call every queued packet of a lower slot
		// runs before any packet of the next slot.
		for (int i = 0; i < socket.Length; i++)
		{
			if (socket[i] == null)
				continue;

			// CheckConnect reports each connection once, so the callback runs once per connect and
			// on this thread, not on the socket's reader thread.
			if (socket[i].CheckConnect())
			{
				// Only the GAME slot sets bCheckGameEnable; connecting the other slot leaves it
				// unchanged.
				if (i == GAME)
					bCheckGameEnable = true;
				if (socket[i].funConnect != null)
					socket[i].funConnect();
			}

			byte[] data;
			// pauseParser and the slot are checked again before every packet. If a handler sets
			// pauseParser or clears the slot, the loop stops before the next GetPacket and the
			// remaining bodies stay queued.
			while (!pauseParser && socket[i] != null && (data = socket[i].GetPacket()) != null)
			{
				revPacket packet = new revPacket(data);
				// SubID is filled in before the lookup because the key needs it, and
				// ParserBattleAction reads it later.
				packet.SubID = packet.readSubID();

				Action<revPacket> parser;
				// The key is built with the same formula as in AddParser.
				if (parsers.TryGetValue((packet.ID << 8) | packet.SubID, out parser))
					parser(packet);
				else
					Managers.DebugLog("PacketParser: no parser for " + packet.ToString());
			}
		}
	}

	private void AddParser(byte ID, byte SubID, Action<revPacket> parser)
	{
		// Dictionary.Add throws ArgumentException on a key that is already present. A duplicate
		// pair therefore fails when the table is first built, inside the first PacketParser call,
		// not at compile time.
		parsers.Add((ID << 8) | SubID, parser);
	}

	private void InitParsers()
	{
		// The table is replaced as a whole, and PacketParser calls this only while parsers is
		// null.
		parsers = new Dictionary<int, Action<revPacket>>();

		// Session login, character load, entry to the zone
		AddParser(PacketID.SessionLogin, SessionLoginSubID.UserInfo, ParserSessionLoginUserInfo);
		AddParser(PacketID.SessionLogin, SessionLoginSubID.Serverlist, ParserSessionLoginServerlist);
		AddParser(PacketID.SessionLogin, SessionLoginSubID.Gameserver, ParserSessionLoginGameServer);
		AddParser(PacketID.Character, CharacterSubID.Version, ParserCharacterVersion);
		AddParser(PacketID.Character, CharacterSubID.Load, ParserCharacterLoad);
		AddParser(PacketID.Character, CharacterSubID.Create, ParserCharacterCreate);
		AddParser(PacketID.Character, CharacterSubID.Delete, ParserCharacterDelete);
		// Sub ID 0 means the key is just ID << 8; for example, MyInfo 8 gives 2048. ZoneChange and
		// UserIn are registered the same way.
		AddParser(PacketID.MyInfo, 0, ParserMyInfoCharacter);
		// OwnedMoney is registered here with the login group, so the Item section below must not
		// list it again.
		AddParser(PacketID.Item, ItemSubID.OwnedMoney, ParserItemMoney);
		AddParser(PacketID.ZoneChange, 0, ParserZoneChange);
		AddParser(PacketID.UserIn, 0, ParserUserIn);

		// Character
		AddParser((byte)PacketType._CG_CHARACTER.MSG_CG_CHARACTER_MSG, (byte)PacketType._CG_CHARACTER_MSG.MSG_CG_CHARACTER_NICKNAMECHANGE_DUPCHECK_REQ, ParserCharacterDupcheck);
		AddParser((byte)PacketType._CG_CHARACTER.MSG_CG_CHARACTER_MSG, (byte)PacketType._CG_CHARACTER_MSG.MSG_CG_CHARACTER_FAMILYNAME_DUPCHECK_REQ, ParserFamilyDupCheck);
		AddParser((byte)PacketType._CG_CHARACTER.MSG_CG_CHARACTER_MSG, (byte)PacketType._CG_CHARACTER_MSG.MSG_CG_CHARACTER_NUMBER_ID_CHECK_REQ, ParserCharacterNameCheck);
		AddParser((byte)PacketType._CG_CHARACTER.MSG_CG_CHARACTER_MSG, (byte)PacketType._CG_CHARACTER_MSG.MSG_CG_CHARACTER_LEAVE_REQ, ParserCharacterLeave);
		AddParser((byte)PacketType._CG_CHARACTER.MSG_CG_CHARACTER_MSG, (byte)PacketType._CG_CHARACTER_MSG.MSG_CG_CHARACTER_RECREATE_REQ, ParserCharacterReCreate);
		// These Character entries use CharacterSubID, and their keys must stay apart from the
		// PacketType pairs above if the two share an ID.
		AddParser(PacketID.Character, CharacterSubID.StatusUpdate, ParserCharacterStatusUpdate);
		AddParser(PacketID.Character, CharacterSubID.FamilyPoint, ParserCharacterFamilyPoint);
		AddParser(PacketID.Character, CharacterSubID.CharacterSID, ParserReqCharaterSID);
		AddParser(PacketID.Character, CharacterSubID.CharacterSwap, ParserCharacterSwap);

		// DBAccess, Migrate (session server)
		AddParser(PacketID.DBAccess, DBAccessSubID.MigrateCode, ParserMigrateCode);
		AddParser(PacketID.DBAccess, DBAccessSubID.BindAccountreg, ParserBindAccountreg);
		AddParser(PacketID.DBAccess, DBAccessSubID.BindAccountUnreg, ParserBindAccountUnreg);
		AddParser(PacketID.DBAccess, DBAccessSubID.CheckRegistUUID, ParserCheckRegistUUID);
		AddParser(PacketID.Migrate, MigrateSubID.Check, ParserMigrateCheck);
		AddParser(PacketID.Migrate, MigrateSubID.Orig, ParserMigrateOrig);
		AddParser(PacketID.Migrate, MigrateSubID.Process, ParserMigrateProcess);
		AddParser(PacketID.Migrate, MigrateSubID.ProcessBind, ParserSendMigrateProcessBind);

		// MyInfo
		AddParser(PacketID.MyInfo, MyInfoSubID.Buff, parserMyInfoBuff);
		AddParser(PacketID.MyInfo, MyInfoSubID.AchievementValue, ParserAchievementValue);
		AddParser(PacketID.MyInfo, MyInfoSubID.State, ParserMyInfoState);
		AddParser(PacketID.MyInfo, MyInfoSubID.DayAchievementValue, ParserDayAchievementValue);
		AddParser(PacketID.MyInfo, MyInfoSubID.VIPLevel, ParserVIPLevel);
		AddParser(PacketID.MyInfo, MyInfoSubID.RubyConsume, ParserRubyConsume);
		AddParser(PacketID.MyInfo, MyInfoSubID.AchievementLevel, ParserAchievementLevel);
		AddParser(PacketID.MyInfo, MyInfoSubID.RubyPayment, ParserRubyPayment);
		AddParser(PacketID.MyInfo, MyInfoSubID.DayAchievementComplete, ParserDayAchievementComplete);
		AddParser(PacketID.MyInfo, MyInfoSubID.CacheInfo, ParserCacheInfo);
		AddParser(PacketID.MyInfo, MyInfoSubID.MonthlyRewardBox, ParserMonthlyRewardBox);
		AddParser(PacketID.MyInfo, MyInfoSubID.GroupDance, ParserGroupDanceFlag);
		AddParser(PacketID.MyInfo, MyInfoSubID.RoomPosX, ParserUserRoomPosX);

		// Sync, Npc, ObjectNpc, Event
		AddParser((byte)PacketType._CG_SYNC.MSG_CG_SYNC_USER_WARP_REQ, 0, parserUserWarp);
		AddParser(PacketID.NpcInOut, NpcInOutSubID.In, ParserNpcIn);
		AddParser(PacketID.NpcInOut, NpcInOutSubID.Out, ParserNpcOut);
		AddParser(PacketID.ObjectNpc, ObjectNpcSubID.StatusChange, ParserObejctStatusChange);
		AddParser(PacketID.ObjectNpc, ObjectNpcSubID.ScheduleObject, ParserScheduleObject);
		// NetCmd.EVENT equals PacketID.EventId, so these four entries and the two EventId entries
		// below share one ID and differ only by sub ID.
		AddParser(NetCmd.EVENT, (byte)ZoneCmd.EVENT_OUTBOUNDARY_MEET, ParserEventStart);
		AddParser(NetCmd.EVENT, (byte)ZoneCmd.EVENT_MEET_END, ParserEventEnd);
		AddParser(NetCmd.EVENT, (byte)ZoneCmd.EVENT_OUTBOUNDARY_CHOICE, ParserEventChoice);
		AddParser(NetCmd.EVENT, (byte)ZoneCmd.EVENT_REVIEW, ParserEventReview);
		AddParser(PacketID.EventId, EventSubID.EventFirstLogin, ParserEventFirstLogin);
		AddParser(PacketID.EventId, EventSubID.EventPicture, ParserEventPicture);

		// Schedule
		AddParser(PacketID.Schedule, ScheduleSubID.EnterManConnection, ParserScheduleEnterManConnection);
		AddParser(PacketID.Schedule, ScheduleSubID.TalkManConnection, ParserScheduleTalkManConnection);
		AddParser(PacketID.Schedule, ScheduleSubID.Cure, ParserScheduleCure);
		AddParser(PacketID.Schedule, ScheduleSubID.Diet, ParserScheduleDiet);
		AddParser(PacketID.Schedule, ScheduleSubID.PocketMoney, ParserSchedulePocketMoney);
		AddParser(PacketID.Schedule, ScheduleSubID.Preaching, ParserSchedulePreaching);
		AddParser(PacketID.Schedule, ScheduleSubID.Talk, ParserScheduleTalk);
		AddParser(PacketID.Schedule, ScheduleSubID.BattleTrainingState, ParserScheduleBattleTrainingState);
		// These three use _CS_PROGRESS names for both bytes, so the ID they produce is whatever
		// that enum holds, not necessarily 29.
		AddParser((byte)PacketType._CS_PROGRESS.MSG_CS_PROGRESS, (byte)PacketType._CS_PROGRESS_MSG.MSG_CS_PROGRESS_REQ_SCHEDULE_REQ, ParserScheduleProgress);
		AddParser((byte)PacketType._CS_PROGRESS.MSG_CS_PROGRESS, (byte)PacketType._CS_PROGRESS_MSG.MSG_CS_PROGRESS_CGET_DAYINDEX_REQ, ParserDayIndex);
		AddParser((byte)PacketType._CS_PROGRESS.MSG_CS_PROGRESS, (byte)PacketType._CS_PROGRESS_MSG.MSG_CS_PROGRESS_UPDATE_AGE_REQ, ParserScheduleUpdateAge);
		AddParser(PacketID.Schedule, ScheduleSubID.FirstTalk, ParserScheduleFirstTalk);
		AddParser(PacketID.Schedule, ScheduleSubID.Tent, ParserScheduleTent);
		AddParser(PacketID.Schedule, ScheduleSubID.Love, ParserScheduleLove);
		AddParser(PacketID.Schedule, ScheduleSubID.BattleTrainingStart, ParserScheduleBattleTrainingStart);
		AddParser(PacketID.Schedule, ScheduleSubID.ProgressCheck, ParserScheduleProgressCheck);
		AddParser(PacketID.Schedule, ScheduleSubID.RestMenu, ParserScheduleRestMenu);
		AddParser(PacketID.Schedule, ScheduleSubID.Prince, ParserSchedulePrince);
		AddParser(PacketID.Schedule, ScheduleSubID.Salary, ParserScheduleSalary);
		AddParser(PacketID.Schedule, ScheduleSubID.BodyUp, ParserScheduleBodyUp);
		AddParser(PacketID.Schedule, ScheduleSubID.Contribution, ParserScheduleContribution);
		AddParser(PacketID.Schedule, ScheduleSubID.DataLoad, ParserScheduleAutoLoad);
		AddParser(PacketID.Schedule, ScheduleSubID.DataGet, ParserScheduleAuto);
		AddParser(PacketID.Schedule, ScheduleSubID.MeetMonster, ParserScheduleMeetMonster);
		AddParser(PacketID.Schedule, ScheduleSubID.GameRoomEnter, ParserGameRoomEnter);
		AddParser(PacketID.Schedule, ScheduleSubID.RubySchedule, ParserRubySchedule);
		AddParser(PacketID.Schedule, ScheduleSubID.BreakAgeLimit, ParserBreakAgeLimit);
		// NetCmd.BAG_BATTLE is 29, so these are sub IDs 81 to 87 of the Schedule ID.
		// MONTHLY_SCHEDULE, for example, gives 29 × 256 + 86 = 7510.
		AddParser(NetCmd.BAG_BATTLE, (byte)BattleCmd.BAG_BATTLE_TRAINING_MENU, ParserScheduleBattleTrainingMenu);
		AddParser(NetCmd.BAG_BATTLE, (byte)BattleCmd.BAG_BATTLE_TRAINING_READY, ParserScheduleBattleTrainingReady);
		AddParser(NetCmd.BAG_BATTLE, (byte)BattleCmd.BAG_BATTLE_TRAINING_SPEEDUP, ParserScheduleSpeedUp);
		AddParser(NetCmd.BAG_BATTLE, (byte)BattleCmd.BAG_BATTLE_TRAINING_MINIGAME_RESULT, ParserScheduleResultMiniGame);
		AddParser(NetCmd.BAG_BATTLE, (byte)BattleCmd.BAG_BATTLE_TRAINING_LOVE_RESULT, ParserScheduleLoveResult);
		AddParser(NetCmd.BAG_BATTLE, (byte)BattleCmd.BAG_BATTLE_MONTHLY_SCHEDULE, ParserMonthlyScheduleResult);
		AddParser(NetCmd.BAG_BATTLE, (byte)BattleCmd.BAG_BATTLE_MONTHLY_NEXT_TIME, ParserDoNextSchedule);
		// The decimal block from 90 onward continues past the BattleCmd values, so these keys run
		// from 7514 to 7524.
		AddParser(PacketID.Schedule, ScheduleSubID.ActingPower, ParserActingPower);
		AddParser(PacketID.Schedule, ScheduleSubID.UpdateAbility, ParserScheduleUpdateAbility);
		AddParser(PacketID.Schedule, ScheduleSubID.GameRoomState, ParserGameRoomState);
		AddParser(PacketID.Schedule, ScheduleSubID.MonsterKillCount, ParserMonsterKillCount);
		AddParser(PacketID.Schedule, ScheduleSubID.ForcedDayIndex, ParserScheduleForcedDayIndex);
		AddParser(PacketID.Schedule, ScheduleSubID.PierroCount, ParserPierroCount);
		AddParser(PacketID.Schedule, ScheduleSubID.FamilyRank, ParserScheduleFamilyRank);
		AddParser(PacketID.Schedule, ScheduleSubID.MonthlyStamina, ParserScheduleMonthlyStamina);
		AddParser(PacketID.Schedule, ScheduleSubID.EndingGradeCount, ParserScheduleEndingGradeCount);
		AddParser(PacketID.Schedule, ScheduleSubID.MonthlyScheduleInfo, ParserMonthlySchedule);
		AddParser(PacketID.Schedule, ScheduleSubID.BattleTrainingFlag, ParserBattleTrainingFlag);

		// Ending, EndingBrowse
		AddParser((byte)PacketType._CS_ENDINGMSG.MSG_CS_ENDINGMSG, (byte)PacketType._CS_ENDINGMSG_MSG.MSG_CS_ENDINGMSG_ENDING_START_REQ, ParserEnding);
		AddParser((byte)PacketType._CS_ENDINGMSG.MSG_CS_ENDINGMSG, (byte)PacketType._CS_ENDINGMSG_MSG.MSG_CS_ENDINGMSG_ENDING_SCENE_REQ, ParserEndingScene);
		AddParser((byte)PacketType._CS_ENDINGMSG.MSG_CS_ENDINGMSG, (byte)PacketType._CS_ENDINGMSG_MSG.MSG_CS_ENDINGMSG_TEMP_ENDING_START_REQ, ParserTempEndingStart);
		AddParser(PacketID.Ending, EndingSubID.Schedule, ParserEndingSchedule);
		AddParser(PacketID.Ending, EndingSubID.ImeEnding, ParserImeEnding);
		AddParser(PacketID.Ending, EndingSubID.TutorialSkip, ParserTutorialSkip);
		AddParser(PacketID.EndingBrowse, EndingBrowseSubID.ReadBrowse, ParserReadBrowse);
		// NetCmd.ENDING equals EndingBrowse, so these entries share ID 32 with ReadBrowse and
		// ReadCollection.
		AddParser(NetCmd.ENDING, (byte)EndingCmd.ENDING_REQ_READ_ALBUM, ParserReadAlbum);
		AddParser(NetCmd.ENDING, (byte)EndingCmd.ENDING_REQ_UPDATE_READ_FLAG, ParserUpdateReadFlag);
		AddParser(NetCmd.ENDING, (byte)EndingCmd.ENDING_REQ_ALBUM_ITEM_COUNT, parserAlbumItemCount);
		AddParser(PacketID.EndingBrowse, EndingBrowseSubID.ReadCollection, ParserReadCollection);
		AddParser(NetCmd.ENDING, (byte)EndingCmd.ENDING_REQ_DEACTIVE_SLOT, ParserCloseEndingSlot);

		// Game (friends, letters, help)
		AddParser((byte)GAME_PACKET.CMD_GAME, (byte)GAME_SUB_PACKET.REQ_DELBF, ParserRemoveBF);
		AddParser((byte)GAME_PACKET.CMD_GAME, (byte)GAME_SUB_PACKET.REQ_DELLETTER, ParserDeleteLetter);
		AddParser((byte)GAME_PACKET.CMD_GAME, (byte)GAME_SUB_PACKET.REQ_FRIEND_VISIT, ParserFriendVisit);
		AddParser((byte)GAME_PACKET.CMD_GAME, (byte)GAME_SUB_PACKET.REQ_GPSLOAD, ParserGpsLoad);
		AddParser((byte)GAME_PACKET.CMD_GAME, (byte)GAME_SUB_PACKET.REQ_HELP, ParserRevHelp);
		AddParser((byte)GAME_PACKET.CMD_GAME, (byte)GAME_SUB_PACKET.REQ_INVITATION, ParserFriendInvitation);
		AddParser((byte)GAME_PACKET.CMD_GAME, (byte)GAME_SUB_PACKET.REQ_LOADLETTER, ParserLoadLetter);
		AddParser((byte)GAME_PACKET.CMD_GAME, (byte)GAME_SUB_PACKET.REQ_SENDLETTER, ParserSendLetter);
		AddParser((byte)GAME_PACKET.CMD_GAME, (byte)GAME_SUB_PACKET.REQ_TIARA_SENDLIST, ParserSendTiaraList);
		AddParser((byte)GAME_PACKET.CMD_GAME, (byte)GAME_SUB_PACKET.NOT_MSGBROADCASTING, ParserMsgBroadcasting);
		AddParser((byte)GAME_PACKET.CMD_GAME, (byte)GAME_SUB_PACKET.NOT_REVTIARALIST, ParserRevTiaraList);
		AddParser((byte)GAME_PACKET.CMD_GAME, (byte)GAME_SUB_PACKET.NOT_REVHELPLIST, ParserRevHelpList);
		AddParser((byte)GAME_PACKET.CMD_GAME, (byte)GAME_SUB_PACKET.NOT_SENDHELPLIST, ParserSendHelpList);
		AddParser((byte)GAME_PACKET.CMD_GAME, (byte)GAME_SUB_PACKET.NOT_SENDHELPBROAD, ParserSendHelpBroad);
		AddParser((byte)GAME_PACKET.CMD_GAME, (byte)GAME_SUB_PACKET.NOT_REVINVITELIST, ParserRevInvite);
		AddParser((byte)GAME_PACKET.CMD_GAME, (byte)GAME_SUB_PACKET.NOT_BFLIST, ParserBF);
		AddParser((byte)GAME_PACKET.CMD_GAME, (byte)GAME_SUB_PACKET.NOT_GETPOINT, ParserGetPoint);
		AddParser((byte)GAME_PACKET.CMD_GAME, (byte)GAME_SUB_PACKET.NOT_GPSCOIN, ParserGPSCoin);
		AddParser((byte)GAME_PACKET.CMD_HEART_BEAT, (byte)HEART_BEAT_SUB_PACKET.REQ_STATE, ParserpckState);
		// NetCmd.EXTRA is 73 and EtcCmd runs 1 to 4, so these keys are 18689 to 18692.
		AddParser(NetCmd.EXTRA, (byte)EtcCmd.EXTRA_S_TIARA, ParserSendTiara);
		AddParser(NetCmd.EXTRA, (byte)EtcCmd.EXTRA_R_TIARA, ParserRevTiara);
		AddParser(NetCmd.EXTRA, (byte)EtcCmd.EXTRA_SEND_HELP, ParserSendHelp);
		AddParser(NetCmd.EXTRA, (byte)EtcCmd.EXTRA_ADD_BF, ParserAddBF);

		// Friend
		AddParser(PacketID.Friend, FriendSubID.ScheduleHelpList, ParserScheduleHelpList);
		AddParser(PacketID.Friend, FriendSubID.ScheduleHelpInfo, ParserScheduleHelpInfo);
		AddParser(PacketID.Friend, FriendSubID.GuestBookText, ParserGuestBookText);
		AddParser(PacketID.Friend, FriendSubID.GuestBookTextList, ParserGuestBookTextList);
		AddParser(PacketID.Friend, FriendSubID.GuestBookTextDelete, ParserGuestBookTextDelete);
		AddParser(PacketID.Friend, FriendSubID.GuestBookTextDeleteAll, ParserGuestBookTextDeleteAll);
		AddParser(PacketID.Friend, FriendSubID.GuestBookVisitorCount, ParserGuestBookVisitorCount);
		AddParser(PacketID.Friend, FriendSubID.PesterList, ParserReqPesterList);
		AddParser(PacketID.Friend, FriendSubID.FriendInvite, ParserFriendInvite);
		AddParser(PacketID.Friend, FriendSubID.FriendInviteBoard, ParserFriendInviteBoard);
		AddParser(PacketID.Friend, FriendSubID.FriendAccept, ParserFriendAccept);
		AddParser(PacketID.Friend, FriendSubID.FriendAcceptBoard, ParserFriendAcceptBoard);
		AddParser(PacketID.Friend, FriendSubID.FriendDelete, ParserFriendDelete);
		AddParser(PacketID.Friend, FriendSubID.FriendDeleteBoard, ParserFriendDeleteBoard);
		AddParser(PacketID.Friend, FriendSubID.FriendInviteList, ParserFriendInviteList);
		AddParser(PacketID.Friend, FriendSubID.FriendList, ParserFriendList);
		AddParser(PacketID.Friend, FriendSubID.FriendResetHelp, ParserFriendResetHelp);
		AddParser(PacketID.Friend, FriendSubID.InvitationCount, ParserInvitationCount);
		AddParser(PacketID.Friend, FriendSubID.KFGameReq, Parser_KFGameReq);
		AddParser(PacketID.Friend, FriendSubID.KFGameRecord, Parser_KFGameRecord);
		AddParser(PacketID.Friend, FriendSubID.KFGameTotalRank, Parser_KFGameTotalRankList);
		AddParser(PacketID.Friend, FriendSubID.KFLastRankList, Parser_KFLastRankList);
		AddParser(PacketID.Friend, FriendSubID.KFGameRewardGive, Parser_KFGameReward_Give);
		AddParser(PacketID.Friend, FriendSubID.KFGameMaxPointReward, Parser_KFGameMaxPointReward);
		AddParser(PacketID.Friend, FriendSubID.KFGameLastTotalRank, Parser_KFGameLastTotalRankList);
		AddParser(PacketID.Friend, FriendSubID.GuestBookNoticeWrite, ParserGuestBookNoticeWrite);
		AddParser(PacketID.Friend, FriendSubID.KFFriendFeature, Parser_KFFriendFeature);
		AddParser(PacketID.Friend, FriendSubID.PetHelpRequestList, ParserPetHelpRequestList);
		AddParser(PacketID.Friend, FriendSubID.PetHelpRequest, ParserPetHelpRequest);

		// Friend2
		AddParser(PacketID.Friend2, Friend2SubID.LoadPetFood, ParserLoadPetFood);
		AddParser(PacketID.Friend2, Friend2SubID.LoadPetHelp, ParserLoadPetHelp);
		AddParser(PacketID.Friend2, Friend2SubID.PetHelp, ParserPetHelp);
		AddParser(PacketID.Friend2, Friend2SubID.PetFoodGet, ParserPetFoodGet);
		AddParser(PacketID.Friend2, Friend2SubID.PetFoodDelete, ParserPetFoodDelete);
		AddParser(PacketID.Friend2, Friend2SubID.PetAddPetFood, ParserPetAddPetFood);
		AddParser(PacketID.Friend2, Friend2SubID.FriendListStart, ParserFriendListStart);
		AddParser(PacketID.Friend2, Friend2SubID.PetHelpCheck, ParserPetHelpCheck);
		AddParser(PacketID.Friend2, Friend2SubID.KakaoMsgSet, ParserKakaoMsgRevSet);
		AddParser(PacketID.Friend2, Friend2SubID.KakaoMsgCheck, ParserKakaoMsgRevCheck);
		AddParser(PacketID.Friend2, Friend2SubID.FriendNewLetterCheck, ParserFriendNewLetterCheck);
		AddParser(PacketID.Friend2, Friend2SubID.FriendDBInfo_All, ParserFriendDBInfoAll);
		AddParser(PacketID.Friend2, Friend2SubID.FriendAwakeList, ParserFriendAwakeList);
		AddParser(PacketID.Friend2, Friend2SubID.FriendAwakeSend, ParserFriendAwakeSend);
		AddParser((byte)GAME_PACKET.CMD_FAMILY, (byte)USER_SUB_PACKET.REQ_RECVINVITEDAUGHTERLIST, ParserInviteRoomList);
		AddParser(PacketID.Friend2, Friend2SubID.InviteRoomListFeature, ParserInviteRoomListFeature);
		AddParser((byte)GAME_PACKET.CMD_FAMILY, (byte)USER_SUB_PACKET.REQ_INVITEDAUGHTERINSERT, ParserInviteRoomListInsert);
		AddParser((byte)GAME_PACKET.CMD_FAMILY, (byte)USER_SUB_PACKET.REQ_FRIENDREQTITLE, ParserFriendReqTitle);

		// Item
		AddParser((byte)PacketType._CG_ITEM.MSG_CG_ITEM_MSG, (byte)PacketType._CG_ITEM_MSG.MSG_CG_ITEM_PET_UPGRADE_REQ, ParserItemPetUpgrade);
		AddParser((byte)PacketType._CG_ITEM.MSG_CG_ITEM_MSG, (byte)PacketType._CG_ITEM_MSG.MSG_CG_ITEM_PET_COMPOSE_REQ, ParserItemPetCompose);
		AddParser((byte)PacketType._CG_ITEM.MSG_CG_ITEM_MSG, (byte)PacketType._CG_ITEM_MSG.MSG_CG_ITEM_PET_POSITION_REQ, ParserItemPetPosition);
		AddParser((byte)PacketType._CG_ITEM.MSG_CG_ITEM_MSG, (byte)PacketType._CG_ITEM_MSG.MSG_CG_ITEM_ADD_PET_SLOT_REQ, ParserItemAddMaxPetSlot);
		AddParser((byte)PacketType._CG_ITEM.MSG_CG_ITEM_MSG, (byte)PacketType._CG_ITEM_MSG.MSG_CG_ITEM_PET_SUMMON_REQ, ParserItemPetSummon);
		AddParser((byte)GAME_PACKET.CMD_ITEM, (byte)ITEM_SUB_PACKET.REQ_BUYITEM_PAY, ParserBuyItemPay);
		AddParser((byte)GAME_PACKET.CMD_ITEM, (byte)ITEM_SUB_PACKET.REQ_ITEMGACHA, ParserItemGacha);
		AddParser((byte)GAME_PACKET.CMD_ITEM, (byte)ITEM_SUB_PACKET.REQ_ITEMCHESTUP, ParserChestUp);
		// From here on the keys are 22784 plus the ItemSubID value; for example, Egg (24) gives
		// 22808.
		AddParser(PacketID.Item, ItemSubID.Egg, ParserItemEgg);
		AddParser(PacketID.Item, ItemSubID.PetAcquirement, ParserItemPetAcquirement);
		AddParser(PacketID.Item, ItemSubID.SingleRandomResult, ParserItemSingleRandomResult);
		AddParser(PacketID.Item, ItemSubID.RewardResult, ParserRewardResult);
		AddParser(PacketID.Item, ItemSubID.FBuffList, ParserFBuffList);
		AddParser(PacketID.Item, ItemSubID.SpecialPurchase, ParserSpecialPurchase);
		AddParser(PacketID.Item, ItemSubID.AutoSchedule, ParserAutoSchedule);
		AddParser(PacketID.Item, ItemSubID.AutoScheduleRollBack, ParserAutoRollBack);
		AddParser(PacketID.Item, ItemSubID.Purchase, ParserPurchaseResult);
		AddParser(PacketID.Item, ItemSubID.RewardList, ParserRewardList);
		AddParser(PacketID.Item, ItemSubID.FBuffAdd, ParserFBuffAdd);
		AddParser(PacketID.Item, ItemSubID.FBuffRemove, ParserFBuffRemove);
		AddParser(PacketID.Item, ItemSubID.ChangeFace, ParserItemChangeFace);
		AddParser(PacketID.Item, ItemSubID.ChangeAppearance, ParserItemChangeAppearance);
		AddParser(PacketID.Item, ItemSubID.ChangeAppearanceWall, ParserItemChangeAppearanceWall);
		AddParser(PacketID.Item, ItemSubID.AniRepeatSlot, ParserAniRepeatSlot);
		AddParser(PacketID.Item, ItemSubID.AniRepeatSet, ParserAniRepeatSet);
		AddParser(PacketID.Item, ItemSubID.ChangeStress, ParserChangeStress);
		AddParser(PacketID.Item, ItemSubID.FamilyChange, ParserFamilyChange);
		AddParser(PacketID.Item, ItemSubID.FirstPayIndex, ParserFirstPayIndex);
		AddParser(PacketID.Item, ItemSubID.Inventory, ParserItemInventory);
		AddParser(PacketID.Item, ItemSubID.PetInventory, ParserItemPetInventory);
		AddParser(PacketID.Item, ItemSubID.Update, ParserItemUpdate);
		AddParser(PacketID.Item, ItemSubID.Move, ParserItemMove);
		AddParser(PacketID.Item, ItemSubID.Breaks, ParserItemBreak);
		AddParser(PacketID.Item, ItemSubID.MaxInven, ParserItemMaxInven);
		AddParser(PacketID.Item, ItemSubID.BuyAddMaxInvenSlot, ParserItemAddMaxInvenSlot);
		AddParser(PacketID.Item, ItemSubID.Ruby, ParserItemRuby);
		AddParser(PacketID.Item, ItemSubID.RulletCoin, ParserItemRulletCoin);
		AddParser(PacketID.Item, ItemSubID.RulletStart, ParserItemRullet);
		AddParser(PacketID.Item, ItemSubID.BuyRulletCoin, ParserItemBuyRulletCoin);

		// Rank
		AddParser((byte)GAME_PACKET.CMD_RANK, (byte)RANK_SUB_PACKET.REQ_RANK, ParserRankScore);
		AddParser((byte)GAME_PACKET.CMD_RANK, (byte)RANK_SUB_PACKET.REQ_LASTWEEKREWORD, ParserLastWeekReword);
		AddParser(PacketID.Rank, RankdSubID.InitWeekPoint, ParserInitWeekPoint);
		AddParser(PacketID.Rank, RankdSubID.RankMyPoint, ParserRankMyPoint);
		AddParser(PacketID.Rank, RankdSubID.LastWeekPoint, ParserLastWeekPoint);
		AddParser(PacketID.Rank, RankdSubID.LastWeekPointEnd, ParserLastWeekPointEnd);
		AddParser(PacketID.Rank, RankdSubID.TotalMyinfo, ParserReqTotalMyinfo);
		AddParser(PacketID.Rank, RankdSubID.TotalUserInfo, ParserReqTotalUserInfo);
		AddParser(PacketID.Rank, RankdSubID.SeseseHistory, ParserKFSeseseHistory);
		AddParser(PacketID.Rank, RankdSubID.EndingRank, ParserEndingRank);

		// StoreTran
		AddParser((byte)PacketType._CG_STORE.MSG_CG_STORE, (byte)PacketType._CG_STORE_MSG.MSG_CG_STORE_TRAN_OPEN_REQ, ParserStoreTranOpen);
		AddParser((byte)PacketType._CG_STORE.MSG_CG_STORE, (byte)PacketType._CG_STORE_MSG.MSG_CG_STORE_TRAN_BUY_REQ, ParserStoreTranBuy);
		AddParser((byte)PacketType._CG_STORE.MSG_CG_STORE, (byte)PacketType._CG_STORE_MSG.MSG_CG_STORE_TRAN_SELL_REQ, ParserStoreTranSell);
		AddParser((byte)PacketType._CG_STORE.MSG_CG_STORE, (byte)PacketType._CG_STORE_MSG.MSG_CG_STORE_TRAN_PRESENT_REQ, ParserStoreTranPresent);
		AddParser((byte)PacketType._CG_STORE.MSG_CG_STORE, (byte)PacketType._CG_STORE_MSG.MSG_CG_STORE_TRAN_BUY_RANDOM_BOX_REQ, ParserStoreTranBuyRandomBox);
		AddParser(PacketID.StoreTran, StoreTranSubID.PrivateLimitCount, ParserStorePrivateLimitCount);

		// Quest
		AddParser((byte)GAME_PACKET.CMD_QUEST, (byte)QUEST_SUB_PACKET.REQ_MAIN_QUEST_STAT, ParserMainQuestInfo);
		AddParser(PacketID.Quest, QuestSubID.CurrQuest, ParserCurrQuest);
		AddParser(PacketID.Quest, QuestSubID.CompletedQuest, ParserCompletedQuest);
		AddParser(PacketID.Quest, QuestSubID.EventList, ParserEventList);
		AddParser(PacketID.Quest, QuestSubID.SystemEventNew, ParserSystemEventNew);
		AddParser(PacketID.Quest, QuestSubID.SystemEventEnd, ParserSystemEventEnd);
		AddParser(PacketID.Quest, QuestSubID.EventLoadComplete, ParserEventLoadComplete);
		AddParser(PacketID.Quest, QuestSubID.TutorialStep, ParserTutorialStepResult);
		AddParser(PacketID.Quest, QuestSubID.EventComplete, ParserEventComplete);
		AddParser(PacketID.Quest, QuestSubID.UseRuby1, ParserUseRuby1);
		AddParser(PacketID.Quest, QuestSubID.UseRuby2, ParserUseRuby2);
		AddParser(PacketID.Quest, QuestSubID.UseTiara1, ParserUseTiara1);
		AddParser(PacketID.Quest, QuestSubID.UseTiara2, ParserUseTiara2);
		AddParser(PacketID.Quest, QuestSubID.Sociality, ParserSociality);
		AddParser(PacketID.Quest, QuestSubID.TutorialReward, ParserTutorialReward);

		// Chat
		AddParser(PacketID.Chat, ChatSubID.Notice, ParserChatNotice);
		AddParser(PacketID.Chat, ChatSubID.ChatIn, ParserChatIn);
		AddParser(PacketID.Chat, ChatSubID.SecretChat, ParserSecretChat);
		AddParser(PacketID.Chat, ChatSubID.ChatOut, ParserChatOut);
		AddParser(PacketID.Chat, ChatSubID.ChatMsg, ParserChatMsg);
		AddParser(PacketID.Chat, ChatSubID.ChatAllMsg, ParserChatAllMsg);
		AddParser(PacketID.Chat, ChatSubID.ChatErr, ParserChatErr);

		// System
		AddParser(NetCmd.SYSTEM, (byte)ZoneCmd.EVENT_ATTEND_REWARD, ParserEventAttendReword);
		AddParser(PacketID.System, SystemSubID.AttendInfo, ParserEventAttendInfo);
		AddParser(PacketID.System, SystemSubID.AttendInfoNew, ParserEventAttendInfoNew);
		AddParser(PacketID.System, SystemSubID.OverlapLogin, ParserOverlapLogin);
		AddParser(PacketID.System, SystemSubID.ApplicationQuit, ParserApplicationQuit);

		// Battle
		foreach (byte attackType in new byte[] { BattleSubID.UserAttack, BattleSubID.UserMagicAttack, BattleSubID.NpcAttack, BattleSubID.NpcMagicAttack })
			AddParser(PacketID.Battle, attackType, packet => ParserBattleAction(packet, packet.SubID));
		// NetCmd.BATTLE is 168, so these share one ID with the PacketID.Battle entries, and every
		// BattleCmd and BattleSubID sub ID used here must differ.
		AddParser(NetCmd.BATTLE, (byte)BattleCmd.BATTLE_ITEM_USE, ParserBattleItemUse);
		AddParser(NetCmd.BATTLE, (byte)BattleCmd.BATTLE_START_REQ, ParserBattleStart);
		AddParser(PacketID.Battle, BattleSubID.End, ParserBattleEnd);
		AddParser(PacketID.Battle, BattleSubID.Meet, ParserBattleMeet);
		AddParser(NetCmd.BATTLE, (byte)BattleCmd.BATTLE_MDST, ParserBattleMiddleStart);
		AddParser(PacketID.Battle, BattleSubID.NewState, ParserBattleNewState);
		AddParser(NetCmd.BATTLE, (byte)BattleCmd.BATTLE_RESTORE, ParserBattleRestore);

		// Festival
		AddParser(PacketID.Festival, FestivalSubID.start, ParserFestivalStart);
		AddParser(PacketID.Festival, FestivalSubID.matchList, ParserFestivalMatchList);
		AddParser(PacketID.Festival, FestivalSubID.rank, ParserFestivalRank);
		AddParser(PacketID.Festival, FestivalSubID.actStart, ParserFestivalActStart);
		AddParser(PacketID.Festival, FestivalSubID.tgError, ParserFestivalError);
		AddParser((byte)GAME_PACKET.CMD_TG, (byte)TG_SUB_PACKET.REQ_RIVAL_CHOICE, ParserTgRivalChoice);
		AddParser(PacketID.Festival, FestivalSubID.TgReward, ParserTgReward);
		AddParser(PacketID.Festival, FestivalSubID.TgCheck, ParserTgCheck);
		AddParser(PacketID.Festival, FestivalSubID.TgRivalType, ParserRivalType);
		AddParser(PacketID.Festival, FestivalSubID.TgFightSimuation, ParserTgFightSimuation);
	}
}
