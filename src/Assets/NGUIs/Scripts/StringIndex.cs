// 코드에서 쓰는 문자열 테이블 번호
public static class StringIndex
{
	// 이벤트 파일이 있는 폴더 이름 (다운로드 루트 아래)
	public const int EVENTADDRESSPATH = 9800;
}
