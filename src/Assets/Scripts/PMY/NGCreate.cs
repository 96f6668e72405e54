/*
 * Runs character creation one step at a time. SetState records the current step, shows that step's
 * panel and refills it from stored input, and the button handlers move the flow forward. Each name
 * step waits for the server's duplicate check, whose reply reaches ParserNameDupCheck, which picks
 * the next step from currentType. The father's birthday is kept zero-based in FMon and FDay, and
 * the horoscope is an index into the sorted table keys. Starting at DaughterName marks a
 * re-creation, so SendPckCreateCharacter sends the shorter re-create packet instead of the full
 * create packet.
 */
using System.Collections.Generic;
using UnityEngine;

// 가족 만들기: 휘장(NGPrefer) -> 가문 이름 -> 아버지 생일 -> 딸 이름 -> 딸 별자리 -> 희망 직업(NGHope).
// 딸을 다시 만들 때(엔딩 뒤)는 딸 이름부터.
public class NGCreate : MonoBehaviour
{
	public enum eCreateType
	{
		FamilyName = 0,
		Birth,
		DaughterName,
		Horoscope,
		Prefer
	}

	/// <summary>
	/// Indexed by eCreateType values; with four panels the Prefer step (value 4) matches no index,
	/// so every panel is hidden on that step.
	/// </summary>
	public UIPanel[] Createpanel = new UIPanel[4];
	public GameObject objBG;
	public UIInput inputFamilyName;
	public UIInput inputDaughterName;
	public UILabel labelMonth;
	public UILabel labelDay;
	public UILabel labelStarName;
	public UILabel labelStarDate;
	public GameObject[] button = new GameObject[4];			// 가문 이름, 생일, 딸 이름, 별자리 다음
	public GameObject[] BirthDayBtn = new GameObject[4];	// MonthUp, MonthDown, DayUp, DayDown
	public GameObject[] StarBtn = new GameObject[2];		// 왼쪽, 오른쪽

	/// <summary>
	/// Days per month, starting with January; February has 29, so the 29th can always be picked.
	/// </summary>
	private int[] lastDay = new int[12] { 31,29,31,30,31,30,31,31,30,31,30,31 };
	private eCreateType currentType = eCreateType.Prefer;
	/// <summary>
	/// Set only by StartCreate; when true, the family name and father's birthday are not sent, only
	/// the daughter's data.
	/// </summary>
	private bool bReCreate = false;
	private string szFamilyName = string.Empty;
	private string szChildName = string.Empty;
	/// <summary>
	/// Zero-based month and day: 0 means January and the 1st; the labels and the create packet add
	/// one.
	/// </summary>
	private int FMon = 0;
	private int FDay = 0;
	/// <summary>
	/// Sorted horoscope table keys; nStar indexes this list, not the table itself.
	/// </summary>
	private List<int> listStar = new List<int>();
	private int nStar = 0;

	void Awake()
	{
		// Every button array must be filled in the scene; the birthday buttons share one handler
		// that tells them apart by GameObject name.
		UIEventListener.Get(button[0]).onClick = OnClickFamilyNext;
		UIEventListener.Get(button[1]).onClick = OnClickBirthNext;
		UIEventListener.Get(button[2]).onClick = OnClickDaughterNext;
		UIEventListener.Get(button[3]).onClick = OnClickStarNext;

		for (int i = 0; i < BirthDayBtn.Length; i++)
			UIEventListener.Get(BirthDayBtn[i]).onClick = OnClickBirthDayBtn;

		UIEventListener.Get(StarBtn[0]).onClick = OnClickStarLeft;
		UIEventListener.Get(StarBtn[1]).onClick = OnClickStarRight;
	}

	public void Show(bool bShow)
	{
		gameObject.SetActive(bShow);
		// Hiding also turns off ngPrefer, which SetState opens separately from the panels.
		if (!bShow && UIManager.Inst.ngPrefer != null)
			UIManager.Inst.ngPrefer.gameObject.SetActive(false);
	}

	public void StartCreate(eCreateType type)
	{
		bReCreate = (type == eCreateType.DaughterName);
		// Only the daughter's name is cleared; the family name and birthday keep their earlier
		// values, and SetState loads them back into the inputs.
		szChildName = string.Empty;

		// Switches procedure state only when needed, so calling StartCreate while already in
		// GameCreate does not set that state again.
		if (Managers.Procedure.CurrentStateType != typeof(GameCreate))
			Managers.Procedure.SetState(typeof(GameCreate));

		Show(true);
		SetState(type);
	}

	public void SetState(eCreateType type)
	{
		currentType = type;

		for (int i = 0; i < Createpanel.Length; i++)
			Createpanel[i].gameObject.SetActive(i == (int)type);
		// The shared background is shown on every step but Prefer, which uses ngPrefer instead.
		objBG.SetActive(type != eCreateType.Prefer);

		switch (type)
		{
		case eCreateType.Prefer:
			UIManager.Inst.ngPrefer.Init();
			UIManager.Inst.ngPrefer.gameObject.SetActive(true);
			break;
		case eCreateType.FamilyName:
			inputFamilyName.value = szFamilyName;
			break;
		case eCreateType.Birth:
			SetBirthLabel();
			break;
		case eCreateType.DaughterName:
			inputDaughterName.value = szChildName;
			break;
		case eCreateType.Horoscope:
			InitStar();
			break;
		}
	}

	#region 이름
	private bool NameCheck(string szName)
	{
		// Length counts string characters after StripSymbols and Trim, so an empty or one-letter
		// name fails and the step stays where it is.
		if (szName.Length < 2)
		{
			NGMessageBox.Inst.Open(string.Empty, StringDefine.Get(11000)/*2자 이상 입력해 주세요.*/, NGMessageBox.eMessageBoxType.okey, null);
			return false;
		}
		return true;
	}

	private void OnClickFamilyNext(GameObject obj)
	{
		if (Managers.Audio != null)
			Managers.Audio.PushButtonSnd();

		// The cleaned name is stored before the check, and this stored value is what later goes
		// into the create packet.
		szFamilyName = NGUIText.StripSymbols(inputFamilyName.value).Trim();
		// The step only advances when the reply reaches ParserNameDupCheck.
		if (NameCheck(szFamilyName))
			Managers.Packet.sendFamilyDupCheck((byte)Managers.StrLength(szFamilyName), szFamilyName);
	}

	private void OnClickDaughterNext(GameObject obj)
	{
		if (Managers.Audio != null)
			Managers.Audio.PushButtonSnd();

		szChildName = NGUIText.StripSymbols(inputDaughterName.value).Trim();
		if (NameCheck(szChildName))
			Managers.Packet.sendCharacterDupcheck((byte)Managers.StrLength(szChildName), szChildName);
	}

	// 가문 이름, 딸 이름 중복 확인 결과 (0: 사용 가능)
	public void ParserNameDupCheck(byte byResult)
	{
		if (byResult != 0)
		{
			NGMessageBox.Inst.Open(string.Empty, StringDefine.Get(11002)/*중복된 이름입니다.*/, NGMessageBox.eMessageBoxType.okey, null);
			return;
		}

		// The same reply serves both names, so the pending step comes from currentType; on any
		// other step a reply changes nothing.
		if (currentType == eCreateType.FamilyName)
			SetState(eCreateType.Birth);
		else if (currentType == eCreateType.DaughterName)
			SetState(eCreateType.Horoscope);
	}

	public string GetNewChildName()
	{
		return szChildName;
	}
	#endregion

	#region 아버지 생일
	private void OnClickBirthDayBtn(GameObject obj)
	{
		if (Managers.Audio != null)
			Managers.Audio.PushButtonSnd();

		// Buttons are matched by GameObject name, so a button renamed in the scene matches no case
		// and only refreshes the label.
		switch (obj.name)
		{
		// MonthUp steps back with wrap: from 0 (January) it gives (0+11)%12 = 11 (December);
		// MonthDown steps forward, so 11 becomes 0.
		case "MonthUp":		FMon = (FMon + 11) % 12;	break;
		case "MonthDown":	FMon = (FMon + 1) % 12;		break;
		// DayUp also steps back: on day 0 in January it gives (0+30)%31 = 30, the 31st; DayDown
		// steps forward with wrap.
		case "DayUp":		FDay = (FDay + lastDay[FMon] - 1) % lastDay[FMon];	break;
		case "DayDown":		FDay = (FDay + 1) % lastDay[FMon];	break;
		}

		// After a month change the day may not fit the new month; for example, the 31st (30) moved
		// to February (29 days) resets to the 1st.
		if (FDay >= lastDay[FMon])
			FDay = 0;
		SetBirthLabel();
	}

	private void SetBirthLabel()
	{
		labelMonth.text = (FMon + 1).ToString();
		labelDay.text = (FDay + 1).ToString();
	}

	private void OnClickBirthNext(GameObject obj)
	{
		if (Managers.Audio != null)
			Managers.Audio.PushButtonSnd();

		// The birthday needs no server check, so this moves straight to the daughter's name.
		SetState(eCreateType.DaughterName);
	}
	#endregion

	#region 딸 별자리
	private void InitStar()
	{
		// Rebuilt each time the Horoscope step is entered, so coming back resets the choice to the
		// lowest key.
		listStar.Clear();
		foreach (int key in Managers.table.m_tbl_BirthStar.Keys)
			listStar.Add(key);
		listStar.Sort();
		nStar = 0;
		SetStarLabel();
	}

	private void SetStarLabel()
	{
		if (listStar.Count == 0)
			return;

		labelStarName.text = TableHelper.HoroscopeName(listStar[nStar]);
		labelStarDate.text = TableHelper.GetHoroscope(listStar[nStar]);
	}

	private void OnClickStarLeft(GameObject obj)
	{
		if (listStar.Count == 0)
			return;
		// Adding Count before subtracting keeps the index non-negative: with 12 signs, 0 wraps to
		// 11.
		nStar = (nStar + listStar.Count - 1) % listStar.Count;
		SetStarLabel();
	}

	private void OnClickStarRight(GameObject obj)
	{
		if (listStar.Count == 0)
			return;
		nStar = (nStar + 1) % listStar.Count;
		SetStarLabel();
	}

	public int GetNewHoroscope()
	{
		// Falls back to key 1 when the table gave no signs.
		return listStar.Count == 0 ? 1 : listStar[nStar];
	}

	// 별자리를 정하면 희망 직업을 고른다.
	private void OnClickStarNext(GameObject obj)
	{
		if (Managers.Audio != null)
			Managers.Audio.PushButtonSnd();

		// currentType stays Horoscope here while ngHope takes over the screen.
		for (int i = 0; i < Createpanel.Length; i++)
			Createpanel[i].gameObject.SetActive(false);

		UIManager.Inst.ngHope.Show(true);
		UIManager.Inst.ngHope.ItemSetting();
	}
	#endregion

	// 희망 직업(목표 엔딩)까지 정하면 캐릭터를 만든다.
	public void SendPckCreateCharacter(int nEndIndex)
	{
		GameTableStruct.CREATE_STARSIGN_TABLE star = null;
		// A missing table entry leaves star null, so the birth date falls back to month 1, day 1.
		Managers.table.m_tbl_BirthStar.TryGetValue(GetNewHoroscope(), out star);
		byte byMon = star != null ? star.bMonth01 : (byte)1;
		byte byDay = star != null ? star.bDay01 : (byte)1;
		// Random.Range with int arguments excludes the maximum, so the value is 1 to 4.
		byte byBlood = (byte)Random.Range(1, 5);

		if (bReCreate)
		{
			// A re-creation sends only the daughter's name, the random value, the sign date and
			// the target index through its own sender.
			sendPck_CharacterReCreate data = new sendPck_CharacterReCreate();
			data.nameLength = (byte)Managers.StrLength(szChildName);
			data.name = szChildName;
			data.blood = byBlood;
			data.mon = byMon;
			data.day = byDay;
			data.TEndIndex = nEndIndex;
			Managers.Packet.sendPckCharacterReCreate(data);
		}
		else
		{
			sendPck_CharacterCreate data = new sendPck_CharacterCreate();
			data.fnameLength = (byte)Managers.StrLength(szFamilyName);
			data.fname = szFamilyName;
			data.f2name = string.Empty;
			data.nameLength = (byte)Managers.StrLength(szChildName);
			data.name = szChildName;
			// Stored zero-based and sent one-based: FMon 11 and FDay 30 go out as 12 and 31.
			data.pmon = (byte)(FMon + 1);
			data.pday = (byte)(FDay + 1);
			data.bg = byBlood;
			data.mon = byMon;
			data.day = byDay;
			data.TEndIndex = nEndIndex;
			data.bySex = Managers.FamilyData.Sex;
			data.byPrefer = Managers.FamilyData.Prefer;
			// FamilyData takes the family name when the packet is sent, before any reply arrives.
			Managers.FamilyData.FamilyName = szFamilyName;
			Managers.Packet.SendPacket("sendCharacterCreate", PacketID.Character, CharacterSubID.Create, data);
		}

		// Show(false) also hides ngPrefer.
		Show(false);
	}
}
