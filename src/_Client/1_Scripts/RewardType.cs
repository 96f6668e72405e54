// 보상 창(NGReward)에 보이는 보상의 종류
public enum RewardType
{
	eTiara,
	eGold,
	eAbilty,
	eSociality,
	eItem,
	eItemPet,
	eRuby,
	eRouletteCoin,
	eEnding,
	eExp,
}
