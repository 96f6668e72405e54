/*
 * Runs the town screen. Show toggles the panel, registers it with UIManager and its ESC handler,
 * and starts a once-per-second poll of the roulette's new-badge state. The button handlers play
 * the click sound and report an achievement event. They then open a sub-panel (hospital, church,
 * restaurant or roulette) and start its greeting dialog, or leave for home or the festival lobby
 * scene. Dialog scripts later call SetTownDialog with a split line whose second element is a
 * keyword; the keyword opens, runs or closes the church, hospital and restaurant panels and
 * usually advances the dialog.
 */
using UnityEngine;

public class NGTownMenu : MonoBehaviour
{
    /// <summary>
    /// Each MenuData pairs a button object (go) with its new-badge object (goNew); only the
    /// roulette and royal palace entries are touched in this class.
    /// </summary>
    public NGRoomMenu.MenuData btnToHome;
    public NGRoomMenu.MenuData btnHospital;
    public NGRoomMenu.MenuData btnCathedral;
    public NGRoomMenu.MenuData btnRoulette;
    public NGRoomMenu.MenuData btnRoyalPalace;
    public NGRoomMenu.MenuData btnRestaurent;
    public NGRoomMenu.MenuData btnKF_Lobby;
    /// <summary>
    /// Mirrors the last value passed to Show that got past its early return.
    /// </summary>
    public bool bNGUITownMenu;
    public static int CHURCH_MONEY = 200;
    public static int CHURCH_STAT = 20;
    public static int HOSPITAL_MONEY;
    /// <summary>
    /// Created in Start. Every button handler except OnBtnKF_Lobby first checks SafeTime.Safe and
    /// returns when it is false, then calls SetEnabled with 1 before acting.
    /// </summary>
    private SafeTime safeTime;

    void Start()
    {
        // Both new-badges start hidden; InvokeUpdate later turns the roulette badge on when
        // needed, while nothing here turns the royal palace badge back on.
        btnRoulette.goNew.SetActive(false);
        btnRoyalPalace.goNew.SetActive(false);
        safeTime = this.gameObject.AddComponent<SafeTime>();
    }

    public void EscClose()
    {
        // ESC does nothing while a dialog is showing. The menu only closes when the roulette panel
        // exists and is hidden, so with ngRoulette null, ESC never closes the menu.
        if (Managers.uiDialog.active == true) return;
        if (UIManager.Inst.ngRoulette)
        {
            if (UIManager.Inst.ngRoulette.gameObject.activeSelf == false)
                Show(false);
        }
    }	

    public void Show(bool bShow)
    {
        // Returning when the state already matches keeps ShowUI, SetEscClose and InvokeRepeating
        // from running twice for the same open.
        if (gameObject.activeSelf == bShow) return; 
        bNGUITownMenu = bShow;
        gameObject.SetActive(bShow);
        UIManager.Inst.ShowUI(UIManager.NGType.TownMenu, bShow);
        UIManager.Inst.SetEscClose(UIManager.NGType.TownMenu, bShow, EscClose);
        if (bShow == false) return;

        // After a 1 s delay, InvokeUpdate runs every second to keep the roulette badge in step
        // with IsNew.
        InvokeRepeating("InvokeUpdate", 1.0f, 1.0f);
    }

    public void InvokeUpdate()
    {
        // Skips when the roulette button or the roulette panel is missing; SetActive is only
        // called when the badge actually has to change state.
        if (btnRoulette.go && UIManager.Inst.ngRoulette != null)
        {
            if (UIManager.Inst.ngRoulette.IsNew())
            {
                if (btnRoulette.goNew.activeSelf == false)
                    btnRoulette.goNew.SetActive(true);
            }
            else
            {
                if (btnRoulette.goNew.activeSelf)
                    btnRoulette.goNew.SetActive(false);
            }
        }
    }

    public void OnBtnToHome()
    {
        if (SafeTime.Safe(safeTime) == false) return;
        SafeTime.SetEnabled(safeTime, 1);

        if (Managers.Audio != null)
            Managers.Audio.PushButtonSnd();

        // Home only hides the town menu, which also passes false to ShowUI and SetEscClose.
        Show(false);
    }

    public void OnBtnHospital()
    {
        if (SafeTime.Safe(safeTime) == false) return;
        SafeTime.SetEnabled(safeTime, 1);

        if (Managers.Audio != null)
            Managers.Audio.PushButtonSnd();
        NGAchievement.EventButtonClick(AchievementUIType.Town_Hospital);
        // The hospital panel opens only if UIManager holds one, but the greeting dialog starts
        // either way.
        if (UIManager.Inst.ngTownHospital)
            UIManager.Inst.ngTownHospital.gameObject.SetActive(true);

        Managers.uiDialog.SetDialog("Event_Town_Hospital_hi");
    }

    public void OnBtnCathedral()
    {
        if (SafeTime.Safe(safeTime) == false) return;
        SafeTime.SetEnabled(safeTime, 1);

        if (Managers.Audio != null)
            Managers.Audio.PushButtonSnd();
        NGAchievement.EventButtonClick(AchievementUIType.Town_Cathedral);
        if (UIManager.Inst.ngTownChurch)
            UIManager.Inst.ngTownChurch.gameObject.SetActive(true);

        Managers.uiDialog.SetDialog("Event_Town_Church_hi");
    }

    public void OnBtnRoulette()
    {
        if (SafeTime.Safe(safeTime) == false) return;
        SafeTime.SetEnabled(safeTime, 1);

        if (Managers.Audio != null)
            Managers.Audio.PushButtonSnd();
        NGAchievement.EventButtonClick(AchievementUIType.Town_Roulette);
        UIManager.Inst.ngRoulette.Show(true);
    }

    public void OnBtnRoyalPalace()
    {
        if (SafeTime.Safe(safeTime) == false) return;
        SafeTime.SetEnabled(safeTime, 1);

        if (Managers.Audio != null)
            Managers.Audio.PushButtonSnd();
        NGAchievement.EventButtonClick(AchievementUIType.Town_RoyalPalace);
        // The royal palace opens no panel; it clears the ManTalk menu flag and starts the
        // Personal_hi dialog.
        MenuMgr.ResetMenuFlag(MenuNewShift.ManTalk);
        Managers.uiDialog.SetDialog("Personal_hi");
    }

    public void OnBtnRestaurent()
    {
        if (SafeTime.Safe(safeTime) == false) return;
        SafeTime.SetEnabled(safeTime, 1);

        if (Managers.Audio != null)
            Managers.Audio.PushButtonSnd();
        NGAchievement.EventButtonClick(AchievementUIType.Town_Restaurant);
        if (UIManager.Inst.ngTownRestaurant)
            UIManager.Inst.ngTownRestaurant.gameObject.SetActive(true);

        Managers.uiDialog.SetDialog("Event_Town_Restaurant_hi");
    }

    public void OnBtnKF_Lobby()
    {
        // The festival lobby button has no SafeTime gate; the room X position is sent before the
        // scene load starts.
        Managers.Packet.SendUserRoomPosX();

        if (Managers.Audio != null)
            Managers.Audio.PushButtonSnd();
        NGAchievement.EventButtonClick(AchievementUIType.Town_KFestival);
        AssetBundleManager.Instance.LoadScene("PMO_KF_Lobby");

        Managers.Procedure.SetState(typeof(GameKingdomFestival));

        // The skip flag is set before ChangeBGM, so it is already true when the festival track is
        // requested.
        Managers.Audio._skipSettinBGM = true;
        Managers.Audio.ChangeBGM("BG_Event003");

        Show(false);

        Managers.FamilyData.dwCurSchedule = 70001; // Change Schedule Id(KingdomFestival)
        UIManager.Inst.ngEventFade.SceneInfoStart();
    }

    public void SetTownDialog(string[] splitTalk)
    {
        // Index 0 is not read. Index 1 is the keyword, compared in lower case, so "ChurchOpen" and
        // "churchopen" both hit the first case; unknown keywords do nothing.
        if (splitTalk.Length <= 1)
            return;

        string split = splitTalk[1].ToLower();
        switch (split)
        {
            case "churchopen":
                if (UIManager.Inst.ngTownChurch)
                    UIManager.Inst.ngTownChurch.gameObject.SetActive(true);
                Managers.uiDialog.NextData();
                break;
            // The church and hospital keywords only send their packets and do not call NextData,
            // so the dialog stays on this line until something else advances it.
            case "church":
                Managers.Packet.sendScheduleContribution();
                break;
            case "churchend":
                if (UIManager.Inst.ngTownChurch)
                    UIManager.Inst.ngTownChurch.funcClose();
                Managers.uiDialog.NextData();
                break;
            case "hospitalopen":
                if (UIManager.Inst.ngTownHospital)
                    UIManager.Inst.ngTownHospital.gameObject.SetActive(true);
                Managers.uiDialog.NextData();
                break;
            case "hospital":
                Managers.Packet.sendScheduleCure();
                break;
            case "hospitalend":
                if (UIManager.Inst.ngTownHospital)
                    UIManager.Inst.ngTownHospital.funcClose();
                Managers.uiDialog.NextData();
                break;
            case "restaurantopen":
                if (UIManager.Inst.ngTownRestaurant)
                    UIManager.Inst.ngTownRestaurant.gameObject.SetActive(true);
                Managers.uiDialog.NextData();
                break;
            // With a restaurant panel, the dialog is not advanced here; NGTownRestaurant.funcClose
            // calls NextData when the player answers. Without the panel, NextData runs at once so
            // the script keeps moving.
            case "restaurant":
                if (UIManager.Inst.ngTownRestaurant)
                {
                    UIManager.Inst.ngTownRestaurant.SetReatauranStart();
                    //음식 선택페이지에 표정 넣기.
                    if (Managers.uiDialog.curIndex < Managers.uiDialog.dialog.Count)
                    {
                        // The face comes from the talker of the current dialog entry, looked up in
                        // UIDialog.dicFace; if the talker has no entry, the face is left as it
                        // was.
                        if (Managers.uiDialog.dialog[Managers.uiDialog.curIndex] != null)
                        {
                            if (UIDialog.dicFace.ContainsKey(Managers.uiDialog.dialog[Managers.uiDialog.curIndex].talker))
                                UIManager.Inst.ngTownRestaurant.SetTexFace(UIDialog.dicFace[Managers.uiDialog.dialog[Managers.uiDialog.curIndex].talker]);
                        }
                    }
                }
                else
                    Managers.uiDialog.NextData();
                break;
            case "restaurantend":
                if (UIManager.Inst.ngTownRestaurant)
                    UIManager.Inst.ngTownRestaurant.funcClose();
                Managers.uiDialog.NextData();
                break;
        }
    }
}
