// Ability 의 능력치 번호 (AbilityType 의 평가치)
public enum ABILITY_TYPE
{
	WARRIOR = AbilityType.WarriorEstimate,
	MAGIC = AbilityType.MagicEstimate,
	SOCIAL = AbilityType.SocialEstimate,
	HOUSEWORK = AbilityType.HouseworkEstimate,
}
