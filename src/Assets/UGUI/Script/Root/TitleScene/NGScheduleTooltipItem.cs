/*
 * Decides how one schedule grade row looks in a tooltip. SetState builds a schedule table key from
 * the type, subtype, family rank and grade, and reads the child's ability count for that schedule.
 * It compares that count with the required counters in the next and current rows to choose Lock,
 * Ing or Master. SetActiveItem then shows the matching objects, and SetValue fills the progress
 * bar from the fields that SetState stored.
 */
using UnityEngine;

public class NGScheduleTooltipItem : MonoBehaviour {

	enum eScheduleState
	{
		Ing,
		Lock,
		Master,
	}

	// 오브젝트
	public GameObject goLock;
	public GameObject goIng;
	public GameObject goMaster;
	public UISprite uiSpriteGrade;
	public UISprite uiSpriteLine;
	public UIProgressBar uiProgressBarExp;

	// 내 카운터
	int nMyCount = 0;
	// 이전 요구 카운터
	int nPrevReqCount = 0;
	// 요구 카운터
	int nReqCount = 0;

	/// <summary>
	/// Written only by SetState and read by SetActiveItem and SetValue, so those two must run after
	/// it.
	/// </summary>
	eScheduleState state = eScheduleState.Lock;

	public void SetState(int nType, int nSubType, int grade)
	{
		int nIndex;
		int rank = Managers.FamilyData.FamilyRank - 1;
		// The key packs type, subtype, rank and grade into decimal places. For example, type 2,
		// subtype 3, family rank 2 (so rank 1) and grade 4 give 20000+300+10+4 = 20314.
		nIndex = ((nType * 10000) + (nSubType * 100) + (rank * 10) + grade);
		nMyCount = GetScheduleCount(nType, nSubType);

		// Type 1 with subtype 1 skips the table: grade 1 is shown as Master and every other grade
		// as Locked.
		if(nType == 1 && nSubType == 1)
		{
			//영주에 해당하는 특수 스케쥴로 잠겨있음 표기
			if(grade == 1)//영주
			{
				state = eScheduleState.Master;
			}
			else
			{
				state = eScheduleState.Lock;
			}
		}
		else
		{
			// 다음 스케쥴 조회
			GameTableStruct.SCHEDULE_TABLE iterReq;
			// The row after this one gives the count needed to finish this grade. If that row is
			// missing, the grade is Locked.
			if(Managers.table.m_tbl_Schedule.TryGetValue(nIndex + 1, out iterReq))
			{
				nReqCount = (int)iterReq.byreqcounter;
				if(nMyCount < nReqCount)
				{
					if(grade == 1) // 첫 스케쥴
						state = eScheduleState.Ing;
					else
					{
						// 이전 스케쥴 조회
						GameTableStruct.SCHEDULE_TABLE iterPrev;
						// The current row's counter is the count needed to enter this grade.
						// Reaching it means Ing; falling short, or a missing row, means Lock.
						if(Managers.table.m_tbl_Schedule.TryGetValue(nIndex, out iterPrev))
						{
							nPrevReqCount = (int)iterPrev.byreqcounter;
							if(nMyCount >= nPrevReqCount)
								state = eScheduleState.Ing;
							else
								state = eScheduleState.Lock;
						}
						else
						{
							state = eScheduleState.Lock;
						}
					}
				}
				else
					state = eScheduleState.Master;
			}
			else
			{
				state = eScheduleState.Lock;
			}
		}

		SetActiveItem();
		SetValue();
	}

	/// <summary>
	/// Maps subtype values to child ability indices: 31 to 45 for type 1 and 61 to 70 for type 2.
	/// Any unmapped type or subtype returns 0.
	/// </summary>
	short GetScheduleCount(int nType, int nSubType)
	{
		int nIndex = 0;
		if(nType == 1)
		{
			switch((AlbaSubType)nSubType)
			{
			case AlbaSubType.Housework:		nIndex = 31; break;
			case AlbaSubType.Nanny:			nIndex = 32; break;
			case AlbaSubType.Inn:				nIndex = 33; break;
			case AlbaSubType.Farm:				nIndex = 34; break;
			case AlbaSubType.Church:			nIndex = 35; break;
			case AlbaSubType.Cook:				nIndex = 36; break;
			case AlbaSubType.Woodcutter:		nIndex = 37; break;
			case AlbaSubType.Beauty:			nIndex = 38; break;
			case AlbaSubType.Plastering: 		nIndex = 39; break;
			case AlbaSubType.Hunter: 			nIndex = 40; break;
			case AlbaSubType.Grave: 			nIndex = 41; break;
			case AlbaSubType.Tutor: 			nIndex = 42; break;
			case AlbaSubType.Hof: 				nIndex = 43; break;
			case AlbaSubType.Npub: 			nIndex = 44; break;
			case AlbaSubType.Nclub: 			nIndex = 45; break;
			}
		}
		else if(nType == 2)
		{
			switch((EduSubType)nSubType)
			{
			case EduSubType.Science:	nIndex = 61; break;
			case EduSubType.Poem:	nIndex = 62; break;
			case EduSubType.Theology:	nIndex = 63; break;
			case EduSubType.Army: 	nIndex = 64; break;
			case EduSubType.Fencing: 	nIndex = 65; break;
			case EduSubType.Fighter: 	nIndex = 66; break;
			case EduSubType.Magic: 	nIndex = 67; break;
			case EduSubType.Manner: 	nIndex = 68; break;
			case EduSubType.Picture: 	nIndex = 69; break;
			case EduSubType.Dance: 	nIndex = 70; break;
			}
		}

		short nCount = 0;
		if(nIndex != 0)
			nCount = (short)Managers.FamilyData.child.ability.GetAbility(nIndex);

		return nCount;
	}

	// 타입에 따른 오브젝트 활성화
	void SetActiveItem()
	{
		// In the Lock state the line and progress bar are hidden as well as the other markers.
		if(goLock)
			goLock.SetActive(state == eScheduleState.Lock && true);
		if(goIng)
			goIng.SetActive(state == eScheduleState.Ing && true);
		if(goMaster)
			goMaster.SetActive(state == eScheduleState.Master && true);
		if(uiSpriteLine)
			uiSpriteLine.gameObject.SetActive(state != eScheduleState.Lock && true);
		if(uiProgressBarExp)
			uiProgressBarExp.gameObject.SetActive(state != eScheduleState.Lock && true);
	}

	void SetValue()
	{
		if(state != eScheduleState.Lock)
		{
			switch(state)
			{
			case eScheduleState.Ing:
			{
				if(uiProgressBarExp)
					uiProgressBarExp.value = (float)(nMyCount - nPrevReqCount) / (float)(nReqCount - nPrevReqCount);
				break;
			}
			default:
			{
				if(uiProgressBarExp)
					uiProgressBarExp.value = 1.0f;
				break;
			}
			}
		}
	}	
}
