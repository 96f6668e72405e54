// 도움말 알림: 확인하면 게임 설명서 페이지를 연다.
public class MEventHelp
{
	public static void SetEvent()
	{
		NGMarketingEvent.Push(StringDefine.Get(StringKey.EventTitle), StringDefine.Get(StringKey.EventHelp), () =>
		{
			URLData.OpenURL(eURLData.urlMenual, string.Empty);
		});
	}
}
