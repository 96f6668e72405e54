// 도움말 정보 테이블 번호를 만드는 데 쓰는 값
public static class MathHelper
{
	// 번호의 맨 앞 자리: 능력치 조건은 능력치 번호(1 ~ 124), 그 밖의 조건은 아래 값
	public enum eRowType
	{
		SCHEDULE_ALBA = 900,
	}
}
