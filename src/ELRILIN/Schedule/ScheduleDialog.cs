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

	// 가문 등급(아르바이트 등급, 교육 등급)까지 열린 세부 스케줄의 등급
	public static byte GetScheduleType(byte type, byte bySubType)
	{
		int nRank = type == (byte)ScheduleType.Education ? Managers.FamilyData.eduRank : Managers.FamilyData.albaRank;
		byte byKind = 1;
		for (int k = 1; k <= Math.Max(1, nRank); ++k)
		{
			if (Managers.table.m_tbl_Schedule.ContainsKey(MakeIndex(type, bySubType, k)))
				byKind = (byte)k;
		}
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

		if (scheduleType == ScheduleType.Dungeon)
			return;

		SCHEDULE_TABLE tbl;
		if (Managers.table.m_tbl_Schedule.TryGetValue(nTableIdx, out tbl) && !string.IsNullOrEmpty(tbl.szScene))
			AssetBundleManager.Instance.LoadScene(tbl.szScene);
		Managers.Procedure.SetState(typeof(GameSchedule));
	}

	// 스케줄 결과를 받으면 진행 대화를 시작한다.
	public void parserScheduleSet(revPck_ScheduleProgress pck)
	{
		progress = pck;
		nDietCost = pck.nDietCost;
		nDay = 0;
		Managers.uiDialog.SetDialog("Schedule_start", DialogExcuteType.AddExcute);
	}

	// 대화 "schedule/day": 다음 날의 결과 대화를 넣는다. 날이 끝나면 스케줄 끝 대화.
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
		}
		Managers.uiDialog.NextData();
	}
}
