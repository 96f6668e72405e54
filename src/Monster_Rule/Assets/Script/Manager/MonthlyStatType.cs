// 월간 능력치 변화 목록의 종류 (ChildData.monthlyStatContainer 의 키)
public enum MonthlyStatType
{
	Stamina = 1,
}
