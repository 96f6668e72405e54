// 스케줄 창 바로가기 분류 (스케줄 인덱스 / 10000)
public enum enSchCategory
{
	SC_ALBA = 1,
	SC_EDUCATION = 2,
	SC_REST = 3,
	SC_FIELD = 5,
}
