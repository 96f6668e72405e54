// 육성 값 번호: 능력치(Stat)와 스케줄 분류(스케줄 인덱스 / 10000)
public class HR
{
	public enum Stat
	{
		STRESS = AbilityType.Stress,
	}

	public enum ScheduleCategory
	{
		Albait = 1,		// 아르바이트
		Education = 2,	// 교육
		Leisure = 3,	// 휴식
		Field = 5,		// 무사수행
	}
}
