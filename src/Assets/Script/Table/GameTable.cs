/*
 * Loads the game's data tables from a text-asset bundle into typed dictionaries. TBL_LOAD finds
 * every public m_tbl_ field by reflection and works out the row class from the dictionary's value
 * type. It fetches the text asset named after that class and fills the dictionary through
 * LoadTable, which uses the header row to map columns to fields. Call InitTableData first, then
 * TBL_LOAD for level 0 and level 1, then CloseTableData; after closing, every lookup misses and is
 * logged. Tables split into level 0 (the list below) and all others.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using GameTableStruct;

// "TblData" 번들의 테이블을 읽는다.
// 테이블 하나가 텍스트 하나(행 클래스 이름, 예: ITEM_TABLE): 탭으로 나눈 줄, 첫 줄은 행 클래스의 필드 이름, 첫 칸이 키.
public class GameTable
{
	/// <summary>
	/// Value is a list: every row sharing an achievement key is kept, in file order.
	/// </summary>
	public Dictionary<int, List<ACHIEVEMENT_TABLE>>	m_tbl_Achievement		= new Dictionary<int, List<ACHIEVEMENT_TABLE>>();
	public Dictionary<int, ADBRIX_TABLE>			m_tbl_Adbrix			= new Dictionary<int, ADBRIX_TABLE>();
	public Dictionary<int, ANIMATION_TABLE>			m_tbl_Animation			= new Dictionary<int, ANIMATION_TABLE>();
	public Dictionary<int, BANNED_NAME_TABLE>		m_tbl_BannedName		= new Dictionary<int, BANNED_NAME_TABLE>();
	public Dictionary<int, ENCOUNT_DIALOG_TABLE>	m_tbl_BattleDlg			= new Dictionary<int, ENCOUNT_DIALOG_TABLE>();
	public Dictionary<int, CREATE_STARSIGN_TABLE>	m_tbl_BirthStar			= new Dictionary<int, CREATE_STARSIGN_TABLE>();
	public Dictionary<int, BLOODTYPE_TABLE>			m_tbl_BloodType			= new Dictionary<int, BLOODTYPE_TABLE>();
	public Dictionary<int, BODYTYPE_TABLE>			m_tbl_BodyType			= new Dictionary<int, BODYTYPE_TABLE>();
	public Dictionary<int, BUFF_TABLE>				m_tbl_Buff				= new Dictionary<int, BUFF_TABLE>();
	public Dictionary<int, CALENDAR_TABLE>			m_tbl_Calendar			= new Dictionary<int, CALENDAR_TABLE>();
	public Dictionary<int, CONVERSATION_TABLE>		m_tbl_Conversation		= new Dictionary<int, CONVERSATION_TABLE>();
	public Dictionary<int, CUSTOMIZING_TABLE>		m_tbl_Customizing		= new Dictionary<int, CUSTOMIZING_TABLE>();
	public Dictionary<int, DESIGNCHANGE_TABLE>		m_tbl_DesignChange		= new Dictionary<int, DESIGNCHANGE_TABLE>();
	public Dictionary<int, DIALOG_TABLE>			m_tbl_Dialog			= new Dictionary<int, DIALOG_TABLE>();
	public Dictionary<int, DROPGASHA_TABLE>			m_tbl_DropGasha			= new Dictionary<int, DROPGASHA_TABLE>();
	public Dictionary<int, DROPITEM_TABLE>			m_tbl_DropItem			= new Dictionary<int, DROPITEM_TABLE>();
	public Dictionary<int, EGG_EXP_TABLE>			m_tbl_EggExp			= new Dictionary<int, EGG_EXP_TABLE>();
	public Dictionary<int, PMO_ENDING_TABLE>		m_tbl_Ending			= new Dictionary<int, PMO_ENDING_TABLE>();
	public Dictionary<int, ENDINGABILITY_TABLE>		m_tbl_EndingAbility		= new Dictionary<int, ENDINGABILITY_TABLE>();
	public Dictionary<int, ENDINGDIALOG_TABLE>		m_tbl_EndingDialog		= new Dictionary<int, ENDINGDIALOG_TABLE>();
	public Dictionary<int, EVENTS_TABLE>			m_tbl_Event				= new Dictionary<int, EVENTS_TABLE>();
	public Dictionary<int, EVENT_DIALOG_TABLE>		m_tbl_EventDlg			= new Dictionary<int, EVENT_DIALOG_TABLE>();
	public Dictionary<int, PMO_FAMILY_TABLE>		m_tbl_Family			= new Dictionary<int, PMO_FAMILY_TABLE>();
	public Dictionary<int, FESTIVALSPEECH_TABLE>	m_tbl_FestivalSpeech	= new Dictionary<int, FESTIVALSPEECH_TABLE>();
	public Dictionary<int, FIELDMAP_TABLE>			m_tbl_FieldMap			= new Dictionary<int, FIELDMAP_TABLE>();
	public Dictionary<int, FURNITUREINFOPOS_TABLE>	m_tbl_FurnitureInfoPos	= new Dictionary<int, FURNITUREINFOPOS_TABLE>();
	public Dictionary<int, HELPGUIDE_TABLE>			m_tbl_HelpGuide			= new Dictionary<int, HELPGUIDE_TABLE>();
	/// <summary>
	/// The one table keyed by ulong; LoadTable parses its first cell as ulong.
	/// </summary>
	public Dictionary<ulong, HELPINFO_TABLE>		m_tbl_HelpInfo			= new Dictionary<ulong, HELPINFO_TABLE>();
	public Dictionary<int, HELPER_TABLE>			m_tbl_Helper			= new Dictionary<int, HELPER_TABLE>();
	public Dictionary<int, HOROSCOPEDIALOG_TABLE>	m_tbl_HoroscopeDialog	= new Dictionary<int, HOROSCOPEDIALOG_TABLE>();
	public Dictionary<int, HOUSECAMERA_TABLE>		m_tbl_HouseCamera		= new Dictionary<int, HOUSECAMERA_TABLE>();
	public Dictionary<int, ITEM_TABLE>				m_tbl_Item				= new Dictionary<int, ITEM_TABLE>();
	public Dictionary<int, ITEMGROUP_TABLE>			m_tbl_ItemGroup			= new Dictionary<int, ITEMGROUP_TABLE>();
	public Dictionary<int, LETTER_TABLE>			m_tbl_Letter			= new Dictionary<int, LETTER_TABLE>();
	public Dictionary<int, LETTERSCORE_TABLE>		m_tbl_LetterScore		= new Dictionary<int, LETTERSCORE_TABLE>();
	public Dictionary<int, NORMALEVENT_TABLE>		m_tbl_NormalEvent		= new Dictionary<int, NORMALEVENT_TABLE>();
	public Dictionary<int, NPCMOB_TABLE>			m_tbl_NpcMob			= new Dictionary<int, NPCMOB_TABLE>();
	public Dictionary<int, NPC_POS_TABLE>			m_tbl_NpcPos			= new Dictionary<int, NPC_POS_TABLE>();
	public Dictionary<int, PAY_AOS_TABLE>			m_tbl_Pay				= new Dictionary<int, PAY_AOS_TABLE>();
	public Dictionary<int, PAY_NAVER_TABLE>			m_tbl_PayNaver			= new Dictionary<int, PAY_NAVER_TABLE>();
	public Dictionary<int, PERSONALDIALOG_TABLE>	m_tbl_PersonalDialog	= new Dictionary<int, PERSONALDIALOG_TABLE>();
	public Dictionary<int, PET_TABLE>				m_tbl_Pet				= new Dictionary<int, PET_TABLE>();
	public Dictionary<int, PETCOMPOSE_TABLE>		m_tbl_PetCompose		= new Dictionary<int, PETCOMPOSE_TABLE>();
	public Dictionary<int, PETOPTION_TABLE>			m_tbl_PetOption			= new Dictionary<int, PETOPTION_TABLE>();
	public Dictionary<int, PET_POS_TABLE>			m_tbl_PetPos			= new Dictionary<int, PET_POS_TABLE>();
	public Dictionary<int, PETUPGRADE_TABLE>		m_tbl_PetUpgrade		= new Dictionary<int, PETUPGRADE_TABLE>();
	public Dictionary<int, PREFER_TABLE>			m_tbl_Prefer			= new Dictionary<int, PREFER_TABLE>();
	public Dictionary<int, PRIORITIZE_TABLE>		m_tbl_Prioritize		= new Dictionary<int, PRIORITIZE_TABLE>();
	public Dictionary<int, QUEST_TABLE>				m_tbl_Quest				= new Dictionary<int, QUEST_TABLE>();
	public Dictionary<int, QUESTCONDITION_TABLE>	m_tbl_QuestCondition	= new Dictionary<int, QUESTCONDITION_TABLE>();
	public Dictionary<int, RANK_TABLE>				m_tbl_Rank				= new Dictionary<int, RANK_TABLE>();
	public Dictionary<int, RUBYLIST_TABLE>			m_tbl_RubyList			= new Dictionary<int, RUBYLIST_TABLE>();
	public Dictionary<int, RULLET_TABLE>			m_tbl_Rullet			= new Dictionary<int, RULLET_TABLE>();
	public Dictionary<int, SCHEDULE_TABLE>			m_tbl_Schedule			= new Dictionary<int, SCHEDULE_TABLE>();
	public Dictionary<int, SPEECH_TABLE>			m_tbl_Speech			= new Dictionary<int, SPEECH_TABLE>();
	public Dictionary<int, SPLIT_ATLAS_TABLE>		m_tbl_SplitAtlas		= new Dictionary<int, SPLIT_ATLAS_TABLE>();
	public Dictionary<int, STORE_TABLE>				m_tbl_Store				= new Dictionary<int, STORE_TABLE>();
	public Dictionary<int, STRING_TABLE>			m_tbl_String			= new Dictionary<int, STRING_TABLE>();
	public Dictionary<int, TUTORIAL_DIALOG_TABLE>	m_tbl_TutorialDlg		= new Dictionary<int, TUTORIAL_DIALOG_TABLE>();
	public Dictionary<int, WARP_TABLE>				m_tbl_Warp				= new Dictionary<int, WARP_TABLE>();
	public Dictionary<int, WEDDING_TABLE>			m_tbl_Wedding			= new Dictionary<int, WEDDING_TABLE>();
	public Dictionary<int, WEDDINGDIALOG_TABLE>		m_tbl_WeddingDialog		= new Dictionary<int, WEDDINGDIALOG_TABLE>();
	public Dictionary<int, ZONE_TABLE>				m_tbl_Zone				= new Dictionary<int, ZONE_TABLE>();

	// 로딩 단계: 0 단계는 처음 화면(로그인, 캐릭터 로드, 방)에 필요한 테이블, 나머지는 1 단계.
	static readonly string[] s_DefaultTables = { "String", "Zone", "Prefer", "BodyType", "BirthStar", "BloodType", "Family", "HouseCamera", "Calendar" };

	ABResource tblResource;

	public int MaxLevelCount
	{
		// Levels 0 and 1; any level other than 0 loads the non-default tables.
		get { return 2; }
	}

	public void InitTableData(ABResource resource)
	{
		tblResource = resource;
	}

	public void TBL_LOAD(int level)
	{
		foreach (FieldInfo field in typeof(GameTable).GetFields())
		{
			if (!field.Name.StartsWith("m_tbl_"))
				continue;

			// Substring(6) strips "m_tbl_" (six characters); for example, "m_tbl_String" gives
			// "String".
			bool bDefault = Array.IndexOf(s_DefaultTables, field.Name.Substring(6)) >= 0;
			// Level 0 takes only the default tables, and every other level takes only the rest.
			if (bDefault != (level == 0))
				continue;

			Type[] args = field.FieldType.GetGenericArguments();
			// For a List value the row class is the list's element type; otherwise it is the value
			// type itself. For example, m_tbl_Achievement reads the asset "ACHIEVEMENT_TABLE".
			Type rowType = args[1].IsGenericType ? args[1].GetGenericArguments()[0] : args[1];

			TextAsset text = null;
			if (tblResource != null)
				text = tblResource.GetObject(rowType.Name, typeof(TextAsset)) as TextAsset;

			// A missing asset is logged and skipped, and the dictionary keeps its previous
			// contents.
			if (text == null)
			{
				Managers.DebugLogError(rowType.Name + " table is not found");
				continue;
			}

			IDictionary table = (IDictionary)field.GetValue(this);
			// Recreates a field that was set to null, so LoadTable always has a dictionary to
			// fill.
			if (table == null)
			{
				table = (IDictionary)Activator.CreateInstance(field.FieldType);
				field.SetValue(this, table);
			}
			LoadTable(table, args[0], args[1], rowType, text.text);
		}
	}

	public void CloseTableData()
	{
		if (tblResource != null)
			tblResource.Close();
		tblResource = null;
	}

	// 탭 구분 텍스트를 행 클래스로 읽어 키(첫 칸)로 넣는다. 값이 List 이면 같은 키의 행을 순서대로 모은다.
	public static void LoadTable(IDictionary table, Type keyType, Type valueType, Type rowType, string text)
	{
		string[] lines = text.Split('\n');
		// The first line gives field names; a trailing '\r' is removed so files with Windows line
		// endings still match the last column.
		string[] header = lines[0].TrimEnd('\r').Split('\t');
		FieldInfo[] fields = new FieldInfo[header.Length];
		for (int i = 0; i < header.Length; ++i)
			fields[i] = rowType.GetField(header[i].Trim());

		// Cleared first, so reloading a table replaces it rather than merging old and new rows.
		table.Clear();
		for (int n = 1; n < lines.Length; ++n)
		{
			string line = lines[n].TrimEnd('\r');
			if (line.Trim().Length == 0)
				continue;

			string[] cells = line.Split('\t');
			object row = Activator.CreateInstance(rowType);
			// A row with fewer cells than headers leaves the remaining fields at their defaults;
			// extra cells are ignored.
			for (int i = 0; i < fields.Length && i < cells.Length; ++i)
			{
				if (fields[i] != null)
					fields[i].SetValue(row, ParseValue(fields[i].FieldType, cells[i]));
			}

			// The key always comes from the first cell, so for single-row tables a later row with
			// the same key overwrites the earlier one.
			object key = ParseValue(keyType, cells[0]);
			if (valueType == rowType)
			{
				table[key] = row;
			}
			else
			{
				// For list tables the list is created on the first row with a key, and later rows
				// are appended in file order.
				if (!table.Contains(key))
					table[key] = Activator.CreateInstance(valueType);
				((IList)table[key]).Add(row);
			}
		}
	}

	static object ParseValue(Type type, string cell)
	{
		cell = cell.Trim();
		// A literal backslash-n in a cell becomes a real line break.
		if (type == typeof(string))
			return cell.Replace("\\n", "\n");
		if (type.IsArray)
		{
			// Array cells are split on '|'; for example, "1|2|3" for int[] gives {1, 2, 3}, and an
			// empty cell gives an empty array, not null.
			string[] parts = cell.Length == 0 ? new string[0] : cell.Split('|');
			Array array = Array.CreateInstance(type.GetElementType(), parts.Length);
			for (int i = 0; i < parts.Length; ++i)
				array.SetValue(ParseValue(type.GetElementType(), parts[i]), i);
			return array;
		}
		if (cell.Length == 0)
			return Activator.CreateInstance(type);
		if (type.IsEnum)
			return Enum.Parse(type, cell);
		if (type == typeof(bool))
			return cell == "1" || cell.ToLower() == "true";
		// Uses the invariant culture so "1.5" parses the same on every device locale. Text that
		// cannot be converted throws out of LoadTable.
		return Convert.ChangeType(cell, type, System.Globalization.CultureInfo.InvariantCulture);
	}
}
