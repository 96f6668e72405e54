/// <summary>
/// Shared enums, delegates and classes of byte constants. Enum members and constants carry explicit
/// numbers, often with gaps and out of numeric order, so code that converts to or from integers
/// must use those exact values rather than positions. Enums that start at 1 have no member for 0,
/// even though 0 is the default value of every such enum.
/// </summary>
public enum AchievementUIType {
	GuestBook = 1,
	Album = 2,
	HopeGuide = 3,
	Pet = 4,
	Town = 5,
	Storage = 6,
	Friend = 7,
	Shop = 8,
	Event = 9,
	Quest = 10,
	Calendar = 11,
	FamilyIInfo = 12,
	StatusDetail = 13,
	Chatting = 14,
	Mail = 15,
	Town_KFestival = 16,
	Town_RoyalPalace = 17,
	Town_Restaurant = 18,
	Town_Hospital = 19,
	Town_Cathedral = 20,
	Town_Roulette = 21,
	Achievement = 22,
	/// <summary>
	/// Numbering jumps from 22 to 30 here, and to 100 for the last member.
	/// </summary>
	Album_Invite = 30,
	Chatting_Input = 31,
	Mail_Send = 32,
	StatusDetail_Stat = 33,
	HopeGuide_StatusDetail = 34,
	Storage_Sort = 35,
	Shop_Use = 36,
	Quest_Complete = 37,
	OctoberFestival_Battle = 38,
	OctoberFestival_Picture = 39,
	OctoberFestival_Dance = 40,
	OctoberFestival_Cook = 41,
	KFestival_PangPang = 42,
	KFestival_Sesese = 43,
	WeChat = 100
}

/// <summary>
/// None = 0 is also the value of an unassigned field; the other members run from 1 to 15 without
/// gaps.
/// </summary>
public enum AlbaSubType {
	None = 0,
	Housework = 1,
	Nanny = 2,
	Inn = 3,
	Farm = 4,
	Church = 5,
	Cook = 6,
	Woodcutter = 7,
	Beauty = 8,
	Plastering = 9,
	Hunter = 10,
	Grave = 11,
	Tutor = 12,
	Hof = 13,
	Npub = 14,
	Nclub = 15

}

public enum BUILDTARGET_TYPE {
	eBuildTargetType_AOS			= 0,
	eBuildTargetType_IOS			= 1
}

/// <summary>
/// The end check returns bool; the next-turn callback takes and returns nothing.
/// </summary>
public delegate bool BattleEndCheckFunc();
public delegate void BattleNextTurnFunc();

/// <summary>
/// Constants are listed out of numeric order; 4, 11 and 15 are unused, and no value repeats.
/// </summary>
internal static class BattleSubID {
	public const byte UserAttack = 1;
	public const byte UserMagicAttack = 2;
	public const byte NpcAttack = 6;
	public const byte NpcMagicAttack = 7;
	public const byte ItemUse = 3;
	public const byte Start = 5;
	public const byte End = 8;
	public const byte Meet = 9;
	public const byte ReturnZone = 10;
	public const byte NcpOut = 12;
	public const byte AutoAct = 13;
	public const byte MiddleStart = 14;
	public const byte NewState = 16;
	public const byte Restore = 17;
}

/// <summary>
/// These share the numbers 1 and 2 with eField_Battle and eTG_Battle below, but the two sets are
/// separate types.
/// </summary>
internal static class BattleType {
	public const byte TURN_BATTLE_FIELD_TYPE = 1;
	public const byte FESTIVAL = 2;			// PackethHandler: "byBattleType == 2 // 페스티벌만"
}

public enum BattleTypeEnum {
	eField_Battle =	1,
	eTG_Battle =	2,
	ePVP_Battle =	3,
	eEvent_Battle =	4
}

public enum BodyType {
	Fat = 1,
	Normal = 2,
	Thin = 3
}

public enum BreastType {
	Big = 1,
	Normal = 2,
	Small = 3
}

/// <summary>
/// Members take implicit values 0 to 4, so eBuffIconEnd is 5, the count of states before it; a
/// member inserted earlier shifts every later value.
/// </summary>
public enum BuffIcon {
	eStressState = 0,
	eDiseaseState,
	eDegradationState,
	eLoveState,
	eMisdeedState,
	eBuffIconEnd
}

/// <summary>
/// Values run 1 to 5, then from 30 upward, with gaps at 31, 33 and 38.
/// </summary>
internal static class CharacterSubID {
	public const byte Version = 1;
	public const byte Load = 2;
	public const byte Create = 3;
	public const byte Delete = 4;
	public const byte Select = 5;
	public const byte CharacterDupcheck = 30;
	public const byte FamilyDupCheck = 32;
	public const byte NameCheck = 34;
	public const byte SetPenetrate = 35;
	public const byte Penetrate = 36;
	public const byte StatusUpdate = 37;
	public const byte FamilyPoint = 39;
	public const byte Leave = 40;
	public const byte ReCreate = 41;
	public const byte Sex = 42;
	public const byte CharacterSID = 43;
	public const byte CharacterSwap = 44;
}

/// <summary>
/// ChatMsg (53) is listed before ChatIn (50); 54 and 56 to 62 are unused.
/// </summary>
internal static class ChatSubID {
	public const byte Region = 1;
	public const byte Private = 2;
	public const byte Shout = 7;
	public const byte Notice = 8;
	public const byte Command = 9;
	public const byte ChatMsg = 53;
	public const byte ChatIn = 50;
	public const byte SecretChat = 51;
	public const byte ChatOut = 52;
	public const byte ChatAllMsg = 55;
	public const byte ChatErr = 63;
}

public enum ClickedBtn {
	OK = 1,
	CANCEL = 2
}

public enum CureSubType {
	Cure = 1
}

/// <summary>
/// The Android entries use 1 and 2, the iOS entries use 11 and 12, and eTool is 0.
/// </summary>
public enum DATA_DIR {
	eTool = 0,
	eAndroid_1 = 1,
	eAndroid_2 = 2,
	eIOS_1 = 11,
	eIOS_2 = 12
}

internal static class DBAccessSubID {
	public const byte MigrateCode = 5;
	public const byte BindAccountreg = 6;
	public const byte BindAccountUnreg = 7;
	public const byte CheckRegistUUID = 8;
}

/// <summary>
/// Values 0 to 19 follow the alphabetical order of the names, so Delay is the default value.
/// </summary>
public enum DialogDataType {
	Delay = 0,
	EndingBG = 1,
	FadeIn = 2,
	FadeOut = 3,
	Function = 4,
	Image = 5,
	Insert = 6,
	Link = 7,
	Message = 8,
	MessageDecoB = 9,
	NGUIBG = 10,
	Question = 11,
	RewardBox = 12,
	Scene = 13,
	ShowBG = 14,
	Speech = 15,
	SpeechDelay = 16,
	SpeechLetter = 17,
	SpeechLarge = 18,
	SpeechTbl = 19
}

public enum DialogExcuteType {
	ForceExcute = 0,
	AddExcute = 1,
	InsertExcute = 2
}

public enum DietType {
	Normal = 1,
	Healthy = 2,
	Elegance = 3,
	Diet = 4
}

public enum EduSubType {
	None = 0,
	Science = 1,
	Poem = 2,
	Theology = 3,
	Army = 4,
	Fencing = 5,
	Fighter = 6,
	Magic = 7,
	Manner = 8,
	Picture = 9,
	Dance = 10
}

/// <summary>
/// Value 5 is unused.
/// </summary>
internal static class EndingBrowseSubID {
	public const byte ReadBrowse = 1;
	public const byte ReadAlbum = 2;
	public const byte ReadSingleEnding = 3;
	public const byte UpdateReadFlag = 4;
	public const byte AlbumItemCount = 6;
	public const byte ReadBrowse2 = 7;
	public const byte ReadCollection = 8;
	public const byte ReadNewAlbum = 9;
	public const byte SwapGrowing = 10;
	public const byte CloseEndingSlot = 11;
}

internal static class EndingSubID {
	public const byte Start = 1;
	public const byte Scene = 2;
	public const byte Schedule = 3;
	public const byte ImeEnding = 4;
	public const byte TempEnding_Start = 5;
	public const byte TutorialSkip = 6;
}

/// <summary>
/// EntityStateFunc receives an FSMState&lt;EntityFSM&gt; named sender, while EventFunc takes
/// nothing.
/// </summary>
public delegate void EntityStateFunc(FSMState<EntityFSM> sender);
public delegate void EventFunc();

/// <summary>
/// Numbers run 8 to 13, then 16 to 18, then 25.
/// </summary>
internal static class EventSubID {
	public const byte Start = 8;
	public const byte End = 9;
	public const byte CHOICE = 10;
	public const byte EventFirstLogin = 11;
	public const byte EventPicture = 12;
	public const byte TutorialBattleStart = 13;
	public const byte TutorialAfterEvent = 16;
	public const byte EventReview = 17;
	public const byte EventOpenReview = 18;
	public const byte EventButtonClick = 25;
}

/// <summary>
/// Listed out of order: start is 7 and selEvent is 5, both ahead of 1 to 4; 6, 14 and 15 are
/// unused.
/// </summary>
internal static class FestivalSubID {
	public const byte start	= 7;
	public const byte selEvent = 5;
	public const byte fightStart = 1;
	public const byte artStart = 2;
	public const byte danceStart = 3;
	public const byte cookStart = 4;
	public const byte fightRun = 8;
	public const byte matchList = 9;
	public const byte rank = 10;
	public const byte end = 11;
	public const byte actStart = 12;
	public const byte tgError = 13;
	public const byte rivalChoice = 16;
	public const byte TgReward = 17;
	public const byte TgCheck = 18;
	public const byte TgRivalType = 19;
	public const byte TgFightSimuation = 20;
}

public enum FestivalSubType {
	None = 0,
	Select = 1
}

/// <summary>
/// Select = 240 sits far above the festival kinds, which use 1 to 4.
/// </summary>
public enum FestivalType {
	NONE = 0,
	BATTLE = 1,
	PICTURE = 2,
	DANCE = 3,
	COOKING = 4,
	Select = 240,
}

/// <summary>
/// Only 1 and 2 are defined, so 0 is not a named member.
/// </summary>
public enum FreeRestSubType {
	Father = 1,
	Cuve = 2,
}

public enum FreeSubType {
	Money= 1,
	NoMoney = 2,
}

/// <summary>
/// There are gaps at 9, at 14 to 16, and at 24 and 25.
/// </summary>
internal static class Friend2SubID {
	public const byte LoadPetFood = 1;
	public const byte LoadPetHelp = 2;
	public const byte PetHelp = 3;
	public const byte PetFoodGet = 4;
	public const byte PetFoodDelete = 5;
	public const byte PetAddPetFood = 6;
	public const byte FriendListStart = 7;
	public const byte PetHelpCheck = 8;
	public const byte KakaoMsgSet = 10;
	public const byte KakaoMsgCheck = 11;
	public const byte FriendNewLetterCheck = 12;
	public const byte FriendDBInfo_All = 13;
	public const byte FriendAwakeList = 17;
	public const byte FriendAwakeSend = 18;
	public const byte InviteRoomList = 19;
	public const byte InviteRoomListUpdate = 20;
	public const byte InviteRoomListDelete = 21;
	public const byte InviteRoomListFeature = 22;
	public const byte InviteRoomListInsert = 23;
	public const byte FriendReqTitle = 26;
}
