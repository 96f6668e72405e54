/*
 * Central game-state singleton. It defines state codes for game phase, slot, animation and item,
 * holds per-game score fields and references to the game, attack manager and tween objects, and
 * stores board layout values. Init runs on first access: it keeps the screen awake, applies bonus
 * options and sets layout positions. Reset returns to the waiting state and reapplies bonuses
 * before a new game.
 */
using UnityEngine;

public class Sesese_StateMobile : MonoBehaviour
{
	public const int GAME_STATS_WAIT = 0;
	public const int GAME_STATS_GAME = 1;
	public const int GAME_STATS_END = 2;
	
	public const int SLOT_STATS_NONE_SELECT = 0;
	public const int SLOT_STATS_SELECT = 1;
	public const int SLOT_STATS_BINGO = 2;
	public const int SLOT_STATS_ICE = 3;
	
	public const int ANI_NORMAL = 0;
	public const int ANI_VALID = 1;
	public const int ANI_CLICK = 2;
	public const int ANI_ICE = 3;
	
	public const int ITEM_BOMB = 1;
	public const int ITEM_CROSS = 2;
    public const int ITEM_LUCKY = 3;

    public const string CubeRockAniName = "lock";

	static Sesese_StateMobile instance = null;
	
	/// <summary>
	/// Holds one of the GAME_STATS values. The update loops shown here run only while it equals
	/// GAME_STATS_GAME.
	/// </summary>
	public int nGameStats = 0;
	public int nPlayTime = 60;
    public int nGamePlayLimit = 5;



    public int nComboCount = 0;
	public int nComboScore = 0;
	public int nLineComboScore = 0;
	public int nTotalScore = 0;
	public float fComboTime = 0.0f;
	public int[] nGoalType = new int[] { -1, -1 };
	public int nLastClickIndex = 0;
	public int nEnemyScore = 0;

	public Sesese_Game game;
	public Sesese_AttackManager attackMng;
	public Sesese_TweenAni tweenAni;

    public float bGamePanelScale = 1.0f;

    public float Default_GameSlot_X = 0.0f;
    public float Default_GameSlot_Y = 0.0f;
    public float Default_GameSlot_XX = 0.0f;
    public float Default_GameSlot_YY = 0.0f;

    public float Default_EnemySlot_X = 0.0f;
    public float Default_EnemySlot_Y = 0.0f;
    public float Default_EnemySlot_XX = 0.0f;
    public float Default_EnemySlot_YY = 0.0f;

    public float Default_ItemSlot_X = 0.0f;
    public float Default_ItemSlot_Y = 0.0f;
    public float Default_ItemSlot_YY = 0.0f;

    public int CUBE_RANGE = 5;

    public int nItemSlotCnt = 1;

    public float fBonusScore = 0.0f;

	/// <summary>
	/// Unlike the other singletons, first access also calls Init.
	/// </summary>
	public static Sesese_StateMobile Inst
	{
		get {
			if (instance == null) 
			{
				GameObject go = GameObject.Find("__Singleton");
				
				if (go)
					instance = go.AddComponent<Sesese_StateMobile>();
				else
					instance = new GameObject("__Singleton").AddComponent<Sesese_StateMobile>();

				instance.Init();
			}
			
			return instance;
		}
	}
	
	/// <summary>
	/// Static guard for Init, shared across instances. Start clears it, so an Init call made after
	/// Start runs the setup again.
	/// </summary>
	private static bool init = false;
	
	void Start()
	{
		init = false;
	}

	public void Init()
	{
		if (init)
			return;

		init = true;

		// Keeps the device screen from sleeping during play.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

        SetBonusState();

        // Fixed layout values for the player board, enemy board and item slots, set only here.
        Default_GameSlot_X = 42.0f;
        Default_GameSlot_Y = -245.0f;
        Default_GameSlot_XX = 122.0f;
        Default_GameSlot_YY = 122.0f;

        Default_EnemySlot_X = -230.0f;
        Default_EnemySlot_Y = -254.0f;
        Default_EnemySlot_XX = 34.0f;
        Default_EnemySlot_YY = 35.0f;

        Default_ItemSlot_X = -566.0f;
        Default_ItemSlot_Y = -165.0f;
        Default_ItemSlot_YY = 128.0f;
	}

    /// <summary>
    /// Starts from base values on every call, so options are never counted twice: one item slot, a
    /// 10% item chance, 60 s of play and no bonus score. Each nonzero option is then added; for
    /// example, optType3 = 15 gives 75 s. It also writes the item chance on Sesese_ItemManager,
    /// creating that singleton if needed.
    /// </summary>
    public void SetBonusState()
    {
        nItemSlotCnt = 1;
        Sesese_ItemManager.Inst.nAppearItemPercent = 10;
        nPlayTime = 60;
        fBonusScore = 0.0f;

        if (Managers.kingdomFestival.optType1 != 0)
        {
            nItemSlotCnt += Managers.kingdomFestival.optType1;
        }

        if (Managers.kingdomFestival.optType2 != 0)
        {
            Sesese_ItemManager.Inst.nAppearItemPercent += Managers.kingdomFestival.optType2;
        }

        if (Managers.kingdomFestival.optType3 != 0)
        {
            nPlayTime += Managers.kingdomFestival.optType3;
        }

        if (Managers.kingdomFestival.optType4 != 0)
        {
            fBonusScore += Managers.kingdomFestival.optType4;
        }
    }

	/// <summary>
	/// Returns to the waiting phase, zeroes scores, sets CUBE_RANGE back to 5 and reapplies
	/// bonuses, so option changes take effect in the next game.
	/// </summary>
	public void Reset()
	{
        nGameStats = GAME_STATS_WAIT;
        nComboCount = 0;
        nComboScore = 0;
        fComboTime = 0.0f;
        nLineComboScore = 0;
        nTotalScore = 0;
        nEnemyScore = 0;
        CUBE_RANGE = 5;

        SetBonusState();
	}
	
	void OnDestroy()
	{
		instance = null;
	}
}
