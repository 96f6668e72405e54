// 존 이름 (Managers.Procedure.sCurZoneID)
public enum zone_name
{
	ROOM_DORITORY = (int)ZoneType.FAMILY,	// 내 방
}
