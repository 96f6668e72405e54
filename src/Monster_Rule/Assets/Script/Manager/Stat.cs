// 능력치 번호 (Ability 의 키)
public enum Stat
{
	MonsterKillCount = AbilityType.MonsterKillCount,
}
