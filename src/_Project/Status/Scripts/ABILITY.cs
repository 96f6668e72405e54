// 상세 능력치 창, 대화 말풍선의 능력치 번호 (Ability 의 키)
public enum ABILITY
{
	ABILITY_NONE = AbilityType.None,
	STRESS = AbilityType.Stress,
	ABILITY_STRESS = AbilityType.Stress,
	ABILITY_CHARACTERMAX = AbilityType.Stress,	// 스트레스 (이 번호 위는 가문 한계가 있는 능력치)
	ABILITY_RUN = AbilityType.Attackskill,		// 전사 평가 = 공격기술 + 공격력 + 방어력
	ABILITY_JAMP = AbilityType.Attackpower,
	ABILITY_BALLANCE = AbilityType.Defence,
	ABILITY_SKILL = AbilityType.Magicskill,		// 마법 평가 = 마법기술 + 마력 + 항마력
	ABILITY_SOCIALIZE = AbilityType.Magicpower,
	ABILITY_EXPRESS = AbilityType.Magicdefence,
	ABILITY_RHYTHM = AbilityType.Manner,		// 사교 평가 = 예의 + 예술 + 화술
	ABILITY_HEARING = AbilityType.Art,
	ABILITY_SPEED = AbilityType.Speech,
	ABILITY_MEMORY = AbilityType.Cook,			// 가사 평가 = 요리 + 청소 + 성품
	ABILITY_CONCENTRATION = AbilityType.Cleaning,
	ABILITY_JUDGEMENT = AbilityType.Personality,
	ABILITY_RELATION_PAPA = AbilityType.FatherConnection,
	ABILITY_CURRENT_HEIGHT = AbilityType.Height,
	ABILITY_CURRENT_WEIGHT = AbilityType.Weight,
	ABILITY_OBESITY = AbilityType.Obesity,
	MAX = AbilityType.Personality,				// 엔딩 상세 점수 수 (능력치 1 ~ 26)
}
