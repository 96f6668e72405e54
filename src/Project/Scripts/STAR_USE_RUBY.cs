// 보상 상자의 루비 사용 테이블 번호 (TableHelper.GetUseRuby)
public static class STAR_USE_RUBY
{
	public const int MORE = 10;	// 상자 한 번 더 열기
}
