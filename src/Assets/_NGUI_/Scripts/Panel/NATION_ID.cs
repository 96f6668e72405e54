// 서비스 국가. 이 클라이언트는 일본판(PMMJapan)이고 일본이 기본 국가다.
public enum NATION_ID
{
	NATION_ID_JAPAN = 0,
	eNI_Default = NATION_ID_JAPAN,
}
