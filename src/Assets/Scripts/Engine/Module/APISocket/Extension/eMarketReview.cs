// listInfo XML 의 MarketReviewSrv 값: 마켓 심사(검수) 서버로 접속할 때
public enum eMarketReview
{
	telecom = 1,
}
