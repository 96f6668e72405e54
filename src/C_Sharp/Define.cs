// 퀘스트 정의: 퀘스트 종류 (QUEST_TABLE.bQuestType), 보상 종류 (byRewordType)
public static class Define
{
	public enum QuestType
	{
		Battle_Trainning = 5,	// 무사수행 퀘스트 (battleQuestRewardQueue)
		Tutorial = 6,
	}

	public enum eQCondition
	{
		TIARA = 1,
		GOLD = 2,
		FAMILY_EXPERIENCE = 4,
		ITEM = 5,
		RUBY = 6,
	}
}
