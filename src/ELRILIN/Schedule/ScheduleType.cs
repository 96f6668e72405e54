// 스케줄 종류 (스케줄 인덱스 = 종류 * 10000 + 세부 * 100 + 등급, SCHEDULE_TABLE.bytype)
public enum ScheduleType
{
	None = 0,
	Arbeit = 1,		// 아르바이트
	Education = 2,	// 교육
	Dungeon = 3,	// 휴식 (바캉스, 요양: SCHEDULE_TABLE.bytype 3)
}
