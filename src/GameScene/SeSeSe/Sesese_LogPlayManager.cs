/*
 * Replays a recorded opponent play on the enemy board and records the local player's picks for
 * upload. GameStart calls SetEnemyLog, which unpacks one of three stored byte logs, or a dummy log
 * when that slot is empty, into timed history entries. Update then applies each entry once the
 * game clock passes its time plus fDelayTime: it adds combo score, marks the cell and runs
 * SearchBingo. AddMyHistory and RecordMyLog form the opposite path, packing the player's picks
 * into listLog at three bytes per pick.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Sesese_LogPlayManager : MonoBehaviour {

    static Sesese_LogPlayManager instance = null;

	public List<Sesese_History> EnemyHistoryList = new List<Sesese_History>();
	public List<Sesese_History> MyHistoryList = new List<Sesese_History>();

    /// <summary>
    /// Three slots of raw enemy logs, filled by SetLogHistory. Each log is a run of three-byte
    /// records: cell index, whole seconds, then hundredths of a second.
    /// </summary>
    public byte[][] strEnemyLog = new byte[3][];
    public List<byte> listLog = new List<byte>();

    /// <summary>
    /// nHistoryIndex is the next EnemyHistoryList entry to replay. fTime is the game clock; it also
    /// timestamps the player's own picks.
    /// </summary>
    int nHistoryIndex = 0;
	float fTime = 0.0f;
    Sesese_LogPlayDummy logDummy;

	public float fDelayTime = 0.0f;
	public int nLineComboScore;
	public int nComboScore;
	public int nTotalScore;

	int nComboCount = 0;

	public static Sesese_LogPlayManager Inst {
		get {
			if (instance == null) {
				
				GameObject go = GameObject.Find("__Singleton");
				
				if (go)
					instance = go.AddComponent<Sesese_LogPlayManager>();
				else
					instance = new GameObject("__Singleton").AddComponent<Sesese_LogPlayManager>();
			}
			
			return instance;
		}
	}

	void Update() {
        if (Sesese_StateMobile.Inst.nGameStats == Sesese_StateMobile.GAME_STATS_GAME)
        {
            fTime += Time.deltaTime;

            if (EnemyHistoryList.Count > nHistoryIndex)
            {
                // An entry fires once its recorded time plus fDelayTime has passed. Only one entry
                // is applied per frame, so a backlog of due entries drains over the following
                // frames.
                if (EnemyHistoryList[nHistoryIndex].nCurTime + fDelayTime < fTime)
                {
                    if (nHistoryIndex > 0)
                    {
                        // Gap since the previous recorded pick. A gap over arrComboDealy[0], or of
                        // 0.01 s or less, restarts the combo; any other gap extends it.
                        float dTime = EnemyHistoryList[nHistoryIndex].nCurTime - EnemyHistoryList[nHistoryIndex - 1].nCurTime;
                        if (dTime > Sesese_ItemManager.Inst.arrComboDealy[0] || dTime <= 0.01f)
                            nComboCount = 0;
                        else
                            nComboCount++;
                    }

                    int nIndexCombo = 0;
                    // Combo counts up to 5 use tier 0. Higher counts step up every five picks:
                    // count 6 gives (6-1)/5 = 1, and count 11 gives 2. Tiers past the array end
                    // are clamped to the last score.
                    if (nComboCount > 5)
                    {
                        nIndexCombo = (nComboCount - 1) / 5;
                    }

                    if (nIndexCombo >= Sesese_ItemManager.Inst.arrComboScore.Length)
                        nIndexCombo = Sesese_ItemManager.Inst.arrComboScore.Length - 1;

                    int nComboResultScore = Sesese_ItemManager.Inst.arrComboScore[nIndexCombo];

                    nComboScore += nComboResultScore;

                    Sesese_StateMobile.Inst.game.UpdateScore(true);

                    // Cell indexes are row-major on a board five cells wide, so index 13 is column
                    // 3, row 2.
                    int nX = EnemyHistoryList[nHistoryIndex].nCubeIdx % 5;
                    int nY = EnemyHistoryList[nHistoryIndex].nCubeIdx / 5;

                    Sesese_StateMobile.Inst.game.sprEnemyCube[nY, nX].nBtState = Sesese_StateMobile.SLOT_STATS_SELECT;
                    Sesese_StateMobile.Inst.game.sprEnemyCube[nY, nX].SetSprite(20);
                    SearchBingo(EnemyHistoryList[nHistoryIndex].nCubeIdx);

                    nHistoryIndex++;
                }
            }
        }
	}

	/// <summary>
	/// Resets the replay clock, index and scores, refreshes the score display and clears the
	/// player's history. It then loads a new enemy log, so EnemyHistoryList is rebuilt for every
	/// game.
	/// </summary>
	public void GameStart()
	{
		nHistoryIndex = 0;
		fTime = 0.0f;

		fDelayTime = 0.0f;

		nLineComboScore = 0;
		nComboScore = 0;
		nComboCount = 0;
		nTotalScore = 0;

		Sesese_StateMobile.Inst.game.UpdateScore (true);

		MyHistoryList.Clear ();

        SetEnemyLog();
    }

	/// <summary>
	/// Checks the row and column through the picked enemy cell, and each diagonal the cell lies on.
	/// A line counts when none of its five cells is in the not-selected state. Completed lines are
	/// first marked as bingo, so a cell shared by two lines is reset only once in the pass below.
	/// That pass returns every bingo cell to not selected with a new random type from 0 to 19.
	/// </summary>
	public void SearchBingo(int idx)
	{
		int Y = idx / 5;
		int X = idx % 5;
		int nCount = 0;
		int nBingoCount = 0;
		bool bBingoSucess = false;

		//row
		for (int i = 0; i < 5; i++)
		{
			if (Sesese_StateMobile.Inst.game.sprEnemyCube[Y, i].nBtState == Sesese_StateMobile.SLOT_STATS_NONE_SELECT) break;

			nCount++;
		}
		
		if (nCount >= 5)
		{
			bBingoSucess = true;
			nBingoCount++;
			
			for (int j = 0; j < 5; j++)
			{
				Sesese_StateMobile.Inst.game.sprEnemyCube[Y, j].nBtState = Sesese_StateMobile.SLOT_STATS_BINGO;
			}
		}

		//column
		nCount = 0;
		for (int i = 0; i < 5; i++)
		{
			if (Sesese_StateMobile.Inst.game.sprEnemyCube[i, X].nBtState == Sesese_StateMobile.SLOT_STATS_NONE_SELECT) break;
			nCount++;
		}
		
		if (nCount >= 5)
		{
			bBingoSucess = true;
			nBingoCount++;
			
			for (int i = 0; i < 5; i++)
			{
				Sesese_StateMobile.Inst.game.sprEnemyCube[i, X].nBtState = Sesese_StateMobile.SLOT_STATS_BINGO;
			}
		}

		//cross1
		nCount = 0;
		if (X == Y)
		{
			for (int i = 0; i < 5; i++)
			{
				if (Sesese_StateMobile.Inst.game.sprEnemyCube[i, i].nBtState == Sesese_StateMobile.SLOT_STATS_NONE_SELECT) break;
				nCount++;
			}

			if (nCount >= 5)
			{
				bBingoSucess = true;
				nBingoCount++;
				
				for (int i = 0; i < 5; i++)
				{
					Sesese_StateMobile.Inst.game.sprEnemyCube[i, i].nBtState = Sesese_StateMobile.SLOT_STATS_BINGO;
				}
			}
		}

		//cross2
		nCount = 0;		
		if (X + Y == 4)
		{	
			for (int i = 0; i < 5; i++)
			{
				if (Sesese_StateMobile.Inst.game.sprEnemyCube[i, 4 - i].nBtState == Sesese_StateMobile.SLOT_STATS_NONE_SELECT) break;
				nCount++;
			}
			
			if (nCount >= 5)
			{
				bBingoSucess = true;
				nBingoCount++;
				
				for (int i = 0; i < 5; i++)
				{
					Sesese_StateMobile.Inst.game.sprEnemyCube[i, 4 - i].nBtState = Sesese_StateMobile.SLOT_STATS_BINGO;
				}
			}
		}



		if (bBingoSucess == true)
		{
			for (int i = 0; i < 5; i++)
			{
				for (int j = 0; j < 5; j++)
				{
                    if (Sesese_StateMobile.Inst.game.sprEnemyCube[i, j].nBtState == Sesese_StateMobile.SLOT_STATS_BINGO)
                    {
                        Sesese_StateMobile.Inst.game.sprEnemyCube[i, j].nBtState = Sesese_StateMobile.SLOT_STATS_NONE_SELECT;
                        Sesese_StateMobile.Inst.game.sprEnemyCube[i, j].nType = UnityEngine.Random.Range(0, 20);
                        Sesese_StateMobile.Inst.game.sprEnemyCube[i, j].SetSprite(Sesese_StateMobile.Inst.game.sprEnemyCube[i, j].nType);
                    }
				}
			}

			// When any line completes, AttackUser is called with a random value from 1 to 4.
			Sesese_StateMobile.Inst.attackMng.AttackUser(UnityEngine.Random.Range(1, 5));

			// Each full group of four lines adds arrLineComboScore[3], and a remainder r adds
			// arrLineComboScore[r-1]. For example, 2 lines add 17600. At most four lines pass
			// through one cell, so 4 lines give 64000.
			int nFullLineCombo = nBingoCount / 4;
			int nRestLineCombo = nBingoCount % 4;
			Inst.nLineComboScore += Sesese_ItemManager.Inst.arrLineComboScore[3] * nFullLineCombo;
			if (nRestLineCombo > 0)
				Inst.nLineComboScore += Sesese_ItemManager.Inst.arrLineComboScore[nRestLineCombo - 1];

			Sesese_StateMobile.Inst.game.UpdateScore(true);
		}
	}

	public void AddMyHistory(int idx)
	{
		MyHistoryList.Add( new Sesese_History(idx, fTime) );
	}

    public void SetLogHistory(int index, byte[] data)
    {
        // Empty data, or an index outside the three slots, is ignored.
        if (data.Length <= 0)
            return;
 
        if (index >= strEnemyLog.Length)
            return;

        strEnemyLog[index] = data;
    }

    /// <summary>
    /// Rebuilds listLog with three bytes per pick: the cell index, the whole seconds, and the
    /// hundredths of the fraction. For example, 12.345 s stores 12 and then 34. SetEnemyLog reads
    /// back this same layout.
    /// </summary>
    public void RecordMyLog()
    {
        listLog.Clear();
        for (int i = 0; i < MyHistoryList.Count; i++)
        {
            listLog.Add((byte)MyHistoryList[i].nCubeIdx);
            listLog.Add((byte)MyHistoryList[i].nCurTime);

            float fFraction = MyHistoryList[i].nCurTime % 1;
            listLog.Add((byte)(fFraction * 100));
        }
    }

    public void SetEnemyLog()
    {
        byte[] temp_log = null;
        // Picks one of the three slots at random. An empty slot is filled from
        // Sesese_LogPlayDummy, which is created on first need and kept.
        int nPlayData = UnityEngine.Random.Range(0, 3);
        if (strEnemyLog[nPlayData] == null || strEnemyLog[nPlayData].Length == 0)
        {
            if (logDummy == null)
                logDummy = new Sesese_LogPlayDummy();

            strEnemyLog[nPlayData] = logDummy.GetLogDummy(nPlayData);
        }

        temp_log = strEnemyLog[nPlayData];

        int idx = 0;
        float nTime = 0.0f;
        EnemyHistoryList.Clear();
        // Each pass reads three bytes: the two inner increments plus the loop step advance i by
        // three. The log length is expected to be a multiple of three.
        for (int i = 0; i < temp_log.Length; i++)
        {
            idx = temp_log[i++];

            nTime = temp_log[i++];
            nTime += temp_log[i] * 0.01f;

            EnemyHistoryList.Add(new Sesese_History(idx, nTime));
        }
    }
    
    void OnDestroy()
    {
        instance = null;
    }
}
