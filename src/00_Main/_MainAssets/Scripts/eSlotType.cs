// 아이템 보관 위치 (PlayerItemContainer 의 byType: 0 인벤, 1 패밀리(펫) 인벤, 20 장착)
public enum eSlotType
{
	noneType = -1,
	invenType = 0,
	inventoryType = 0,
	inven = 0,
	basicType = 0,
	equipInvenType = 0,
	petInvenType = 1,
	equipType = 20,
}
