// 월말 보상 상자(revPck_RewardList.byType)의 선물 종류
public enum EGiftKind
{
	GET_GOLD = 1,
	GET_CHARM,
	GET_ATTRIBUTE_UNIT,
	GET_DIAMOND,
	GET_ITEM,
}
