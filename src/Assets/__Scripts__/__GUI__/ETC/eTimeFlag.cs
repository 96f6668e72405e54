// 펫 먹이 즉시 완료: 루비 사용 테이블 번호, 루비가 한 번 더 드는 시간(초)
public enum eTimeFlag
{
	PetCompleteRuby = 16,
	PetCompleteMinute10 = 600,
}
