/*
 * Runs a schedule scene, such as a part-time job or a lesson. After the level loads it places the
 * daughter and any table NPC, then drives the ScheduleEdu object each frame. Dialog-script
 * commands call the func methods, which forward to that object. funcEnd reports the mini-game
 * results, returns to the family zone and then either shows the notice that follows a schedule or
 * requests the next schedule. Time scale is changed by the speed-up toggle and reset when the
 * scene is destroyed.
 */
using UnityEngine;
using System.Collections.Generic;

// 스케줄(아르바이트, 교육) 진행 상태: 스케줄 장소에 딸과 NPC 를 두고, 대화 스크립트의 명령에 따라 연출한다.
public class GameSchedule : MonoBehaviour
{
	public enum State
	{
		Load,
		Run,
	}

	public Schedule activeSchedule;
	State state = State.Load;
	bool bSpeedUp = false;

	void Awake()
	{
		// Always starts a ScheduleEdu, whatever the schedule table entry says.
		activeSchedule = new ScheduleEdu();
	}

	void Update()
	{
		switch (state)
		{
			case State.Load:
				if (AssetBundleManager.Instance == null || AssetBundleManager.Instance.IsLoadingLevel == false)
				{
					state = State.Run;
					InitSchedule();
				}
				break;

			case State.Run:
				foreach (Entity en in new List<Entity>(EntityMgr.Instance.Mgr.Values))
					en.Update();
				activeSchedule.Update();
				break;
		}
	}

	void FixedUpdate()
	{
		if (state != State.Run)
			return;
		foreach (Entity en in new List<Entity>(EntityMgr.Instance.Mgr.Values))
			en.FixedUpdate();
	}

	// 스케줄 테이블의 NPC 를 세우고 딸을 스케줄 연출에 붙인다.
	void InitSchedule()
	{
		EntityNpc npc = null;
		GameTableStruct.SCHEDULE_TABLE tbl;
		// An NPC is spawned only if the current schedule row exists and names a non-zero NPC that
		// has a model row; otherwise InitSchedule receives null.
		if (Managers.table.m_tbl_Schedule.TryGetValue(Managers.scheduleDialog.nTableIdx, out tbl) && tbl.wNPCID != 0)
		{
			GameTableStruct.NPCMOB_TABLE mob;
			if (Managers.table.m_tbl_NpcMob.TryGetValue(tbl.wNPCID, out mob))
			{
				npc = new EntityNpc(tbl.wNPCID, tbl.wNPCID, 0);
				// The NPC stands at (1, 0, 1) turned 180 degrees; the daughter is set below at the
				// origin with the same facing.
				npc.EntityNpcBuild(mob.szName, mob.szModelName, new Vector3(1.0f, 0.0f, 1.0f), new Vector3(0.0f, 180.0f, 0.0f), 1.0f);
				EntityMgr.Instance.InsertEntity(npc);
			}
		}

		EntityMyself myself = EntityMgr.Instance.GetEntityMySelf();
		if (myself != null && myself.entityGO != null)
		{
			myself.entityGO.transform.position = Vector3.zero;
			myself.entityGO.transform.eulerAngles = new Vector3(0.0f, 180.0f, 0.0f);
		}

		activeSchedule.InitSchedule(npc);
		if (UIManager.Inst.ngEventFade)
		{
			UIManager.Inst.ngEventFade.SetScheduleSceneInfo(false);
			UIManager.Inst.ngEventFade.SceneInfoEnd();
		}
	}

	// 대화 스크립트 명령
	public void funcStart()		{ activeSchedule.ScheduleStart(); }
	public void funcNextDay()	{ activeSchedule.ScheduleNextDay(); }
	public void funcSuccess()
	{
		activeSchedule.ScheduleSuccess();
		if (UIManager.Inst.ngScheduleMiniGame)
			UIManager.Inst.ngScheduleMiniGame.AddScheduleMiniGame();
	}
	public void funcFail()		{ activeSchedule.ScheduleFail(); }
	public void funcSunday()	{ activeSchedule.ScheduleSunday(); }
	public void funcEdu()		{ activeSchedule.ScheduleStart(); }

	// 스케줄이 끝나면 미니게임에서 얻은 것과 함께 서버에 알리고 방으로 돌아간다.
	// 달이 바뀌었으면 월말(보상 상자, 월간 결과), 아니면 다음 스케줄을 청한다.
	public void funcEnd()
	{
		// Order matters: the schedule closes first, then the mini-game result is sent before the
		// zone change leaves the scene.
		activeSchedule.ScheduleEnd();
		if (UIManager.Inst.ngScheduleMiniGame)
		{
			UIManager.Inst.ngScheduleMiniGame.sendPckMiniGameResult();
			UIManager.Inst.ngScheduleMiniGame.gameObject.SetActive(false);
		}
		EntityMyself myself = EntityMgr.Instance.GetEntityMySelf();
		if (myself != null)
		{
			myself.DestroyHandObject();
			myself.bSaveStatusUpdate = false;
		}
		Managers.FamilyData.ScheduleEndCheck();
		Managers.Procedure.ZoneChange((short)ZoneType.FAMILY, 0);
		// On the first day of a month, when bMainQuestIC is false, the notice dialog shown after a
		// schedule runs; in every other case the next schedule is requested.
		if (Managers.FamilyData.child.curDate.Day == 1 && !Managers.FamilyData.bMainQuestIC)
			EventMgr.ExcuteAfterScheduleNoticeDialog();
		else
			Managers.FamilyData.DoNextSchedule();
	}

	// 하루 지남: 날짜를 nDays(0 이면 1)일 넘긴다.
	public void funcNextDate(int nDays)
	{
		// At least one day always passes: 0 or a negative count gives 1 day, 3 gives 3.
		for (int i = 0; i < Mathf.Max(1, nDays); ++i)
			Managers.FamilyData.child.AddDate();
	}

	// 하루치 능력치 변화를 상태창에 쌓는다.
	public void funcDailyAccrue(int nDays)
	{
		if (UIManager.Inst.ngStatus)
			UIManager.Inst.ngStatus.DailyAccrue();
	}

	// 대화 "AddDays/n": n 일을 건너뛴다.
	public void AddScheduleDays(int nDays)
	{
		// Each skipped day runs the schedule's skip, the date advance and the stat accrual
		// together; a count of 0 only advances the dialog.
		for (int i = 0; i < nDays; ++i)
		{
			activeSchedule.ScheduleSkipDay();
			funcNextDate(1);
			funcDailyAccrue(1);
		}
		Managers.uiDialog.NextData();
	}

	public void funcDietCost()
	{
		Managers.uiDialog.resultItem = Managers.scheduleDialog.nDietCost.ToString();
	}

	public void parserUpdateAblity(revPck_UpdateAbility pck)
	{
		if (UIManager.Inst.ngStatus)
			UIManager.Inst.ngStatus.UpdateMyStats();
	}

	// 스케줄 빨리 보기
	public void parserScheduleSpeedUp(revPck_ScheduleSpeedUp pck)
	{
		// Each packet toggles between 2x and normal speed, so two packets in a row return to 1x.
		bSpeedUp = !bSpeedUp;
		Time.timeScale = bSpeedUp ? 2.0f : 1.0f;
	}

	// 스케줄 미니게임 결과 (서버가 받았음)
	public void parserScheduleResultMiniGame(revPck_ScheduleResultMiniGame pck)
	{
	}

	void OnDestroy()
	{
		// Resets the global time scale so a speed-up does not carry into the next scene.
		Time.timeScale = 1.0f;
	}
}
