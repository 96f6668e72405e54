/*
 * Builds the rows of a ranking list by cloning prefabItem under this GameObject and filling each
 * KFScoreItem from friend data or server ranking packets. Layout goes through whichever UIGrid or
 * UITable sits on the same object. The Make and Add methods only append rows; none removes
 * existing ones, and only MakeFriendItem records rows in dicItems. The total-ranking methods also
 * keep the lowest real rank received in Managers.kingdomFestival.startTotalRanking:
 * MakeTotalRanking resets it and AddTotalRanking lowers it for appended packets.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIScrollControler : MonoBehaviour
{
    /// <summary>
    /// Keyed by user id. Dictionary.Add throws on a repeated key, so calling MakeFriendItem twice
    /// on the same list, or getting a friend with the player's id, raises an ArgumentException.
    /// </summary>
    private Dictionary<string, KFScoreItem> dicItems = new Dictionary<string, KFScoreItem>();
    private UIGrid grid;
    private UITable table;

    public GameObject prefabItem;
    /// <summary>
    /// Holds the same dictionary object as Managers.FriendsData.dicAppFriendData, so later changes
    /// to that dictionary are visible here.
    /// </summary>
    private Dictionary<string, FriendData> dicRankingFriendData;

    public bool bMakeSData;

    /// <summary>
    /// Culture-aware ascending comparison of the rows' GameObject names.
    /// </summary>
    public int SortByName(KFScoreItem a, KFScoreItem b)
    {
        return string.Compare(a.name, b.name);
    }

    /// <summary>
    /// Arguments are compared in reverse, so higher weekly scores sort first, e.g. 500 before 300.
    /// </summary>
    public int SortByWeeklyScore(KFScoreItem a, KFScoreItem b)
    {
        return b.friendData.dwWeeklyScore.CompareTo(a.friendData.dwWeeklyScore);
    }

    void Awake()
    {
        dicRankingFriendData = Managers.FriendsData.dicAppFriendData;
    }

    // Use this for initialization
    void Start()
    {
        bMakeSData = false;

        grid = GetComponent<UIGrid>();
        table = GetComponent<UITable>();

        // The template is deactivated so it never shows itself; its clones start inactive too, so
        // each one is activated after AddChild.
        if (prefabItem != null)
        {
            prefabItem.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Clears any callback left by the other overload so it does not fire again on this layout
    /// pass.
    /// </summary>
    public void Reposition()
    {
        if (grid != null)
        {
            grid.onReposition = null;
            grid.Reposition();
        }
        if (table != null)
        {
            table.onReposition = null;
            table.Reposition();
        }
    }

    public void Reposition(UIGrid.OnReposition onRepositionGrid, UITable.OnReposition onRepositionTable)
    {
        if (grid != null)
        {
            grid.onReposition = onRepositionGrid;
            grid.Reposition();
        }
        if (table != null)
        {
            table.onReposition = onRepositionTable;
            table.Reposition();
        }
    }

    /// <summary>
    /// Creates ten placeholder rows named "UnnameK1" to "UnnameK10", with the second SetInfo
    /// argument running from 10 down to 1.
    /// </summary>
    public void AddItem(UIButtonDelegate.ButtonDelegate OnClick)
    {
        for (int i = 1; i < 11; i++)
        {
            GameObject newGO = NGUITools.AddChild(gameObject, prefabItem);
            newGO.SetActive(true);
            KFScoreItem item = newGO.GetComponent<KFScoreItem>();
            if (item != null)
            {
                item.SetInfo(0, 11 - i, "UnnameK" + i.ToString(), "UnnameC", "kakaoid", 1);
            }

            if (OnClick != null)
            {
                UIButtonDelegate inputDele = newGO.AddComponent<UIButtonDelegate>();
                inputDele.SetInputDelegate(OnClick);
            }
        }
    }

    /// <summary>
    /// The player's own row comes first, then one row per friend in the dictionary's enumeration
    /// order. Every row gets the same click handler when one is given.
    /// </summary>
    public void MakeFriendItem(UIButtonDelegate.ButtonDelegate OnClick)
    {
        GameObject newGO = NGUITools.AddChild(gameObject, prefabItem);
        KFScoreItem item = newGO.GetComponent<KFScoreItem>();
        item.SetData(Managers.FriendsData.myData);
        dicItems.Add(Managers.FriendsData.myData.szUserID, item);
        newGO.SetActive(true);

        if (OnClick != null)
        {
            UIButtonDelegate inputDele = newGO.AddComponent<UIButtonDelegate>();
            inputDele.SetInputDelegate(OnClick);
        }

        // 가족 정보 던져주기
        foreach (FriendData item_data in dicRankingFriendData.Values)
        {
            GameObject itemResultGO = NGUITools.AddChild(gameObject, prefabItem);
            KFScoreItem itemResult = itemResultGO.GetComponent<KFScoreItem>();
            itemResult.SetData(item_data);
            dicItems.Add(item_data.szUserID, itemResult);
            itemResultGO.SetActive(true);

            if (OnClick != null)
            {
                UIButtonDelegate inputDele = itemResultGO.AddComponent<UIButtonDelegate>();
                inputDele.SetInputDelegate(OnClick);
            }

        }
    }

    /// <summary>
    /// Does nothing when the last ranking list is null. These rows get no click handler and are not
    /// stored in dicItems.
    /// </summary>
    public void MakeLastFriendItem()
    {
        // 가족 정보 던져주기
        if (Managers.kingdomFestival.lstLastRanking != null)
        {
            foreach (FriendData item_data in Managers.kingdomFestival.lstLastRanking)
            {
                GameObject itemResultGO = NGUITools.AddChild(gameObject, prefabItem);
                KFScoreItem itemResult = itemResultGO.GetComponent<KFScoreItem>();
                itemResult.SetData(item_data);
                itemResultGO.SetActive(true);
            }
        }
    }

    /// <summary>
    /// startTotalRanking stays -1 when the packet is empty; otherwise it takes the first entry's
    /// real rank. A row matching the player's id is filled from the player's own data with the SUM
    /// score. If no such row appears, an extra player row is appended at the end.
    /// </summary>
    public void MakeTotalRanking(revPck_KFGameTotalRank recv)
    {
        bool bExitMyGirl = false;

        Managers.kingdomFestival.startTotalRanking = -1;
        for (int i = 0; i < recv.KFTotalRankingList.Count; i++)
        {
            KFTotalRanking data = recv.KFTotalRankingList[i];
            if (i == 0)
                Managers.kingdomFestival.startTotalRanking = data.dwRealRank;

            GameObject itemResultGO = NGUITools.AddChild(gameObject, prefabItem);
            itemResultGO.SetActive(true);

            KFScoreItem item = itemResultGO.GetComponent<KFScoreItem>();
            if (item != null)
            {
                if (data.strKakaoId == Managers.FamilyData.Userid)
                {
                    bExitMyGirl = true;
                    item.SetData(Managers.FriendsData.myData);
                    item.SetType(UIKFRankingSorter.eSortType.SUM);
                    item.score = item.GetScore(UIKFRankingSorter.eSortType.SUM);
                }
                else
                {
                    // 통합에서는 두캐릭터중 점수가 높은 캐릭터의 이름을 띄운다.
                    if (data.dwScore1 >= data.dwScore2)
                    {
                        item.SetInfo(data.dwRank, data.dwTotalScore, data.strFamilyName, data.strNameGirl1, data.strKakaoId, data.wEmblem);
                    }
                    else
                    {
                        item.SetInfo(data.dwRank, data.dwTotalScore, data.strFamilyName, data.strNameGirl2, data.strKakaoId, data.wEmblem);
                    }
                }
            }
        }

        if (!bExitMyGirl)
        {
            GameObject itemResultGO = NGUITools.AddChild(gameObject, prefabItem);
            itemResultGO.SetActive(true);

            KFScoreItem item = itemResultGO.GetComponent<KFScoreItem>();
            if (item != null)
            {
                item.SetData(Managers.FriendsData.myData);
                item.SetType(UIKFRankingSorter.eSortType.SUM);
                item.score = item.GetScore(UIKFRankingSorter.eSortType.SUM);
            }
        }
    }

    /// <summary>
    /// Only the first entry of each packet is compared, and the lower real rank is kept: a current
    /// 11 and a first entry of 1 give 1. Once the value is -1 it stays -1, since -1 is never
    /// greater than a rank. Player rows are not special-cased here.
    /// </summary>
    public void AddTotalRanking(revPck_KFGameTotalRank recv)
    {
        for (int i = 0; i < recv.KFTotalRankingList.Count; i++)
        {
            KFTotalRanking data = recv.KFTotalRankingList[i];
            if (i == 0)
            {
                if (Managers.kingdomFestival.startTotalRanking > data.dwRealRank)
                    Managers.kingdomFestival.startTotalRanking = data.dwRealRank;
            }

            GameObject itemResultGO = NGUITools.AddChild(gameObject, prefabItem);
            itemResultGO.SetActive(true);

            KFScoreItem item = itemResultGO.GetComponent<KFScoreItem>();
            if (item != null)
            {
                if (data.dwScore1 >= data.dwScore2)
                {
                    item.SetInfo(data.dwRank, data.dwTotalScore, data.strFamilyName, data.strNameGirl1, data.strKakaoId, data.wEmblem);
                }
                else
                {
                    item.SetInfo(data.dwRank, data.dwTotalScore, data.strFamilyName, data.strNameGirl2, data.strKakaoId, data.wEmblem);
                }
            }
        }
    }

    /// <summary>
    /// Unlike the live ranking, this method shows dwRealRank and calls SetRanking. The player's row
    /// is marked only through bMyGirl, with no extra row added, and ties in character score pick
    /// the first character's name.
    /// </summary>
    public void MakeLastTotalRanking(revPck_KFGameTotalRank recv)
    {
        if (recv.KFTotalRankingList.Count == 0)
            return;

        foreach (KFTotalRanking data in recv.KFTotalRankingList)
        {
            GameObject itemResultGO = NGUITools.AddChild(gameObject, prefabItem);
            itemResultGO.SetActive(true);

            KFScoreItem item = itemResultGO.GetComponent<KFScoreItem>();
            if (item != null)
            {
                if (data.strKakaoId == Managers.FamilyData.Userid)
                {
                    item.bMyGirl = true;
                }

                if (data.dwScore1 >= data.dwScore2)
                {
                    item.SetInfo(data.dwRealRank, data.dwTotalScore, data.strFamilyName, data.strNameGirl1, data.strKakaoId, data.wEmblem);
                }
                else
                {
                    item.SetInfo(data.dwRealRank, data.dwTotalScore, data.strFamilyName, data.strNameGirl2, data.strKakaoId, data.wEmblem);
                }
                item.SetRanking(data.dwRealRank, data.dwTotalScore);
            }
        }
    }
}
