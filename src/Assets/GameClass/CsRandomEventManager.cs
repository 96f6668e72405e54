// 랜덤 이벤트(EVENTCONDITION_TABLE)가 일어나는 곳
public static class CsRandomEventManager
{
	public enum NPCS_STARTTYPE
	{
		ROOM = 1,
		FIELD = 2,
		ROOM_FIELD = 3,
	}
}
