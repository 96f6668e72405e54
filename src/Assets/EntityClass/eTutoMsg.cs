// 튜토리얼 단계 경계 (FamilyData.IsTutorial)
public enum eTutoMsg
{
	EndMsg = 9,	// 엔딩 튜토리얼(9단계) 전에는 엔딩 스케줄을 받지 않는다
}
