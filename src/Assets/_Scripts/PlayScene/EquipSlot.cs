// 가구 버프 장착 슬롯 (PacketHandler.ParserFBuffList: 29 + i)
public enum EquipSlot
{
	Buff1Hand = 29,
	Buff2Hand = 30,
}
