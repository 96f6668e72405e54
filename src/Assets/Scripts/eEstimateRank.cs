// 엔딩 평가 등급
public enum eEstimateRank
{
	Rank_S,
	Rank_A,
	Rank_B,
	Rank_C,
	Rank_D,
}
