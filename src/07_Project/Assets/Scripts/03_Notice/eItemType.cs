// 우편/보상에서 따로 다루는 아이템 종류 (ITEM_TABLE.byItemType)
public enum eItemType
{
	PET_ITEM = 10,
	MB_RUBY = 52,
	TIARA = 53,
	ROULETTE = 66,
}
