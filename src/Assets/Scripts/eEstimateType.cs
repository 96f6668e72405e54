// 엔딩 평가 항목: RANK_TABLE 의 번호는 (int)eEstimateType + 1
public enum eEstimateType
{
	Job,
	Wedding,
	Daughter,
	Item,
	Horoscope,
}
