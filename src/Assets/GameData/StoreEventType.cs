// 이벤트 상품 종류 (EventItemData.eventType, 여러 값을 함께 가진다)
[System.Flags]
public enum StoreEventType
{
	None = 0,
	Quantify = 1,
	Period = 2,
	Free = 4,
}
