using System;

// 출석 이벤트 알림: 출석 일수를 보이고, 보상을 아직 받지 않았으면 확인에서 보상을 요청한다.
public class MEventAttendance
{
	public static int nAttendCount;

	// attend.Day: 출석 일수, isReward: 0 이면 오늘 보상을 받지 않았다.
	public static void SetEvent(DateTime attend, DateTime end, byte isReward)
	{
		nAttendCount = attend.Day;
		if (isReward != 0)
			return;

		NGMarketingEvent.Push(StringDefine.Get(StringKey.EventTitle), string.Format(StringDefine.Get(StringKey.EventAttendance), nAttendCount), () =>
		{
			Managers.Packet.sendEventAttendReword();
		});
	}
}
