// 업적 종류 (ACHIEVEMENT_TABLE.byAchievementType)
public enum AchievementType
{
	LOGIN = 1,
	EVENT_BUTTON_CLICK = 2,
}
