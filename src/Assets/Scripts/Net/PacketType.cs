// Packet ids (_CG_X, _CS_X) and sub ids (_CG_X_MSG, _CS_X_MSG) of the sync, character, item, store, ending and progress requests.
public class PacketType
{
	/// <summary>
	/// Each _CG_X enum names a packet id, and its _CG_X_MSG partner lists the sub ids sent under
	/// that id; this group has no partner, because each member is itself a PacketID.
	/// </summary>
	public enum _CG_SYNC
	{
		MSG_CG_SYNC_USER_WARP_REQ = PacketID.UserWarp,
		MSG_CG_SYNC_USERMOVE_NTY = PacketID.UserMove,
		MSG_CG_SYNC_REQ_USERIN_CMD = PacketID.UserIn,
		MSG_CG_SYNC_USERREGION_NTY = PacketID.UserRegion,
	}

	public enum _CG_TEAM
	{
		MSG_CG_TEAM_WARP_REQUEST_REQ = PacketID.TeamWarp,
	}

	public enum _CG_CHAT
	{
		MSG_CG_CHAT_CMD_REQ = PacketID.Chat,
	}

	public enum _CG_CHARACTER
	{
		/// <summary>
		/// Pairs with _CG_CHARACTER_MSG, whose members are the sub ids sent under
		/// PacketID.Character.
		/// </summary>
		MSG_CG_CHARACTER_MSG = PacketID.Character,
	}

	public enum _CG_CHARACTER_MSG
	{
		MSG_CG_CHARACTER_NICKNAMECHANGE_DUPCHECK_REQ = CharacterSubID.CharacterDupcheck,
		MSG_CG_CHARACTER_FAMILYNAME_DUPCHECK_REQ = CharacterSubID.FamilyDupCheck,
		MSG_CG_CHARACTER_NUMBER_ID_CHECK_REQ = CharacterSubID.NameCheck,
		MSG_CG_CHARACTER_LEAVE_REQ = CharacterSubID.Leave,
		MSG_CG_CHARACTER_RECREATE_REQ = CharacterSubID.ReCreate,
	}

	/// <summary>
	/// This is the only member in this file set from a literal rather than from a PacketID or sub
	/// id constant.
	/// </summary>
	public enum _CG_CHARACTER_NUMERIC_DUPCHECK
	{
		CHARACTER_NUMERIC_DUPCHECK_ALREADY_NUM = 1,
	}

	public enum _CG_ACHIEVE
	{
		/// <summary>
		/// Achievement requests go out under PacketID.MyInfo, with MyInfoSubID.AchieveListLoad as
		/// their sub id.
		/// </summary>
		MSG_CG_ACHIEVE_MSG = PacketID.MyInfo,
	}

	public enum _CG_ACHIEVE_MSG
	{
		MSG_CG_ACHIEVE_MY_LIST_LOAD_REQ = MyInfoSubID.AchieveListLoad,
	}

	public enum _CG_ITEM
	{
		MSG_CG_ITEM_MSG = PacketID.Item,
	}

	/// <summary>
	/// Every member is an ItemSubID value, meant to pair with PacketID.Item from _CG_ITEM.
	/// </summary>
	public enum _CG_ITEM_MSG
	{
		MSG_CG_ITEM_OWNED_MONEY_REQ = ItemSubID.OwnedMoney,
		MSG_CG_ITEM_MOVE_REQ = ItemSubID.Move,
		MSG_CG_ITEM_BREAKS_REQ = ItemSubID.Breaks,
		MSG_CG_ITEM_USE_REQ = ItemSubID.Use,
		MSG_CG_ITEM_GAMBLE_REQ = ItemSubID.Gamble,
		MSG_CG_ITEM_RULLET_START_REQ = ItemSubID.RulletStart,
		MSG_CG_ITEM_CHANGE_FACE_REQ = ItemSubID.ChangeFace,
		MSG_CG_ITEM_CHANGE_OPTION_REQ = ItemSubID.ChangeOption,
		MSG_CG_ITEM_BUY_GAMBLE_COIN_REQ = ItemSubID.BuyGambleCoin,
		MSG_CG_ITEM_BUY_RULLET_COIN_REQ = ItemSubID.BuyRulletCoin,
		MSG_CG_ITEM_BUY_ADD_MAX_INVEN_SLOT_REQ = ItemSubID.BuyAddMaxInvenSlot,
		MSG_CG_ITEM_BUY_ADD_MAX_ENDING_SLOT_REQ = ItemSubID.BuyAddMaxEndingSlot,
		MSG_CG_ITEM_PET_UPGRADE_REQ = ItemSubID.PetUpgrade,
		MSG_CG_ITEM_PET_COMPOSE_REQ = ItemSubID.PetCompose,
		MSG_CG_ITEM_PET_POSITION_REQ = ItemSubID.PetPosition,
		MSG_CG_ITEM_ADD_PET_SLOT_REQ = ItemSubID.AddPetSlot,
		MSG_CG_ITEM_PET_SUMMON_REQ = ItemSubID.PetSummon,
		MSG_CG_ITEM_USE_ALL_REQ_COMMAND = ItemSubID.UseAll,
	}

	public enum _CG_STORE
	{
		/// <summary>
		/// Store messages use PacketID.StoreTran together with the StoreTranSubID values below.
		/// </summary>
		MSG_CG_STORE = PacketID.StoreTran,
	}

	public enum _CG_STORE_MSG
	{
		MSG_CG_STORE_TRAN_OPEN_REQ = StoreTranSubID.Open,
		MSG_CG_STORE_TRAN_BUY_REQ = StoreTranSubID.Buy,
		MSG_CG_STORE_TRAN_SELL_REQ = StoreTranSubID.Sell,
		MSG_CG_STORE_TRAN_PRESENT_REQ = StoreTranSubID.Present,
		MSG_CG_STORE_TRAN_BUY_RANDOM_BOX_REQ = StoreTranSubID.BuyRandomBox,
	}

	/// <summary>
	/// Ending and progress use the _CS_ prefix; this group pairs PacketID.Ending with EndingSubID
	/// values.
	/// </summary>
	public enum _CS_ENDINGMSG
	{
		MSG_CS_ENDINGMSG = PacketID.Ending,
	}

	public enum _CS_ENDINGMSG_MSG
	{
		MSG_CS_ENDINGMSG_ENDING_START_REQ = EndingSubID.Start,
		MSG_CS_ENDINGMSG_ENDING_SCENE_REQ = EndingSubID.Scene,
		MSG_CS_ENDINGMSG_TEMP_ENDING_START_REQ = EndingSubID.TempEnding_Start,
	}

	public enum _CS_PROGRESS
	{
		/// <summary>
		/// Progress requests go out under PacketID.Schedule, with ScheduleSubID values.
		/// </summary>
		MSG_CS_PROGRESS = PacketID.Schedule,
	}

	public enum _CS_PROGRESS_MSG
	{
		MSG_CS_PROGRESS_REQ_SCHEDULE_REQ = ScheduleSubID.Progress,
		MSG_CS_PROGRESS_CGET_DAYINDEX_REQ = ScheduleSubID.DayIndex,
		MSG_CS_PROGRESS_UPDATE_AGE_REQ = ScheduleSubID.UpdateAge,
	}
}

/// <summary>
/// Declared outside PacketType; its single member reuses ChatSubID.Command.
/// </summary>
public enum eGUActID
{
	CHAT_QUEST_RESULT_NTY = ChatSubID.Command,
}
