// 친구 딸 정보의 체형, 인맥 능력치 번호 (Ability 의 키)
public enum EPARAM_TYPE
{
	CHEST = AbilityType.Breast,
	HIP = AbilityType.Hip,
	HEIGHT = AbilityType.Height,
	WEIGHT = AbilityType.Weight,
	MISDEED = AbilityType.PersonalConnection,
}
