/*
 * Plays the ending score reveal for one estimate. A queued entry supplies the text and score, rank
 * thresholds choose the grade sprite, and a chain of tweens slides the text in, pops the score and
 * stamps the grade. In item mode it instead builds a scrolling row of inventory icons, and Update
 * counts up their running value before the grade is stamped. Both paths meet in AniGrade; End then
 * waits 0.5 seconds and RunNextFunc calls the stored callback. The Set* and ActiveInit methods
 * fill or clear the same labels without animation, and GridObjDel removes the built icon row.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NGEndingEstimate : MonoBehaviour 
{
    public UILabel uiLabelDesc;
    public UILabel uiLabelEstimate;
    public UILabel uiLabelScore;
    public AnimationCurve curve;

    public UISprite uiSpriteGrade;

    /// <summary>
    /// Rank index from GetRank, 0 for the best through 4 for the lowest, stored by SetRank.
    /// </summary>
    private int nMyRank = 0;
    /// <summary>
    /// Thresholds copied from the rank table row on each successful GetRank lookup, highest first.
    /// </summary>
    private int nRange_1    = 0;
    private int nRange_2    = 0;
    private int nRange_3    = 0;
    private int nRange_4    = 0;

    /// <summary>
    /// Sprite chosen by SetRank; a rank outside 0 to 4 leaves the previous name in place.
    /// </summary>
    private string szSpriteName;
    /// <summary>
    /// Text and score captured by AniNextTask and shown only later, when AniEstimate and AniScore
    /// run.
    /// </summary>
    private string tEstimatText = string.Empty;
    private string tScoreText = string.Empty;
    /// <summary>
    /// Only the head entry is consumed per AniEstimateData call; later entries stay queued.
    /// </summary>
    private Queue<EstimateData> qdata;
    /// <summary>
    /// Called by RunNextFunc at the end of the animation chain.
    /// </summary>
    private OnEndCallback mfunc;

    /// <summary>
    /// Starts the reveal for the next queued entry; bItem picks the scrolling item row over the
    /// text-and-score tweens. The callback stored here is read only by RunNextFunc, after the
    /// tweens and a 0.5-second delay.
    /// </summary>
    public void AniEstimateData( Queue<EstimateData> data, OnEndCallback func, bool bItem = false )
    {
        qdata = data;
        AniNextTask(bItem);
        mfunc = func;
    }

    private void AniNextTask( bool bItem )
    {
        // An empty queue starts no animation, so the callback is never reached.
        if( qdata.Count > 0 )
        {
            EstimateData estimateData = qdata.Dequeue();
            tEstimatText    = estimateData.szText;
            tScoreText      = estimateData.nScore.ToString();

            // The grade sprite is chosen now but only animated in by AniGrade at the end of either
            // path.
            SetRank( estimateData.nScore, estimateData.eType );
            if( bItem == true )
                AniItem();
            else
                AniEstimate();
        }
    }

    /// <summary>
    /// Container created by ItemSet under PanelItem; Update scrolls it and GridObjDel destroys it.
    /// </summary>
    GameObject GridObj;
    public GameObject MyItem;
    public GameObject PanelItem;

    private class InvenItem
    {
        public string szIconName;
        public int nGrade;
        public int nPrice;

        public InvenItem( string icon, int grade , int price)
        {
            szIconName = icon;
            nGrade = grade;
            nPrice = price;
        }
    }

    List<InvenItem> InvenItemList = new List<InvenItem>();
    /// <summary>
    /// Target x of the scroll: it starts at -100 and moves 70 units, one cell, further left for
    /// each extra item.
    /// </summary>
    float fDeltaDis = -100f;
    /// <summary>
    /// Update animates the row only while this is true.
    /// </summary>
    bool ItemAni = false;
    /// <summary>
    /// Running sum of item values shown in uiLabelScore during the scroll.
    /// </summary>
    int tempScore = 0;
    /// <summary>
    /// index1 is the item currently at the -100 mark and index2 the last one added to tempScore;
    /// starting both at -1 makes the first item count.
    /// </summary>
    int index1 = -1;
    int index2 = -1;
    private void AniItem()
    {
        ItemSet();
    }

    /// <summary>
    /// Collects held and equipped items plus one entry for gold, each valued at a tenth of its
    /// price. It sorts them by value and places copies of MyItem for up to 30 of them in a
    /// horizontal grid.
    /// </summary>
    private void ItemSet()
    {
        InvenItemList.Clear();

        GridObj = new GameObject("GridObj");
        UIGrid GridScript = GridObj.AddComponent<UIGrid>();
        GridScript.sorting = UIGrid.Sorting.Alphabetic;
        GridScript.cellHeight = 68f;
        // Cell width 70 matches the 70-unit step used for the scroll target and for Update's index
        // test.
        GridScript.cellWidth = 70f;
        GridScript.arrangement = UIGrid.Arrangement.Horizontal;

        GridObj.transform.parent = PanelItem.transform;

        foreach (EquipItem item in EntityMgr.Instance.playerInventory.InvenList.Values)
        {
            GameTableStruct.ITEM_TABLE tableItem;

            if (Managers.table.m_tbl_Item.TryGetValue(item.dwItemID, out tableItem))
            {
                // The sell price is divided by ten after the cast, so 155 becomes 15.
                InvenItemList.Add(new InvenItem(tableItem.dwIconNumber.ToString(), tableItem.bItemRate, (int)tableItem.dwSellPrice / 10));
            }
        }

        foreach (EquipItem item in EntityMgr.Instance.playerInventory.EquipItemList.Values)
        {
            GameTableStruct.ITEM_TABLE tableItem;

            if (Managers.table.m_tbl_Item.TryGetValue(item.dwItemID, out tableItem))
            {
                InvenItemList.Add(new InvenItem(tableItem.dwIconNumber.ToString(), tableItem.bItemRate, (int)tableItem.dwSellPrice / 10));
            }
        }

        // Gold is added as a grade-0 entry, so ItemSetting hides its grade frame.
        InvenItemList.Add(new InvenItem("5010001", 0, Managers.FamilyData.gold/10));

        // Highest value first, so the largest prices scroll past first.
        InvenItemList.Sort(CompareScore);

        int nInvenCnt = InvenItemList.Count;
        // Only the first 30 entries, the most valuable ones, get icons.
        if (nInvenCnt > 30) nInvenCnt = 30;

        for( int i = 0; i < nInvenCnt; ++i )
        {
            GameObject obj = (GameObject)Instantiate(MyItem);
            obj.SetActive(true);
            // Zero-padded names (000, 001, ...) keep the grid's alphabetic sort in list order;
            // unpadded, "10" would sort before "2".
            obj.name = string.Format("{0:000}", i);
            ItemSetting(obj, InvenItemList[i]);
            obj.transform.parent = GridObj.transform;
        }

        // With no icons the scroll is skipped and the grade is stamped at once.
        if (nInvenCnt == 0)
        {
            AniGrade();
        }
        else
        {
            GridScript.repositionNow = true;
            fDeltaDis = -100f;
            GridObj.transform.localPosition = new Vector3(fDeltaDis, 0, 0);
            // Example: 3 items give a target of -100 - 140 = -240, the x at which the last icon
            // stands where the first one started.
            fDeltaDis += -70 * (nInvenCnt-1);

            ItemAni = true;

            index1 = -1;
            index2 = -1;
            // Reset so that a repeated call counts from zero again.
            tempScore = 0;
        }
    }

    /// <summary>
    /// Moves the row left by 500 units a second and adds an item's value to the shown total each
    /// time a new item reaches the -100 mark. When the row passes the target it snaps there and
    /// hands over to AniGrade.
    /// </summary>
    void Update()
    {
        if (ItemAni == true)
        {
            if (GridObj != null)
            {
                for (int i = 0; i < InvenItemList.Count; ++i)
                {
                    // Picks the lowest i whose threshold the row has reached; e.g. at x = -150
                    // item 0's threshold of -100 fails and item 1's -170 passes, so index1 is 1.
                    if (GridObj.transform.localPosition.x >= (-100 + -70 * (i)))
                    {
                        index1 = i;
                        break;
                    }
                }

                // An index is added only when it differs from the last one counted.
                if (index1 != index2)
                {
                    index2 = index1;
                    tempScore += InvenItemList[index2].nPrice;
                    uiLabelScore.text = tempScore.ToString();
                }

                if (GridObj.transform.localPosition.x < fDeltaDis)
                {
                    GridObj.transform.localPosition = new Vector3(fDeltaDis, 0, 0);
                    ItemAni = false;
                    AniGrade();
                }
                else
                {
                    GridObj.transform.localPosition = new Vector3(GridObj.transform.localPosition.x - (Time.deltaTime * 500), 0, 0);
                }
            }
        }
    }

    /// <summary>
    /// Fills the child sprites named icon and item_grade of one copy; grades 1 to 4 pick a frame
    /// sprite and any other grade hides the frame.
    /// </summary>
    private void ItemSetting(GameObject obj, InvenItem item)
    {
        UISprite[] sprites = obj.GetComponentsInChildren<UISprite>(true);

        foreach (UISprite spr in sprites)
        {
            if (spr.name == "icon")
            {
                spr.spriteName = item.szIconName;
            }
            else if (spr.name == "item_grade")
            {
                switch (item.nGrade)
                {
                    default:
                        spr.gameObject.SetActive(false);
                        break;
                    case 1:
                        spr.spriteName = "MUI_itemgrade00";
                        break;
                    case 2:
                        spr.spriteName = "MUI_itemgrade01";
                        break;
                    case 3:
                        spr.spriteName = "MUI_itemgrade02";
                        break;
                    case 4:
                        spr.spriteName = "MUI_itemgrade03";
                        break;
                }
            }

        }
    }

    /// <summary>
    /// Descending by price: a positive result puts b first.
    /// </summary>
    int CompareScore(InvenItem a, InvenItem b)
    {
        return b.nPrice - a.nPrice;
    }

    /// <summary>
    /// Replaces any earlier TweenPosition so the old tween's finished handlers go with it. The
    /// label slides from x -400 to -60 in 0.3 seconds, then AniScore runs.
    /// </summary>
    private void AniEstimate()
    {
        uiLabelEstimate.text = tEstimatText;

        TweenPosition tween = uiLabelEstimate.gameObject.GetComponent<TweenPosition>();
        if (tween != null)
        {
            DestroyImmediate(tween);
        }

        tween           = uiLabelEstimate.gameObject.AddComponent<TweenPosition>();
        tween.from      = new Vector3(-400f, 0f, 0f);
        tween.to        = new Vector3(-60f, 0f, 0f);
        tween.duration  = 0.3f;
        tween.animationCurve    = curve;
        tween.onFinished.Add( new EventDelegate(AniScore) );
        
    }

    /// <summary>
    /// Shows the captured score and shrinks the label from twice its size to normal in 0.3 seconds
    /// before AniGrade runs.
    /// </summary>
    public void AniScore()
    {
        uiLabelScore.text = tScoreText;

        TweenScale tween = uiLabelScore.gameObject.GetComponent<TweenScale>();
        if (tween != null)
        {
            DestroyImmediate(tween);
        }

        tween = uiLabelScore.gameObject.AddComponent<TweenScale>();
        tween.from = new Vector3(2f, 2f, 1f);
        tween.to = new Vector3(1f, 1f, 1f);
        tween.duration = 0.3f;
        tween.animationCurve    = curve;
        tween.onFinished.Add( new EventDelegate(AniGrade) );
    }

    /// <summary>
    /// Shared last step of both paths: activates the grade sprite and shrinks it from five times
    /// its size in 0.2 seconds, then End runs.
    /// </summary>
    public void AniGrade()
    {
        uiSpriteGrade.gameObject.SetActive( true );

        TweenScale tween = uiSpriteGrade.gameObject.GetComponent<TweenScale>();
        if (tween != null)
        {
            DestroyImmediate(tween);
        }

        tween = uiSpriteGrade.gameObject.AddComponent<TweenScale>();
        tween.from = new Vector3(5f, 5f, 1f);
        tween.to = new Vector3(1f, 1f, 1f);
        tween.duration = 0.2f;
        tween.animationCurve = curve;
        tween.onFinished.Add( new EventDelegate(End) );
    }

    /// <summary>
    /// Delays the callback by 0.5 seconds so the stamped grade stays on screen first.
    /// </summary>
    private void End()
    {
        Invoke( "RunNextFunc", 0.5f );
    }

    private void RunNextFunc()
    {
        if( mfunc != null )
            mfunc();
    }

    /// <summary>
    /// Shows a score without animation. The format groups thousands and keeps a single 0, so
    /// 1234567 shows as 1,234,567 and 0 as 0; the group separator follows the current culture.
    /// </summary>
    public void SetEstimateData( int totalPoint, eEstimateType eType )   
    {
        if (uiLabelScore != null)
        {
            uiLabelScore.text = string.Format("{0:###,###,##0}", totalPoint);
        }

        SetRank( totalPoint,  eType );
    }

    public void SetDescEstimate( string szDesc )
    {
        if (uiLabelEstimate != null)
        {
            uiLabelEstimate.text = szDesc;
        }
    }

    /// <summary>
    /// Also resets the score to 0 and empties the estimate text, ready for a later reveal.
    /// </summary>
    public void SetDescription( string szDesc )
    {
        if (uiLabelDesc != null)
        {
            uiLabelDesc.text = szDesc;
        }

        if (uiLabelScore != null)
        {
            uiLabelScore.text = string.Format("{0:###,###,##0}", 0);
        }

        if (uiLabelEstimate != null)
        {
            uiLabelEstimate.text = string.Empty;
        }
    }

    public void SetRank( int totalPoint, eEstimateType eType )
    {
        if (!Managers.FamilyData.bIsEndDirect)
        {
            //정예화 했을때는 해당하지 않는다.
            uiSpriteGrade.gameObject.SetActive(true);
        }
        // Ranks map to grademark01 for the best (0) through grademark05 for the lowest (4).
        nMyRank = GetRank(totalPoint, eType);

        switch (nMyRank)
        {
            case 0:
                szSpriteName = "MUI_grademark01";
                break;
            case 1:
                szSpriteName = "MUI_grademark02";
                break;
            case 2:
                szSpriteName = "MUI_grademark03";
                break;
            case 3:
                szSpriteName = "MUI_grademark04";
                break;
            case 4:
                szSpriteName = "MUI_grademark05";
                break;
        }

        if (uiSpriteGrade != null)
        {
            uiSpriteGrade.spriteName = szSpriteName;
        }
    }

    /// <summary>
    /// Looks up thresholds by eType + 1 and returns the lowest rank, 4, if there is no row.
    /// Otherwise the first threshold the score reaches, highest first, gives the rank: with 800,
    /// 600, 400 and 200, a score of 500 gives 2 and 150 gives 4.
    /// </summary>
    private int GetRank( int totalPoint ,eEstimateType eType)
    {
        int rank = 0;

        GameTableStruct.RANK_TABLE sTable;
        if (Managers.table.m_tbl_Rank.TryGetValue((int)eType + 1, out sTable))
        {
            nRange_1 = sTable.nMinRank1;
            nRange_2 = sTable.nMinRank2;
            nRange_3 = sTable.nMinRank3;
            nRange_4 = sTable.nMinRank4;
        }
        else
        {
            return 4;
        }

        if (totalPoint >= nRange_1)
        {
            rank = 0;
        }
        else if (totalPoint >= nRange_2)
        {
            rank = 1;
        }
        else if (totalPoint >= nRange_3)
        {
            rank = 2;
        }
        else if (totalPoint >= nRange_4)
        {
            rank = 3;
        }
        else
        {
            rank = 4;
        }

        return rank;
    }

    /// <summary>
    /// Hides the grade and clears the labels and the pending texts, so a later AniScore shows
    /// nothing until AniNextTask captures new values.
    /// </summary>
    public void ActiveInit()
    {
        uiSpriteGrade.gameObject.SetActive(false);
        uiLabelDesc.text = string.Empty;
        uiLabelEstimate.text = string.Empty;
        uiLabelScore.text = string.Empty;

        tEstimatText = string.Empty;
        tScoreText = string.Empty;
    }

    /// <summary>
    /// Destroying the container also destroys the icon copies parented to it; clearing the field
    /// makes Update skip the scroll.
    /// </summary>
    public void GridObjDel()
    {
        if (GridObj != null)
        {
            Destroy(GridObj);
            GridObj = null;
        }
    }
}
