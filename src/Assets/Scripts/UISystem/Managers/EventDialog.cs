// 대화 스크립트의 이벤트 명령
//   "Event/Start" 이벤트 장면 연출을 시작한다 (화면을 가린다), "Event/End" 연출을 끝낸다
//   "Battle/Tutorial" 튜토리얼 전투를 요청한다, "Battle/..." 다음 필드 이동을 전투로 한다 (GameProcedure.ZoneChange)
public class EventDialog
{
	public void SetDialog(string talk)
	{
		string[] ss = talk.Split('/');
		if (ss.Length < 2 || UIManager.Inst.ngEventFade == null)
			return;

		switch (ss[1])
		{
		case "Start":	UIManager.Inst.ngEventFade.EventStart();	break;
		case "End":		UIManager.Inst.ngEventFade.EventEnd();		break;
		}
	}

	public void SetBattleDialog(string talk)
	{
		string[] ss = talk.Split('/');
		if (ss.Length > 1 && ss[1] == "Tutorial")
			Managers.Packet.sendTutorialEventBattleStart();
		else
			Managers.eventMgr.bBattleWait = true;
	}
}
