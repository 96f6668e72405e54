// 상세 능력치 창의 상수
public static class Const
{
	public const int ABILITY_CHARACTERMAX = AbilityType.Stamina;	// 스트레스 막대의 최대치로 읽는 능력치
}
