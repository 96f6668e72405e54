// 희망 직업 조건 번호: 1 ~ 15 는 아르바이트(AlbaSubType) 횟수, 39 ~ 47 은 "가장 높은 능력치" (체력 ~ 감수성)
public enum AlbaConCountType
{
	ACT_NONE = 0,
	ACT_ALBASTAT_STR = 40,			// 근력 (AbilityType.Strength)
	ACT_ALBASTAT_HAPPINESS = 47,	// 감수성 (AbilityType.Sensitivity)
}
