/*
 * Runs the options panel. Awake copies the saved option set into the working copy curOption, the
 * toggles and sliders edit that copy, and Show(false) writes it back, saves it and applies it. The
 * panel also hosts account actions: a migration-code request whose server reply comes back through
 * parserMC and fills a second message panel, unbinding an account, and restarting into migration
 * input. UpdateActive re-invokes itself every second and deactivates the panel once the procedure
 * state is neither GameRoom nor GameHouse. EscClose closes the innermost open layer first.
 */
using UnityEngine;

public class NGOption : MonoBehaviour
{
    public GameObject goButton1;
    public GameObject goButton3;
    public GameObject goButton4;
    public GameObject goButton6;
    public GameObject goButtonClose;
    public GameObject goButtonCancel;
    public GameObject goButtonOk;
    public GameObject goMsgRev;

    public GameObject dlg;
    public UILabel dlgText;

    /// <summary>
    /// Indices 0 and 1 both drive curOption.texQuality as opposites (high and low), index 2 drives
    /// haloEffect and index 4 drives chatmsg.
    /// </summary>
    public UIToggle[] toggle = new UIToggle[5];
    /// <summary>
    /// slider[0] is music volume; slider[1] is effect volume and also sets voice volume.
    /// </summary>
    public UISlider[] slider = new UISlider[2];

    public UILabel labelVersion;

    /// <summary>
    /// goMsg[0] asks for confirmation before requesting a migration code, and goMsg[1] shows the
    /// account and code that come back.
    /// </summary>
    public GameObject [] goMsg = new GameObject[2];
    public UILabel labelMsg1Msg;

    public UILabel labelMsg2ID;
    public UILabel labelMsg2Code;
    public UILabel labelMsg2Msg;
    public UILabel labelMsg2Date1;
    public UILabel labelMsg2Date2;

    public GameObject goBtnCancel;
    public GameObject goBtnOk1;
    public GameObject goBtnOk2;

    public GameObject goButtonInput;
    public GameObject goButtonPublish;
    public GameObject goButtonMigrate;
    public GameObject goButtonRegister;
    public GameObject goButtonUnRegister;

    /// <summary>
    /// Working copy of the options. Toggle changes reach Managers.FamilyData.option only in Accept,
    /// which runs when the panel is hidden; volume changes are also sent to the audio manager at
    /// once.
    /// </summary>
    private Option curOption = new Option();

    public UILabel labelMigrateCode;

    public UILabel labelGoogle;

    /// <summary>
    /// Chooses what funcOk does: 0 sends the block-account packet, 1 logs out and restarts;
    /// OpenDialog sets it.
    /// </summary>
    private int nDlgType;

    void Awake()
    {
        UIEventListener.Get(goButton1).onClick = funcInquire;
        UIEventListener.Get(goButton3).onClick = funcProlog;
        UIEventListener.Get(goButton4).onClick = funcCoupon;
        UIEventListener.Get(goButton6).onClick = funcStaff;
        UIEventListener.Get(goButtonClose).onClick = funcClose;
        UIEventListener.Get(goButtonCancel).onClick = funcCancel;
        UIEventListener.Get(goButtonOk).onClick = funcOk;
        UIEventListener.Get(toggle[0].gameObject).onClick = funcHighQulity;
        UIEventListener.Get(toggle[1].gameObject).onClick = funcLowQulity;
        UIEventListener.Get(toggle[2].gameObject).onClick = funcHaloEffect;
        UIEventListener.Get(toggle[4].gameObject).onClick = funcShowChatMsg;
        UIEventListener.Get(goButtonInput).onClick = funcInput;
        UIEventListener.Get(goButtonPublish).onClick = funcPublish;
        UIEventListener.Get(goButtonRegister).onClick = funcRegister;
        UIEventListener.Get(goButtonMigrate).onClick = funcMigrate;
        UIEventListener.Get(goButtonUnRegister).onClick = funcUnRegister;

        labelGoogle.text = string.Format(StringDefine.Get(2030001), KakaoManager.Instance.szServiceName);

        // Copied here so that Start can load the saved values into the controls.
        curOption.Copy(Managers.FamilyData.option);

        // The app version is filled in lazily when it is still empty, before the label reads it.
        if (AssetBundleManager.szCurAppVersion == string.Empty)
            AssetBundleManager.SetCurAppVersion();

        labelVersion.text = StringDefine.Get(158) + ": " + AssetBundleManager.szCurAppVersion;

        UIEventListener.Get(goBtnCancel).onClick = funcMCCancel;
        UIEventListener.Get(goBtnOk1).onClick = funcMCOk1;
        UIEventListener.Get(goBtnOk2).onClick = funcMCOk2;

        labelMsg1Msg.text = StringDefine.Get(2010002);
        labelMsg2Msg.text = StringDefine.Get(2010006);
        labelMsg2Date1.text = StringDefine.Get(2010007);
    }

    /// <summary>
    /// Sets the migrate flag and deletes the "playrecord" key before calling Managers.reStart, so
    /// both are in place when the restart runs.
    /// </summary>
    void funcInput(GameObject obj)
    {
        Managers.FamilyData.bIsMigrateProcess = true;

        PlayerPrefs.DeleteKey("playrecord");
        Managers.reStart();
    }

    void funcPublish(GameObject obj)
    {
        goMsg[0].SetActive(true);
    }

    void funcMigrate(GameObject obj)
    {
        NGMessageBox.Inst.Open(string.Empty, StringDefine.Get(186), NGMessageBox.eMessageBoxType.okey, null);
    }

    void funcRegister(GameObject obj)
    {
        NGMessageBox.Inst.Open(string.Empty, StringDefine.Get(186), NGMessageBox.eMessageBoxType.okey, null);
    }

    /// <summary>
    /// Asks for confirmation; only the okey result sends the unbind packet, built from the device
    /// ID and its length as measured by Managers.StrLength.
    /// </summary>
    void funcUnRegister(GameObject obj)
    {
        NGMessageBox.Inst.Open(
            StringDefine.Get(2030003),
            string.Format(StringDefine.Get(2030004), KakaoManager.Instance.szServiceName),
            NGMessageBox.eMessageBoxType.okeycancel,
            param =>
            {
                if (param == NGMessageBox.eMessageBoxType.okey)
                {
                    sendPck_BindAccountUnreg send = new sendPck_BindAccountUnreg();
                    send.sUUIDlen = (short)Managers.StrLength(Managers.FamilyData.szDeviceID);
                    send.szUUID = Managers.FamilyData.szDeviceID;

                    Managers.Packet.SendBindAccountUnreg(send);
                }
            });
    }

    void funcMCCancel(GameObject obj)
    {
        goMsg[0].SetActive(false);
    }

    /// <summary>
    /// The waiting image stays up until parserMC receives the server reply and hides it.
    /// </summary>
    void funcMCOk1(GameObject obj)
    {
        Managers.Packet.SendMigrateCode();
        UIManager.Inst.ngConnect.ShowWaittingImg(true);
    }

    /// <summary>
    /// The confirmation panel and waiting image are closed before the return code is checked, so
    /// any code other than 1 or 1001 leaves no panel open and nothing shown.
    /// </summary>
    public void parserMC(revPck_MigrateCode data)
    {
        goMsg[0].SetActive(false);
        UIManager.Inst.ngConnect.ShowWaittingImg(false);

        if (data.sReturnCode != 1 &&
            data.sReturnCode != 1001)
            return;

        // The runs of spaces are part of the label text and set the column spacing.
        labelMsg2ID.text = (StringDefine.Get(2010004) + " :            " + data.szAccount);
        labelMsg2Code.text = (StringDefine.Get(2010005) + " :     " + data.szCode);
        goMsg[1].SetActive(true);
    }

    void funcMCOk2(GameObject obj)
    {
        goMsg[1].SetActive (false);
    }

    /// <summary>
    /// Loads the working copy into the controls; toggle[1] gets the inverse of texQuality so
    /// exactly one quality toggle starts checked. Then it starts the once-a-second state check.
    /// </summary>
    void Start ()
    {
        slider[0].value=curOption.musicVolume;
        slider[1].value=curOption.effectVolume;

        toggle[0].value=curOption.texQuality;
        toggle[1].value = !curOption.texQuality;
        toggle[2].value=curOption.haloEffect;
        toggle[4].value=curOption.chatmsg;

        Invoke("UpdateActive", 1.0f);
    }

    /// <summary>
    /// A login with bIsGoogleLogin shows only the unregister button; otherwise migrate and register
    /// show. Show calls HideButtons right after this, which can hide migrate and register again on
    /// mobile.
    /// </summary>
    public void SetGoogleButtonVisible()
    {
        goButtonMigrate.SetActive(!Managers.FamilyData.bIsGoogleLogin);
        goButtonRegister.SetActive(!Managers.FamilyData.bIsGoogleLogin);
        goButtonUnRegister.SetActive(Managers.FamilyData.bIsGoogleLogin);
    }

    /// <summary>
    /// Reschedules itself every second while the state is GameRoom or GameHouse. Otherwise it
    /// deactivates the panel directly, without Show(false), so Accept and the ESC unregistration do
    /// not run on this path.
    /// </summary>
    void UpdateActive()
    {
        if (Managers.Procedure.CurrentState.name != "GameRoom" && Managers.Procedure.CurrentState.name != "GameHouse")
        {
            gameObject.SetActive(false);
            return;
        }

        Invoke("UpdateActive", 1.0f);
    }

    #region ESC
    /// <summary>
    /// Closes one layer per ESC press, innermost first: the confirmation dialog, then the credit
    /// view, then the panel itself.
    /// </summary>
    public void EscClose()
    {
        if (dlg && dlg.activeSelf)
        {
            funcCancel(null);
            return;
        }

        if (UIManager.Inst.ngCredit &&
            UIManager.Inst.ngCredit.gameObject.activeSelf)
        {
            UIManager.Inst.ngCredit.Show(false);
            return;
        }

        Show(false);
        return;
    }
    #endregion

    /// <summary>
    /// Registers EscClose with UIManager while shown and unregisters it when hidden. Showing
    /// refreshes button visibility; hiding commits the working options through Accept.
    /// </summary>
    public void Show(bool bShow)
    {
        gameObject.SetActive(bShow);
        UIManager.Inst.SetEscClose(UIManager.NGType.Option, bShow, EscClose);

        if (bShow)
        {
            SetGoogleButtonVisible();
            HideButtons();
        }
        else
        {
            Accept();
        }

    }

    void funcClose(GameObject go)
    {
        Show(false);
    }

    void funcInquire(GameObject go)
    {
        URLData.OpenURL(eURLData.urlQnA, "?kakao_user_id=" + Managers.FamilyData.Userid + "&os_kind=" + AssetBundleManager.Instance.szOperatingSystem + "&game_code=MPM");
    }

    void funcDropout(GameObject go)
    {
        OpenDialog(0);
    }

    void funcLogout(GameObject go)
    {
        OpenDialog(1);
    }

    void funcProlog(GameObject go)
    {
        Managers.FamilyData.bFirstGameConnect = false;
        UIManager.Inst.LoadPrologueManager();
    }

    void funcStaff(GameObject go)
    {
        UIManager.Inst.LoadCredit(true);
    }

    void funcHighQulity(GameObject go)
    {
        curOption.texQuality = toggle[0].value;
    }

    /// <summary>
    /// The low toggle stores its inverse, so after either click texQuality means "high selected".
    /// </summary>
    void funcLowQulity(GameObject go)
    {
        curOption.texQuality = !toggle[1].value;
    }

    void funcHaloEffect(GameObject go)
    {
        curOption.haloEffect = toggle[2].value;
    }

    void OnEnable()
    {
    }

    void funcShowChatMsg(GameObject go)
    {
        curOption.chatmsg = toggle[4].value;
    }

    /// <summary>
    /// Sets the audio manager's volume as well as curOption, so the new volume is heard before the
    /// options are accepted.
    /// </summary>
    public void funcMusicVolume()
    {
        curOption.musicVolume = slider[0].value;
        Managers.Audio._BGVolume = slider[0].value;
    }

    /// <summary>
    /// One slider sets both effect and voice volume.
    /// </summary>
    public void funcEffectVolume()
    {
        curOption.effectVolume = slider[1].value;
        Managers.Audio._effectVolume = slider[1].value;
        Managers.Audio.mVoiceVolume = slider[1].value;
    }

    void funcCancel(GameObject go)
    {
        dlg.SetActive(false);
    }

    /// <summary>
    /// Deactivates the whole options object first, then acts on nDlgType. Type 0 sends the
    /// block-account packet and clears entities and pets; type 1 clears them and restarts. The
    /// dialog is hidden in both cases.
    /// </summary>
    void funcOk(GameObject go)
    {
        //  Dropout
        gameObject.SetActive(false);
        if (nDlgType == 0)
        {
            Managers.Packet.sendBlockAccount();
            if (EntityMgr.Instance != null)
            {
                EntityMgr.Instance.RemoveEntityAll();
            }
            if (EntityMgr.Instance != null && EntityMgr.Instance.petContainer != null)
            {
                EntityMgr.Instance.petContainer.ClearAllPetObjs();
            }
        }

        //  logout
        else if (nDlgType == 1)
        {
            if (EntityMgr.Instance != null)
            {
                EntityMgr.Instance.RemoveEntityAll();
            }
            if (EntityMgr.Instance != null && EntityMgr.Instance.petContainer != null)
            {
                EntityMgr.Instance.petContainer.ClearAllPetObjs();
            }

            Managers.reStart();
        }
        dlg.SetActive(false);
    }

    void funcCoupon(GameObject go)
    {
        URLData.OpenURL(eURLData.urlCoupon, "?userdata=" + Managers.FamilyData.Userid);
    }

    void funcMenual(GameObject go)
    {
        URLData.OpenURL(eURLData.urlMenual, null);
    }

    /// <summary>
    /// The type is stored before the text is chosen. Any value other than 0 or 1 keeps the previous
    /// text but still opens the dialog.
    /// </summary>
    void OpenDialog(int nType)
    {
        nDlgType = nType;
        if (nDlgType == 0)
        {

            dlgText.text = StringDefine.Get(132);
        }
        else if (nDlgType == 1)
        {
            dlgText.text = StringDefine.Get(122);
        }


        dlg.SetActive(true);
    }

    /// <summary>
    /// Copying must come before Save and Accept so that both work on the edited values.
    /// </summary>
    void Accept()
    {
        Managers.FamilyData.option.Copy(curOption);
        Managers.FamilyData.option.Save();
        Managers.FamilyData.option.Accept();
    }

    /// <summary>
    /// Empties three schedule-related PlayerPrefs keys and flushes them with PlayerPrefs.Save.
    /// </summary>
    public void ClearLastSchedlue()
    {
        PlayerPrefs.SetString("LastEdu", string.Empty);
        PlayerPrefs.SetString("LastAlba", string.Empty);
        PlayerPrefs.SetString("Cook_NoMoney", string.Empty);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// On iPhone and Android the migrate and register buttons are hidden and the label is blanked.
    /// Other platforms keep the visibility set by SetGoogleButtonVisible.
    /// </summary>
    void HideButtons()
    {
        switch (Application.platform)
        {
            case RuntimePlatform.IPhonePlayer:
            case RuntimePlatform.Android:
                goButtonMigrate.SetActive(false);
                goButtonRegister.SetActive(false);
                labelGoogle.text = string.Empty;
                break;
        }
    }
}
