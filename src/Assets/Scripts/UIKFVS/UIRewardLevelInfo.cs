/*
 * Shows a festival game's score breakdown and progress toward the next reward level. Start wires
 * the close button and takes the ClayPMMBene from the same GameObject, so SetRewardLevelInfo works
 * only after Start has run. SetRewardLevelInfo sets the title and icons for the game, formats the
 * scores, and fills the progress bar from the reward row for level + 1.
 */
using UnityEngine;

public class UIRewardLevelInfo : NUIBase
{
    #region UI Variable Declaration
    public UILabel labelTitle;
    public UISprite sprIcon1;
    public UISprite sprIcon2;
    public UISlider progress_NextLevel;
    public UILabel txtNextLevelScore;
    public UILabel txtTotalScore;
    public UILabel txtBasicScore;
    public UILabel txtAddScore;
    public UILabel txtNextLevel;
    public UIButton bt_Close;
    #endregion

    #region UI Init
    private float zSort = -680f;
    private ClayPMMBene clayPMMBene;

    public override void Start()
    {
        base.Start();

        EventDelegate.Set(bt_Close.onClick, OnClose);

        this.clayPMMBene = GetComponent<ClayPMMBene>();

        Show(false);
    }
    #endregion

    #region UI Method
    public override void OnOpenEvent()
    {
        // Each time the popup opens, its panel is pinned at (123, 231) at zSort depth.
        this.biPanel.transform.localPosition = new Vector3(123, 231, zSort);
    }

    private void OnClose()
    {
        Show(false);
    }

	/// <summary>
	/// Any game other than PANGPANG or SESESE returns before a single label is touched.
	/// </summary>
	public void SetRewardLevelInfo(eKFGAME game, int basicscore, int addScore, int level)
	{
		if (game == eKFGAME.PANGPANG)
		{
			this.labelTitle.text = StringDefine.Get(135);	//킹덤 팡팡
			sprIcon1.spriteName = "MUI_menubtn24";
			sprIcon2.spriteName = "MUI_menubtn25";
		}
		else if (game == eKFGAME.SESESE)
		{
			this.labelTitle.text = StringDefine.Get(139);	// 킹덤샤샤
			sprIcon1.spriteName = "MUI_menubtn26";
			sprIcon2.spriteName = "MUI_menubtn27";
		}
		else
			return;

		// N0 adds group separators and no decimals, e.g. 12345 shows as "12,345" under a comma
		// culture.
		this.txtBasicScore.text = string.Format("{0:N0}", basicscore);
		this.txtAddScore.text = string.Format("{0:N0}", addScore);
		this.txtTotalScore.text = string.Format("{0:N0}", (basicscore + addScore));

        this.txtNextLevel.text = string.Empty;
        // With no row for the next level, the popup shows MAX and a full bar only when the level
        // is at least 40. Below 40, the next-level label stays empty and the score text and bar
        // keep their old values.
        int iLimit = 40;
        _FestivalRewardInfo nextLvInfo = this.clayPMMBene.GetPMMBeneInfo(level + 1);
        if (nextLvInfo != null)
        {
            this.txtNextLevel.text = nextLvInfo.wIndex.ToString();
            this.txtNextLevelScore.text = this.txtTotalScore.text + " / " + string.Format("{0:N0}", nextLvInfo.wScroe);
            // The bar value is total over the next level's score, e.g. 1,500 of 2,000 gives 0.75.
            this.progress_NextLevel.value = (float)(basicscore + addScore) / (float)(nextLvInfo.wScroe);
        }
        else if (level >= iLimit)
        {
            this.txtNextLevelScore.text = "MAX";
            this.progress_NextLevel.value = 1.0f;
        }
    }
    #endregion
}
