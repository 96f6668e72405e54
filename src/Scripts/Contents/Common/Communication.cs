// 대화(교류)가 끝난 뒤의 처리
public class Communication
{
	// 밀린 이벤트가 모두 끝난 뒤 엔딩을 시작한다 (EventMgr.AfterEventFlush)
	public static void EndingAfterEvent()
	{
		GameRoom room = Managers.Procedure.CurrentComponent as GameRoom;
		if (room != null)
			room.EndingStart();
	}
}
