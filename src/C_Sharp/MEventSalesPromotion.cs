using System;

// 할인 행사 알림 (NORMALEVENT_TABLE bEventType1 == 10): 행사 이름, 설명, 기간을 보이고 확인하면 루비 상점을 연다.
public class MEventSalesPromotion
{
	public static void SetEvent(DateTime startDate, DateTime endDate, GameTableStruct.NORMALEVENT_TABLE data)
	{
		string szMessage = data.szEInfo;
		if (startDate != new DateTime() && endDate != new DateTime())
			szMessage += string.Format("\n{0:yyyy.MM.dd} ~ {1:yyyy.MM.dd}", startDate, endDate);

		NGMarketingEvent.Push(data.szEventName, szMessage, () =>
		{
			UIManager.Inst.ngShop.Show(NGShop.eShopTab.Ruby);
		});
	}
}
