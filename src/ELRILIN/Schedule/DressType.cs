// 옷 아이템의 드레스 타입 (ITEM_TABLE.bItemDressType)
public enum DressType
{
	None = 0,
	Dress = 1,
	Swim = 2,
}
