// 루비 사용 테이블 번호 (TableHelper.GetUseRuby)
public enum ERUBYUSEITEM
{
	EBREAKAGELIMIT = 3,	// 나이 제한 풀기
}
