/*
 * Runs the friend info window. Awake hooks up the tab, sort, ranking and close buttons, and each
 * tab handler chooses which sub-panel is visible. OnClickFriendGame and OnClickFriendKakao each
 * show one PanelMyFriend list, filled from Managers.FriendsData.myData, along with the two sort
 * buttons. The invite and recommend tabs hide both lists and the sort buttons. The sort buttons
 * store the chosen order in friendSorting and then rebuild whichever list is active.
 */
using UnityEngine;

public class PanelFriendInfo : MonoBehaviour {
    
    public UIEventListener listenerFriendAll;
    public UIEventListener listenerFriendGame;
    public UIEventListener listenerFriendKakao;
    public UIEventListener listenerFriendInvite;
	public UIEventListener listenerFriendRecommand;
	
	public PanelMyFriend				panelMyFriend;
    public PanelMyFriend                panelMyFriendKakao;
    public PanelMyFriend                panelMyFriendGame;
    public PanelInvite					panelInvite;
    public PanelRecommendFriend         panelRecommendFriend;

    /// <summary>
    /// CommonTutorialToggleChange reads indices 0 and 1, so the array needs at least two entries.
    /// </summary>
    public UIToggle[] toggleChange = new UIToggle[2];

    public UIEventListener listenerClose;

    public UIEventListener		listenerRanking;

    /// <summary>
    /// Set to 0 by OnClickSortName and 1 by OnClickSortDay, just before the active list's
    /// InitFriendGrid runs.
    /// </summary>
    public int friendSorting = 0;
    public UIEventListener listenerSortName;
    public UIEventListener listenerSortDay;

    void Awake()
    {
        listenerRanking.onClick = OnClickRanking;

        InitPanelFriendInfo();
    }

    void OnEnable()
    {
    }

    /// <summary>
    /// Sets the toggle and makes the active sprite's alpha match straight away. When the value is
    /// true it also calls the listener's onClick, so that tab's handler runs as if clicked. It does
    /// nothing if the object has no UIToggle.
    /// </summary>
    void SetToggle(UIEventListener listener, bool value)
    {
        UIToggle uiToggle = listener.gameObject.GetComponent<UIToggle>();
        if (uiToggle)
        {
            uiToggle.value = value;
            uiToggle.activeSprite.alpha = value ? 1.0f : 0.0f;

            if(value)
            {
                listener.onClick(listener.gameObject);
            }
        }
    }

    void InitPanelFriendInfo()
    {
        listenerClose.onClick = OnClickClose;

        // Only the all, game and recommend tabs are hooked up here. OnClickFriendKakao and
        // OnClickFriendInvite are public but not assigned in this method.
        listenerFriendAll.onClick = OnClickFriendAll;
        listenerFriendGame.onClick = OnClickFriendGame;
		
		listenerFriendRecommand.onClick = OnClickFriendRecommand;

        listenerSortName.onClick = OnClickSortName;
        listenerSortDay.onClick = OnClickSortDay;

        // The game tab starts selected. This sets only the toggle value and does not run
        // OnClickFriendGame, so no list is filled yet.
        listenerFriendGame.gameObject.GetComponent<UIToggle>().value = true;

    }

    void OnClickClose(GameObject o)
    {
		Managers.Audio.PushButtonSnd();
        UIManager.Inst.ngFriendInfo.Show(false);
    }

    void OnClickGold(GameObject go)
    {
        Managers.Audio.PushButtonSnd();
        // The shop shortcuts act only while the procedure state is named GameRoom. In any other
        // state they play the click sound and return.
        if (Managers.Procedure.CurrentState.name != "GameRoom")
            return;
        UIManager.Inst.ngFriendInfo.Show(false);
        UIManager.Inst.ngShop.Show(NGShop.eShopTab.Gold);
    }

    void OnClickRuby(GameObject go)
    {
        Managers.Audio.PushButtonSnd();
        if (Managers.Procedure.CurrentState.name != "GameRoom")
            return;
        UIManager.Inst.ngFriendInfo.Show(false);
        UIManager.Inst.ngShop.Show(NGShop.eShopTab.Ruby);
    }

    void OnClickTiarra(GameObject go)
    {
        Managers.Audio.PushButtonSnd();
        if (Managers.Procedure.CurrentState.name != "GameRoom")
            return;
        UIManager.Inst.ngFriendInfo.Show(false);
        UIManager.Inst.ngShop.Show(NGShop.eShopTab.Tiara);
    }

	void OnClickRanking(GameObject o)
	{
        Managers.Audio.PushButtonSnd();
        UIManager.Inst.ngFriendInfo.Show(false);

        // Reuses the family info UI if it already exists; otherwise it asks UIManager to load it.
        if (UIManager.Inst.ngFamilyIInfo != null)
            UIManager.Inst.ngFamilyIInfo.Show(true);
        else
            UIManager.Inst.LoadFamilyInfo(true);
	}

    public void OnClickFriendAll(GameObject o)
    {
    }

    public void OnClickFriendGame(GameObject o)
    {
        panelInvite.gameObject.SetActive(false);
        panelRecommendFriend.gameObject.SetActive(false);

        panelMyFriendGame.gameObject.SetActive(true);
        // The game list is activated and then refreshed with the current friend data, while the
        // other list is hidden.
        panelMyFriendGame.UpdateFriend(Managers.FriendsData.myData);

        panelMyFriendKakao.gameObject.SetActive(false);

        listenerSortName.gameObject.SetActive(true);
        listenerSortDay.gameObject.SetActive(true);
    }

    public void OnClickFriendKakao(GameObject o)
    {
        panelInvite.gameObject.SetActive(false);
        panelRecommendFriend.gameObject.SetActive(false);

        panelMyFriendGame.gameObject.SetActive(false);

        panelMyFriendKakao.gameObject.SetActive(true);
        panelMyFriendKakao.UpdateFriend(Managers.FriendsData.myData);

        listenerSortName.gameObject.SetActive(true);
        listenerSortDay.gameObject.SetActive(true);
    }

    public void OnClickFriendInvite(GameObject o)
    {
        // Invite and recommend show no friend list, so the sort buttons are hidden with the lists.
        panelInvite.gameObject.SetActive(true);
        panelRecommendFriend.gameObject.SetActive(false);

        panelMyFriendGame.gameObject.SetActive(false);
        panelMyFriendKakao.gameObject.SetActive(false);

        listenerSortName.gameObject.SetActive(false);
        listenerSortDay.gameObject.SetActive(false);
    }

    public void OnClickFriendRecommand(GameObject o)
    {
        panelInvite.gameObject.SetActive(false);
        panelRecommendFriend.gameObject.SetActive(true);

        panelMyFriendGame.gameObject.SetActive(false);
        panelMyFriendKakao.gameObject.SetActive(false);

        listenerSortName.gameObject.SetActive(false);
        listenerSortDay.gameObject.SetActive(false);
    }

    public void OnClickSortName(GameObject o)
    {
        Managers.Audio.PushButtonSnd();
        friendSorting = 0;

        // Only lists whose GameObject is active are rebuilt. While invite or recommend is showing,
        // only friendSorting changes.
        if (panelMyFriendKakao.gameObject.activeSelf)
            panelMyFriendKakao.InitFriendGrid();

        if (panelMyFriendGame.gameObject.activeSelf)
            panelMyFriendGame.InitFriendGrid();
    }

    public void OnClickSortDay(GameObject o)
    {
        Managers.Audio.PushButtonSnd();
        friendSorting = 1;
        if (panelMyFriendKakao.gameObject.activeSelf)
            panelMyFriendKakao.InitFriendGrid();

        if (panelMyFriendGame.gameObject.activeSelf)
            panelMyFriendGame.InitFriendGrid();
    }

    /// <summary>
    /// Turns the first toggle off and the second on directly, without the sprite alpha update or
    /// click call that SetToggle does.
    /// </summary>
    public void CommonTutorialToggleChange()
    {
        toggleChange[0].value = false;
        toggleChange[1].value = true;
    }
}
