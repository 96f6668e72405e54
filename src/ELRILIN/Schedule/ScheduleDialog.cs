using System;
using System.Collections.Generic;
using GameTableStruct;

// 스케줄 진행: 진행 확인이 되면 스케줄을 요청하고, 결과(일별 성공/실패)를 대화 스크립트로 보여 준다.
public class ScheduleDialog
{
	public ScheduleType scheduleType = ScheduleType.None;
	public int nTableIdx = 0;			// 진행 중인 스케줄 인덱스
	public int nDietCost = 0;			// 다이어트 비용 (대화문 {f1})
	public revPck_ScheduleProgress progress;
	int nDay = 0;

	public static int MakeIndex(int type, int kind, int kind2)
	{
		return type * 10000 + kind * 100 + kind2;
	}

	// 스케줄을 한 횟수: 아르바이트는 능력치 30 + 세부, 교육은 60 + 세부 에 쌓인다.
	public static int GetScheduleCount(int index)
	{
		int type = index / 10000;
		int sub = (index % 10000) / 100;
		int nAbility = 0;
		if (type == (int)ScheduleType.Arbeit)
			nAbility = 30 + sub;
		else if (type == (int)ScheduleType.Education)
			nAbility = 60 + sub;
		else
			return 0;

		object value = Managers.FamilyData.child.ability.GetAbility(nAbility);
		return value == null ? 0 : Convert.ToInt32(value);
	}

	// 종류, 세부 스케줄을 할 수 있는 최소 나이
	public static int GetScheduleAge(byte type, byte subType)
	{
		int nAge = 0;
		foreach (KeyValuePair<int, SCHEDULE_TABLE> pair in Managers.table.m_tbl_Schedule)
		{
			if (pair.Key / 10000 != type || (pair.Key % 10000) / 100 != subType)
				continue;
			if (nAge == 0 || pair.Value.byreqage < nAge)
				nAge = pair.Value.byreqage;
		}
		return nAge;
	}

	// 세부 스케줄의 kind2: 가문 등급 구간((FamilyRank - 1) * 10) + 진행 횟수가 요구 횟수(byreqcounter)에 닿은 가장 높은 등급
	public static byte GetScheduleType(byte type, byte bySubType)
	{
		int nBase = (Managers.FamilyData.FamilyRank - 1) * 10;
		int nCount = GetScheduleCount(MakeIndex(type, bySubType, 0));
		byte byKind = (byte)(nBase + 1);
		SCHEDULE_TABLE tbl;
		for (int grade = 2; Managers.table.m_tbl_Schedule.TryGetValue(MakeIndex(type, bySubType, nBase + grade), out tbl) && nCount >= tbl.byreqcounter; ++grade)
			byKind = (byte)(nBase + grade);
		return byKind;
	}

	// 진행 확인이 되면 스케줄을 요청하고 스케줄 장소로 간다.
	public void sendPckSchedule(byte byType, byte byKind, byte byKind2)
	{
		scheduleType = (ScheduleType)byType;
		nTableIdx = MakeIndex(byType, byKind, byKind2);
		Managers.FamilyData.dwCurSchedule = nTableIdx;

		sendPck_ProgressReq pck = new sendPck_ProgressReq();
		pck.byType = byType;
		pck.byKind = byKind;
		pck.byKind2 = byKind2;
		Managers.Packet.sendReqSchedule(pck);

		SCHEDULE_TABLE tbl;
		if (Managers.table.m_tbl_Schedule.TryGetValue(nTableIdx, out tbl) && !string.IsNullOrEmpty(tbl.szScene))
			AssetBundleManager.Instance.LoadScene(tbl.szScene);
		Managers.Procedure.SetState(typeof(GameSchedule));
	}

	// 스케줄 결과를 받으면 일별 능력치·골드 변화를 상태창에 넘기고, 미니게임을 준비하고, 진행 대화를 시작한다.
	public void parserScheduleSet(revPck_ScheduleProgress pck)
	{
		progress = pck;
		nDietCost = pck.nDietCost;
		nDay = 0;

		List<UIAbility> listAbility = new List<UIAbility>();
		UIAbility gold = new UIAbility(StringDefine.Get(1054), Managers.FamilyData.gold);
		foreach (ProgressAblility day in pck.ScheduleActList)
		{
			byte[] types = { day.byAbilityType1, day.byAbilityType2, day.byAbilityType3, day.byAbilityType4, day.byAbilityType5, day.byAbilityType6 };
			foreach (byte type in types)
			{
				if (type != 0 && listAbility.Find(a => a.byAbilityType == type) == null)
					listAbility.Add(new UIAbility(new AblilityValue(type, 0f, 100)));
			}
		}
		foreach (ProgressAblility day in pck.ScheduleActList)
		{
			foreach (UIAbility ability in listAbility)
				ability.addDailyValue(DayValue(day, ability.byAbilityType));
			gold.addDailyValue(day.nMoney);
		}
		if (UIManager.Inst.ngStatus != null)
			UIManager.Inst.ngStatus.SetScheduleData(listAbility, gold);

		SCHEDULE_TABLE tbl;
		Managers.table.m_tbl_Schedule.TryGetValue(nTableIdx, out tbl);
		NGScheduleMiniGame.SetMiniGameData(tbl, pck.byMiniGame);

		Managers.uiDialog.SetDialog("Schedule_start", DialogExcuteType.AddExcute);
	}

	static float DayValue(ProgressAblility day, byte type)
	{
		if (day.byAbilityType1 == type) return day.sValue1;
		if (day.byAbilityType2 == type) return day.sValue2;
		if (day.byAbilityType3 == type) return day.sValue3;
		if (day.byAbilityType4 == type) return day.sValue4;
		if (day.byAbilityType5 == type) return day.sValue5;
		if (day.byAbilityType6 == type) return day.sValue6;
		return 0f;
	}

	// 대화 "schedule/day": 다음 날의 결과 대화를 넣고 그리로 넘어간다. 날이 끝나면 스케줄 끝 대화.
	public void SetScheduleDialog(string[] ss)
	{
		string szCmd = ss.Length > 1 ? ss[1].ToLower() : string.Empty;
		if (szCmd == "day" && progress != null)
		{
			if (nDay < progress.ScheduleActList.Count)
			{
				ProgressAblility day = progress.ScheduleActList[nDay++];
				Managers.uiDialog.InserNextData(day.byResult == 1 ? "Schedule_success" : "Schedule_failure");
			}
			else
			{
				Managers.uiDialog.InserNextData("Schedule_end");
			}
			return;
		}
		Managers.uiDialog.NextData();
	}
}
