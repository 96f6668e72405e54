// 아이템 상점 탭 (ITEM_TABLE.bTapType = TableHelper.GetStoreTabType 의 탭: 5 가구)
public enum MediItemType
{
	Furniture = 5,
	FurnitureMaterials = 6,
}
