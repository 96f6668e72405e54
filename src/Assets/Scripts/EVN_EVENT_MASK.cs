// 메뉴의 새 기능 표시(느낌표) 플래그 번호. 같은 번호의 공통 튜토리얼을 보면 꺼진다.
public enum EVN_EVENT_MASK
{
	E_AlbumExMark = 0,
	E_PetExMark = 1,
}
