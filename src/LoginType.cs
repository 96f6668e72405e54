// 로그인 업적의 세부 종류 (ACHIEVEMENT_TABLE.dwAchievementSubType)
public enum LoginType
{
	GIFT_CARD = 1,
}
