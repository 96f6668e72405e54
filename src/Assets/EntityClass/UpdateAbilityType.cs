// revPck_UpdateAbility.byType: 능력치 변화의 출처
public enum UpdateAbilityType
{
	Schedule_Progress = 1,	// 스케줄 진행 (결과 대화에서 반영)
	Daily_Progress = 2,		// 하루 진행
}
