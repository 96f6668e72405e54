// ClayReward 의 보상 아이콘 인덱스
public static class _eMissionQuest
{
	public const int BROADDOG = 2;	// 콤보 보너스
}
