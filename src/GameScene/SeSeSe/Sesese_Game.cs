/*
 * Runs one timed round on two 5x5 boards: Start clones the cube templates, then shows the tutorial
 * once or calls GameStart, which rerolls every cube, picks two goal pictures and switches the
 * shared Sesese_StateMobile state to playing. Update counts play time and the combo window and
 * calls GameEnd when nPlayTime is reached. Each correct click runs Combo, SelectCube, SearchBingo
 * and goal re-selection in that order. Item slots push several cubes through the same selection
 * and bingo steps at once. Scores live in Sesese_StateMobile and are recomputed by UpdateScore
 * after every change, and the enemy score is read from Sesese_LogPlayManager.
 */
using UnityEngine;
using System.Collections.Generic;

// 세세샤샤: 5x5 판에서 목표 그림(nGoalType)과 같은 칸을 골라 줄을 채운다(빙고).
// 상대는 기록(Sesese_LogPlayManager)으로 옆의 작은 판에서 같이 겨룬다. 시간이 끝나면 점수를 보낸다.
public class Sesese_Game : MonoBehaviour
{
	/// <summary>
	/// Side length of both boards; a cube index is row * BOARD + col, so it runs from 0 to 24.
	/// </summary>
	const int BOARD = 5;
	/// <summary>
	/// Number of cube pictures, 0 to 19; it is also the cap for CUBE_RANGE and the range used for
	/// enemy cubes.
	/// </summary>
	const int MAX_CUBE_TYPE = 20;
	/// <summary>
	/// Sprite shown on a selected cube; it equals MAX_CUBE_TYPE, so it lies outside the picture
	/// range 0 to 19.
	/// </summary>
	const int SPRITE_SELECT = 20;

	public GameObject goGamePanel;
	public GameObject goEnemyPanel;
	public Sesese_UICustomButton cubeTemplate;
	public Sesese_UICustomButton enemyCubeTemplate;

	/// <summary>
	/// Icons of the two goal pictures, indexed the same way as sm.nGoalType.
	/// </summary>
	public UISprite[] sprGoal = new UISprite[2];
	public UISprite[] sprItemSlot;
	public UILabel txtScore;
	public UILabel txtEnemyScore;
	public UILabel txtCombo;
	public UILabel txtEnemyName;
	public UITexture texEnemyIcon;

	public Sesese_ProgressGame progressGame;
	public Sesese_Pause uiPause;
	public Sesese_Result uiResult;
	public Sesese_Tutorial uiTutorial;
	public UIPanel panelMessage;

	/// <summary>
	/// Player cubes by [row, col]; MakeBoard fills them in Start, so nothing may read them before
	/// then.
	/// </summary>
	[HideInInspector] public Sesese_UICustomButton[,] btCube = new Sesese_UICustomButton[BOARD, BOARD];
	/// <summary>
	/// Enemy mini-board with the same layout; bEnemy marks its buttons.
	/// </summary>
	[HideInInspector] public Sesese_UICustomButton[,] sprEnemyCube = new Sesese_UICustomButton[BOARD, BOARD];

	/// <summary>
	/// Item id held by each slot, where 0 means empty; Start sizes it to sprItemSlot.
	/// </summary>
	int[] itemSlot;
	float fPlayTime = 0f;

	void Awake()
	{
		// Registers this instance in the shared state and takes over the game-request callback, so
		// recv_GameReq answers the start request.
		Sesese_StateMobile.Inst.game = this;
		Managers.kingdomFestival.OnRecv_GameReq = recv_GameReq;

		// 상대의 지난 플레이 기록 (오기 전에 시작하면 준비된 기록으로 겨룬다)
		Sesese_Packet.Inst.GetUserPlayHistory(Managers.kingdomFestival.strEnemyID);
	}

	void Start()
	{
		MakeBoard();

		itemSlot = new int[sprItemSlot.Length];
		for (int i = 0; i < sprItemSlot.Length; i++)
		{
			// Slots are stacked vertically, Default_ItemSlot_YY apart, and each one opens
			// OnClickItemSlot.
			sprItemSlot[i].transform.localPosition = new Vector3(Sesese_StateMobile.Inst.Default_ItemSlot_X, Sesese_StateMobile.Inst.Default_ItemSlot_Y + i * Sesese_StateMobile.Inst.Default_ItemSlot_YY, 0f);
			UIEventListener.Get(sprItemSlot[i].gameObject).onClick = OnClickItemSlot;
		}

		txtEnemyName.text = Managers.kingdomFestival.strEnemyName;
		texEnemyIcon.mainTexture = Managers.kingdomFestival.texEnemyIcon;
		panelMessage.gameObject.SetActive(false);

		Managers.kingdomFestival.LoadingImg(false);

		// The tutorial flag defaults to 1, so the first run shows the tutorial and stores 0; later
		// runs start the game at once.
		if (PlayerPrefs.GetInt("Tutorial_Sesese", 1) == 1)
		{
			PlayerPrefs.SetInt("Tutorial_Sesese", 0);
			PlayerPrefs.Save();
			uiTutorial.ShowTutorial(true, true);
		}
		else
		{
			GameStart();
		}
	}

	void MakeBoard()
	{
		Sesese_StateMobile sm = Sesese_StateMobile.Inst;
		for (int row = 0; row < BOARD; row++)
		{
			for (int col = 0; col < BOARD; col++)
			{
				// Each cell clones both templates; the nIndex stored here is what SearchBingo and
				// the item code turn back into row and column.
				GameObject go = NGUITools.AddChild(goGamePanel, cubeTemplate.gameObject);
				go.name = "Cube" + (row * BOARD + col);
				go.SetActive(true);
				go.transform.localPosition = new Vector3(sm.Default_GameSlot_X + col * sm.Default_GameSlot_XX, sm.Default_GameSlot_Y + row * sm.Default_GameSlot_YY, 0f);
				btCube[row, col] = go.GetComponent<Sesese_UICustomButton>();
				btCube[row, col].nIndex = row * BOARD + col;

				go = NGUITools.AddChild(goEnemyPanel, enemyCubeTemplate.gameObject);
				go.name = "EnemyCube" + (row * BOARD + col);
				go.SetActive(true);
				go.transform.localPosition = new Vector3(sm.Default_EnemySlot_X + col * sm.Default_EnemySlot_XX, sm.Default_EnemySlot_Y + row * sm.Default_EnemySlot_YY, 0f);
				sprEnemyCube[row, col] = go.GetComponent<Sesese_UICustomButton>();
				sprEnemyCube[row, col].nIndex = row * BOARD + col;
				sprEnemyCube[row, col].bEnemy = true;
			}
		}
		// The templates are hidden after cloning so they never show up as extra cells.
		cubeTemplate.gameObject.SetActive(false);
		enemyCubeTemplate.gameObject.SetActive(false);
	}

	void Update()
	{
		Sesese_StateMobile sm = Sesese_StateMobile.Inst;
		// Nothing ticks until GameStart sets the playing state, and ticking stops once GameEnd
		// changes it.
		if (sm.nGameStats != Sesese_StateMobile.GAME_STATS_GAME)
			return;

		fPlayTime += Time.deltaTime;
		// The combo window only counts down while it is positive; reaching zero hides the counter,
		// so the next correct click restarts at combo 1.
		if (sm.fComboTime > 0f)
		{
			sm.fComboTime -= Time.deltaTime;
			if (sm.fComboTime <= 0f)
				txtCombo.gameObject.SetActive(false);
		}

		// nPlayTime is compared in seconds against the summed deltaTime; GameEnd's own guard keeps
		// this from ending the round twice.
		if (fPlayTime >= sm.nPlayTime)
			GameEnd(true);
	}

	// 게임 시작 응답 (튜토리얼을 마친 첫 게임은 바로 부른다)
	public void recv_GameReq(byte byResult, int gameType)
	{
		// A result of 0 shows the message panel and leaves the round unstarted.
		if (byResult == 0)
		{
			panelMessage.gameObject.SetActive(true);
			return;
		}
		GameStart();
	}

	void GameStart()
	{
		Sesese_StateMobile sm = Sesese_StateMobile.Inst;
		// The shared state and the item manager are reset before any cube is rolled, because
		// NewCube reads CUBE_RANGE and asks the item manager for cube items.
		sm.Reset();
		Sesese_ItemManager.Inst.GameStart();
		Time.timeScale = 1f;
		fPlayTime = 0f;
		uiPause.bGameRestart = false;
		uiResult.bGameRestart = false;

		for (int row = 0; row < BOARD; row++)
		{
			for (int col = 0; col < BOARD; col++)
			{
				NewCube(btCube[row, col]);

				Sesese_UICustomButton enemy = sprEnemyCube[row, col];
				enemy.nBtState = Sesese_StateMobile.SLOT_STATS_NONE_SELECT;
				// Enemy cubes draw from all MAX_CUBE_TYPE pictures, while player cubes draw only
				// from CUBE_RANGE.
				enemy.nType = Random.Range(0, MAX_CUBE_TYPE);
				enemy.SetSprite(enemy.nType);
			}
		}

		for (int i = 0; i < sprItemSlot.Length; i++)
		{
			itemSlot[i] = 0;
			// Only the first nItemSlotCnt slots are shown, and each starts empty with the item
			// sprite suffixed 0.
			sprItemSlot[i].gameObject.SetActive(i < sm.nItemSlotCnt);
			sprItemSlot[i].spriteName = cubeTemplate.itemPrefix + 0;
		}

		// Both goals are cleared to -1 first so ChooseGoal(0) excludes no real picture;
		// ChooseGoal(1) then excludes the goal just picked, so the two goals differ whenever the
		// board offers another picture.
		sm.nGoalType[0] = -1;
		sm.nGoalType[1] = -1;
		ChooseGoal(0);
		ChooseGoal(1);

		txtCombo.gameObject.SetActive(false);
		UpdateScore(false);
		Sesese_LogPlayManager.Inst.GameStart();
		progressGame.StartProgress();

		// Switched last so that Update and clicks stay idle until the board, goals and score are
		// ready.
		sm.nGameStats = Sesese_StateMobile.GAME_STATS_GAME;
	}

	// 시간 종료(true) 또는 중단(false)
	public void GameEnd(bool bResult)
	{
		Sesese_StateMobile sm = Sesese_StateMobile.Inst;
		// Runs only once per round; any later call, such as Update reaching the time limit again,
		// returns here.
		if (sm.nGameStats != Sesese_StateMobile.GAME_STATS_GAME)
			return;

		sm.nGameStats = Sesese_StateMobile.GAME_STATS_END;
		sm.attackMng.StopAni();
		// A count of 0 hides the countdown label.
		sm.tweenAni.AniTimerCount(0);

		// Only a timed finish sends the score and shows the result; a stop with false just halts
		// the round.
		if (bResult)
		{
			Sesese_Packet.Inst.SendGameResult(sm.nTotalScore);
			uiResult.ShowResult(true);
		}
	}

	// 판 크기 바꾸기
	public void GamePanelChange()
	{
		Sesese_StateMobile sm = Sesese_StateMobile.Inst;
		// Toggles between 1.0 and 1.2; the exact comparison holds because only these two literals
		// are assigned here.
		sm.bGamePanelScale = (sm.bGamePanelScale == 1.0f) ? 1.2f : 1.0f;
		goGamePanel.transform.localScale = new Vector3(sm.bGamePanelScale, sm.bGamePanelScale, 1f);
	}

	public void UpdateScore(bool bEnemy)
	{
		Sesese_StateMobile sm = Sesese_StateMobile.Inst;
		if (bEnemy)
		{
			Sesese_LogPlayManager lm = Sesese_LogPlayManager.Inst;
			// The enemy total is the plain sum of its recorded combo and line scores, with no
			// bonus.
			lm.nTotalScore = lm.nComboScore + lm.nLineComboScore;
			sm.nEnemyScore = lm.nTotalScore;
			txtEnemyScore.text = string.Format("{0:N0}", sm.nEnemyScore);
		}
		else
		{
			sm.nTotalScore = Mathf.RoundToInt((sm.nComboScore + sm.nLineComboScore) * (1f + sm.fBonusScore * 0.01f));
			txtScore.text = string.Format("{0:N0}", sm.nTotalScore);
		}
	}

	void NewCube(Sesese_UICustomButton cube)
	{
		cube.nBtState = Sesese_StateMobile.SLOT_STATS_NONE_SELECT;
		// Random.Range with ints excludes the maximum, so types run from 0 to CUBE_RANGE - 1.
		cube.nType = Random.Range(0, Sesese_StateMobile.Inst.CUBE_RANGE);
		cube.SetSprite(cube.nType);
		cube.SetItem(Sesese_ItemManager.Inst.GetGameSlotItem());
	}

	bool ExistType(int type)
	{
		foreach (Sesese_UICustomButton cube in btCube)
		{
			// Only unselected cubes count, so a goal whose cubes are all selected is treated as
			// gone.
			if (cube.nBtState == Sesese_StateMobile.SLOT_STATS_NONE_SELECT && cube.nType == type)
				return true;
		}
		return false;
	}

	// 판에 남은 그림 중에서 목표를 고른다
	void ChooseGoal(int slot)
	{
		Sesese_StateMobile sm = Sesese_StateMobile.Inst;
		List<int> types = new List<int>();
		foreach (Sesese_UICustomButton cube in btCube)
		{
			// Collects each distinct picture that is still unselected, except the other slot's
			// goal.
			if (cube.nBtState == Sesese_StateMobile.SLOT_STATS_NONE_SELECT && cube.nType != sm.nGoalType[1 - slot] && !types.Contains(cube.nType))
				types.Add(cube.nType);
		}

		// With no candidate left, the goal falls back to a random picture in range, which may not
		// be on the board.
		sm.nGoalType[slot] = (types.Count > 0) ? types[Random.Range(0, types.Count)] : Random.Range(0, sm.CUBE_RANGE);
		sprGoal[slot].spriteName = cubeTemplate.spritePrefix + sm.nGoalType[slot];
	}

	void RefreshGoal()
	{
		Sesese_StateMobile sm = Sesese_StateMobile.Inst;
		for (int i = 0; i < 2; i++)
		{
			// Runs after selections and bingo refills, so a goal whose last cube was just taken
			// gets replaced.
			if (!ExistType(sm.nGoalType[i]))
				ChooseGoal(i);
		}
	}

	public void OnClickCube(Sesese_UICustomButton cube)
	{
		Sesese_StateMobile sm = Sesese_StateMobile.Inst;
		// timeScale 0 means the game is paused, so clicks are ignored then too.
		if (sm.nGameStats != Sesese_StateMobile.GAME_STATS_GAME || Time.timeScale == 0f)
			return;

		if (cube.nBtState != Sesese_StateMobile.SLOT_STATS_NONE_SELECT)
			return;

		// goal is the slot of the matching goal picture, 0 or 1, or -1 for a miss.
		int goal = System.Array.IndexOf(sm.nGoalType, cube.nType);
		if (goal < 0)
		{
			// 틀리면 콤보가 끊긴다
			sm.nComboCount = 0;
			sm.fComboTime = 0f;
			txtCombo.gameObject.SetActive(false);
			return;
		}

		// SearchBingo runs before ChooseGoal, so cubes refilled by a bingo are already candidates
		// for the new goal; RefreshGoal then checks the other slot.
		Combo();
		SelectCube(cube);
		SearchBingo(cube.nIndex);
		ChooseGoal(goal);
		RefreshGoal();
		UpdateScore(false);
	}

	void Combo()
	{
		Sesese_StateMobile sm = Sesese_StateMobile.Inst;
		Sesese_ItemManager im = Sesese_ItemManager.Inst;

		// A click inside the combo window extends the chain; otherwise the chain restarts at 1.
		if (sm.fComboTime > 0f)
			sm.nComboCount++;
		else
			sm.nComboCount = 1;

		// Counts 1 to 5 use tier 0, 6 to 10 tier 1 and 11 to 15 tier 2; for example, count 6 gives
		// (6 - 1) / 5 = 1. The tier is clamped to the last entry of each table.
		int nIndexCombo = (sm.nComboCount > 5) ? (sm.nComboCount - 1) / 5 : 0;
		if (nIndexCombo >= im.arrComboScore.Length)
			nIndexCombo = im.arrComboScore.Length - 1;

		sm.nComboScore += im.arrComboScore[nIndexCombo];
		sm.fComboTime = im.arrComboDealy[Mathf.Min(nIndexCombo, im.arrComboDealy.Length - 1)];

		// The counter appears from the second hit in a chain.
		txtCombo.gameObject.SetActive(sm.nComboCount > 1);
		txtCombo.text = sm.nComboCount.ToString();
	}

	// 칸을 고른다: 기록을 남기고, 아이템이 있으면 빈 아이템 칸으로 옮긴다
	void SelectCube(Sesese_UICustomButton cube)
	{
		Sesese_StateMobile sm = Sesese_StateMobile.Inst;
		cube.nBtState = Sesese_StateMobile.SLOT_STATS_SELECT;
		cube.SetSprite(SPRITE_SELECT);
		// nLastClickIndex is the centre used by the bomb and cross items.
		sm.nLastClickIndex = cube.nIndex;
		Sesese_LogPlayManager.Inst.AddMyHistory(cube.nIndex);

		// An item on the cube moves to the first empty visible slot; if every slot is full the
		// item is dropped, because SetItem(0) runs either way.
		if (cube.nItem != 0)
		{
			for (int i = 0; i < sm.nItemSlotCnt && i < itemSlot.Length; i++)
			{
				if (itemSlot[i] == 0)
				{
					itemSlot[i] = cube.nItem;
					sprItemSlot[i].spriteName = cubeTemplate.itemPrefix + cube.nItem;
					break;
				}
			}
			cube.SetItem(0);
		}
	}

	// idx 칸이 지나는 가로, 세로, 대각선 줄이 다 골라졌으면 빙고
	void SearchBingo(int idx)
	{
		// Example: idx 12 gives Y 2 and X 2, so the row, the column and both diagonals are
		// checked.
		int Y = idx / BOARD;
		int X = idx % BOARD;
		List<Sesese_UICustomButton> bingo = new List<Sesese_UICustomButton>();
		int nBingoCount = 0;

		nBingoCount += CheckLine(bingo, Y, 0, 0, 1);
		nBingoCount += CheckLine(bingo, 0, X, 1, 0);
		// The diagonals only pass through cells where X == Y or X + Y == 4.
		if (X == Y)
			nBingoCount += CheckLine(bingo, 0, 0, 1, 1);
		if (X + Y == BOARD - 1)
			nBingoCount += CheckLine(bingo, 0, BOARD - 1, 1, -1);

		if (nBingoCount == 0)
			return;

		Sesese_StateMobile sm = Sesese_StateMobile.Inst;
		Sesese_ItemManager im = Sesese_ItemManager.Inst;

		// Each call that completes any line widens the picture range by one, up to MAX_CUBE_TYPE,
		// no matter how many lines it completed.
		if (sm.CUBE_RANGE < MAX_CUBE_TYPE)
			sm.CUBE_RANGE++;

		// A cube shared by two lines appears only once in bingo, so it is refilled once.
		foreach (Sesese_UICustomButton cube in bingo)
			NewCube(cube);

		sm.attackMng.AttackEnemy();

		// At most four lines meet in one cell, so nFullLineCombo is 0 or 1: four lines score
		// arrLineComboScore[3], and two lines score arrLineComboScore[1].
		int nFullLineCombo = nBingoCount / 4;
		int nRestLineCombo = nBingoCount % 4;
		sm.nLineComboScore += im.arrLineComboScore[3] * nFullLineCombo;
		if (nRestLineCombo > 0)
			sm.nLineComboScore += im.arrLineComboScore[nRestLineCombo - 1];
	}

	int CheckLine(List<Sesese_UICustomButton> bingo, int row, int col, int dRow, int dCol)
	{
		// A line counts only if all five cells are selected or already bingo; bingo must be
		// accepted because an earlier CheckLine in the same SearchBingo may have marked a shared
		// cell.
		for (int i = 0; i < BOARD; i++)
		{
			int state = btCube[row + dRow * i, col + dCol * i].nBtState;
			if (state != Sesese_StateMobile.SLOT_STATS_SELECT && state != Sesese_StateMobile.SLOT_STATS_BINGO)
				return 0;
		}
		for (int i = 0; i < BOARD; i++)
		{
			Sesese_UICustomButton cube = btCube[row + dRow * i, col + dCol * i];
			// The cells are marked bingo here rather than refilled, so the remaining line checks
			// of this call still see them as filled.
			cube.nBtState = Sesese_StateMobile.SLOT_STATS_BINGO;
			if (!bingo.Contains(cube))
				bingo.Add(cube);
		}
		return 1;
	}

	// 아이템 사용: 마지막에 고른 칸을 중심으로 폭탄(3x3), 십자(가로세로), 행운(목표 그림 전부)
	void OnClickItemSlot(GameObject go)
	{
		Sesese_StateMobile sm = Sesese_StateMobile.Inst;
		if (sm.nGameStats != Sesese_StateMobile.GAME_STATS_GAME || Time.timeScale == 0f)
			return;

		// The slot is found from the clicked sprite's position in sprItemSlot.
		int slot = System.Array.IndexOf(sprItemSlot, go.GetComponent<UISprite>());
		if (slot < 0 || itemSlot[slot] == 0)
			return;

		Sesese_ItemManager.Inst.nUseItemIndex = slot;
		Sesese_ItemManager.Inst.nItemType = itemSlot[slot];

		// The centre is the last selected cube.
		int Y = sm.nLastClickIndex / BOARD;
		int X = sm.nLastClickIndex % BOARD;
		List<Sesese_UICustomButton> targets = new List<Sesese_UICustomButton>();
		foreach (Sesese_UICustomButton cube in btCube)
		{
			int row = cube.nIndex / BOARD;
			int col = cube.nIndex % BOARD;
			bool bHit = false;
			switch (itemSlot[slot])
			{
			// Bomb hits the 3x3 block around the centre, cross hits its whole row and column, and
			// lucky hits every cube showing either goal; only unselected cubes are kept.
			case Sesese_StateMobile.ITEM_BOMB: bHit = Mathf.Abs(row - Y) <= 1 && Mathf.Abs(col - X) <= 1; break;
			case Sesese_StateMobile.ITEM_CROSS: bHit = row == Y || col == X; break;
			case Sesese_StateMobile.ITEM_LUCKY: bHit = System.Array.IndexOf(sm.nGoalType, cube.nType) >= 0; break;
			}
			if (bHit && cube.nBtState == Sesese_StateMobile.SLOT_STATS_NONE_SELECT)
				targets.Add(cube);
		}

		// The slot is emptied before the targets are selected.
		itemSlot[slot] = 0;
		sprItemSlot[slot].spriteName = cubeTemplate.itemPrefix + 0;

		// All targets are selected before any bingo check, so lines completed by several targets
		// are found; SelectCube also moves nLastClickIndex to the last target and collects the
		// targets' items.
		foreach (Sesese_UICustomButton cube in targets)
			SelectCube(cube);
		foreach (Sesese_UICustomButton cube in targets)
			SearchBingo(cube.nIndex);

		// nUseItemIndex holds the slot only while the item is being applied, and -1 means no item
		// is in use. Item selections add to nHitCount but do not go through Combo.
		Sesese_ItemManager.Inst.nUseItemIndex = -1;
		Sesese_ItemManager.Inst.nHitCount += targets.Count;

		RefreshGoal();
		UpdateScore(false);
	}
}
