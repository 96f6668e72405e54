// 캐릭터 로딩 상태
public enum PlayerLoadState
{
	None,
	StartLoad,
	Complete,
}
