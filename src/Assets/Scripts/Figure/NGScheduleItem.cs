/*
 * Drives one row in the monthly schedule list, filled from the schedule table by SetData(index).
 * The index encodes the schedule: index / 10000 is the type, and the hundreds digits give the
 * subtype, e.g. 10305 is type 1, subtype 3. A press starts a short timer in Update; if the press
 * is held past it, the monthly schedule tooltip opens, and the click that follows is swallowed so
 * it does not also choose the schedule. A schedule the child is too young for shows disableObj.
 * Clicking that overlay offers to lift the age limit for rubies; otherwise a click selects the
 * schedule and places it on the calendar.
 */
using UnityEngine;

public class NGScheduleItem : MonoBehaviour
{
	private const string			BG_NAME = "Mui_rankarea02";
	private const string			BG_SELECT_NAME = "Mui_rankarea01";
	private const string			COST_ICON_NAME = "MUI_titleicon01";
	private const string			REWARD_ICON_NAME = "MUI_titleicon02";

	/// <summary>
	/// Declared but not read by this class.
	/// </summary>
	private const int				AGE_BREAK_RUBY = 3;

	private const float				TOOLTIP_WAIT_TIME = 0.5f;

	public UILabel					uiLabelName;
	public UILabel					uiLabelCost;
	public UILabel					uiLabelCount;
	public UILabel					uiLabelDisable;
	public UILabel					uiLabelSuccessRate;

	public GameObject				disableObj;
	public UISprite					uiSpriteBackground;
	public UISprite					uiSpriteIcon;
	public UISprite					uiSpriteGrade;
	public UISprite					uiSpriteType;
	public UIEventListener			uiListenerTooltip;
	public UIEventListener			uiListenerSetSchedule;

	/// <summary>
	/// Table index set by SetData; the tooltip, the calendar and the age-break type are all keyed
	/// on it.
	/// </summary>
	[HideInInspector] public int	nScheduleIndex;
	[HideInInspector] public string	szIcon = string.Empty;

	private string					szName = string.Empty;

	/// <summary>
	/// Subtype sent with the age-limit break request; set by the parameterless SetType.
	/// </summary>
	public byte						byAgeBreakType;

	/// <summary>
	/// True while a press is held and the tooltip countdown in fDelta is running.
	/// </summary>
	private bool					bShowTooltip = false;
	/// <summary>
	/// Set when a long press has opened the tooltip, so SetSchedule ignores the click that ends
	/// that press.
	/// </summary>
	private bool 					bRelease = false;
	private float					fDelta = 0f;


	void Awake ()
	{
		if (uiListenerTooltip)
			uiListenerTooltip.onClick = ShowTooltip;
		if (uiListenerSetSchedule)
			uiListenerSetSchedule.onClick = SetSchedule;
	}

	void Update ()
	{
		if (bShowTooltip)
		{
			fDelta -= Time.deltaTime;
			// After TOOLTIP_WAIT_TIME (0.5 s) of holding, the tooltip opens once and the countdown
			// stops.
			if (fDelta < 0f)
			{
				if (UIManager.Inst.ngMonthlySchedule != null)
				{
					UIManager.Inst.ngMonthlySchedule.SetTooltip(nScheduleIndex);
				}

				bShowTooltip = false;
				bRelease = true;
			}
		}
	}

	private void OnPress(bool isPressed)
	{
		// Presses on a locked row do nothing, so no tooltip timer starts.
		if (disableObj)
		{
			if (disableObj.activeSelf)
				return;
		}

		if (isPressed)
		{
			bShowTooltip = true;
			fDelta = TOOLTIP_WAIT_TIME;
		}
		else
		{
			OnRelease();
		}
	}

	private void OnRelease()
	{
		bShowTooltip = false;
		fDelta = 0;
		if (UIManager.Inst.ngMonthlySchedule != null)
			UIManager.Inst.ngMonthlySchedule.DeActiveTooltip();
	}

	public void SetData(int index)
	{
		nScheduleIndex = index;
		// Runs first so byAgeBreakType is ready even if the table lookup fails.
		SetType();

		GameTableStruct.SCHEDULE_TABLE tblSchedule = null;
		if (Managers.table.m_tbl_Schedule.TryGetValue(index,out tblSchedule) )
		{
			// Stored before SetEnable, whose locked-row message and the break prompt both use the
			// name.
			szName = tblSchedule.szName;

			SetName(tblSchedule.szName);
			// Dungeon costs go through the static formula; other types show the raw table wcost.
			if (tblSchedule.bytype == (byte)ScheduleType.Dungeon)
			{
				SetCost(uiLabelCost, tblSchedule.wcost, index);
			}
			else
			{
				SetCost(tblSchedule.wcost.ToString());
			}
			SetScheduleCount(index);
			SetIcon(tblSchedule.szIcon);
			SetGrade(tblSchedule.bytype, index);
			SetType(tblSchedule.bytype);
			SetEnable(index);
			// Rows may be refilled, so any earlier highlight is cleared.
			SetSelect(false);
			
			if (tblSchedule.bytype == (byte)ScheduleType.Arbeit)
			{
				SetSuccessRate(tblSchedule.byreqability1, tblSchedule.wreqvalue1, tblSchedule.byreqability2, tblSchedule.wreqvalue2);
			}
			else if (tblSchedule.bytype == (byte)ScheduleType.Education)
			{
				SetSuccessRate();
			}
		}
	}

	private void SetType()
	{
		if (nScheduleIndex < 20000)
		{
			// Only indices below 20000 can be age-locked. The hundreds digits give the type, e.g.
			// 10305 gives (305) / 100 = 3.
			byAgeBreakType = (byte)((nScheduleIndex - 10000) / 100);
		}
	}

	private void SetName(string name)
	{
		if (uiLabelName != null)
		{
			uiLabelName.text = name;
		}
	}

	public static void SetCost(UILabel uiLabelCost, ushort cost, int index)
	{
		if (uiLabelCost != null)
		{
			// The modulo strips the 30000 base, e.g. 30105 % 30000 = 105 and 105 / 100 = 1, which
			// selects the family-rank and age formula.
			if (index % 30000 / 100 == 1)	// 몬스터 레어 던전
			{
				// For example, FamilyRank 2 and child age 12 give 200 + 20 * 1 + (10 + 5 * 1) * 2
				// = 250.
				int nCost = 200 
							+ 20 * (Managers.FamilyData.FamilyRank -1) 
							+ (10 + 5 * (Managers.FamilyData.FamilyRank -1)) * (Managers.FamilyData.child.age - 10);
				
				uiLabelCost.text = string.Format("{0}", nCost);
			}
			else
			{
				// Any other dungeon shows the table cost times ten, e.g. wcost 15 shows "150".
				uiLabelCost.text = string.Format("{0}", cost * 10);
			}
		}
	}

	private void SetCost(string cost)
	{
		if (uiLabelCost != null)
		{
			uiLabelCost.text = cost;
		}
	}

	/// <summary>
	/// 일정 진행횟수
	/// </summary>
	/// <param name="index"></param>
	private void SetScheduleCount(int index)
	{
		if (uiLabelCount != null)
		{
			int nCount = ScheduleDialog.GetScheduleCount(index);

			// The progress count comes from ScheduleDialog and is inserted into string 227 as its
			// first argument.
			uiLabelCount.text = string.Format(StringDefine.Get(227), nCount);
		}
	}

	private int GetAdditionalCount(int index, int realCount)
	{
		int nValue = 0;
		int type = index / 10000;
		int area = (index - type * 10000) / 100;
		
		nValue = realCount;

		GameTableStruct.SCHEDULE_TABLE tblSchedule = null;
		if (Managers.table.m_tbl_Schedule.TryGetValue(index, out tblSchedule))
		{
			if (tblSchedule.bytype == (byte)ScheduleType.Arbeit)
			{
				switch ((AlbaSubType)area)
				{
					case AlbaSubType.Grave:		nValue = (int)(nValue * 1.5f);	break;
					case AlbaSubType.Tutor:		nValue = (int)(nValue * 2f);	break;
					case AlbaSubType.Hof:		nValue = (int)(nValue * 2f);	break;
					case AlbaSubType.Npub:		nValue = (int)(nValue * 2.5f);	break;
					case AlbaSubType.Nclub:		nValue = (int)(nValue * 4f);	break;
				}
			}
			else if (tblSchedule.bytype == (byte)ScheduleType.Education)
			{
				switch ((EduSubType)area)
				{
					case EduSubType.Science:	break;
					case EduSubType.Poem:		break;
					case EduSubType.Theology:	break;
					case EduSubType.Army:		break;
					case EduSubType.Fencing:	break;
					case EduSubType.Fighter:	break;
					case EduSubType.Magic:		break;
					case EduSubType.Manner:		break;
					case EduSubType.Picture:	break;
					case EduSubType.Dance:		break;
				}
			}
		}

		return nValue;
	}

	private void SetIcon(string iconName)
	{
		// Kept because SetSchedule passes this icon name to the calendar.
		szIcon = iconName;
		if (uiSpriteIcon != null)
		{
			uiSpriteIcon.spriteName = iconName;
		}
	}

	private void SetGrade(byte byType, int index)
	{
		int grade = 1;
		int type = (index - byType * 10000) / 100;
		int rank = (Managers.FamilyData.FamilyRank - 1) * 10;
		
		// The grade is what is left of the index after removing type, subtype and the family-rank
		// offset. For example, byType 1, index 10312 and FamilyRank 2 give subtype 3 and rank 10,
		// so 10312 - 10310 = 2, which shows "MUI_gradeicon02".
		grade = index - (byType * 10000 + type * 100 + rank);

		if (uiSpriteGrade != null)
		{
			uiSpriteGrade.spriteName = string.Format("MUI_gradeicon{0:0#}", grade);
		}
	}

	private void SetType(byte byType)
	{
		if (uiSpriteType != null)
		{
			switch (byType)
			{
				// Arbeit rows get the reward icon; education and dungeon rows get the cost icon.
				// Any other type leaves the sprite unchanged.
				case (byte)ScheduleType.Arbeit:		uiSpriteType.spriteName = REWARD_ICON_NAME;		break;
				case (byte)ScheduleType.Education:	uiSpriteType.spriteName = COST_ICON_NAME;		break;
				case (byte)ScheduleType.Dungeon:	uiSpriteType.spriteName = COST_ICON_NAME;		break;
			}
		}
	}

	public void SetSelect(bool bSelect)
	{
		if (uiSpriteBackground != null)
		{
			uiSpriteBackground.spriteName = bSelect ? BG_SELECT_NAME : BG_NAME;
		}
	}

	public void SetSchedule(GameObject go)
	{
		// Swallows the one click that ends a long press which opened the tooltip; the flag is
		// cleared so the next click works normally.
		if(bRelease)
		{
			bRelease = false;
			return;
		}
		if (disableObj && disableObj.activeSelf)
		{
			int nRuby = TableHelper.GetUseRuby((int)ERUBYUSEITEM.EBREAKAGELIMIT);
			// A locked row asks for confirmation, with the ruby price and the schedule name; only
			// OK sends the break request for byAgeBreakType.
			NGMessageBox.Inst.Open(StringDefine.Get(3500), string.Format(StringDefine.Get(147), nRuby, szName), NGMessageBox.eMessageBoxType.okeycancel, delegate(NGMessageBox.eMessageBoxType param)
			{
				if (param == NGMessageBox.eMessageBoxType.okey)
					Managers.Packet.SendBreakAgeLimit(byAgeBreakType);
			});

			return;
		}

		if (UIManager.Inst.ngMonthlySchedule != null)
		{
			// Other rows are deselected before this one is placed on the calendar and highlighted.
			UIManager.Inst.ngMonthlySchedule.DeSelectAllSchedule(nScheduleIndex);
			UIManager.Inst.ngMonthlySchedule.ngCalendar.SetSchedule(nScheduleIndex, szIcon);
			SetSelect(true);
		}
	}

	/// <summary>
	/// 나이 제한으로 할 수 없는 일정 표시
	/// </summary>
	/// <param name="index"></param>
	private void SetEnable(int index)
	{
		if (disableObj != null)
		{
			// Indices of 20000 and above are never locked.
			if (index < 20000)
			{
				byte scheduleType = ((byte)(index / 10000));
				byte scheduleSubType = ((byte)((index - scheduleType * 10000) / 100));
				int nAgeLimit = ScheduleDialog.GetScheduleAge(scheduleType, scheduleSubType);

				// A subtype already unlocked with rubies stays enabled, whatever the child's age.
				if (IsAgeBreak(scheduleSubType))
				{
					if (disableObj != null)
						disableObj.SetActive(false);
				}
				else if (Managers.FamilyData.child.age < nAgeLimit)
				{
					if (disableObj != null)
					{
						disableObj.SetActive(true);
						// An optional child named "ruby" shows the unlock price, e.g. "x5".
						Transform trBtn = disableObj.transform.FindChild("ruby");
						if (trBtn != null)
						{
							int nRuby = TableHelper.GetUseRuby((int)ERUBYUSEITEM.EBREAKAGELIMIT);
							trBtn.GetComponent<UILabel>().text = "x" + nRuby.ToString();
						}
					}

					if (uiLabelDisable != null)
						uiLabelDisable.text = string.Format(StringDefine.Get(169), szName, nAgeLimit);
				}
				else
				{
					if (disableObj != null)
						disableObj.SetActive(false);
				}
			}
			else
			{
				if (disableObj != null)
					disableObj.SetActive(false);
			}
		}
	}

	private bool IsAgeBreak(byte bySubType)
	{
		int bitValue = 1;
		// Each subtype owns one bit of dwBreakAgeFlag, e.g. subtype 3 checks mask 8.
		bitValue <<= bySubType;
		if (Managers.FamilyData.dwBreakAgeFlag == 0)
			return false;

		if ((Managers.FamilyData.dwBreakAgeFlag & bitValue) != 0)
		{
			return true;
		}

		return false;
	}

	public void BreakAgeLimit()
	{
		if (disableObj != null)
			disableObj.SetActive(false);
	}

	public void ShowTooltip(GameObject go)
	{
		if (UIManager.Inst.ngMonthlySchedule != null && UIManager.Inst.ngMonthlySchedule.ngScheduleTooltip != null)
		{
			// Acts as a toggle: a click closes a tooltip that is already open and opens it
			// otherwise.
			if (UIManager.Inst.ngMonthlySchedule.ngScheduleTooltip.gameObject.activeSelf)
			{
				UIManager.Inst.ngMonthlySchedule.DeActiveTooltip();
			}
			else
			{
				UIManager.Inst.ngMonthlySchedule.SetTooltip(nScheduleIndex);
			}
		}
	}

	private void SetSuccessRate(byte reqAbil_1, ushort reqValue_1, byte reqAbil_2, ushort reqValue_2)
	{
		if (uiLabelSuccessRate)
		{
			int nSuccessRate = NGScheduleTooltip.GetAlbaSuccess(reqAbil_1, reqValue_1, reqAbil_2, reqValue_2);

			// Rates above 50 are shown in green; 50 and below use the tooltip's fail colour, e.g.
			// 51 is green and 50 is not.
			if (nSuccessRate > 50)
				uiLabelSuccessRate.text = "[00FF0E]" + nSuccessRate.ToString() + "%";
			else
				uiLabelSuccessRate.text = NGScheduleTooltip.FAIL_COLOR + nSuccessRate.ToString() + "%";
		}
	}

	private void SetSuccessRate()
	{
		if (uiLabelSuccessRate)
		{
			int nSuccessRate = NGScheduleTooltip.GetEduSuccess();

			if (nSuccessRate > 50)
				uiLabelSuccessRate.text = "[00FF0E]" + nSuccessRate.ToString() + "%";
			else
				uiLabelSuccessRate.text = NGScheduleTooltip.FAIL_COLOR + nSuccessRate.ToString() + "%";
		}
	}
}
