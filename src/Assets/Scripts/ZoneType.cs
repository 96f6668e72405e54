// 존 ID
public enum ZoneType
{
	FAMILY = 1,		// 내 방 (MyRoom)
}
