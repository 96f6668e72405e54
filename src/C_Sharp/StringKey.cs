// 코드에서 이름으로 쓰는 문자열 테이블 번호 (StringDefine.Get)
public static class StringKey
{
	public const int UICommonUT = 110;					// 보상 창 제목
	public const int DebugQuestCompleteNotice = 226;	// 퀘스트 완료 알림
	public const int ScheduleQuestMother = 222;			// {0} 스케줄 (엄마)
	public const int ScheduleQuestChild = 223;			// {0} 스케줄 (딸)
	public const int ScheduleTargetTitle = 224;			// {0} 칭호 얻기
	public const int ScheduleTargetManners = 230;		// {0} 예절
	public const int ScheduleTargetValue = 242;			// {0} 올리기
	public const int EventTitle = 15040;				// 이벤트 알림 창 제목
	public const int EventAttendance = 15041;			// 출석 {0}일째
	public const int EventReview = 15042;				// 리뷰 부탁
	public const int EventHelp = 15043;				// 도움말 안내
	public const int EventEnding = 15046;				// 가족 단체 엔딩 행사
	public const int AlbumInviteFull = 15047;			// 방에 초대할 자리가 없다
	public const int AlbumCloseSlot = 15048;			// {0} 을(를) 앨범에서 내릴까?
	public const int AlbumNewCollection = 15049;		// 새 컬렉션 {0}
	public const int EndingNurture = 15050;			// 엔딩 점수로 알을 키운다
}
