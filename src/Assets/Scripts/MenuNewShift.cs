// 메뉴 새 표시 플래그의 비트 번호
public enum MenuNewShift
{
	ManTalk = 0,	// 왕궁(인맥) 대화 가능
	Ending2 = 1,	// 엔딩 굿즈
	Store = 2,		// 상점 새 상품
}
