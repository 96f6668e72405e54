// Packet ids of the schedule, battle, event, ending, festival and extra requests (NetCmd), and their sub ids.

internal static class NetCmd
{
	/// <summary>
	/// These are aliases with the same byte values as the PacketID constants. A parser registered
	/// under NetCmd.X is therefore the same dictionary key as one under the matching PacketID, and
	/// a second registration of that pair makes AddParser throw.
	/// </summary>
	public const byte BAG_BATTLE = PacketID.Schedule;
	public const byte BATTLE = PacketID.Battle;
	public const byte ENDING = PacketID.EndingBrowse;
	public const byte EVENT = PacketID.EventId;
	public const byte EXTRA = PacketID.Extra;
	public const byte FESTIVAL = PacketID.Festival;
	public const byte NPC = PacketID.ObjectNpc;
	public const byte SYSTEM = PacketID.System;
}

/// <summary>
/// Members come from two sub-ID sets. BAG_BATTLE_* go with NetCmd.BAG_BATTLE and BATTLE_* go with
/// NetCmd.BATTLE; the enum itself does not record which ID a member belongs to, only the prefix
/// does.
/// </summary>
public enum BattleCmd
{
	BAG_BATTLE_TRAINING_END = ScheduleSubID.BattleTrainingEnd,
	BAG_BATTLE_TRAINING_MENU = ScheduleSubID.BattleTrainingMenu,
	BAG_BATTLE_TRAINING_READY = ScheduleSubID.BattleTrainingReady,
	BAG_BATTLE_TRAINING_SPEEDUP = ScheduleSubID.SpeedUp,
	BAG_BATTLE_TRAINING_MINIGAME_RESULT = ScheduleSubID.MiniGameResult,
	BAG_BATTLE_TRAINING_LOVE_RESULT = ScheduleSubID.LoveResult,
	BAG_BATTLE_MONTHLY_SCHEDULE = ScheduleSubID.MonthlySchedule,
	BAG_BATTLE_MONTHLY_NEXT_TIME = ScheduleSubID.DoNextSchedule,
	BATTLE_ITEM_USE = BattleSubID.ItemUse,
	BATTLE_START_REQ = BattleSubID.Start,
	BATTLE_RETURN_ZONE = BattleSubID.ReturnZone,
	BATTLE_NPC_OUT = BattleSubID.NcpOut,
	BATTLE_AUTO_ACT = BattleSubID.AutoAct,
	BATTLE_MDST = BattleSubID.MiddleStart,
	BATTLE_RESTORE = BattleSubID.Restore,
}

/// <summary>
/// Members come from three sets as well. EventSubID members go with NetCmd.EVENT, NpcClick goes
/// with NetCmd.NPC, and AttendReward and Alive go with NetCmd.SYSTEM.
/// </summary>
public enum ZoneCmd
{
	EVENT_OUTBOUNDARY_MEET = EventSubID.Start,
	EVENT_MEET_END = EventSubID.End,
	EVENT_OUTBOUNDARY_CHOICE = EventSubID.CHOICE,
	EVENT_TUTORIAL_BATTLE_START = EventSubID.TutorialBattleStart,
	EVENT_REVIEW = EventSubID.EventReview,
	EVENT_OPEN_REVIEW = EventSubID.EventOpenReview,
	EVENT_BUTTON_CLICK = EventSubID.EventButtonClick,
	EVENT_SYSTEM_NPC_CLICK = ObjectNpcSubID.NpcClick,
	EVENT_ATTEND_REWARD = SystemSubID.AttendReward,
	SYSTEM_ALIVE = SystemSubID.Alive,
}

public enum EtcCmd
{
	/// <summary>
	/// These values are defined here rather than aliased, so EXTRA sub IDs run 1 to 4 in
	/// declaration order: EXTRA_ADD_BF is 4.
	/// </summary>
	EXTRA_S_TIARA = 1,
	EXTRA_R_TIARA,
	EXTRA_SEND_HELP,
	EXTRA_ADD_BF,
}

public enum EndingCmd
{
	ENDING_REQ_READ_ALBUM = EndingBrowseSubID.ReadAlbum,
	ENDING_REQ_READ_SINGLE_ENDING = EndingBrowseSubID.ReadSingleEnding,
	ENDING_REQ_UPDATE_READ_FLAG = EndingBrowseSubID.UpdateReadFlag,
	ENDING_REQ_ALBUM_ITEM_COUNT = EndingBrowseSubID.AlbumItemCount,
	ENDING_REQ_DEACTIVE_SLOT = EndingBrowseSubID.CloseEndingSlot,
}

public enum FestivalCmd
{
	/// <summary>
	/// These go with NetCmd.FESTIVAL.
	/// </summary>
	FESTIVAL_SEL_EVENT = FestivalSubID.selEvent,
	FESTIVAL_FIGTH_RUN = FestivalSubID.fightRun,
	FESTIVAL_END = FestivalSubID.end,
}
