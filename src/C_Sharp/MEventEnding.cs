// 가족 단체 엔딩 행사 알림 (NORMALEVENT_TABLE bEventType1 == 11)
public class MEventEnding
{
	public static void SetEvent()
	{
		NGMarketingEvent.Push(StringDefine.Get(StringKey.EventTitle), StringDefine.Get(StringKey.EventEnding), null);
	}
}
