// PlayerItemContainer.AddSlot 의 보관 위치 값 (가구 버프 아이템은 장착 슬롯 29/30)
public static class e_StorageType
{
	public const byte FITEM = 20;
}
