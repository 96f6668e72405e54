// 우편함의 탭 (revPck_LoadLetter.byType)
public enum eMailType
{
	MAIL = 1,
	MESSAGE = 2,
	TIARA = 3,
}
