// 딸의 능력치 번호 (Ability 의 키)
public static class PlayerData
{
	/// <summary>
	/// Each of these 27 constants copies the AbilityType value of the matching name, so they can be
	/// used wherever a compile-time int is needed, such as switch cases; for that, every
	/// AbilityType member used here must itself be a constant int.
	/// </summary>
	public static class ABILITY_TYPE
	{
		public const int STAMINA = AbilityType.Stamina;
		public const int STRENGTH = AbilityType.Strength;
		public const int INTELLIGENCE = AbilityType.Intelligence;
		public const int GRACE = AbilityType.Grace;
		public const int CHARM = AbilityType.Charm;
		public const int MORALITY = AbilityType.Morality;
		public const int FAITH = AbilityType.Faith;
		public const int DESTINY = AbilityType.Destiny;
		public const int SENSITIVITY = AbilityType.Sensitivity;
		public const int STRESS = AbilityType.Stress;
		public const int ATTACKSKILL = AbilityType.Attackskill;
		public const int ATTACKPOWER = AbilityType.Attackpower;
		public const int DEFENCE = AbilityType.Defence;
		public const int MAGICSKILL = AbilityType.Magicskill;
		public const int MAGICPOWER = AbilityType.Magicpower;
		public const int MAGICDEFENCE = AbilityType.Magicdefence;
		public const int MANNER = AbilityType.Manner;
		public const int ART = AbilityType.Art;
		public const int SPEECH = AbilityType.Speech;
		public const int COOK = AbilityType.Cook;
		public const int CLEANING = AbilityType.Cleaning;
		public const int PERSONALITY = AbilityType.Personality;
		public const int MOTHERHOOD = AbilityType.Motherhood;
		/// <summary>
		/// Only BUST maps to a differently named member, AbilityType.Breast; it has the same value
		/// as EPARAM_TYPE.CHEST.
		/// </summary>
		public const int BUST = AbilityType.Breast;
		public const int HIP = AbilityType.Hip;
		public const int HEIGHT = AbilityType.Height;
		public const int WEIGHT = AbilityType.Weight;
	}
}
