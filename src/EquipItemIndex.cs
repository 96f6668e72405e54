// 장착 슬롯 번호 - 1 (ARMOR_TYPE_0 + 1 = 갑옷 슬롯 2, HAIR_TYPE_0 + 1 = 드레스 슬롯 8)
public enum EquipItemIndex
{
	ARMOR_TYPE_0 = 1,
	HAIR_TYPE_0 = 7,
}
