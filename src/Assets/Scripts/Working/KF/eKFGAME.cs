// KingdomFestival 의 게임 (서버 gameType 값)
public enum eKFGAME
{
	MYROOM = 0,
	PANGPANG = 1,
	SESESE = 2,
}
