using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// 이벤트(서버가 시작시키는 대화 연출) 관리: 지금 실행 중인 이벤트, 대기 중인 이벤트, 퀘스트 매니저를 가진다.
public class EventMgr
{
	public class EventInfo
	{
		public int dwEventIndex;
		public int dwNPCID;

		public EventInfo(int dwEventIndex, int dwNPCID)
		{
			this.dwEventIndex = dwEventIndex;
			this.dwNPCID = dwNPCID;
		}
	}

	public class ExcuteEvent
	{
		public EventInfo m_EventInfo;

		public ExcuteEvent(EventInfo info)
		{
			m_EventInfo = info;
		}
	}

	public class EventExcuter
	{
		public ExcuteEvent m_ExcuteEvent;
		public int dwEventStateFlag;		// 0 이 아니면 이벤트 진행 중
	}

	const int FIELD_EVENT_INDEX = 10000;

	// 대기 이벤트가 모두 끝난 뒤 한 번 부른다.
	public static EventFunc AfterEventFlush;

	public EventExcuter m_Excuter = new EventExcuter();
	public QuestManager m_QusetMgr = new QuestManager();
	public bool bShowInfo = false;
	public bool bBattleWait = false;

	List<EventInfo> listReady = new List<EventInfo>();

	public bool IsEventMode()
	{
		return m_Excuter.m_ExcuteEvent != null;
	}

	public int GetEventReadyCount()
	{
		return listReady.Count;
	}

	public void ParserEventStart(revPck_EventStart pck)
	{
		EventInfo info = new EventInfo(pck.dwEventIndex, pck.dwNPCID);
		if (IsEventMode() || Managers.uiDialog.active)
			listReady.Add(info);
		else
			StartEvent(info);
	}

	// 처음 로그인 이벤트는 방에 들어온 뒤 차례로 실행한다 (Update).
	public void ParserEventFirstLogin(revPck_EventFirstLogin pck)
	{
		listReady.Add(new EventInfo(pck.dwEventIndex, 0));
	}

	// 선택지 대화는 EventChoice 에서 이미 진행했다: 서버의 확인은 선택이 바꾼 상태를 다시 받게 한다 (PacketHandler).
	public void ParserEventChoice(revPck_EventChoice pck)
	{
	}

	// 무사수행 메뉴: 서버가 정한 다음 스케줄들
	public void ParserBattleTranningMenu(revPck_BattleTrainingMenu pck)
	{
		Managers.FamilyData.dwSchedule1 = pck.dwSchedule1;
		Managers.FamilyData.dwSchedule2 = pck.dwSchedule2;
		Managers.FamilyData.dwSchedule3 = pck.dwSchedule3;
	}

	// 필드에서 대기 중인 필드 이벤트가 있으면 실행한다.
	public bool FieldEventCheck()
	{
		EventInfo info = listReady.Find(e => e.dwEventIndex >= FIELD_EVENT_INDEX);
		if (info == null || IsEventMode())
			return false;

		listReady.Remove(info);
		StartEvent(info);
		return true;
	}

	// 이벤트 선택지 (대화의 답)를 서버에 보낸다.
	public bool EventChoice(int num)
	{
		if (!IsEventMode())
			return true;

		sendPck_EventChoice pck = new sendPck_EventChoice();
		pck.dwEventIndex = m_Excuter.m_ExcuteEvent.m_EventInfo.dwEventIndex;
		pck.byChoice = (byte)num;
		Managers.Packet.sendEventChoice(pck);
		return true;
	}

	void StartEvent(EventInfo info)
	{
		m_Excuter.m_ExcuteEvent = new ExcuteEvent(info);
		m_Excuter.dwEventStateFlag = 1;

		EntityMyself myself = EntityMgr.Instance.GetEntityMySelf();
		if (myself != null)
		{
			myself.StopMove();
			myself.MySelfState = EntityMyself.ControllerState.eventMode;
		}

		sendPck_EventStart pck = new sendPck_EventStart();
		pck.dwEventIndex = info.dwEventIndex;
		Managers.Packet.sendEventStart(pck);

		Managers.uiDialog.SetDialog(GetEventDialogType(info));
	}

	// 대화 이름: "Event001", "Event012" (방), "Event10000_20001" (필드 이벤트_NPC)
	static string GetEventDialogType(EventInfo info)
	{
		if (info.dwEventIndex >= FIELD_EVENT_INDEX)
			return string.Format("Event{0}_{1}", info.dwEventIndex, info.dwNPCID);
		return (info.dwEventIndex > 9 ? "Event0" : "Event00") + info.dwEventIndex;
	}

	// 매 프레임 (Managers): 이벤트 대화가 끝났으면 이벤트를 끝내고, 방에서는 대기 이벤트를 이어서 실행한다.
	public void Update()
	{
		m_QusetMgr.Update();

		if (Managers.uiDialog == null || Managers.uiDialog.active)
			return;

		if (IsEventMode())
		{
			sendPck_EventEnd pck = new sendPck_EventEnd();
			pck.dwEventIndex = m_Excuter.m_ExcuteEvent.m_EventInfo.dwEventIndex;
			Managers.Packet.sendEventEnd(pck);

			EndEvent();
			ExcuteNextEvent();
		}
		else if (listReady.Count > 0 && Managers.Procedure.CurrentStateType == typeof(GameRoom))
		{
			ExcuteNextEvent();
		}
	}

	void EndEvent()
	{
		m_Excuter.m_ExcuteEvent = null;
		m_Excuter.dwEventStateFlag = 0;

		EntityMyself myself = EntityMgr.Instance.GetEntityMySelf();
		if (myself != null && myself.MySelfState == EntityMyself.ControllerState.eventMode)
			myself.MySelfState = EntityMyself.ControllerState.none;
	}

	void ExcuteNextEvent()
	{
		if (listReady.Count > 0 && listReady[0].dwEventIndex < FIELD_EVENT_INDEX)
		{
			EventInfo info = listReady[0];
			listReady.RemoveAt(0);
			StartEvent(info);
			return;
		}

		if (AfterEventFlush != null)
		{
			EventFunc func = AfterEventFlush;
			AfterEventFlush = null;
			func();
		}
	}

	public void ClearAll()
	{
		listReady.Clear();
		EndEvent();
		bBattleWait = false;
	}

	// 스케줄 알림 뒤 월말 처리(보상 상자, 월간 결과) 대화
	public static void ExcuteAfterScheduleNoticeDialog()
	{
		Managers.uiDialog.SetDialog("MonthlyEnd", DialogExcuteType.AddExcute);
	}

	// 무사수행 종료 후 필드 UI 를 정리한다.
	public static IEnumerator AllClearUI()
	{
		yield return null;

		if (UIManager.Inst.ngMinimap != null)
			UIManager.Inst.ngMinimap.Show(false);
		if (UIManager.Inst.ngBattle != null)
			UIManager.Inst.ngBattle.gameObject.SetActive(false);
		if (UIManager.Inst.ngFieldMenu != null)
			UIManager.Inst.ngFieldMenu.gameObject.SetActive(false);
		GameField.IsTentActive = false;
	}
}
