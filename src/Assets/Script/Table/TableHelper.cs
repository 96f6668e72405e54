/*
 * Static lookups over the game's data tables in Managers.table: zones, NPCs, items, store rows,
 * buffs, body types, star signs, endings, schedules, atlases, pets and eggs. Most methods either
 * fetch a row by key with TryGetValue or scan a table's Values linearly, returning the first match
 * or a fixed default when nothing matches. Some helpers build display strings with bracketed hex
 * color tags and text from StringDefine. SetEventItem is the one method that writes: it inserts
 * store rows for event items, which GetStoreEvent and the store scans then see. The package and
 * gacha counters chain through GetFamilyItem to split item counts into family and child totals.
 */
using System.Collections.Generic;
using UnityEngine;

public class TableHelper
{

	public static byte GetZoneType(string sceneName)
	{
		
		// Scene names match case-insensitively because both sides are lowered. The first row in
		// enumeration order wins, and a miss logs and returns 0.
		foreach (GameTableStruct.ZONE_TABLE tbl in Managers.table.m_tbl_Zone.Values) {
			if (tbl.szSceneFile.ToLower() == sceneName.ToLower()) {
				return tbl.byZoneType;
			}
		}
		Managers.DebugLog(sceneName + " not exist table!");
		return (byte)0;
	}

	public static byte GetZoneType(ushort levelID)
	{

		// Same scan as the overload above, but matches on the level ID instead of the scene file.
		foreach (GameTableStruct.ZONE_TABLE tbl in Managers.table.m_tbl_Zone.Values) {
			if (tbl.wLevelID == levelID) {
				return tbl.byZoneType;
			}
		}
		Managers.DebugLog(levelID + " not exist table!");
		return (byte)0;
	}

	public static System.Type GetZoneClassType(short zoneID)
	{

		GameTableStruct.ZONE_TABLE tbl = null;

		// The zone type picks the class: 2 gives GameField, 5 gives GameBattle, and 6 gives
		// GameFestival. Any other type only resolves when the scene file is "myroom". Otherwise
		// control falls through to the log and null, as it also does for an unknown zone ID.
		if (Managers.table.m_tbl_Zone.TryGetValue(zoneID, out tbl)) {
			if (tbl.byZoneType == 2) {
				return typeof(GameField);
			} else if (tbl.byZoneType == 5) {
				return typeof(GameBattle);
			} else if (tbl.byZoneType == 6) {
				return typeof(GameFestival);
			} else {
				switch (tbl.szSceneFile.ToLower()) {
				case "myroom":
					return typeof(GameRoom);

				}
			}
		}

		Managers.DebugLog("Not found zoneID : " + zoneID);
		return null;
	}

	public static bool IsBattleOrFieldZone(short zoneID)
	{

		foreach (GameTableStruct.ZONE_TABLE tbl in Managers.table.m_tbl_Zone.Values) {
			if (tbl.zoneid == zoneID) {
				// The first row with this zone ID decides the result. An ID with no row gives
				// false.
				if (tbl.byZoneType == 2 || tbl.byZoneType == 5)
					return true;
				else
					return false;
			}

		}

		return false;
	}

	public static bool IsBattleZone(short zoneID)
	{
		foreach (GameTableStruct.ZONE_TABLE tbl in Managers.table.m_tbl_Zone.Values) {
			if (tbl.zoneid == zoneID) {
				if (tbl.byZoneType == 5)
					return true;
				else
					return false;
			}

		}
		
		return false;
	}

	public static int GetSceneLevel(string szSceneName)
	{
		// With no table loaded, -1 is returned before anything is scanned, so callers can treat -1
		// as "no level".
		if (Managers.table == null) {
			return -1;
		}

		foreach (GameTableStruct.ZONE_TABLE tbl in Managers.table.m_tbl_Zone.Values) {
			if (tbl.szSceneFile.ToLower() == szSceneName.ToLower()) {
				return tbl.wLevelID;
			}
		}

		// A miss for the scene named "PMO_Start" returns -1 without logging.
		if (szSceneName != "PMO_Start")
			Managers.DebugLog("Not found Scene : " + szSceneName);
		return -1;
	}

	public static string GetSceneName(short zoneID)
	{

		// Without a loaded table this returns an empty string instead of scanning.
		if (Managers.table == null) {
			return string.Empty;
		}

		foreach (GameTableStruct.ZONE_TABLE tbl in Managers.table.m_tbl_Zone.Values) {
			if (tbl.zoneid == zoneID) {
				return tbl.szSceneFile;
			}
		}

		Managers.DebugLog("Not found zoneID : " + zoneID);
		return string.Empty;
	}

	public static string GetSceneNameByLevelID(short levelID)
	{

		if (Managers.table == null) {
			return string.Empty;
		}

		// Level IDs are compared against wLevelID, not zoneid, so this is not interchangeable with
		// GetSceneName.
		foreach (GameTableStruct.ZONE_TABLE tbl in Managers.table.m_tbl_Zone.Values) {
			if (tbl.wLevelID == levelID) {
				return tbl.szSceneFile;
			}
		}
		Managers.DebugLog("Not found levelID : " + levelID);
		return string.Empty;
	}

	public static string GetBGM(short sZoneId)
	{
		if (Managers.table == null)
		{
			return string.Empty;
		}

		// Returns the BGM field of the first row whose zone ID matches, or an empty string.
		foreach (GameTableStruct.ZONE_TABLE tbl in Managers.table.m_tbl_Zone.Values)
		{
			if (tbl.zoneid == sZoneId)
			{
				return tbl.szBGM;
			}
		}
		Managers.DebugLog("Not found levelID : " + sZoneId);
		return string.Empty;
	}

	public static Color GetNpcColor(string npcName)
	{
		// The name is ignored; every NPC gets white.
		return Color.white;
	}

	public static ushort GetZoneId(string szSceneName)
	{

		foreach (GameTableStruct.ZONE_TABLE tbl in Managers.table.m_tbl_Zone.Values) {
			if (tbl.szSceneFile.ToLower() == szSceneName.ToLower()) {
				return tbl.zoneid;
			}
		}
		// A miss returns 0, so 0 cannot be told apart from a real zone ID of 0.
		Managers.DebugLog(szSceneName + " : Can not Found Scene in ZoneTable. You should be added scene information to the Zone table");
		return 0;

	}

	public static ushort GetNPCIDX(string npcName)
	{
		// Matches the model name, not the display name, case-insensitively. A miss logs and
		// returns 0.
		foreach (GameTableStruct.NPCMOB_TABLE tbl in Managers.table.m_tbl_NpcMob.Values) {
			if (tbl.szModelName.ToLower() == npcName.ToLower()) {
				return tbl.wID;
			}
		}
		Managers.DebugLog("Not found npc info : " + npcName);
		return 0;
	}

	public static string GetNPCName(int dwID)
	{
		GameTableStruct.NPCMOB_TABLE tbl = null;

		if (Managers.table.m_tbl_NpcMob.TryGetValue(dwID, out tbl)) {
			return tbl.szName;
		}

		return string.Empty;
	}

	public static string GetNPCModelName(int dwID)
	{
		GameTableStruct.NPCMOB_TABLE tbl = null;
		
		if (Managers.table.m_tbl_NpcMob.TryGetValue(dwID, out tbl)) {
			return tbl.szModelName;
		}
		
		return string.Empty;
	}

	public static string GetEndingJobName(int dwID)
	{
		GameTableStruct.PMO_ENDING_TABLE tbl = null;
		
		// A missing ending ID yields the fixed literal below rather than an empty string.
		if (Managers.table.m_tbl_Ending.TryGetValue(dwID, out tbl)) {
			return tbl.szName;
		}
		return "PMO";
	}

	public static ushort GetHeightIndex(int nHeight)
	{
		
		// Returns the first body-type row whose inclusive height range holds nHeight.
		foreach (GameTableStruct.BODYTYPE_TABLE tbl in Managers.table.m_tbl_BodyType.Values) {
			if (tbl.wMinHeight <= nHeight && tbl.wMaxHeight >= nHeight) {
				return tbl.wID;
			}
		}

		// Out-of-range heights clamp to the edge rows: below row 1's minimum gives 1, and above
		// row 20's maximum gives 20. For example, if row 1 starts at 100, a height of 90 returns
		// 1. A height in a gap between ranges, or a table without those rows, gets the default 12.
		if (Managers.table.m_tbl_BodyType.ContainsKey(1))
			if (Managers.table.m_tbl_BodyType[1].wMinHeight > nHeight)
				return 1;

		if (Managers.table.m_tbl_BodyType.ContainsKey(20))
			if (Managers.table.m_tbl_BodyType[20].wMaxHeight < nHeight)
				return 20;

		//준비안되있으면 default 12
		return 12;
	}

	public static int GetMinweight(int idx)
	{
		GameTableStruct.BODYTYPE_TABLE tbl = null;

		if (Managers.table.m_tbl_BodyType.TryGetValue(idx, out tbl)) {
			return tbl.nMinWeight;
		}

		// Returned when the body-type index has no row.
		return 27540;
	}

	public static string GetBuffIconIndex(int dwID)
	{
		GameTableStruct.BUFF_TABLE tbl = null;
		if (Managers.table.m_tbl_Buff.TryGetValue(dwID, out tbl)) {
			return tbl.szBuffIcon;
		}
		return string.Empty;
	}

	public static string GetBuffIconToolTip(int dwID)
	{
		GameTableStruct.BUFF_TABLE tbl = null;
		if (Managers.table.m_tbl_Buff.TryGetValue(dwID, out tbl)) {
			return tbl.szBuffIconExplan;
		}
		return string.Empty;
	}

	public static byte GetBuffUsage(int dwID)
	{
		GameTableStruct.BUFF_TABLE tbl = null;
		if (Managers.table.m_tbl_Buff.TryGetValue(dwID, out tbl)) {
			return tbl.bBuffType;
		}
		return 0;
	}

	public static float GetNPCHeight(int dwID)
	{
		GameTableStruct.NPCMOB_TABLE tbl = null;
		
		if (Managers.table.m_tbl_NpcMob.TryGetValue(dwID, out tbl)) {
			return tbl.fHeight;
		}
		// Unknown NPC IDs get a height of 2.0.
		return 2.0f;
	}

	public static CharacterScale.SCALE_STATE GetScaleState(ushort wID, int nWeight)
	{
		GameTableStruct.BODYTYPE_TABLE tbl = null;

		if (Managers.table.m_tbl_BodyType.TryGetValue(wID, out tbl)) {
			// Weight is classed against the row's inclusive range: below the minimum is eThin and
			// above the maximum is eFat. An unknown body type counts as normal.
			if (tbl.nMinWeight > nWeight) {
				return CharacterScale.SCALE_STATE.eThin;
			} else if (tbl.nMaxWeight < nWeight) {
				return CharacterScale.SCALE_STATE.eFat;
			} else {
				return CharacterScale.SCALE_STATE.eNormal;
			}
		}
		return CharacterScale.SCALE_STATE.eNormal;
	}

	public static GameTableStruct.STORE_TABLE GetStoreItemIndex(int dwItemIndex)
	{
		foreach (GameTableStruct.STORE_TABLE tbl in Managers.table.m_tbl_Store.Values) {
			// Null store rows are skipped, and the first row whose item index matches is returned.
			if (tbl != null)
				if ((int)tbl.dwItemIndex == dwItemIndex) {
					return tbl;
				}
		}
		
		return null;
	}

	public static GameTableStruct.STORE_TABLE[] GetStoreTabType(byte byTapType)
	{
		List<GameTableStruct.STORE_TABLE> ListStoreTable = new List<GameTableStruct.STORE_TABLE>();
		
		foreach (GameTableStruct.STORE_TABLE tbl in Managers.table.m_tbl_Store.Values) {
			if (tbl != null)
				if (tbl.bItemTapType == byTapType) {
					// Rows with OS type 3 or 2 are left out of the tab listing, as they are in
					// GetStoreEvent.
					if (tbl.byOSType == 3)
						continue;
					else if (tbl.byOSType == 2)
						continue;

					ListStoreTable.Add(tbl);
				}
		}
		
		return ListStoreTable.ToArray();
	}

	public static GameTableStruct.STORE_TABLE[] GetStoreEvent()
	{
		List<GameTableStruct.STORE_TABLE> ListStoreTable = new List<GameTableStruct.STORE_TABLE>();

		// Each event item is resolved to its store row. Items that have no store row, such as ones
		// SetEventItem has not added, are dropped.
		foreach (EventItem item in NGShop.listEventItem) {
			GameTableStruct.STORE_TABLE tbl = GetStoreItemIndex(item.dwItemID);

			if (tbl != null) {
				if (tbl.byOSType == 3)
					continue;
				else if (tbl.byOSType == 2)
					continue;
				
				ListStoreTable.Add(tbl);
			}
		}
		
		return ListStoreTable.ToArray();
	}

	public static bool IsStoreTabType(int index, byte goodsSubType)
	{
		bool bRet = false;

		// True only if a single row matches both the tab type and the item index.
		foreach (GameTableStruct.STORE_TABLE tbl in Managers.table.m_tbl_Store.Values)
		{
			if (tbl != null)
				if (tbl.bItemTapType == goodsSubType && (int)tbl.dwItemIndex == index)
				{
					bRet = true;
					break;
				}
		}

		return bRet;
	}

	public static string HoroscopeName(System.DateTime date)
	{
		// Chains the date-to-sign lookup into the name lookup. A date that matches no row gives
		// sign 0, and then an empty name unless row 0 exists.
		return HoroscopeName(GetHoroscope(date));
	}

	public static string HoroscopeName(int horoscope)
	{
		string name = string.Empty;
		GameTableStruct.CREATE_STARSIGN_TABLE tbl = null;
		
		if (Managers.table.m_tbl_BirthStar.TryGetValue(horoscope, out tbl)) {
			name = tbl.szStarName;
		}
		return name;
	}

	public static int GetHoroscope(System.DateTime date)
	{
		// Dates are packed as month*100+day, so March 21 becomes 321, and each row's range is
		// packed the same way for comparison.
		int nDate = (date.Month * 100) + date.Day;

		foreach (GameTableStruct.CREATE_STARSIGN_TABLE tbl in Managers.table.m_tbl_BirthStar.Values) {
			int nTbl1 = (tbl.bMonth01 * 100) + tbl.bDay01;
			int nTbl2 = (tbl.bMonth02 * 100) + tbl.bDay02;

			if (nDate >= nTbl1 && nDate <= nTbl2) {
				return (int)tbl.dwID;
			}

			// A wrapped range such as 1222 to 119 can never satisfy the plain check above. It is
			// split into 1222..1231 and 101..119, so the packed date 105 matches the second half.
			if (nTbl1 > nTbl2) { //12월 부터 다음해 1월까지 12가 01일이 항목
				if ((nDate >= nTbl1 && nDate <= 1231) || (nDate >= 101 && nDate <= nTbl2)) {
					return (int)tbl.dwID;
				}
			}
		}
		return 0;
	}
	
	public static string GetHoroscope(int value)
	{
		string szTemp = StringDefine.Get(26); //{0}월 {1}일
		// The indexer throws when the sign ID is missing. The result is the start date and end
		// date, each formatted by string 26, joined by " ~ ".
		GameTableStruct.CREATE_STARSIGN_TABLE tbl = Managers.table.m_tbl_BirthStar[value];
		
		return (string.Format(szTemp, tbl.bMonth01, tbl.bDay01) + " ~ " + string.Format(szTemp, tbl.bMonth02, tbl.bDay02));
	}

	public static string GetItemModelName(int dwID)
	{
		GameTableStruct.ITEM_TABLE tbl = null;

		if (Managers.table.m_tbl_Item.TryGetValue(dwID, out tbl)) {
			return tbl.szItemModelName;
		}

		return string.Empty;
	}

	public static string GetItemName(int dwID)
	{
		GameTableStruct.ITEM_TABLE tbl = null;
		if (Managers.table.m_tbl_Item.TryGetValue(dwID, out tbl)) {
			return tbl.szName;
		}
		return string.Empty;
	}

	public static int GetItemPrice(int dwID)
	{
		GameTableStruct.ITEM_TABLE tbl = null;
		
		if (Managers.table.m_tbl_Item.TryGetValue(dwID, out tbl)) {
			return (int)tbl.dwBuyPrice;
		}
		return 0;
	}

	public static byte GetItemType(int dwID)
	{
		GameTableStruct.ITEM_TABLE tbl = null;

		if (Managers.table.m_tbl_Item.TryGetValue(dwID, out tbl)) {
			// An item type of 32 is reported as 8. Every other type passes through unchanged, and
			// an unknown item gives 0.
			if (tbl.byItemType == 32)
				return 8;
			else
				return tbl.byItemType;
		}
		return 0;
	}

	public static byte IsItemUse(int dwID)
	{
		GameTableStruct.ITEM_TABLE tbl = null;
		
		if (Managers.table.m_tbl_Item.TryGetValue(dwID, out tbl)) {
			return tbl.bdestory;
		}
		return 0;
	}

	public static byte GetItemTabType(int dwID)
	{
		GameTableStruct.ITEM_TABLE tbl = null;
		
		if (Managers.table.m_tbl_Item.TryGetValue(dwID, out tbl)) {
			return tbl.bTapType;
		}
		return 0;
	}


	public static byte GetItemDressType(int dwID)
	{
		GameTableStruct.ITEM_TABLE tbl = null;
		
		if (Managers.table.m_tbl_Item.TryGetValue(dwID, out tbl)) {
			return tbl.bItemDressType;
		}
		return 0;
	}

	public static int GetBattleRank(byte byRank)
	{
		GameTableStruct.PMO_FAMILY_TABLE tbl = null;
		if (Managers.table.m_tbl_Family.TryGetValue((int)byRank, out tbl)) {
			return (int)tbl.dwMapId;
		}
		return 0;
	}

	public static byte GetEndingGrop(int dwIdx)
	{
		GameTableStruct.PMO_ENDING_TABLE tbl = null;
		
		if (Managers.table.m_tbl_Ending.TryGetValue(dwIdx, out tbl)) {
			return tbl.EGroup;
		}
		return 0;
	}

	public static byte GetEndingGradeType(int dwIdx)
	{
		GameTableStruct.PMO_ENDING_TABLE tbl = null;
		
		if (Managers.table.m_tbl_Ending.TryGetValue(dwIdx, out tbl)) {
			return tbl.bEndingGradeType;
		}
		return 0;
	}

	public static uint GetFriendBuyString(int dwItem)
	{
		GameTableStruct.ITEM_TABLE tbl = null;
		if (Managers.table.m_tbl_Item.TryGetValue(dwItem, out tbl)) {
			return tbl.dwFriendBuyString;
		}
	
		return 0;
	}

	public static MainQuestSheduleInfo GetScheduleName(int dwIndex)
	{
		MainQuestSheduleInfo info = new MainQuestSheduleInfo();
		
		foreach (GameTableStruct.SCHEDULE_TABLE tbl in Managers.table.m_tbl_Schedule.Values) {
			// Schedule IDs are grouped by hundreds, so IDs 1200 to 1299 all answer dwIndex 12, and
			// the first such row in enumeration order is used.
			int nIndex = (int)(tbl.dwID / 100);
			
			if (nIndex == dwIndex) {
				// Copies the name up to the first '(' and excludes it, so "Study(Math)" yields
				// "Study".
				for (int i=0; i<tbl.szName.Length; i++){
					if (tbl.szName[i] == '(') {
						break;
					}

					info.szName += tbl.szName[i];
				}
				GetBonusStat(tbl, out info.szStat);

				return info;
			}
		}
		return info;
	}

	public static MainQuestSheduleInfo GetScheduleNameEX(int dwIndex)
	{
		MainQuestSheduleInfo info = new MainQuestSheduleInfo();
		
		foreach (GameTableStruct.SCHEDULE_TABLE tbl in Managers.table.m_tbl_Schedule.Values) {
			// Unlike GetScheduleName, this needs an exact ID and keeps the full name, parentheses
			// included.
			if (tbl.dwID == dwIndex) {
				for (int i=0; i<tbl.szName.Length; i++){
					info.szName += tbl.szName[i];
				}
				GetBonusStat(tbl, out info.szStat);
				return info;
			}
		}
		return info;
	}

	private static void GetBonusStat(GameTableStruct.SCHEDULE_TABLE tbl, out string stringStat)
	{
		// Each of the six ability slots is added only when its ID is nonzero, not 10, and below
		// 27. bInviteComma makes " / " separate only entries that were actually written.
		stringStat = string.Empty;
		bool bInviteComma = false;

		if (tbl.byability1 != 0) {
			if (tbl.byability1 != 10 && tbl.byability1 < 27) {
				stringStat += GetAbilityString(tbl.byability1, tbl.nmaxvalue1);
				bInviteComma = true;
			}
		}

		if (tbl.byability2 != 0) {
			if (tbl.byability2 != 10 && tbl.byability2 < 27) {
				if (bInviteComma) stringStat += " / ";
				stringStat += GetAbilityString(tbl.byability2, tbl.nmaxvalue2);
				bInviteComma = true;
			}
		}

		if (tbl.byability3 != 0) {
			if (tbl.byability3 != 10 && tbl.byability3 < 27) {
				if (bInviteComma) stringStat += " / ";
				stringStat += GetAbilityString(tbl.byability3, tbl.nmaxvalue3);
				bInviteComma = true;
			}
		}

		if (tbl.byability4 != 0) {
			if (tbl.byability4 != 10 && tbl.byability4 < 27) {
				if (bInviteComma) stringStat += " / ";
				stringStat += GetAbilityString(tbl.byability4, tbl.nmaxvalue4);
				bInviteComma = true;
			}
		}

		if (tbl.byability5 != 0) {
			if (tbl.byability5 != 10 && tbl.byability5 < 27) {
				if (bInviteComma) stringStat += " / ";
				stringStat += GetAbilityString(tbl.byability5, tbl.nmaxvalue5);
				bInviteComma = true;
			}
		}

		// The last slot does not set the flag because nothing follows it.
		if (tbl.byability6 != 0) {
			if (tbl.byability6 != 10 && tbl.byability6 < 27) {
				if (bInviteComma) stringStat += " / ";
				stringStat += GetAbilityString(tbl.byability6, tbl.nmaxvalue6);
			}
		}
	}

	private static string GetAbilityString(byte ability, int val)
	{
		// The sign of the value picks the suffix: a positive value gets a blue label from string
		// 1043, and zero or negative gets a red label from string 1042.
		string f1 = " [0000ff](" + StringDefine.Get(1043) + ")[ffffff]";
		string f2 = " [ff0000](" + StringDefine.Get(1042) + ")[ffffff]";
		
		if (val > 0) {
			return Ability.GetAbilityString(ability) + f1;
		}
		else {
			return Ability.GetAbilityString(ability) + f2;
		}
	}
	
	public static string GetAbilityStringValue(byte ability, int val)
	{
		string f1 = " [2080ff]" + val.ToString();
		string f2 = " [ff2000]" + val.ToString();
		string BONUS = "({0})[ffffff]";
		
		string szBonus;
		// Zero counts as non-positive and takes string 1042.
		if (val > 0) {
			szBonus = StringDefine.Get(1043);
		}
		else {
			szBonus = StringDefine.Get(1042);
		}
		string szBonus1 = string.Format(BONUS, szBonus);
		
		// Ability 10 with a positive value uses the red-tinted number. Every other case uses the
		// blue one, so for that ability the color runs opposite to the sign.
		if (ability == 10 && val > 0) {
			return "[f1af22]" + Ability.GetAbilityString(ability) + f2 + szBonus1;
		}
		else {
			return "[f1af22]" + Ability.GetAbilityString(ability) + f1 + szBonus1;
		}
	}

	public static string GetStarAbility(byte ability, byte val)
	{
		return Ability.GetAbilityString(ability) + " : " + val.ToString();
	}

	public static string GetCashPrice(uint dwIdx)
	{
		string szCash = string.Empty;

		GameTableStruct.PAY_AOS_TABLE tbl = null;
		
		if (Managers.table.m_tbl_Pay.TryGetValue((int)dwIdx, out tbl)) {
			// Prefixes the price with a yen sign. A missing pay row gives an empty string.
			szCash = string.Format("￥{0}", tbl.dPayPriceKRW.ToString());
		}
		return szCash;
	}

	public static void GetItemSimpleIconInfo(int dwItemIdx, out string itemName, out string iconNumber)
	{
		itemName = string.Empty;
		// When the item is unknown the outputs stay an empty name and the literal "none".
		iconNumber = "none";

		GameTableStruct.ITEM_TABLE tbl = null;

		if (Managers.table.m_tbl_Item.TryGetValue(dwItemIdx, out tbl)) {
			itemName = tbl.szName;
			iconNumber = tbl.dwIconNumber.ToString();
		}
	}

	public static string GetSceneName(int familyRank)
	{
		// The default name is built from the rank, so rank 3 gives "MyHouse_03". A camera-table
		// row for the rank overrides it.
		string scene = "MyHouse_0" + familyRank;

		GameTableStruct.HOUSECAMERA_TABLE tbl = null;
		if (Managers.table.m_tbl_HouseCamera.TryGetValue(familyRank, out tbl)) {
			scene = tbl.szScene;
		}

		return scene;
	}

	public static string GetAtlasName(int nEndIndex)
	{
		GameTableStruct.PMO_ENDING_TABLE frameTable;
		if (Managers.table.m_tbl_Ending.TryGetValue(nEndIndex, out frameTable)) {
			// Resolves the ending's texture name and then does the texture-to-atlas search below.
			return GetAtlasName(frameTable.szEl);
		}
		return string.Empty;
	}

	public static string GetAtlasName(string szTextureName)
	{
		szTextureName = szTextureName.ToLower();

		foreach (GameTableStruct.SPLIT_ATLAS_TABLE tbl in Managers.table.m_tbl_SplitAtlas.Values) {
			// This is a substring match: any row whose texture name contains the lowered input
			// counts, and the first one in enumeration order is used.
			if (tbl.szTextureName.ToLower().IndexOf(szTextureName) != -1) {
				return tbl.szAtlasName;
			}
		}
		return string.Empty;
	}

	public static Rect GetAtlasInfo(string szTextureName, bool bCard)
	{
		szTextureName = szTextureName.ToLower();
		
		foreach (GameTableStruct.SPLIT_ATLAS_TABLE tbl in Managers.table.m_tbl_SplitAtlas.Values) {
			if (tbl.szTextureName.ToLower().IndexOf(szTextureName) != -1) {
				float x = 0;
				float y = 0;
				// Rects are in normalized UV terms. A bUpDown of 1 selects the upper half at y
				// 0.5, and any other value the lower half.
				if (tbl.bUpDown == 1)
					y = 0.5f;
				else
					y = 0.0f;
				Rect _rect = new Rect(x, y, 1.0f, 0.5f);
				// Card mode narrows the width to 432/1024 (0.421875) and offsets x by wCardX/1024,
				// so a wCardX of 512 gives x 0.5.
				if (bCard) {
					_rect.x = tbl.wCardX / 1024.0f;
					_rect.width = (432.0f / 1024.0f);
				}
				return _rect;
			}
		}
		// No match falls back to the full-width lower half.
		return new Rect(0.0f, 0.0f, 1.0f, 0.5f);
	}

	public static string GetScheduleValueUp(int nIndex)
	{
		foreach (GameTableStruct.PRIORITIZE_TABLE tbl in Managers.table.m_tbl_Prioritize.Values) {
			if (tbl.WAbilityID == nIndex) {
				return tbl.sValueDesc;
			}
		}

		return string.Empty;
	}

	public static GameTableStruct.STORE_TABLE GetStoreItem(int dwItemIndex)
	{
		// Same search as GetStoreItemIndex but without the null-row guard.
		foreach (GameTableStruct.STORE_TABLE tbl in Managers.table.m_tbl_Store.Values) {
			if ((int)tbl.dwItemIndex == dwItemIndex) {
				return tbl;
			}
		}
		return null;
	}

	public static void SetEventItem(revPck_StoreTranOpen pck)
	{
		GameTableStruct.ITEM_TABLE itemTbl = null;

		foreach (EventItem item in pck.eventItemList) {
			// Event items missing from the item table are ignored.
			if (!Managers.table.m_tbl_Item.TryGetValue(item.dwItemID, out itemTbl)) {
				continue;
			}

			//상점에 이벤트 품목 정보 중복 적용 방지
			GameTableStruct.STORE_TABLE tbl = GetStoreItem(item.dwItemID);
			
			if (tbl == null) {
				// The new stub row uses the item ID as both store ID and item index, with a count
				// of 1, and is keyed by the item ID.
				tbl = new GameTableStruct.STORE_TABLE();
				tbl.dwStoreId = tbl.dwItemIndex = (uint)item.dwItemID;
				tbl.dwItemCount = 1;
				
				Managers.table.m_tbl_Store.Add(item.dwItemID, tbl);
			}
		}
	}

	public static int GetUseRuby(int dwIndex)
	{
		GameTableStruct.RUBYLIST_TABLE tbl = null;
		
		if (Managers.table.m_tbl_RubyList.TryGetValue(dwIndex, out tbl)) {
			return tbl.wUseRuby;
		}
		// Returned when the index has no ruby-list row.
		return 1000000;
	}
	
	public static bool GetFamilyItem(int itemID, out bool bFamItem)
	{
		bFamItem = false;

		// Item ID 0 is treated as an empty slot and returns false without a lookup.
		if (itemID == 0)
			return false;

		GameTableStruct.ITEM_TABLE itemTbl = null;
		
		if (Managers.table.m_tbl_Item.TryGetValue(itemID, out itemTbl)) {
			// The return value only says the item exists. bFamItem is true when the row's flag
			// equals 1.
			bFamItem = itemTbl.bFamItem == 1;
			return true;
		}

		return false;
	}

	private static void SwitchAdd(bool ret, int nValue, ref int nTrue, ref int nFalse)
	{
		if (ret) {
			nTrue += nValue;
		}
		else {
			nFalse += nValue;
		}
	}
	
	public static bool GetPackageItemQuantity(int packageItemID, out int nChild, out int nFamily)
	{
		nChild = 0; nFamily = 0;
		
		GameTableStruct.ITEMGROUP_TABLE itemGroupTbl = null;
		
		if (Managers.table.m_tbl_ItemGroup.TryGetValue(packageItemID, out itemGroupTbl)) {
			

			bool bFamItem;
			
			if (GetFamilyItem((int)itemGroupTbl.dGroupItem01, out bFamItem)) {
				// Arguments are passed as (nFamily, nChild), so family items add their group count
				// to nFamily and the rest to nChild. Empty or unknown slots add nothing.
				SwitchAdd(bFamItem, itemGroupTbl.bGroupItemCount01, ref nFamily, ref nChild);	
			}
			
			if (GetFamilyItem((int)itemGroupTbl.dGroupItem02, out bFamItem)) {
				SwitchAdd(bFamItem, itemGroupTbl.bGroupItemCount02, ref nFamily, ref nChild);	
			}
			
			if (GetFamilyItem((int)itemGroupTbl.dGroupItem03, out bFamItem)) {
				SwitchAdd(bFamItem, itemGroupTbl.bGroupItemCount03, ref nFamily, ref nChild);	
			}
			
			if (GetFamilyItem((int)itemGroupTbl.dGroupItem04, out bFamItem)) {
				SwitchAdd(bFamItem, itemGroupTbl.bGroupItemCount04, ref nFamily, ref nChild);	
			}
			
			if (GetFamilyItem((int)itemGroupTbl.dGroupItem05, out bFamItem)) {
				SwitchAdd(bFamItem, itemGroupTbl.bGroupItemCount05, ref nFamily, ref nChild);	
			}
			
			if (GetFamilyItem((int)itemGroupTbl.dGroupItem06, out bFamItem)) {
				SwitchAdd(bFamItem, itemGroupTbl.bGroupItemCount06, ref nFamily, ref nChild);	
			}
			
			if (GetFamilyItem((int)itemGroupTbl.dGroupItem07, out bFamItem)) {
				SwitchAdd(bFamItem, itemGroupTbl.bGroupItemCount07, ref nFamily, ref nChild);	
			}
			
			if (GetFamilyItem((int)itemGroupTbl.dGroupItem08, out bFamItem)) {
				SwitchAdd(bFamItem, itemGroupTbl.bGroupItemCount08, ref nFamily, ref nChild);	
			}
			
			if (GetFamilyItem((int)itemGroupTbl.dGroupItem09, out bFamItem)) {
				SwitchAdd(bFamItem, itemGroupTbl.bGroupItemCount09, ref nFamily, ref nChild);	
			}
			
			if (GetFamilyItem((int)itemGroupTbl.dGroupItem10, out bFamItem)) {
				SwitchAdd(bFamItem, itemGroupTbl.bGroupItemCount10, ref nFamily, ref nChild);	
			}
			// True means the package row exists, even if every slot was empty.
			return true;
		}
		
		return false;
	}

	public static bool GetGachaItemQuantity(int gachaItemID, ref int nChild, ref int nFamily)
	{
		if (gachaItemID == 0)
			return false;

		GameTableStruct.DROPGASHA_TABLE dropGashaTable;
		
		if (Managers.table.m_tbl_DropGasha.TryGetValue(gachaItemID, out dropGashaTable)) {
			
			uint[] dropIDs = new uint[] { 
				dropGashaTable.dDropID1,  dropGashaTable.dDropID2,  dropGashaTable.dDropID3,  dropGashaTable.dDropID4,  dropGashaTable.dDropID5,
				dropGashaTable.dDropID6,  dropGashaTable.dDropID7,  dropGashaTable.dDropID8,  dropGashaTable.dDropID9,  dropGashaTable.dDropID10,
				dropGashaTable.dDropID11, dropGashaTable.dDropID12, dropGashaTable.dDropID13, dropGashaTable.dDropID14, dropGashaTable.dDropID15,
				dropGashaTable.dDropID16, dropGashaTable.dDropID17, dropGashaTable.dDropID18, dropGashaTable.dDropID19, dropGashaTable.dDropID20
			};
			
			// Per-gacha tallies are kept local so each gacha adds at most 1 to each caller total.
			// For example, a gacha whose drops hold 3 child items and no family items adds 1 to
			// nChild and 0 to nFamily.
			int nChildGacha = 0, nFamilyGacha = 0;

			foreach (uint dropID in dropIDs) {

				CheckDropItem(dropID, ref nChildGacha, ref nFamilyGacha);
			}

			// nChild and nFamily are ref parameters and are added to, not reset, so they
			// accumulate across calls.
			nChild += nChildGacha != 0 ? 1 : 0;
			nFamily += nFamilyGacha != 0 ? 1 : 0;

			return true;
		}
		
		return false;	
	}

	private static void CheckDropItem(uint dropID, ref int nChild, ref int nFamily)
	{
		// Drop ID 0 marks an unused slot.
		if (dropID == 0)
			return;

		GameTableStruct.DROPITEM_TABLE dropItemTable;
		
		if (Managers.table.m_tbl_DropItem.TryGetValue((int)dropID, out dropItemTable)) {
			
			uint[] itemIDs = new uint[] { 
				dropItemTable.nItemIndex1,  dropItemTable.nItemIndex2,  dropItemTable.nItemIndex3,  dropItemTable.nItemIndex4,  dropItemTable.nItemIndex5,  
				dropItemTable.nItemIndex6,  dropItemTable.nItemIndex7,  dropItemTable.nItemIndex8,  dropItemTable.nItemIndex9,  dropItemTable.nItemIndex10, 
				dropItemTable.nItemIndex11, dropItemTable.nItemIndex12, dropItemTable.nItemIndex13, dropItemTable.nItemIndex14, dropItemTable.nItemIndex15, 
				dropItemTable.nItemIndex16, dropItemTable.nItemIndex17, dropItemTable.nItemIndex18, dropItemTable.nItemIndex19, dropItemTable.nItemIndex20,
				dropItemTable.nItemIndex21, dropItemTable.nItemIndex22, dropItemTable.nItemIndex23, dropItemTable.nItemIndex24, dropItemTable.nItemIndex25, 
				dropItemTable.nItemIndex26, dropItemTable.nItemIndex27, dropItemTable.nItemIndex28, dropItemTable.nItemIndex29, dropItemTable.nItemIndex30
			};

			foreach (uint itemID in itemIDs) {
				
				if (itemID == 0)
					continue;

				bool bFamItem;
				
				// Each nonzero item found in the item table counts once toward family or child.
				// Unknown items are not counted.
				if (GetFamilyItem((int)itemID, out bFamItem)) {
					if (bFamItem)
						nFamily += 1;
					else
						nChild += 1;
				}
			}
		}
	}

	public static List<int> GetPetExperience(int dwPetID)
	{
		List<int> ListExp = new List<int>();

		// The leading 0 is the starting floor. Each matching pet row then appends its max exp in
		// the table's enumeration order.
		ListExp.Add(0);
		foreach (GameTableStruct.PET_TABLE tbl in Managers.table.m_tbl_Pet.Values) {
			if (tbl.dwPetID == dwPetID) {
				ListExp.Add((int)tbl.dPetExpMax);
			}
		}

		return ListExp;
	}

	public static List<int> GetEggExperience()
	{
		List<int> ListExp = new List<int>();

		// Like GetPetExperience, but every egg row is appended, with no filter.
		ListExp.Add(0);
		foreach (GameTableStruct.EGG_EXP_TABLE tbl in Managers.table.m_tbl_EggExp.Values) {
			ListExp.Add((int)tbl.wEggExpMax);
		}

		return ListExp;
	}
}
