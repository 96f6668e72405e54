// 튜토리얼 단계 경계 (FamilyData.IsTutorial: nTutorialStep 이 이 값보다 작으면 튜토리얼 중)
public static class TutoFlag
{
	public const int EVENT_ANIM = 8;	// 필드 튜토리얼(7단계)의 이벤트 연출
}
