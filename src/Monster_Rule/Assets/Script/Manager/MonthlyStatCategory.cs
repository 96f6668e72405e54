// 월간 능력치 변화 항목의 능력치 (MonthlyStat.byAbilType)
public enum MonthlyStatCategory
{
	Cons = AbilityType.Stamina,	// 체력
}
