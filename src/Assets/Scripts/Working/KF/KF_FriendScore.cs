/*
 * Keeps the local player's state for the festival mini-games and talks to the server about it.
 * SetLobbyRanking records the starting rank per mode in the two stKFGame slots, and
 * Send_GameResult later compares a new best score against that rank to decide whether a rank-up
 * reward request is sent. Ranks are computed locally from scores in the app friend list.
 * Last-round rankings arrive through recvLastRankList, are summarised by GetLastRank, and are
 * released by LastRankingClear or StartClear. StartClear also detaches network callbacks and
 * unloads unused assets later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//--------------------------------------------------------------------------------------
public class stKFGame
{
    /// <summary>
    /// 0 means no reward.
    /// </summary>
    public int   rewordScore;      //0일떄는 보상 없음..
    /// <summary>
    /// 0 means no reward.
    /// </summary>
    public int   rewordIndex;      //0일때 보상 없음
    public int   lobbySortIndex;   //로비 정렬순 인덱스
    public int   lobbyRanking;     //로비 순위..
    public int   ranking;          //게임을 끝낸 후의 순위..
    /// <summary>
    /// Set when a rank-up reward request has been sent for this mode since the last
    /// SetLobbyRanking.
    /// </summary>
    public bool  bSendRankingReward;
}

//--------------------------------------------------------------------------------------
public class KingdomFestival : MonoBehaviour
{
    public eKFGAME               ePlayGame      = eKFGAME.MYROOM;
    public int                   startTotalRanking = 1;
    /// <summary>
    /// Callback invoked for game start replies; cleared on leaving for the lobby and in StartClear.
    /// ClearMemory also polls whether it is null.
    /// </summary>
    public delegate_GameReq      OnRecv_GameReq;

    public delegate_GameTotalRank OnRecv_GameTotalRank;
    public delegate_GameTotalRank OnRecv_GameLastTotalRank;

    public delegate_KFFriendFeature OnRecv_GameFriendFeature;

    //옵션...
    public int optType1;
    public int optType2;
    public int optType3;
    public int optType4;
    public int optType5;
    public int optType6;
    public int optType7;
    public int optType8;
    
    //정보..
    public stKFGame[] game;

    //지난 랭킹 리스트..
    public List<FriendData>   lstLastRanking;

    /// <summary>
    /// The local user's entry within lstLastRanking, found by GetLastRankMyData.
    /// </summary>
    private FriendData        myLastFriendData;

    public Texture texEnemyIcon;
    public string  strEnemyID = string.Empty;
    public string  strEnemyName = string.Empty;

    //--------------------------------------------------------------------------------------
    void Awake()
    {
        ePlayGame       = eKFGAME.MYROOM;
        // Exactly two slots are created, matching the two modes SetLobbyRanking fills.
        game            = new stKFGame[2];
        game[0]         = new stKFGame();
        game[1]         = new stKFGame();
        Init();
    }

    public void Init()
    {
        optType1 = 0;
        optType2 = 0;
        optType3 = 0;
        optType4 = 0;
        optType5 = 0;
        optType6 = 0;
        optType7 = 0;
        optType8 = 0;
    }

    //--------------------------------------------------------------------------------------
    //현재 사용할 수 있는 액팅력 보기..
    public int GetTiria()
    {
        return Managers.FamilyData.child.actingPower; 
    }

    //순위 관련..
    public int GetMyScore(eKFGameType type)
    {
        return Managers.FriendsData.myData.GetKFScore(type);
    }

    private void SetMyScore(eKFGameType type, int score)
    {
        // Updating the local copy first makes later GetMyScore and rank checks see the new best
        // score straight away.
        Managers.FriendsData.myData.dwKF_Score[(int)type] = score;
        Managers.FriendsData.myData.strKF_BestGirlName[(int)type] = Managers.FamilyData.child.name;
    }

    public int GetRankIndex(eKFGameType type, int score)
    {
        // Counts friends who sort ahead of the given score: those with a higher score, or an equal
        // score and a family name that string.Compare puts before the player's. The result is a
        // zero-based position.
        int sortIndex = 0;
        foreach( FriendData value in Managers.FriendsData.dicAppFriendData.Values)
        {
            int targetScore = value.GetKFScore(type);

            if ( (targetScore > score) ||
                 (targetScore == score && string.Compare(value.familyName, Managers.FamilyData.FamilyName) < 0))
            {
                ++sortIndex;
            }
        }
        return sortIndex;
    }

    public int GetRank(eKFGameType type, int score)
    {
        // Standard competition rank: 1 plus the number of friends with a strictly higher score, so
        // ties share a rank. For example, friends at 500, 300 and 300 give a score of 300 the rank
        // 2.
        int ranking = 1;
        foreach (FriendData value in Managers.FriendsData.dicAppFriendData.Values)
        {
            int targetScore = value.GetKFScore(type);

            if(targetScore > score)
            {
                ++ranking;
            }
        }
        return ranking;
    }

    public bool IsRankUp(eKFGameType type, int score)
    {
        int preRanking = GetRank(type, score);
        // game is indexed by (int)type - 1. A lower new rank number means a move up, and the
        // stored rank is lowered so the same improvement is reported only once.
        if (game[(int)type-1].ranking > preRanking)
        {
            game[(int)type - 1].ranking = preRanking;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Call before play starts; IsRankUp compares against the ranking stored here, and the reward
    /// flags are reset for the new session.
    /// </summary>
    public void SetLobbyRanking()
    {
        int iSortIndex = GetRankIndex(eKFGameType.PangPang, GetMyScore(eKFGameType.PangPang));
        game[0].lobbySortIndex  = iSortIndex;
        iSortIndex              = GetRank(eKFGameType.PangPang, GetMyScore(eKFGameType.PangPang));
        game[0].lobbyRanking    = iSortIndex;
        game[0].ranking         = iSortIndex;
        game[0].bSendRankingReward = false;
        
        iSortIndex              = GetRankIndex(eKFGameType.SeSeSe, GetMyScore(eKFGameType.SeSeSe));
        game[1].lobbySortIndex  = iSortIndex;
        iSortIndex              = GetRank(eKFGameType.SeSeSe, GetMyScore(eKFGameType.SeSeSe));
        game[1].lobbyRanking    = iSortIndex;
        game[1].ranking         = iSortIndex;
        game[1].bSendRankingReward = false;
    }

    //--------------------------------------------------------------------------------------
    public void Go_Lobby()
    {
        OnRecv_GameReq = null;
        LoadingImg(true);
        AssetBundleManager.Instance.LoadScene("PMO_KF_Lobby");
    }

    public void Send_GameStart( eKFGAME type)
    {
        PacketHandler.Instance.Send_KFGameReq((int)type);
    }

    //--------------------------------------------------------------------------------------
    public bool Send_GameResult(eKFGameType type, int score)
    {
        // Only a new personal best is saved and sent; an equal or lower score returns false
        // without contacting the server.
        if (score > GetMyScore(type))
        {
            SetMyScore(type, score);
            PacketHandler.Instance.send_KFGameRecord(Managers.FamilyData.child.name, (int)type, score);
            
            // The rank check runs after the new score is stored and uses the ranking
            // SetLobbyRanking recorded.
            if (IsRankUp(type, score))
            {
                PacketHandler.Instance.send_KFGameMaxPointReward();
                game[(int)type - 1].bSendRankingReward = true;
            }

            return true;
        }
        return false;
    }

    public void Send_GameRewardGive(int rewardIndex, string name)
    {
        PacketHandler.Instance.send_KFGameReward_Give(rewardIndex, name);
    }

    public void Send_KFGameTotalRank(int dwLow, int dwHigh )
    {
        if ( PacketHandler.Instance != null )
            PacketHandler.Instance.send_KFGameTotalRank( dwLow, dwHigh );
    }

    public void Send_KFGameLastTotalRank(int dwLow, int dwHigh)
    {
        if (PacketHandler.Instance != null)
            PacketHandler.Instance.send_KFGameLastTotalRank(dwLow, dwHigh);
    }

    public void send_KFFriendFeature(string strAccount, string strName)
    {
        if (PacketHandler.Instance != null)
            PacketHandler.Instance.send_KFFriendFeature(strAccount, strName);

    }

    public void recvGameRecord(byte byResult, int dwType, int dwScore, int dwPredicRank)
    {
        // A result of 1 counts as success; only then is the predicted total rank stored.
        if (byResult == 1)
        {
            Managers.FriendsData.myData.dwKF_TotalRank = dwPredicRank;
        }
    }

    public void recvGameMaxPointReward(byte byResult)
    {
    }

    public void recvGameRewardGive(byte byResult, int wRank, string szName)
    {
    }

    public void recvLastRankList(revPck_KFLastRank pck)
    {
        // Each packet replaces the previous list instead of adding to it.
        lstLastRanking = new List<FriendData>();
        
        foreach(KFLastRanking lastFriend in pck.KFLastRankingList)
        {
            FriendData data = new FriendData();
            data.szUserID  = lastFriend.strKakaoId;
            data.familyName = lastFriend.strFamilyName;
            // Only indices 1 and 2 of the per-mode arrays are filled from the packet; other
            // entries keep FriendData's defaults.
            data.strKF_BestGirlName[1] = lastFriend.strNameGirl1;
            data.strKF_BestGirlName[2] = lastFriend.strNameGirl2;
            data.byPrefer       = lastFriend.wEmblem;
            data.dwKF_Score[1]  = lastFriend.dwScore1;
            data.dwKF_Score[2]  = lastFriend.dwScore2;

            FriendData fData = null;
            if (Managers.FriendsData.dicAppFriendData.TryGetValue(lastFriend.strKakaoId, out fData))
            {
                data.friendType = fData.friendType;
            }
            else
            {
                // Users who are not app friends get type 2, which score rows display with an
                // emblem instead of a profile picture.
                data.friendType = 2;
            }

            lstLastRanking.Add(data);
        }
    }

    private void GetLastRankMyData()
    {
        // Leaves myLastFriendData as it was when no list has been received.
        if (lstLastRanking == null) return;

        foreach (FriendData lastRank in lstLastRanking)
        {
            if (Managers.FamilyData.Userid == lastRank.szUserID)
            {
                myLastFriendData = lastRank;
            }
        }
    }

    public bool GetLastRank(out int recorderCount /*지난주 랭킹에 기록한 가문의 숫자*/
                          , out int rank          /*내 랭킹*/
                          , out string recorderName /*아기 이름*/
                          , out int score )        /*내 점수*/
    {
        // The out values are set before any early return, so callers get rank 1, score 0 and zero
        // recorders when false is returned.
        recorderName    = string.Empty;
        recorderCount   = 0;
        rank            = 1;
        score           = 0;
        GetLastRankMyData();
        if (lstLastRanking == null || myLastFriendData == null) return false;


        score           = myLastFriendData.GetKFScore(eKFGameType.Sum);
        recorderName    = myLastFriendData.GetKFBestGirl(eKFGameType.Sum);
        
        //현재 보유한 랭킹 가문 리스트에서 가문수와 순위 체크..
        foreach (FriendData lastRank in lstLastRanking)
        {
            // The player's own entry is skipped so that only other families are counted and
            // compared.
            if (lastRank == myLastFriendData) continue;

            int   targetScore = lastRank.GetKFScore(eKFGameType.Sum);

            // recorderCount counts other families with a positive summed score. rank is 1 plus the
            // number with a higher score; for example, others at 900, 400 and 0 against a score of
            // 500 give count 2 and rank 2.
            if (targetScore > 0) recorderCount += 1;

            if ( targetScore > score)
            {
                rank += 1;
            }
        }
        return true;
    }

    public void LastRankingClear()
    {
        if (lstLastRanking != null)
            lstLastRanking.Clear();

        lstLastRanking = null;
        myLastFriendData = null;
    }

    public void LoadingImg(bool visible)
    {
        UIKFLoading.Inst.LoadingImg2(visible);
    }
    
    public void DestroyLoadingImg()
    {
        UIKFLoading.Inst.DestroyLoadingImg();
    }

    public void EnableManagers(bool bEnable)
    {
        // Looks up the GameObject named "Manager"; if it is absent only EntityMgr is toggled.
        GameObject obj = GameObject.Find("Manager");
        if (obj != null) obj.GetComponent<Managers>().enabled = bEnable;
        EntityMgr.Instance.gameObject.SetActive(bEnable);
    }

    public float fBgVolume = 1f;

    /// <summary>
    /// Detaches all four network callbacks and drops the last-ranking data before asset unloading
    /// is scheduled.
    /// </summary>
    public void StartClear()
    {
        OnRecv_GameReq          = null;
        OnRecv_GameTotalRank    = null;
        OnRecv_GameLastTotalRank = null;
        OnRecv_GameFriendFeature = null;

        if (lstLastRanking != null)
        {
            for (int i = 0; i < lstLastRanking.Count; i++)
            {
                lstLastRanking[i] = null;
            }

            lstLastRanking.Clear();
            lstLastRanking = null;
        }
        myLastFriendData = null;

        StartCoroutine(ClearMemory());
    }

    IEnumerator ClearMemory()
    {
        // Waits at least once, then polls every half second until the procedure reaches GameRoom
        // or a game request handler is assigned. Only then are unused assets unloaded.
        do
        {
            yield return new WaitForSeconds(0.5f);
        }
        while (Managers.Procedure.CurrentStateType != typeof(GameRoom) && OnRecv_GameReq == null);

        //메모리 정리..
        Resources.UnloadUnusedAssets();
    }

    //이벤트 핸들러..------------------------------------------------------------------
    public delegate void    delegate_GameReq(byte byResult, int gameType);
    /// <summary>
    /// Signature shared by OnRecv_GameTotalRank and OnRecv_GameLastTotalRank.
    /// </summary>
    public delegate void    delegate_GameTotalRank(revPck_KFGameTotalRank recv);
    public delegate void    delegate_KFFriendFeature(revPck_KFFriendFeature recv);
}
