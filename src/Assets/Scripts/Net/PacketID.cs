// Packet ids (ID byte) and, per id, the sub ids (SubID byte) that Enumerations.cs does not hold.
// Each (ID, SubID) pair is defined once here or in Enumerations.cs; the other id enums name these values.

internal static class PacketID
{
	/// <summary>
	/// Each value is the first body byte. The parser table keys on (ID &lt;&lt; 8) | SubID, so two
	/// IDs sharing a value would make their sub IDs collide.
	/// </summary>
	public const byte Character = 1;
	public const byte DBAccess = 2;
	public const byte MyInfo = 8;
	public const byte UpdateCharacter = 9;
	public const byte ZoneChange = 10;
	public const byte GameStart = 11;
	public const byte UserWarp = 12;
	public const byte ReStart = 13;
	public const byte UserMove = 14;
	public const byte NpcInOut = 15;
	public const byte ObjectNpc = 16;
	public const byte EventId = 17;
	public const byte UserIn = 18;
	public const byte UserRegion = 19;
	public const byte TeamWarp = 20;
	/// <summary>
	/// NetCmd.BAG_BATTLE also names this value, so the BattleCmd BAG_BATTLE_* sub IDs share ID 29
	/// with the members of ScheduleSubID.
	/// </summary>
	public const byte Schedule = 29;
	public const byte Ending = 30;
	public const byte EndingBrowse = 32;
	public const byte SessionLogin = 38;
	public const byte Migrate = 39;
	public const byte Game = 70;
	public const byte HeartBeat = 71;
	public const byte Extra = 73;
	public const byte Friend = 74;
	public const byte Friend2 = 75;
	public const byte Item = 89;
	public const byte Rank = 94;
	public const byte UserINOUT = 96;
	public const byte StoreTran = 99;
	public const byte Quest = 101;
	public const byte Chat = 113;
	public const byte System = 114;
	public const byte Battle = 168;
	public const byte Festival = 169;
	/// <summary>
	/// 255 is the highest byte value. APISocket.Received hands bodies that start with it to
	/// revPacket.readCompress on the reader thread, so the parser table never sees it.
	/// </summary>
	public const byte Compress = 255;	// body: ID, compressed size (Int16), original size (Int16), CLZF data of [size (Int16), body]...
}

/// <summary>
/// These are registered together with the login group at the top of InitParsers.
/// </summary>
internal static class SessionLoginSubID
{
	public const byte UserInfo = 1;
	public const byte Serverlist = 2;
	public const byte Gameserver = 3;
}

internal static class MigrateSubID
{
	public const byte Check = 1;
	public const byte Orig = 2;
	public const byte Process = 3;
	public const byte ProcessBind = 4;
}

/// <summary>
/// MyInfo also has a handler under sub ID 0, which sits below every value listed here.
/// </summary>
internal static class MyInfoSubID
{
	public const byte AchieveListLoad = 1;
	public const byte Buff = 2;
	public const byte AchievementValue = 3;
	public const byte State = 4;
	public const byte DayAchievementValue = 5;
	public const byte VIPLevel = 6;
	public const byte RubyConsume = 7;
	public const byte AchievementLevel = 8;
	public const byte RubyPayment = 9;
	public const byte DayAchievementComplete = 10;
	public const byte CacheInfo = 11;
	public const byte MonthlyRewardBox = 12;
	public const byte GroupDance = 41;
	public const byte RoomPosX = 48;
}

internal static class UpdateCharacterSubID
{
}

/// <summary>
/// In and Out are both registered, to ParserNpcIn and ParserNpcOut.
/// </summary>
internal static class NpcInOutSubID
{
	public const byte In = 1;
	public const byte Out = 2;
}

/// <summary>
/// NpcClick is also named ZoneCmd.EVENT_SYSTEM_NPC_CLICK, which goes with NetCmd.NPC.
/// </summary>
internal static class ObjectNpcSubID
{
	public const byte NpcClick = 1;
	public const byte StatusChange = 2;
	public const byte ScheduleObject = 3;
}

internal static class ScheduleSubID
{
	/// <summary>
	/// The hex values 0x0d through 0x48 are 13 to 72 in decimal, so they lie below the decimal
	/// block that starts at 80.
	/// </summary>
	public const byte EnterManConnection = 0x0d;
	public const byte TalkManConnection = 0x10;
	public const byte Cure = 0x11;
	public const byte Diet = 0x12;
	public const byte PocketMoney = 0x13;
	public const byte Preaching = 0x14;
	public const byte Talk = 0x15;
	public const byte BattleTrainingState = 0x17;
	public const byte Progress = 0x18;
	public const byte FirstTalk = 0x19;
	public const byte Tent = 0x1a;
	public const byte Love = 0x1c;
	public const byte BattleTrainingStart = 0x1d;
	public const byte ProgressCheck = 0x20;
	public const byte RestMenu = 0x24;
	public const byte Prince = 0x27;
	public const byte Salary = 0x28;
	public const byte BodyUp = 0x29;
	public const byte ScheduleEnd = 0x2a;
	public const byte Contribution = 0x31;
	public const byte DataLoad = 0x36;
	public const byte DataGet = 0x37;
	public const byte MeetMonster = 0x3d;
	public const byte GameRoomEnter = 0x45;
	public const byte RubySchedule = 0x47;
	public const byte BreakAgeLimit = 0x48;
	/// <summary>
	/// BattleCmd also names 80 to 87, and the parser registers 81 to 87 under NetCmd.BAG_BATTLE;
	/// the resulting keys are the same as they would be under PacketID.Schedule.
	/// </summary>
	public const byte BattleTrainingEnd = 80;
	public const byte BattleTrainingMenu = 81;
	public const byte BattleTrainingReady = 82;
	public const byte SpeedUp = 83;
	public const byte MiniGameResult = 84;
	public const byte LoveResult = 85;
	/// <summary>
	/// MonthlySchedule (86) and MonthlyScheduleInfo (99) are different keys under ID 29: 7510 and
	/// 7523. Each is routed to its own handler.
	/// </summary>
	public const byte MonthlySchedule = 86;
	public const byte DoNextSchedule = 87;
	public const byte DayIndex = 88;
	public const byte UpdateAge = 89;
	public const byte ActingPower = 90;
	public const byte UpdateAbility = 91;
	public const byte GameRoomState = 92;
	public const byte MonsterKillCount = 93;
	public const byte ForcedDayIndex = 94;
	public const byte PierroCount = 95;
	public const byte FamilyRank = 96;
	public const byte MonthlyStamina = 97;
	public const byte EndingGradeCount = 98;
	public const byte MonthlyScheduleInfo = 99;
	public const byte BattleTrainingFlag = 100;
}

/// <summary>
/// Sub IDs here start at 83. The gaps after 109, 115 and 119 are not named in this class.
/// </summary>
internal static class FriendSubID
{
	public const byte DebugLog = 83;
	public const byte ScheduleHelpList = 88;
	public const byte ScheduleHelpInfo = 89;
	public const byte GuestBookText = 90;
	public const byte GuestBookTextList = 91;
	public const byte GuestBookTextDelete = 92;
	public const byte GuestBookTextDeleteAll = 93;
	public const byte GuestBookVisitorCount = 94;
	public const byte PesterList = 95;
	public const byte FriendInvite = 96;
	public const byte FriendInviteBoard = 97;
	public const byte FriendAccept = 98;
	public const byte FriendAcceptBoard = 99;
	public const byte FriendDelete = 100;
	public const byte FriendDeleteBoard = 101;
	public const byte FriendInviteList = 102;
	public const byte FriendList = 103;
	public const byte FriendResetHelp = 104;
	public const byte InvitationCount = 105;
	public const byte KFGameReq = 106;
	public const byte KFGameRecord = 107;
	public const byte KFGameTotalRank = 108;
	public const byte KFLastRankList = 109;
	public const byte KFGameRewardGive = 113;
	public const byte KFGameMaxPointReward = 114;
	public const byte KFGameLastTotalRank = 115;
	public const byte GuestBookNoticeWrite = 118;
	public const byte KFFriendFeature = 119;
	public const byte PetHelpRequestList = 123;
	public const byte PetHelpRequest = 124;
}

internal static class ItemSubID
{
	/// <summary>
	/// The decimal run 1–29 is followed by hex values. 0x31 is 49, so the two runs do not overlap.
	/// </summary>
	public const byte OwnedMoney = 1;
	public const byte Move = 2;
	public const byte Breaks = 3;
	public const byte Use = 4;
	public const byte Gamble = 5;
	public const byte RulletStart = 6;
	public const byte ChangeFace = 7;
	public const byte ChangeOption = 8;
	public const byte BuyGambleCoin = 9;
	public const byte BuyRulletCoin = 10;
	public const byte BuyAddMaxInvenSlot = 11;
	public const byte BuyAddMaxEndingSlot = 12;
	public const byte PetUpgrade = 13;
	public const byte PetCompose = 14;
	public const byte PetPosition = 15;
	public const byte AddPetSlot = 16;
	public const byte PetSummon = 17;
	public const byte UseAll = 18;
	public const byte BuyItemPay = 19;
	public const byte Gacha = 20;
	public const byte ChestUp = 21;
	public const byte Present = 22;
	public const byte Inherit = 23;
	public const byte Egg = 24;
	public const byte PetAcquirement = 25;
	public const byte SingleRandomResult = 26;
	public const byte RewardResult = 27;
	public const byte FBuffList = 28;
	public const byte SpecialPurchase = 29;
	/// <summary>
	/// 0x31 and 0x32 are 49 and 50, and 0x34 through 0x3d are 52 to 61.
	/// </summary>
	public const byte AutoSchedule = 0x31;
	public const byte AutoScheduleRollBack = 0x32;
	public const byte Purchase = 0x34;
	public const byte RewardList = 0x35;
	public const byte RewardSelect1 = 0x36;
	public const byte Inventory = 0x38;	// notices from the server: the bag, the family storage, one slot, the counts
	public const byte PetInventory = 0x39;
	public const byte Update = 0x3a;
	public const byte MaxInven = 0x3b;
	public const byte Ruby = 0x3c;
	public const byte RulletCoin = 0x3d;
	/// <summary>
	/// 0x46 to 0x50 are 70 to 80, and 0x5c, 0x5d and 0x64 are 92, 93 and 100.
	/// </summary>
	public const byte FBuffAdd = 0x46;
	public const byte FBuffRemove = 0x47;
	public const byte ChangeAppearance = 0x48;
	public const byte InvenSort = 0x49;
	public const byte ChangeAppearanceWall = 0x4c;
	public const byte AniRepeatSlot = 0x4e;
	public const byte AniRepeatSet = 0x50;
	public const byte ChangeStress = 0x5c;
	public const byte FamilyChange = 0x5d;
	public const byte FirstPayIndex = 0x64;
}

/// <summary>
/// Only InitWeekPoint and the values after it are registered through this class. The first two Rank
/// entries in InitParsers use RANK_SUB_PACKET names.
/// </summary>
internal static class RankdSubID
{
	public const byte Rank = 1;
	public const byte LastWeekReword = 2;
	public const byte InitWeekPoint = 3;
	public const byte RankMyPoint = 4;
	public const byte LastWeekPoint = 5;
	public const byte LastWeekPointEnd = 6;
	public const byte TotalMyinfo = 26;
	public const byte TotalUserInfo = 27;
	public const byte SeseseHistory = 33;
	public const byte EndingRank = 37;
}

internal static class UserInOutSubID
{
	public const byte Out = 2;
}

/// <summary>
/// PrivateLimitCount is registered through this class. The other StoreTran entries use
/// PacketType._CG_STORE_MSG names.
/// </summary>
internal static class StoreTranSubID
{
	public const byte Open = 1;
	public const byte Buy = 2;
	public const byte Sell = 3;
	public const byte Present = 4;
	public const byte BuyRandomBox = 5;
	public const byte PrivateLimitCount = 6;
}

internal static class QuestSubID
{
	/// <summary>
	/// Values start at 2. TutorialStep's 0x12 is 18, between EventLoadComplete (17) and
	/// EventComplete (19), and HopePurpose's 0x27 is 39.
	/// </summary>
	public const byte QuestClick = 2;
	public const byte MainQuestEnding = 3;
	public const byte MainQuestStat = 4;
	public const byte MainQuestComplete = 5;
	public const byte MainQuestImmediateComplete = 6;
	public const byte QuestImmediateComplete = 7;
	public const byte ResetActiveComplete = 8;
	public const byte ConfirmReward = 9;
	public const byte TutorialInit = 10;
	public const byte TutorialAfterEventComplete = 11;
	public const byte CurrQuest = 12;
	public const byte CompletedQuest = 13;
	public const byte EventList = 14;
	public const byte SystemEventNew = 15;
	public const byte SystemEventEnd = 16;
	public const byte EventLoadComplete = 17;
	public const byte TutorialStep = 0x12;
	public const byte EventComplete = 19;
	public const byte UseRuby1 = 20;
	public const byte UseRuby2 = 21;
	public const byte UseTiara1 = 22;
	public const byte UseTiara2 = 23;
	public const byte Sociality = 24;
	public const byte TutorialReward = 25;
	public const byte HopePurpose = 0x27;
}

internal static class SystemSubID
{
	/// <summary>
	/// Alive and AttendReward are also named ZoneCmd.SYSTEM_ALIVE and ZoneCmd.EVENT_ATTEND_REWARD.
	/// The handler for 2 is registered under that alias.
	/// </summary>
	public const byte Alive = 1;
	public const byte AttendReward = 2;
	public const byte AttendInfo = 3;
	public const byte AttendInfoNew = 4;
	public const byte OverlapLogin = 5;
	public const byte ApplicationQuit = 6;
	public const byte BlockAccount = 7;
	/// <summary>
	/// 0x3c is 60, well above the 1–7 run.
	/// </summary>
	public const byte NotifyDisConnect = 0x3c;
}
