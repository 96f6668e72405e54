// SCHEDULE_TABLE.bytype: 스케줄 종류 (스케줄 인덱스 / 10000 과 같다)
public enum TABLE_SCHEDULE
{
	AGE_ONE = 1,		// 아르바이트
	AGE_GROUP = 2,		// 교육
	REST_COUNT = 3,		// 휴식
	CHILD_FIELD = 5,	// 무사수행
}
