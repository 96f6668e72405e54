using System;

// 리뷰 부탁 알림: 처음 로그인한 날로부터 이틀이 지났으면 보이고, 확인하면 스토어의 리뷰 페이지를 연다.
public class MEventReview
{
	const int SHOW_AFTER_DAYS = 2;

	public static void SetEvent(DateTime firstLogin, DateTime today)
	{
		if ((today - firstLogin).Days < SHOW_AFTER_DAYS)
			return;

		Managers.Packet.sendEventReview();
		NGMarketingEvent.Push(StringDefine.Get(StringKey.EventTitle), StringDefine.Get(StringKey.EventReview), () =>
		{
			Managers.Packet.sendEventOpenReview();
			URLData.OpenURL(eURLData.urlReview, string.Empty);
		});
	}
}
