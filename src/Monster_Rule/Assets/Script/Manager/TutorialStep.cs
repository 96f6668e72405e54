// 튜토리얼 단계 경계 (FamilyData.IsTutorial: nTutorialStep 이 이 값보다 작으면 튜토리얼 중)
public static class TutorialStep
{
	public const int Tutorial_FirstStatus = 8;	// 필드 튜토리얼(7단계)까지: 몬스터 만남 없이 튜토리얼 전투만
}
