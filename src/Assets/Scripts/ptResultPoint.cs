// 스케줄 전 확인: 병(Disease), 비행(Misdeed) 수치가 이 값 이상이면 알림
public enum ptResultPoint
{
	RP_HEALTH_CHANGE = 10,
	RP_GOODBAD_CHANGE = 10,
}
