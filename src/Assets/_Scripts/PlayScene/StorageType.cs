// 아이템 보관 위치 (PlayerItemContainer: 0 인벤, 1 패밀리 창고, 20 장착)
public enum StorageType
{
	Depository1 = 1,
}
