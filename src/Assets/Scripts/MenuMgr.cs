/*
 * Keeps the menu's new markers as bits of one int, the month of the last ManTalk reset, and a list
 * of new item slots, all stored in PlayerPrefs. Load must run first, or the statics keep their
 * defaults. Every change is written at once through Save, which stores all three values and
 * flushes.
 */
using UnityEngine;
using System.Collections.Generic;

// 메뉴의 새 표시(플래그)와 새로 얻은 아이템 슬롯을 기기에 저장한다.
public static class MenuMgr
{
	/// <summary>
	/// CheckStoreNew reads and writes PREF_STORE itself; Load and Save never touch that key.
	/// </summary>
	const string PREF_FLAG = "MenuNewFlag";
	const string PREF_NEWITEM = "MenuNewItem";
	const string PREF_STORE = "MenuStoreLastID";
	const string PREF_MANTALK = "MenuManTalkMonth";

	static int nMenuFlag = 0;
	static int nManTalkMonth = 0;
	static List<short> listNewItem = new List<short>();

	public static void Load()
	{
		nMenuFlag = PlayerPrefs.GetInt(PREF_FLAG, 0);
		nManTalkMonth = PlayerPrefs.GetInt(PREF_MANTALK, 0);
		listNewItem.Clear();
		// The slots are stored comma-joined. An empty pref splits into one empty piece that
		// TryParse rejects, so it loads as an empty list, and any unparsable piece is skipped.
		foreach (string slot in PlayerPrefs.GetString(PREF_NEWITEM, string.Empty).Split(','))
		{
			short s;
			if (short.TryParse(slot, out s))
				listNewItem.Add(s);
		}
	}

	public static void Save()
	{
		PlayerPrefs.SetInt(PREF_FLAG, nMenuFlag);
		PlayerPrefs.SetInt(PREF_MANTALK, nManTalkMonth);
		PlayerPrefs.SetString(PREF_NEWITEM, string.Join(",", listNewItem.ConvertAll(s => s.ToString()).ToArray()));
		PlayerPrefs.Save();
	}

	static void SetMenuFlag(MenuNewShift shift)
	{
		// The enum value is the bit number: Store = 2 sets 1 << 2 = 4.
		nMenuFlag |= 1 << (int)shift;
		Save();
	}

	public static void ResetMenuFlag(MenuNewShift shift)
	{
		nMenuFlag &= ~(1 << (int)shift);
		// Storing the current month lets Check2MonthManTalkFlag skip marking ManTalk again within
		// that same month.
		if (shift == MenuNewShift.ManTalk)
			nManTalkMonth = Managers.FamilyData.child.curDate.Month;
		Save();
	}

	// 새 달이 되면 왕궁 대화를 다시 할 수 있다.
	public static void SetManTalkFlag()
	{
		SetMenuFlag(MenuNewShift.ManTalk);
	}

	// 2월에는 이번 달에 아직 대화하지 않았으면 표시한다.
	public static void Check2MonthManTalkFlag()
	{
		if (nManTalkMonth != Managers.FamilyData.child.curDate.Month)
			SetMenuFlag(MenuNewShift.ManTalk);
	}

	public static void DelNewItem(short sSlot)
	{
		if (listNewItem.Remove(sSlot))
			Save();
	}

	// 상점 테이블에 지난번보다 새 상품이 있으면 상점 표시를 켠다.
	public static void CheckStoreNew()
	{
		int nLastID = PlayerPrefs.GetInt(PREF_STORE, 0);
		int nMaxID = nLastID;
		foreach (int id in Managers.table.m_tbl_Store.Keys)
			nMaxID = Mathf.Max(nMaxID, id);

		// Example: with a stored id of 120 and a table maximum of 125, it stores 125 and sets the
		// Store bit. Later calls with a maximum of 125 leave the flag alone.
		if (nMaxID > nLastID)
		{
			PlayerPrefs.SetInt(PREF_STORE, nMaxID);
			SetMenuFlag(MenuNewShift.Store);
		}
	}
}
