// 메뉴를 처음 열 때 한 번 보여 주는 공통 튜토리얼 대화
public enum eCommonTutorialID
{
	START_GALLERY = 0,
	START_PET = 1,
}
