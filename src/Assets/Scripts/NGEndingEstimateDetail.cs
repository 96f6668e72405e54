/*
 * Shows a detail panel for one ending category (daughter, wedding, job, item or total) on a shared
 * frame of title, description, grade markers and a score bar. Each Estimate* method activates the
 * root and its own panel and writes the shared texts. It then calls SetTotalProgressive with that
 * category's score and fills its panel from family data, game tables and the player inventory.
 * SetTotalProgressive places the five grade markers along the bar from rank table thresholds and
 * sets the result grade through NGEndingEstimateDetailCommon.SetGrade. Close hides the root and
 * every panel, so the next Estimate* call leaves only its own panel showing.
 */
using UnityEngine;

/// <summary>
/// Inspector-serialized group of the widgets that every category shares.
/// </summary>
[System.Serializable]
public class NGEndingEstimateDetailCommon
{
    public UILabel labelTitle = null;
    public UILabel labelEstimateDesc = null;
    public UIProgressBar progressBar = null;
    public UILabel labelProgressTotalScore = null;
    /// <summary>
    /// Five markers, placed by SetTotalProgressive at the S, A, B, C and D thresholds.
    /// </summary>
    public GameObject[] objGrade;
    public UISprite sprGradeResult = null;

    /// <summary>
    /// Maps S through D to grademark01 through grademark05, the same sprites NGEndingEstimate uses
    /// for ranks 0 to 4; any other rank leaves the sprite unchanged.
    /// </summary>
    public void SetGrade(eEstimateRank rank)
    {
        switch (rank)
        {
            case eEstimateRank.Rank_S:
                sprGradeResult.spriteName = "MUI_grademark01";
                break;
            case eEstimateRank.Rank_A:
                sprGradeResult.spriteName = "MUI_grademark02";
                break;
            case eEstimateRank.Rank_B:
                sprGradeResult.spriteName = "MUI_grademark03";
                break;
            case eEstimateRank.Rank_C:
                sprGradeResult.spriteName = "MUI_grademark04";
                break;
            case eEstimateRank.Rank_D:
                sprGradeResult.spriteName = "MUI_grademark05";
                break;
        }
    }
}

/// <summary>
/// One row of title, two descriptions and a bar, used by the daughter and total panels.
/// </summary>
[System.Serializable]
public class NGEEDetailItem
{
    public UILabel labelTitle = null;
    public UILabel labelDesc1 = null;
    public UILabel labelDesc2 = null;
    public UIProgressBar progressBar = null;
}

[System.Serializable]
public class NGEndingEstimateDetailDaughter
{
    public GameObject obj = null;

    /// <summary>
    /// EstimateDaughter writes rows 0 to 4, so five entries are needed.
    /// </summary>
    public NGEEDetailItem[] Item = new NGEEDetailItem[5];
}

/// <summary>
/// Wedding panel, filled from the wedding table row for the child's wedding id.
/// </summary>
[System.Serializable]
public class NGEndingEstimateDetailWedding
{
    public GameObject obj = null;
    public UILabel labelWeddingScore = null;
    public UILabel labelWeddingName = null;
    public UILabel labelTerms = null;
}

/// <summary>
/// Job panel, filled from the ending table row for the child's ending id.
/// </summary>
[System.Serializable]
public class NGEndingEstimateDetailJob
{
    public GameObject obj = null;

    public UILabel labelJobName = null;
    public UILabel labelJobRank = null;
    public UISprite sprJobRank = null;
    public UISprite sprJobRank2 = null;
    public UILabel lableJobTitle = null;
    public UILabel lableJobScore = null;
    public UILabel lableRankScore = null;
    public UILabel labelRankTerm = null;
}

/// <summary>
/// Item panel showing gold and the summed sell price of held and equipped items.
/// </summary>
[System.Serializable]
public class NGEndingEstimateDetailItem
{
    public GameObject obj = null;

    public UILabel labelItemDesc = null;
    public UILabel labelInvenMoney = null;
    public UILabel labelItemMoney = null;
}

[System.Serializable]
public class NGEndingEstimateDetailTotal
{
    public GameObject obj = null;

    public UILabel label_EggDesc = null;

    /// <summary>
    /// EstimateTotal writes rows 0 to 3.
    /// </summary>
    public NGEEDetailItem[] Item = new NGEEDetailItem[4];
}

public class NGEndingEstimateDetail : MonoBehaviour
{
    public NGEndingEstimateDetailCommon Common = null;

    public NGEndingEstimateDetailDaughter ngDaughter = null;
    public NGEndingEstimateDetailWedding ngWedding = null;
    public NGEndingEstimateDetailJob ngJob = null;
    public NGEndingEstimateDetailItem ngItem = null;
    public NGEndingEstimateDetailTotal ngTotal = null;

    void Start()
    {
    }

    void Update()
    {
    }

    /// <summary>
    /// Hides the root first and then each panel; each panel's obj must be assigned for this to run
    /// through.
    /// </summary>
    public void Close()
    {        
        gameObject.SetActive( false );

        ngDaughter.obj.SetActive(false);
        ngWedding.obj.SetActive(false);
        ngJob.obj.SetActive(false);
        ngItem.obj.SetActive(false);
        ngTotal.obj.SetActive(false);
    }

    public void SetTotal(string strTitle, string strTitleDesc)
    {

    }

    /// <summary>
    /// Marker x is a fraction of the bar background width: with a total of 1000, a width of 400 and
    /// nMinRank1 of 800, the S marker sits at x = 320. Only x changes, and every marker takes y and
    /// z from marker 0. With no rank row, nothing on the shared frame is updated.
    /// </summary>
    private void SetTotalProgressive( int totalPoint, eEstimateType eType )
    {
        int backWidth = Common.progressBar.backgroundWidget.width;

        GameTableStruct.RANK_TABLE sTable;
        if (Managers.table.m_tbl_Rank.TryGetValue((int)eType + 1, out sTable))
        {
            Vector3 v3 = Common.objGrade[0].transform.localPosition;
            v3.x = sTable.nMinRank1 / (float)sTable.dwTotalscore * backWidth;
            Common.objGrade[0].transform.localPosition = v3;
            v3.x = sTable.nMinRank2 / (float)sTable.dwTotalscore * backWidth;
            Common.objGrade[1].transform.localPosition = v3;
            v3.x = sTable.nMinRank3 / (float)sTable.dwTotalscore * backWidth;
            Common.objGrade[2].transform.localPosition = v3;
            v3.x = sTable.nMinRank4 / (float)sTable.dwTotalscore * backWidth;
            Common.objGrade[3].transform.localPosition = v3;
            v3.x = sTable.nMinRank5 / (float)sTable.dwTotalscore * backWidth;
            Common.objGrade[4].transform.localPosition = v3;

            Common.labelProgressTotalScore.text = string.Format("{0}/{1}", totalPoint, sTable.dwTotalscore);
            // The bar value is score over total, e.g. 650 of 1000 gives 0.65.
            Common.progressBar.value = totalPoint / (float)sTable.dwTotalscore;

            // Same threshold order as NGEndingEstimate.GetRank, so both screens give the same
            // grade for a score; nMinRank5 only positions the last marker.
            if (totalPoint >= sTable.nMinRank1)
            {
                Common.SetGrade(eEstimateRank.Rank_S);
            }
            else if (totalPoint >= sTable.nMinRank2)
            {
                Common.SetGrade(eEstimateRank.Rank_A);
            }
            else if (totalPoint >= sTable.nMinRank3)
            {
                Common.SetGrade(eEstimateRank.Rank_B);
            }
            else if (totalPoint >= sTable.nMinRank4)
            {
                Common.SetGrade(eEstimateRank.Rank_C);
            }
            else
            {
                Common.SetGrade(eEstimateRank.Rank_D);
            }
        }
    }

    public void EstimateDaughter()
    {
        gameObject.SetActive( true );
        ngDaughter.obj.SetActive(true);

        Common.labelTitle.text = StringDefine.Get(2004001);
        Common.labelEstimateDesc.text = StringDefine.Get(2004002);

        SetTotalProgressive( Managers.FamilyData.child.nDaughterScore, eEstimateType.Daughter );

        // Rows 0 to 3 show nDetailscore at positions 0, 1, 2 and 6, the listed values minus one.
        int[] n = new int[4] { 1, 2, 3, 7 };        

        GameTableStruct.LETTERSCORE_TABLE sTable;
        for (int i = 0; i < n.Length; ++i)
        {
            int nParam = Managers.FamilyData.child.nDetailscore[(int)n[i] - 1];
            ngDaughter.Item[i].labelDesc1.text = string.Format(StringDefine.Get(140), nParam);
        }

        //체술
        int nFighting = 0;
        // Sums abilities 61 to 69, nine values, each cast to short before adding.
        for (int i = 61; i < 70; ++i)
        {
            nFighting += (short)Managers.FamilyData.child.ability.GetAbility(i);
        }

        //마력
        int nElement = 0;
        // Sums abilities 31 to 44, fourteen values.
        for (int i = 31; i < 45; ++i)
        {
            nElement += (short)Managers.FamilyData.child.ability.GetAbility(i);
        }

        //Trainer
        ngDaughter.Item[0].labelDesc2.text = StringDefine.Get(2004003);
        ngDaughter.Item[0].labelTitle.text = Managers.FamilyData.child.ability.GetAbility(8).ToString();

        //Disease
        ngDaughter.Item[1].labelDesc2.text = StringDefine.Get(2004004);
        ngDaughter.Item[1].labelTitle.text = Managers.FamilyData.child.Disease.ToString();

        //Fight
        ngDaughter.Item[2].labelDesc2.text = StringDefine.Get(2004005);
        ngDaughter.Item[2].labelTitle.text = nFighting.ToString();

        //Element
        ngDaughter.Item[3].labelDesc2.text = StringDefine.Get(2004006);
        ngDaughter.Item[3].labelTitle.text = nElement.ToString();

        //크리스마스
        int nEnding = 0;

        GameTableStruct.PMO_ENDING_TABLE tEnding;

        // With no ending row nEnding stays 0, so the letter lookup uses key 0.
        if (Managers.table.m_tbl_Ending.TryGetValue(Managers.FamilyData.child.endingid, out tEnding))
        {
            // The letter key is 10 plus the ending's job type, e.g. job type 3 looks up 13.
            nEnding = 10 + tEnding.bJobType;
        }

        // Row 4 is filled only if a letter row exists, and it shows the largest of that row's
        // three points.
        if (Managers.table.m_tbl_LetterScore.TryGetValue( nEnding, out sTable ))
        {
            int nLetter = sTable.wPoint01;
            nLetter = Mathf.Max( nLetter, sTable.wPoint02 );
            nLetter = Mathf.Max(nLetter, sTable.wPoint03);


            ngDaughter.Item[4].labelDesc2.text = StringDefine.Get(2004007);
            ngDaughter.Item[4].labelTitle.text = sTable.szName;
            ngDaughter.Item[4].labelDesc1.text = string.Format(StringDefine.Get(140), nLetter);
        }
    }

    public void EstimateWedding()
    {
        gameObject.SetActive( true );
        ngWedding.obj.SetActive(true);

        Common.labelTitle.text = StringDefine.Get(2004008);
        Common.labelEstimateDesc.text = StringDefine.Get(2004009);

        SetTotalProgressive( Managers.FamilyData.child.nWeddingScore, eEstimateType.Wedding );

        GameTableStruct.WEDDING_TABLE tblWedding;
        if (Managers.table.m_tbl_Wedding.TryGetValue(Managers.FamilyData.child.weddingid, out tblWedding))
        {
            ngWedding.labelWeddingScore.text = tblWedding.nWeddingPoint.ToString();
            ngWedding.labelWeddingName.text = tblWedding.szWeddingName;
            ngWedding.labelTerms.text = tblWedding.szWeddingInfo;
        }
        else
        {
            // With no wedding row only the panel is hidden; the shared frame keeps what was
            // written above.
            ngWedding.obj.SetActive(false);
        }
    }

    public void EstimateJob()
    {
        gameObject.SetActive( true );
        ngJob.obj.SetActive(true);

        Common.labelTitle.text = StringDefine.Get(2004010);
        Common.labelEstimateDesc.text = StringDefine.Get(2004011);

        SetTotalProgressive( Managers.FamilyData.child.nJobScore, eEstimateType.Job );


        GameTableStruct.PMO_ENDING_TABLE tblEnding;
        if (Managers.table.m_tbl_Ending.TryGetValue(Managers.FamilyData.child.endingid, out tblEnding))
        {
            ngJob.labelJobName.text = tblEnding.szName;
            // Grade letter from GetGradeType followed by string 4511.
            ngJob.labelJobRank.text = GetGradeType( tblEnding.bEndingGradeType ) + StringDefine.Get( 4511 );
            // bJobRank is clamped and reversed for the sprite: 1 gives MUI_gradeicon03, 2 gives
            // 02, 3 or more gives 01, and 0 or below also gives 03.
            int nJobRank = Mathf.Clamp(tblEnding.bJobRank - 1, 0, 2);
            ngJob.sprJobRank.spriteName = string.Format("MUI_gradeicon{0:D2}", 2 - nJobRank + 1);
            ngJob.sprJobRank2.spriteName = ngJob.sprJobRank.spriteName;
            ngJob.lableJobTitle.text = StringDefine.Get(2004012);
            ngJob.lableJobScore.text = tblEnding.iFinalPoint.ToString();

            //이하점수들.
            ngJob.lableRankScore.text = (Managers.FamilyData.child.nJobScore - tblEnding.iFinalPoint).ToString();
            ngJob.labelRankTerm.text = tblEnding.szInfo;
        }
    }

    public void EstimateItem()
    {
        gameObject.SetActive( true );
        ngItem.obj.SetActive(true);

        Common.labelTitle.text = StringDefine.Get(2004013);
        Common.labelEstimateDesc.text = StringDefine.Get(2004014);

        SetTotalProgressive(Managers.FamilyData.child.nItemEndingScore, eEstimateType.Item);

        ngItem.labelItemDesc.text = StringDefine.Get(2004015);
        ngItem.labelInvenMoney.text = Managers.FamilyData.gold.ToString() + "G";
        int nItemMoney = 0;

        // The full sell price is summed here, not the tenth used by NGEndingEstimate's scrolling
        // row; items with no table row add nothing.
        foreach (EquipItem item in EntityMgr.Instance.playerInventory.InvenList.Values)
        {
            GameTableStruct.ITEM_TABLE tableItem;

            if (Managers.table.m_tbl_Item.TryGetValue(item.dwItemID, out tableItem))
            {
                nItemMoney += (int)tableItem.dwSellPrice;
            }
        }

        foreach (EquipItem item in EntityMgr.Instance.playerInventory.EquipItemList.Values)
        {
            GameTableStruct.ITEM_TABLE tableItem;

            if (Managers.table.m_tbl_Item.TryGetValue(item.dwItemID, out tableItem))
            {
                nItemMoney += (int)tableItem.dwSellPrice;
            }
        }

        ngItem.labelItemMoney.text = nItemMoney.ToString() + "G";
    }

    public void EstimateTotal()
    {
        gameObject.SetActive( true );
        ngTotal.obj.SetActive(true);

        Common.labelTitle.text = StringDefine.Get(2004016);
        Common.labelEstimateDesc.text = StringDefine.Get(2004017);

        // The total bar uses the thresholds of the Horoscope rank row.
        SetTotalProgressive( Managers.FamilyData.child.nTotalScore, eEstimateType.Horoscope );

        GameTableStruct.RANK_TABLE sTable;
        // Each row's bar divides its score by dwTotalscore from fixed rank rows 3, 2, 1 and 4 for
        // daughter, wedding, job and item; a missing row leaves that display row untouched.
        if (Managers.table.m_tbl_Rank.TryGetValue(3, out sTable))
        {
            ngTotal.Item[0].labelDesc1.text = StringDefine.Get(2004018);
            ngTotal.Item[0].labelTitle.text = Managers.FamilyData.child.nDaughterScore.ToString();
            ngTotal.Item[0].progressBar.value = Managers.FamilyData.child.nDaughterScore / (float)sTable.dwTotalscore;
        }

        if (Managers.table.m_tbl_Rank.TryGetValue(2, out sTable))
        {
            ngTotal.Item[1].labelDesc1.text = StringDefine.Get(2004019);
            ngTotal.Item[1].labelTitle.text = Managers.FamilyData.child.nWeddingScore.ToString();
            ngTotal.Item[1].progressBar.value = Managers.FamilyData.child.nWeddingScore / (float)sTable.dwTotalscore;
        }

        if (Managers.table.m_tbl_Rank.TryGetValue(1, out sTable))
        {
            ngTotal.Item[2].labelDesc1.text = StringDefine.Get(2004020);
            ngTotal.Item[2].labelTitle.text = Managers.FamilyData.child.nJobScore.ToString();
            ngTotal.Item[2].progressBar.value = Managers.FamilyData.child.nJobScore / (float)sTable.dwTotalscore;
        }

        if (Managers.table.m_tbl_Rank.TryGetValue(4, out sTable))
        {
            ngTotal.Item[3].labelDesc1.text = StringDefine.Get(2004021);
            ngTotal.Item[3].labelTitle.text = Managers.FamilyData.child.nItemEndingScore.ToString();
            ngTotal.Item[3].progressBar.value = Managers.FamilyData.child.nItemEndingScore / (float)sTable.dwTotalscore;
        }        

        ngTotal.label_EggDesc.text = StringDefine.Get(2004022);
    }

    /// <summary>
    /// Values 1 to 4 give S, A, B and C; anything else, including 0 and 5, gives D.
    /// </summary>
    private string GetGradeType( int gradeValue )
    {
        string szGrade = "D";
        switch (gradeValue)
        {
            case 1:
                        szGrade = "S";
                break;
            case 2:
                szGrade = "A";
                break;
            case 3:
                szGrade = "B";
                break;
            case 4:
                szGrade = "C";
                break;
        }

        return szGrade;
    }
}
