/*
 * Drives the monthly schedule screen. Awake wires the buttons and quick-menu sprites to handlers,
 * and Init or ShortCut opens the screen. Each move between screens goes through ChangeState: it
 * hides every panel and the tooltip, ActiveMenu shows the panel for the new eMenuState, and
 * SetSubMenuState sets the close/back buttons, quick menus and backgrounds to match. The picked
 * schedules live in the calendar's listSchedule. Confirm checks disease, misdeed and money before
 * the friend-select step. The start buttons check acting power (and rubies for the ruby start)
 * before StartSchedule sends the packets and hides the screen.
 */
using UnityEngine;
using System;

public class NGMonthlySchedule : MonoBehaviour
{
    /// <summary>
    /// Sprite names that UpdateQuickMenu swaps onto the Alba/Edu/Rest quick buttons, so the button
    /// for the open panel shows the active look.
    /// </summary>
    private const string szActiveSprite = "MiniButton03";
    private const string szDeActiveSprite = "MiniButton02";

    // Attribute
    public UIButton uiBtnClose;
    public UIButton uiBtnBack;
    public UIButton uiBtnConfirm;
    public UIButton uiBtnCancel;
    public UIButton uiBtnStart;
    public UIButton uiBtnRubyStart;

    public UILabel uiGoldLabel;
    public UILabel uiRubyLabel;
    public UILabel uiTiarraLabelCount;
    public UILabel uiTiarraLabel;
    public UILabel uiTotalCostLabel;
    public UILabel uiTotalTirraLabel;
    public UILabel uiStressLabel;
    public UILabel uiLabelQuestReward;
    public UILabel uiLabelQuestEmpty;

    public UISlider uiSliderStress;

    public UISprite uiSpriteBG;
    public UISprite uiSpriteBG_2;

    public GameObject albaQuickMenuObj;
    public GameObject fiendQuickMenuObj;
    public GameObject infoObj;

    // Quick Menu
    public UISprite uiSpriteAlbaQuick;
    public UISprite uiSpriteEduQuick;
    public UISprite uiSpriteRestQuick;

    // Panel
    public UIPanel uiMenuPanel;
    public UIPanel uiEduPanel;
    public UIPanel uiAlbaPanel;
    public UIPanel uiFieldPanel;
    public UIPanel uiRestPanel;
    public UIPanel uiQuestPanel;
    public UIPanel uiConfirmPanel;
    public UIPanel uiFriendPanel;

    // Children Calendar
    public NGCalendar ngCalendar;
    private NGMonthlyQuest ngMonthlyQuest;

    // Tooltipp
    public NGScheduleTooltip ngScheduleTooltip;

    public GameObject goCalendar;

    private bool bInitQuestPanel = false;

    /// <summary>
    /// Index written into schedule slot 1 when the "Cook_NoMoney" pref is "true". Init will not
    /// auto-run a pending schedule whose slot 1 holds this value.
    /// </summary>
    public static int COOK_NOMONEY_INDEX = 60001;
    /// <summary>
    /// funcConfirm shows the no-money notice when gold is at or below this and IsAllEducation is
    /// true, so 1500 gold triggers it and 1501 does not.
    /// </summary>
    public static int NOTICE_MONEY = 1500;

    [HideInInspector]
    public GameObject schedulePrefab;

    [HideInInspector]
    public GameObject scheduleRestPrefab;

    [HideInInspector]
    public GameObject scheduleFieldPrefab;

    /// <summary>
    /// Position and clip offset applied to each list panel every time ActiveMenu opens it, so a
    /// panel never keeps the scroll it had when last left.
    /// </summary>
    private Vector3 savedScrollPos = new Vector3(88.7f, 20.25f, 0);
	private Vector4 savedClipOffset = new Vector4(0, -5, 490, 545);

    /// <summary>
    /// Current screen. Only ChangeState writes it; funcBack, CreateScheduleList and SetSubMenuState
    /// read it.
    /// </summary>
    [HideInInspector]
    public eMenuState state;

    /// <summary>
    /// Screens of the schedule UI. None is the top menu; Edu, Alba, Field, Rest and Quest are list
    /// panels; Confirm and FriendSelect are the two steps before starting.
    /// </summary>
    public enum eMenuState
    {
        None = 0,
        Edu,
        Alba,
        Field,
        Rest,
        Quest,
        Confirm,
        FriendSelect,
    }

    public UIAtlas uiAtlasCommon;
    public UIAtlas uiAtlasEduAlba;
    public UIAtlas uiAtlasField;

    /// <summary>
    /// Registers click handlers once. The quick-menu sprites reuse funcAlba, funcEdu and funcRest,
    /// so they behave exactly like the main menu entries.
    /// </summary>
    void Awake()
    {
        UIEventListener.Get(uiBtnClose.gameObject).onClick = funcClose;
        UIEventListener.Get(uiBtnBack.gameObject).onClick = funcBack;
        UIEventListener.Get(uiBtnConfirm.gameObject).onClick = funcConfirm;
        UIEventListener.Get(uiBtnCancel.gameObject).onClick = funcCancel;
        UIEventListener.Get(uiBtnStart.gameObject).onClick = funcStart;
        UIEventListener.Get(uiBtnRubyStart.gameObject).onClick = funcRubyStart;

        UIEventListener.Get(uiSpriteAlbaQuick.gameObject).onClick = funcAlba;
        UIEventListener.Get(uiSpriteEduQuick.gameObject).onClick = funcEdu;
        UIEventListener.Get(uiSpriteRestQuick.gameObject).onClick = funcRest;

        if(uiBtnRubyStart != null)
        {
            Transform tr_IconText = uiBtnRubyStart.transform.FindChild("IconText");
            if(tr_IconText != null)
            {
                // The ruby cost comes from the same table lookup that funcRubyStart checks
                // against, so the label and the real charge stay in step; a cost of 5 shows "x5".
                int useRuby = TableHelper.GetUseRuby(8);
                tr_IconText.GetComponent<UILabel>().text = "x" + useRuby.ToString();
            }
        }
    }

    /// <summary>
    /// When the schedule popup is open, a single Esc closes only the popup and returns. Otherwise
    /// it closes the whole screen the same way the close button does.
    /// </summary>
    public void EscClose()
    {
        if (UIManager.Inst.ngSchedulePopup) //스케줄 팝업 있으면 바로 닫기 추가
        {
            if (UIManager.Inst.ngSchedulePopup.gameObject.activeSelf)
            {
                UIManager.Inst.ngSchedulePopup.funcClose(null);
                return;
            }
        }
        funcClose(null);
    }

    /// <summary>
    /// Opens the screen. When a next schedule is pending and its slot 1 is not COOK_NOMONEY_INDEX,
    /// the pending schedule is run instead and the screen is not shown at all.
    /// </summary>
    public void Init()
    {
        if(Managers.FamilyData.IsNextSchedule() && Managers.FamilyData.dwSchedule1 != COOK_NOMONEY_INDEX)
        {
            Managers.FamilyData.DoNextSchedule();
            return;
        }
        SetStatusInfo();

        if(goCalendar)
            goCalendar.SetActive(true);

        // Children Calendar
        if (ngCalendar != null)
        {
            // Rebuilds the calendar and drops any schedules picked in an earlier visit before the
            // menu appears.
            ngCalendar.InitCalendar();
            ngCalendar.ClearAllSchedule();
        }

        // ChangeState(None) turns the top menu on; ShowUI and SetEscClose are then called again
        // here with true.
        ChangeState(eMenuState.None);
        UIManager.Inst.ShowUI(UIManager.NGType.MonthlySchedule, true);
		UIManager.Inst.SetEscClose(UIManager.NGType.MonthlySchedule, true, EscClose);

        if(ngScheduleTooltip)
            ngScheduleTooltip.gameObject.SetActive(false);
    }

    /// <summary>
    /// The day prefab is kept inactive so the calendar can clone it without the template itself
    /// showing. A null calendar or null prefab leaves uiDayPrefab unchanged.
    /// </summary>
    public void SetDayPrefab(GameObject go)
    {
        if (ngCalendar != null && go != null)
        {
            go.SetActive(false);
            ngCalendar.uiDayPrefab = go;
        }
    }

    /// <summary>
    /// Looks up the quest component once; bInitQuestPanel stays false while uiQuestPanel is null,
    /// so SetQuest retries the lookup on its next call.
    /// </summary>
    private void InitQuestPanel()
    {
        if (uiQuestPanel != null)
        {
            ngMonthlyQuest = uiQuestPanel.gameObject.GetComponent<NGMonthlyQuest>();
            bInitQuestPanel = true;
        }
    }

    /// <summary>
    /// Shows the tooltip for a schedule index and hides the calendar in its place. The tooltip also
    /// gets the calendar's scheduled day count, which is 0 when there is no calendar.
    /// </summary>
    public void SetTooltip(int index)
    {
        if (ngScheduleTooltip != null)
        {
            ngScheduleTooltip.gameObject.SetActive(true);

            int schediusNum = 0;
            if(ngCalendar)
                schediusNum = ngCalendar.GetScheduleDays();

            ngScheduleTooltip.SetScheduleData(index, schediusNum);
        }

        if(goCalendar)
            goCalendar.SetActive(false);
    }

    /// <summary>
    /// Reverse of SetTooltip: hides the tooltip and shows the calendar again. ChangeState calls it
    /// on every state change.
    /// </summary>
    public void DeActiveTooltip()
    {
        if (ngScheduleTooltip != null)
        {
            ngScheduleTooltip.gameObject.SetActive(false);
        }

        if(goCalendar)
        {
            goCalendar.SetActive(true);
        }
    }

    public void SetSchedulePrefab(GameObject go)
    {
        schedulePrefab = go;
    }

    public void SetScheduleRestPrefab(GameObject go)
    {
        scheduleRestPrefab = go;
    }

    public void SetScheduleFieldPrefab(GameObject go)
    {
        scheduleFieldPrefab = go;
    }

    /// <summary>
    /// Refreshes the currency, acting power and stress displays. The format pattern groups
    /// thousands and keeps a single zero, so 1234567 prints "1,234,567" and 0 prints "0".
    /// </summary>
    private void SetStatusInfo()
    {
        if (uiGoldLabel != null)
            uiGoldLabel.text = String.Format("{0:###,###,##0}", Managers.FamilyData.gold);

        if (uiRubyLabel != null)
            uiRubyLabel.text = String.Format("{0:###,###,##0}", Managers.FamilyData.ruby);

        NGStatus.UpdateActingPower(uiTiarraLabelCount, uiTiarraLabel);

        // The ability value is cast to short before widening to int.
        int curStress = (short)Managers.FamilyData.child.ability.GetAbility( (int)HR.Stat.STRESS );

        if ( uiStressLabel != null )
            uiStressLabel.text = curStress.ToString();

        if ( uiSliderStress != null )
        {
            int max, min;
            NGEstimate.AbilityMax( (int)HR.Stat.STRESS, out max, out min );
            // Stress is cast to float before the division so the slider gets a fraction, not an
            // integer quotient: stress 30 with a max of 100 gives 0.3.
            uiSliderStress.value = (float)curStress / max;
        }

        // Re-queues itself one second later, so once called the labels keep refreshing while the
        // invoke chain runs.
        Invoke("SetStatusInfo", 1.0f);
    }

    /// <summary>
    /// Opens straight into a category list, skipping the top menu. The calendar is reset first,
    /// just as in Init. A type not matched below leaves state and panels as they were.
    /// </summary>
    public void ShortCut(byte type, int schType)
    {
        // Children Calendar
        if (ngCalendar != null)
        {
            ngCalendar.InitCalendar();
            ngCalendar.ClearAllSchedule();
        }

        gameObject.SetActive(true);
        SetStatusInfo();

        if (type == (byte)enSchCategory.SC_EDUCATION)
        {
            ChangeState(eMenuState.Edu);
        }
        else if (type == (byte)enSchCategory.SC_ALBA)
        {
            ChangeState(eMenuState.Alba);
        }
        else if (type == (byte)enSchCategory.SC_REST)
        {
            ChangeState(eMenuState.Rest);
        }
        else if (type == (byte)enSchCategory.SC_FIELD)
        {
            ChangeState(eMenuState.Field);
        }
    }

    /// <summary>
    /// Reports only this object's own active flag, not whether its parents are active.
    /// </summary>
    public bool IsActive()
    {
        if ( gameObject == null ) return false;
        return gameObject.activeSelf;
    }

    /// <summary>
    /// The order matters: every panel is hidden first, so exactly one panel for the new state ends
    /// up visible, and the tooltip is closed so the calendar is shown again.
    /// </summary>
    public void ChangeState( eMenuState change )
    {
        state = change;

        DeActiveAll();
        DeActiveTooltip();
        ActiveMenu( state, true );
    }

    /// <summary>
    /// Hides all panels plus both start buttons. ActiveMenu turns the start buttons back on only
    /// for FriendSelect.
    /// </summary>
    private void DeActiveAll()
    {
        uiMenuPanel.gameObject.SetActive( false );
        uiEduPanel.gameObject.SetActive( false );
        uiAlbaPanel.gameObject.SetActive( false );
        uiFieldPanel.gameObject.SetActive( false );
        uiRestPanel.gameObject.SetActive( false );
        uiQuestPanel.gameObject.SetActive( false );
        uiConfirmPanel.gameObject.SetActive( false );
        uiFriendPanel.gameObject.SetActive( false );
        uiBtnStart.gameObject.SetActive( false );
        uiBtnRubyStart.gameObject.SetActive( false );
    }

    /// <summary>
    /// Clears the calendar's schedules and the calendar itself, then deactivates the whole screen
    /// through the None branch of ActiveMenu. state is not reset here.
    /// </summary>
    private void funcClose( GameObject go )
    {
        Managers.Audio.PushButtonSnd();

        // Children Calendar
        if (ngCalendar != null)
        {
            ngCalendar.ClearAllSchedule();
            ngCalendar.ClearCalendar();
        }

        ActiveMenu(eMenuState.None, false);
    }

    /// <summary>
    /// Back steps one level: FriendSelect returns to Confirm, and Confirm clears the picked
    /// schedules before returning to the top menu. Any other state goes straight to the top menu.
    /// </summary>
    private void funcBack( GameObject go )
    {
        Managers.Audio.PushButtonSnd();
        if ( state == eMenuState.FriendSelect )
        {
            ChangeState( eMenuState.Confirm );
        }
        else if ( state == eMenuState.Confirm )
        {
            if ( ngCalendar != null )
            {
                ngCalendar.ClearAllSchedule();
            }
            ChangeState( eMenuState.None );
        }
        else
        {
            ChangeState( eMenuState.None );
        }
    }

    /// <summary>
    /// Turns on (or, with false, off) the part of the UI for curState. Confirm mode on the calendar
    /// is cleared first and set again only in the FriendSelect branch. The trailing SetSubMenuState
    /// uses the stored state field, not curState.
    /// </summary>
    private void ActiveMenu( eMenuState curState, bool bActive )
    {
        if ( ngCalendar != null )
        {
            ngCalendar.bConfirmMode = false;
        }

        switch ( curState )
        {
            case eMenuState.None:
                gameObject.SetActive( bActive );
                if ( uiMenuPanel )
                    uiMenuPanel.gameObject.SetActive( bActive );
                UIManager.Inst.ShowUI( UIManager.NGType.MonthlySchedule, bActive );
                UIManager.Inst.SetEscClose( UIManager.NGType.MonthlySchedule, bActive, EscClose );
                break;
            case eMenuState.Edu:
                if ( uiEduPanel != null )
                {
                    uiEduPanel.gameObject.SetActive( bActive );
                    // Each list panel is reset to the shared saved scroll position and clip before
                    // its list is rebuilt for the current state.
                    uiEduPanel.gameObject.transform.position = savedScrollPos;
                    uiEduPanel.clipOffset = savedClipOffset;

                    CreateScheduleList ( uiEduPanel.gameObject );
                }
                break;
            case eMenuState.Alba:
                if ( uiAlbaPanel != null )
                {
                    uiAlbaPanel.gameObject.SetActive( bActive );
                    uiAlbaPanel.gameObject.transform.position = savedScrollPos;
                    uiAlbaPanel.clipOffset = savedClipOffset;
                    
                    CreateScheduleList ( uiAlbaPanel.gameObject );
                }
                break;
            case eMenuState.Field:
                if ( uiFieldPanel != null )
                {
                    uiFieldPanel.gameObject.SetActive( bActive );
                    uiFieldPanel.gameObject.transform.position = savedScrollPos;
                    uiFieldPanel.clipOffset = savedClipOffset;

                    CreateScheduleList ( uiFieldPanel.gameObject );
                }
                break;
            case eMenuState.Rest:
                if ( uiRestPanel != null )
                {
                    uiRestPanel.gameObject.SetActive( bActive );
                    uiRestPanel.gameObject.transform.position = savedScrollPos;
                    uiRestPanel.clipOffset = savedClipOffset;
                    CreateScheduleList ( uiRestPanel.gameObject );
                }
                break;
            case eMenuState.Quest:
                if ( uiQuestPanel != null )
                {
                    uiQuestPanel.gameObject.SetActive( bActive );
                    uiQuestPanel.gameObject.transform.position = savedScrollPos;
                    uiQuestPanel.clipOffset = savedClipOffset;
                    SetQuest();
                }
                break;
            case eMenuState.Confirm:
                if ( uiConfirmPanel != null )
                {
                    uiConfirmPanel.gameObject.SetActive( bActive );
                }
                break;
            case eMenuState.FriendSelect:
                if ( uiBtnStart != null )
                {
                    uiBtnStart.gameObject.SetActive( bActive );
                }

                if ( uiBtnRubyStart != null )
                {
                    uiBtnRubyStart.gameObject.SetActive( bActive );
                }

                if ( ngCalendar != null )
                {
                    ngCalendar.bConfirmMode = true;
                }

                if ( uiFriendPanel != null )
                {
                    uiFriendPanel.gameObject.SetActive( bActive );
                    uiFriendPanel.gameObject.transform.position = savedScrollPos;
                    // The friend panel sits 5 units lower than the other panels and uses its own
                    // clip rectangle.
                    uiFriendPanel.gameObject.transform.position += new Vector3( 0, -5, 0 );
                    uiFriendPanel.clipOffset = new Vector4( 0, 10, 490, 480 );
                    InitFriendData();
                }
                break;
        }
        SetSubMenuState( state );
    }

    /// <summary>
    /// Close is shown only on the top menu and Back everywhere else. The Alba/Edu/Rest quick menu
    /// appears on those three lists and the field quick menu on Field. The info block shows on
    /// None, Confirm and Quest. The second background replaces the first only during FriendSelect.
    /// </summary>
    private void SetSubMenuState( eMenuState curState )
    {
        uiBtnClose.gameObject.SetActive(    (curState == eMenuState.None) );
        uiBtnBack.gameObject.SetActive(     (curState != eMenuState.None) );

        albaQuickMenuObj.SetActive(  ((curState == eMenuState.Alba) || (curState == eMenuState.Edu) || (curState == eMenuState.Rest)) );
        fiendQuickMenuObj.SetActive( (curState == eMenuState.Field) );

        infoObj.SetActive( ((curState == eMenuState.None) || (curState == eMenuState.Confirm) || (curState == eMenuState.Quest)) );
        uiSpriteBG.gameObject.SetActive( (curState != eMenuState.FriendSelect) );
        uiSpriteBG_2.gameObject.SetActive( (curState == eMenuState.FriendSelect) );

        UpdateQuickMenu( curState );
    }

    /// <summary>
    /// Marks the quick button of the current list as active and the other two inactive. Any other
    /// state leaves the sprite names as they were.
    /// </summary>
    private void UpdateQuickMenu( eMenuState curState )
    {

        switch ( curState )
        {
            case eMenuState.Alba:
                uiSpriteAlbaQuick.spriteName = szActiveSprite;
                uiSpriteEduQuick.spriteName = szDeActiveSprite;
                uiSpriteRestQuick.spriteName = szDeActiveSprite;
                break;
            case eMenuState.Edu:
                uiSpriteAlbaQuick.spriteName = szDeActiveSprite;
                uiSpriteEduQuick.spriteName = szActiveSprite;
                uiSpriteRestQuick.spriteName = szDeActiveSprite;
                break;
            case eMenuState.Rest:
                uiSpriteAlbaQuick.spriteName = szDeActiveSprite;
                uiSpriteEduQuick.spriteName = szDeActiveSprite;
                uiSpriteRestQuick.spriteName = szActiveSprite;
                break;
            default:
                break;
        }
    }

    private void funcEdu( GameObject go )
    {
        Managers.Audio.PushButtonSnd();
        ChangeState( eMenuState.Edu );
    }

    private void funcAlba( GameObject go )
    {
        Managers.Audio.PushButtonSnd();
        ChangeState( eMenuState.Alba );
    }

    private void funcField( GameObject go )
    {
        Managers.Audio.PushButtonSnd();
        ChangeState( eMenuState.Field );
    }

    private void funcRest( GameObject go )
    {
        Managers.Audio.PushButtonSnd();
        ChangeState( eMenuState.Rest );
    }

    public void funcQuest( GameObject go )
    {
        Managers.Audio.PushButtonSnd();
        ChangeState( eMenuState.Quest );
    }

    /// <summary>
    /// The checks run in a fixed order, and the first one that matches shows its popup without
    /// moving on. The disease and misdeed notices require stress above zero. Only when no check
    /// matches does the screen move to FriendSelect.
    /// </summary>
    private void funcConfirm( GameObject go )
    {
        Managers.Audio.PushButtonSnd();

        short curStress = 0;
        if ( Managers.FamilyData.child.ability.GetAbility( (int)HR.Stat.STRESS ) != null )
            curStress = (short)Managers.FamilyData.child.ability.GetAbility( (int)HR.Stat.STRESS );

        if ( Managers.FamilyData.child.Disease >= (int)ptResultPoint.RP_HEALTH_CHANGE && curStress > 0 )
        {
            DiseaseNotice();
        }
        else if ( Managers.FamilyData.child.Misdeed >= (int)ptResultPoint.RP_GOODBAD_CHANGE && curStress > 0 )
        {
            MisdeedNotice();
        }
        else if ( IsAllEducation() && Managers.FamilyData.gold <= NOTICE_MONEY )
        {
            NoMoneyNotice();
        }
        else
        {
            ChangeState( eMenuState.FriendSelect );
        }
    }

    private void funcCancel( GameObject go )
    {
        Managers.Audio.PushButtonSnd();

        if ( ngCalendar != null )
        {
            ngCalendar.ClearAllSchedule();
        }
    }

    /// <summary>
    /// Returns false as soon as one of the first three calendar entries has a category (index /
    /// 10000, e.g. 30012 → 3) equal to Albait or equal to 5. Returns true when the calendar or its
    /// list is null or holds fewer than three entries.
    /// </summary>
    private bool IsAllEducation()
    {
        if ( ngCalendar != null )
        {
            if ( ngCalendar.listSchedule != null )
            {
                if ( ngCalendar.listSchedule.Count >= 3 )
                {
                    for ( int i = 0; i < 3; i++ )
                    {
                        if ( ( ngCalendar.listSchedule[i].nIndex / 10000 ) == (byte)HR.ScheduleCategory.Albait || ( ngCalendar.listSchedule[i].nIndex / 10000 ) == 5 )
                        {
                            return false;
                        }
                    }
                }
            }
        }

        return true;
    }

    private void DiseaseNotice()
    {
        if ( UIManager.Inst.ngSchedulePopup != null )
        {
            UIManager.Inst.ngSchedulePopup.SetSickNotice();
        }
    }

    private void MisdeedNotice()
    {
        if ( UIManager.Inst.ngSchedulePopup != null )
        {
            UIManager.Inst.ngSchedulePopup.SetBadNotice();
        }
    }

    private void NoMoneyNotice()
    {
        if ( UIManager.Inst.ngSchedulePopup != null )
        {
            UIManager.Inst.ngSchedulePopup.SetNoMoneyNotice();
        }
    }

    /// <summary>
    /// Refreshes the friend list each time FriendSelect opens; the call is skipped if the panel has
    /// no NGFriendSelect component.
    /// </summary>
    private void InitFriendData()
    {
        NGFriendSelect fp = uiFriendPanel.gameObject.GetComponent<NGFriendSelect>();
        if ( fp != null )
        {
            fp.InitFriend();
        }
    }

    public void TiarraButton( GameObject go )
    {
        UIManager.Inst.ngShop.Show( NGShop.eShopTab.Tiara );
    }

    public void RubyButton( GameObject go )
    {
        UIManager.Inst.ngShop.Show( NGShop.eShopTab.Ruby );
    }

    public void GoldButton( GameObject go )
    {
        UIManager.Inst.ngShop.Show( NGShop.eShopTab.Gold );
    }

    /// <summary>
    /// Passes the current state so one NGScheduleCheck routine can fill whichever list panel is
    /// being opened. Panels without that component are left as they are.
    /// </summary>
    private void CreateScheduleList(GameObject panelGO)
    {
        if ( panelGO )
        {
            NGScheduleCheck ngScheduleCheck = null;
            ngScheduleCheck = panelGO.gameObject.GetComponent<NGScheduleCheck>();
            if ( ngScheduleCheck != null )
            {
                ngScheduleCheck.CreateScheduleList( panelGO, state );
            }
        }
    }

    /// <summary>
    /// Fills the quest panel and then sets the labels. At age 17 or above the empty label is shown
    /// and the reward label hidden. Below that age the reward text is shown only when the quest
    /// reward string is non-empty; otherwise both labels keep their last visibility.
    /// </summary>
    private void SetQuest()
    {
        if ( !bInitQuestPanel )
        {
            InitQuestPanel();
        }

        if ( ngMonthlyQuest != null )
        {
            ngMonthlyQuest.SetQuest();
        }

        if ( UIManager.Inst.ngQuest )
        {
            if ( Managers.FamilyData.child.age >= 17 )
            {
                if ( uiLabelQuestEmpty )
                {
                    uiLabelQuestEmpty.gameObject.SetActive( true );
                }

                if ( uiLabelQuestReward )
                {
                    uiLabelQuestReward.gameObject.SetActive( false );
                }
            }
            else
            {
                if ( UIManager.Inst.ngQuest.szQuestReward != String.Empty )
                {
                    if ( !uiLabelQuestReward.gameObject.activeSelf )
                    {
                        uiLabelQuestReward.gameObject.SetActive( true );
                    }

                    uiLabelQuestReward.text = UIManager.Inst.ngQuest.szQuestReward;
                }
            }
        }
    }

    /// <summary>
    /// Routes by category (index / 10000) to the Alba, Education or Leisure list and clears its
    /// selections. Other categories do nothing.
    /// </summary>
    public void DeSelectAllSchedule( int index )
    {
        if( index / 10000 == (byte)HR.ScheduleCategory.Albait )
        {
            if ( uiAlbaPanel )
            {
                NGScheduleCheck ngScheduleCheck = uiAlbaPanel.gameObject.GetComponent<NGScheduleCheck>();

                if ( ngScheduleCheck != null )
                {
                    ngScheduleCheck.DeSelectAll();
                }
            }
        }
        else if ( index / 10000 == (byte)HR.ScheduleCategory.Education )
        {
            if ( uiEduPanel )
            {
                NGScheduleCheck ngScheduleCheck = uiEduPanel.gameObject.GetComponent<NGScheduleCheck>();

                if ( ngScheduleCheck != null )
                {
                    ngScheduleCheck.DeSelectAll();
                }
            }
        }
        else if ( index / 10000 == (byte)HR.ScheduleCategory.Leisure )
        {
            if ( uiRestPanel )
            {
                NGScheduleCheck ngScheduleCheck = uiRestPanel.gameObject.GetComponent<NGScheduleCheck>();

                if ( ngScheduleCheck != null )
                {
                    ngScheduleCheck.DeSelectAll();
                }
            }
        }
    }

    /// <summary>
    /// With acting power below 1 the schedule does not start; the box offers the Tiara shop
    /// instead, and only OK opens it.
    /// </summary>
    private void funcStart( GameObject go )
    {
        Managers.Audio.PushButtonSnd();

        if ( Managers.FamilyData.child.actingPower < 1 )
        {
            NGMessageBox.Inst.Open( StringDefine.Get( 3500 ), StringDefine.Get( 145 ), NGMessageBox.eMessageBoxType.okeycancel, ( param ) =>
            {
                if ( param == NGMessageBox.eMessageBoxType.okey )
                {
                    UIManager.Inst.ngShop.Show( NGShop.eShopTab.Tiara );
                }
            } );
        }
        else
        {
            StartSchedule();
        }
    }

    /// <summary>
    /// Rubies are checked before acting power, so a player short on both sees the ruby message
    /// first.
    /// </summary>
    private void funcRubyStart( GameObject go )
    {
        Managers.Audio.PushButtonSnd();

        int useRuby = TableHelper.GetUseRuby(8);

        if ( Managers.FamilyData.ruby < useRuby )
        {
            NGMessageBox.Inst.Open( StringDefine.Get( 3500 ), StringDefine.Get( 146 ), NGMessageBox.eMessageBoxType.okeycancel, ( param ) =>
            {
                if ( param == NGMessageBox.eMessageBoxType.okey )
                {
                    UIManager.Inst.ngShop.Show( NGShop.eShopTab.Ruby );
                }
            } );
        }
        else if ( Managers.FamilyData.child.actingPower < 1 )
        {
            NGMessageBox.Inst.Open( StringDefine.Get( 3500 ), StringDefine.Get( 145 ), NGMessageBox.eMessageBoxType.okeycancel, ( param ) =>
            {
                if ( param == NGMessageBox.eMessageBoxType.okey )
                {
                    UIManager.Inst.ngShop.Show( NGShop.eShopTab.Tiara );
                }
            } );
        }
        else
        {
            StartScheduleRuby();
        }
    }

    /// <summary>
    /// The ruby-run packet is sent before the normal start sequence.
    /// </summary>
    private void StartScheduleRuby()
    {
        SendRubyRun();
        StartSchedule();
    }

    private void SendRubyRun()
    {
        if(Managers.Packet != null)
        {
            Managers.Packet.SendRubyScehdule();
        }
    }

    /// <summary>
    /// Sends the room position, the helper friend and the schedule packet in that order, then
    /// removes the calendar's day objects and hides the screen.
    /// </summary>
    public void StartSchedule()
    {
        Managers.Packet.SendUserRoomPosX();
        SendFriend();
        SendMonyhlySchedule();

        // Children Calendar
        if (ngCalendar != null)
        {
            ngCalendar.ClearAllDayObjects();
        }

        gameObject.SetActive(false);
    }
    /// <summary>
    /// Sends at most one helper: the first friend in the dictionary's enumeration order whose
    /// bAssistor is set. The flag is cleared so that friend is not sent again on the next start.
    /// </summary>
    private void SendFriend()
    {
        foreach ( FriendData friendData in Managers.FriendsData.dicAppFriendData.Values )
        {
            if ( friendData.bAssistor )
            {
                Managers.Packet.SendScheduleHelpInfo( friendData.szUserID, friendData.byGrade );
                friendData.bAssistor = false;
                break;
            }
        }
    }

    /// <summary>
    /// Builds the schedule packet from the calendar. A slot value of 0 marks it unfilled, so each
    /// non-null entry goes into the first slot still at 0.
    /// </summary>
    private void SendMonyhlySchedule()
    {
        sendPck_MonthlySchedule packet = new sendPck_MonthlySchedule();

        // X버튼으로 닫을 경우를 확인 하기위해
        if ( PlayerPrefs.GetString( "Cook_NoMoney" ) == "true" )
        {
            if ( ngCalendar != null )
            {
                // This loop starts at 1, so the first calendar entry is skipped and only two slots
                // are filled. For a list [A, B, C] the packet carries B and C in slots 1 and 2,
                // while FamilyData stores COOK_NOMONEY_INDEX, B, C.
                for ( int i = 1; i < ngCalendar.listSchedule.Count; i++ )
                {
                    if ( ngCalendar.listSchedule[i] != null )
                    {
                        if ( packet.dwSchedule1 == 0 )
                        {
                            packet.dwSchedule1 = ngCalendar.listSchedule[i].nIndex;
                        }
                        else if ( packet.dwSchedule2 == 0 )
                        {
                            packet.dwSchedule2 = ngCalendar.listSchedule[i].nIndex;
                        }
                    }
                }
            }

            Managers.FamilyData.dwSchedule1 = COOK_NOMONEY_INDEX;
            Managers.FamilyData.dwSchedule2 = packet.dwSchedule1;
            Managers.FamilyData.dwSchedule3 = packet.dwSchedule2;
        }
        else
        {
            // Children Calendar
            if (ngCalendar != null)
            {
                // Normal path: up to three non-null entries fill slots 1–3 in list order, and
                // FamilyData mirrors the packet exactly.
                for ( int i = 0; i < ngCalendar.listSchedule.Count; ++i )
                {
                    if ( ngCalendar.listSchedule[i] != null )
                    {
                        if ( packet.dwSchedule1 == 0 )
                        {
                            packet.dwSchedule1 = ngCalendar.listSchedule[i].nIndex;
                        }
                        else if ( packet.dwSchedule2 == 0 )
                        {
                            packet.dwSchedule2 = ngCalendar.listSchedule[i].nIndex;
                        }
                        else if ( packet.dwSchedule3 == 0 )
                        {
                            packet.dwSchedule3 = ngCalendar.listSchedule[i].nIndex;
                        }
                    }
                }
            }

            Managers.FamilyData.dwSchedule1 = packet.dwSchedule1;
            Managers.FamilyData.dwSchedule2 = packet.dwSchedule2;
            Managers.FamilyData.dwSchedule3 = packet.dwSchedule3;
        }

        // SetLastSchedule reads the FamilyData slots, so it has to run after they are written
        // above.
        SetLastSchedule();

        if(Managers.Packet != null)
        {
            Managers.Packet.sendMonthlySchedule( packet );
        }

        // Closes the screen, then clears the pref so the next send takes the normal path.
        ActiveMenu( eMenuState.None, false );

        PlayerPrefs.SetString( "Cook_NoMoney", string.Empty );
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Both keys are emptied first, so a category missing from this month leaves its key empty
    /// rather than stale. Later slots overwrite earlier ones: if slots 1 and 3 are both Albait,
    /// LastAlba ends up with slot 3.
    /// </summary>
    private void SetLastSchedule()
    {
        PlayerPrefs.SetString( "LastEdu", String.Empty );
        PlayerPrefs.SetString( "LastAlba", String.Empty );

        //일정 1번
        if ( Managers.FamilyData.dwSchedule1 / 10000 == (byte)HR.ScheduleCategory.Albait )
        {
            PlayerPrefs.SetString( "LastAlba", Managers.FamilyData.dwSchedule1.ToString() );
        }
        else if ( Managers.FamilyData.dwSchedule1 / 10000 == (byte)HR.ScheduleCategory.Education )
        {
            PlayerPrefs.SetString( "LastEdu", Managers.FamilyData.dwSchedule1.ToString() );
        }

        //일정 2번
        if ( Managers.FamilyData.dwSchedule2 / 10000 == (byte)HR.ScheduleCategory.Albait )
        {
            PlayerPrefs.SetString( "LastAlba", Managers.FamilyData.dwSchedule2.ToString() );
        }
        else if ( Managers.FamilyData.dwSchedule2 / 10000 == (byte)HR.ScheduleCategory.Education )
        {
            PlayerPrefs.SetString( "LastEdu", Managers.FamilyData.dwSchedule2.ToString() );
        }

        //일정 3번
        if ( Managers.FamilyData.dwSchedule3 / 10000 == (byte)HR.ScheduleCategory.Albait )
        {
            PlayerPrefs.SetString( "LastAlba", Managers.FamilyData.dwSchedule3.ToString() );
        }
        else if ( Managers.FamilyData.dwSchedule3 / 10000 == (byte)HR.ScheduleCategory.Education )
        {
            PlayerPrefs.SetString( "LastEdu", Managers.FamilyData.dwSchedule3.ToString() );
        }

        PlayerPrefs.Save();
    }

    /// <summary>
    /// Passes the age-limit change only to the Alba list's NGScheduleCheck; the other panels are
    /// not touched.
    /// </summary>
    public void BreakAgeLimit( byte byType )
    {
        if ( uiAlbaPanel )
        {
            NGScheduleCheck ngScheduleCheck = uiAlbaPanel.gameObject.GetComponent<NGScheduleCheck>();
            if ( ngScheduleCheck != null )
            {
                ngScheduleCheck.BreakAgeLimit(byType);
            }
        }
    }
}
