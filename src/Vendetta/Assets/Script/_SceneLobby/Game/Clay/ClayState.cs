/// <summary>
/// Lazily created singleton, made on first Inst access, that holds one GameData (score, combo,
/// fever chance, hp with a default maximum of 3, bullets, dynamite) and the current ClayGame.
/// </summary>
public class ClayState
{
	public class GameData
	{
		public int Score;
		public int comboScore;
		public float feverChance;
		public int hp;
		public int maxHp = 3;
		public int bulletCount;
		public int maxBullet;
		public int dynamiteCount;
	}

	static ClayState instance;

	public static ClayState Inst
	{
		get
		{
			if (instance == null)
				instance = new ClayState();
			return instance;
		}
	}

	public GameData gameData = new GameData();
	public ClayGame game;
}
