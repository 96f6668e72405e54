/*
 * Shows one schedule entry in the field list: map icon, map title, boss icon, boss-clear mark,
 * grade and a selection background. SetData works out the region from the schedule index and fills
 * the sprites from Managers.table. NGFieldPanel later overwrites selectedBT and nSubType and
 * enables or disables the entry. When enabled, a click hands the combined index and the map icon
 * name to the calendar and clears the selection of every entry in the panel.
 */
using UnityEngine;

public class NGFieldItem : MonoBehaviour
{
    private const string BG_NAME = "Mui_rankarea02";
    private const string BG_SELECT_NAME = "Mui_rankarea01";
    private const string BOSS_CLEAR_ICON = "MUI_schedulelmark02";
    private const string BOSS_NOT_CLEAR_ICON = "MUI_schedulelmark01";

    public UISprite bossIcon;
    public UISprite bossState;
    public UISprite fieldIcon;
    public UISprite fieldName;
    public UISprite uiSpriteGrade;
    public UISprite uiSpriteBackground;
    public UIEventListener uiListenerSetSchedule;

    [HideInInspector]
    public NGFieldPanel.BT selectedBT;

    public GameObject diableSprite;
    /// <summary>
    /// nScheduleIndex plus nSubType * 100 is the index sent to the calendar on click.
    /// </summary>
    public int nScheduleIndex;
    public int nSubType;

    /// <summary>
    /// Gate for SetSchedule; stays false until FieldEnable(true) is called.
    /// </summary>
    private bool bEnable;
    /// <summary>
    /// Map icon name passed to the calendar; SetFieldIcon overwrites it, with an empty string when
    /// selectedBT matches no case.
    /// </summary>
    private string szMapIcon = "UIiconmap01";

	void Awake()
	{
        if (uiListenerSetSchedule)
            uiListenerSetSchedule.onClick = SetSchedule;
	}

    public void FieldEnable(bool enable)
    {
        UIButtonMessage buttonEvent = GetComponent<UIButtonMessage>();
        if (buttonEvent != null)
            buttonEvent.enabled = enable;

        // diableSprite must be assigned; it is shown while the entry is disabled.
        diableSprite.SetActive(!enable);

        bEnable = enable;
    }

    /// <summary>
    /// 스케줄 인덱스.
    /// </summary>
    /// <param name="index"></param>
    public void SetData(int index)
    {
        nScheduleIndex = index;
        // Set first because SetFieldIcon, SetFieldName and SetBossIcon all switch on selectedBT.
        selectedBT = GetBTType(index);
        SetFieldIcon();
        SetFieldName();
        GameTableStruct.SCHEDULE_TABLE table = null;
        if (Managers.table.m_tbl_Schedule.TryGetValue(index, out table))
        {
            SetGrade(table.byclass);
            // byclass counts from 1 while SetBossIcon takes a zero-based stage, so class 1 becomes
            // stage 0.
            SetBossIcon(table.byclass - 1);

        }
        SetBossClear(false);
        SetSelect(false);
    }

    private NGFieldPanel.BT GetBTType(int index)
    {
        // E.g. 50203 gives 203 / 100 = 2, which is BT_SOUTH; a result outside 0 to 3 matches no
        // case below, leaving the icon and title names empty.
        int type = (index - 50000) / 100;
        return (NGFieldPanel.BT)type;
    }

    private void SetGrade(byte byGrade)
    {
        if (uiSpriteGrade != null)
            uiSpriteGrade.spriteName = string.Format("MUI_gradeicon{0:0#}", byGrade);
    }

    public void SetFieldIcon()
    {
        string iconName = string.Empty;
        switch (selectedBT)
        {
            case NGFieldPanel.BT.BT_EAST:
                iconName = "UIiconmap01";
                break;
            case NGFieldPanel.BT.BT_WEST:
                iconName = "UIiconmap02";
                break;
            case NGFieldPanel.BT.BT_SOUTH:
                iconName = "UIiconmap03";
                break;
            case NGFieldPanel.BT.BT_NORTH:
                iconName = "UIiconmap04";
                break;

        }
        szMapIcon = iconName;
        if (fieldIcon != null)
            fieldIcon.spriteName = iconName;
    }

    public void SetFieldName()
    {
        string spriteName = string.Empty;
        switch (selectedBT)
        {
            case NGFieldPanel.BT.BT_EAST:
                spriteName = "MUI_maptitle01";
                break;
            case NGFieldPanel.BT.BT_WEST:
                spriteName = "MUI_maptitle02";
                break;
            case NGFieldPanel.BT.BT_SOUTH:
                spriteName = "MUI_maptitle03";
                break;
            case NGFieldPanel.BT.BT_NORTH:
                spriteName = "MUI_maptitle04";
                break;
        }

        if (fieldName != null)
            fieldName.spriteName = spriteName;
    }

    /// <summary>
    /// 0- ~ 2를 파라미터로 받아오며, 3은 무조건 보스인 유니크관련 스테이지실행.
    /// </summary>
    /// <param name="stage"></param>
    public void SetBossIcon(int stage)
    {
		GameTableStruct.FIELDMAP_TABLE fieldMapTable = null;

        int fieldMapKey = 0;
        string iconName = string.Empty;
        switch (selectedBT)
        {
            case NGFieldPanel.BT.BT_EAST:
                // The key is the region base (0, 100, 200 or 300) plus stage + 1; e.g. BT_WEST at
                // stage 0 looks up 101, and a missing key falls back to that region's default
                // icon.
                fieldMapKey = (0 + fieldMapKey) + (stage + 1);
                if (Managers.table.m_tbl_FieldMap.TryGetValue(fieldMapKey, out fieldMapTable))
                    iconName = fieldMapTable.szFieldBossIcon;
                else
                    iconName = "UIiconwanted01";
                break;
            case NGFieldPanel.BT.BT_WEST:
                fieldMapKey = (100 + fieldMapKey) + (stage + 1);
				{
					if(Managers.table.m_tbl_FieldMap.TryGetValue(fieldMapKey, out fieldMapTable))
						iconName = fieldMapTable.szFieldBossIcon;
					else
						iconName = "UIiconwanted02";
				}
                break;
            case NGFieldPanel.BT.BT_SOUTH:
                fieldMapKey = (200 + fieldMapKey) + (stage + 1);
                if (Managers.table.m_tbl_FieldMap.TryGetValue(fieldMapKey, out fieldMapTable))
                    iconName = fieldMapTable.szFieldBossIcon;
                else
                    iconName = "UIiconwanted03";
                break;
            case NGFieldPanel.BT.BT_NORTH:
                fieldMapKey = (300 + fieldMapKey) + (stage + 1);
                if (Managers.table.m_tbl_FieldMap.TryGetValue(fieldMapKey, out fieldMapTable))
                    iconName = fieldMapTable.szFieldBossIcon;
                else
                    iconName = "UIiconwanted04";
                break;
        }

        if (bossIcon != null)
        {
            bossIcon.spriteName = iconName;
        }
    }

    private void SetBossClear(bool bClear)
    {
        if (bossState != null)
        {
            bossState.spriteName = bClear ? BOSS_CLEAR_ICON : BOSS_NOT_CLEAR_ICON;
        }
    }

    public void SetSelect(bool bSelect)
    {
        if (uiSpriteBackground != null)
            uiSpriteBackground.spriteName = bSelect ? BG_SELECT_NAME : BG_NAME;
    }

    public void SetSchedule(GameObject go)
    {
        if (!bEnable)
            return;

        if (UIManager.Inst.ngMonthlySchedule != null)
        {
            // E.g. nScheduleIndex 50101 with nSubType 2 sends 50301.
            UIManager.Inst.ngMonthlySchedule.ngCalendar.SetSchedule(nScheduleIndex + (nSubType * 100), szMapIcon);

            if (UIManager.Inst.ngMonthlySchedule.uiFieldPanel != null)
            {
                NGFieldPanel fieldPanel = UIManager.Inst.ngMonthlySchedule.uiFieldPanel.GetComponent<NGFieldPanel>();
                if(fieldPanel)
                    fieldPanel.DeSelectAll();
            }
            
            SetSelect(false);
        }
    }
}
