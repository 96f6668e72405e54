/*
 * Pre-battle panel that picks a ranking entry when opened, waits for that user's feature reply,
 * and then lets the player start a battle. OnOpenEvent deselects the player's own entry. It then
 * either selects the first entry of the sesese sorter's list or sends a feature request for the
 * current selection, and disables the fight button. FriendFeature handles the reply: it keeps the
 * data only if the account matches the selection, fills the labels, and starts waiting for the
 * character load. Update re-enables the button after a timeout or once the customizer is ready.
 * OnFight passes the kept reply and selection to uiVs2.
 */
using UnityEngine;

public class UIKFVS1 : NUIBase
{
    public UIButton bt_Battle;
    public UILabel txt_Score;
    public UILabel txt_Name;
    public CharacterCustomizingEx characterCustomizingEx;
    public Camera friendCamera;
    public UIKFRanking uiRanking;
    public UIKFVS2 uiVs2;
    public NUIMessagePopup nuiMessagePopup;

    /// <summary>
    /// Applied as the local z position in Start.
    /// </summary>
    float zSort = -110f;

    //-----------------------------------------
    bool bWaitFriendFeature = false;
    /// <summary>
    /// Seconds left before the fight button is re-enabled anyway; only counts down while
    /// bWaitFriendFeature is set.
    /// </summary>
    float fTime_FriendFeature = 0f;


    /// <summary>
    /// Reply accepted for the current selection; OnFight only moves on to uiVs2 when this is
    /// non-null.
    /// </summary>
    revPck_KFFriendFeature recvData;
    KFScoreItem selectItem = null;
    /// <summary>
    /// Set at the end of FriendFeature and cleared by Update once the customizer reports Idle or
    /// Playing.
    /// </summary>
    bool bWaitCharacterCompleteLoad = false;

    //-----------------------------------------

    // Use this for initialization
    public override void Start ()
    {       
        base.Start();

		EventDelegate.Set(bt_Battle.onClick, OnFight);

		Show(false);
		transform.localPosition = new Vector3(0f, 0f, zSort);
	}
	
	// Update is called once per frame
	public override void Update() 
	{
        if(bWaitFriendFeature)
        {
            fTime_FriendFeature -= Time.deltaTime;
            // With 3 seconds set at 60 fps this fires after about 180 frames; SetButton(true)
            // clears bWaitFriendFeature, so it fires once.
            if(fTime_FriendFeature < 0f)
            {
                //network time out
                //Fight Button 보이게...
                SetButton(true);
            }
        }

        if(bWaitCharacterCompleteLoad)
        {
            if (characterCustomizingEx.play == CharacterCustomizingEx.ePlay.Idle || characterCustomizingEx.play == CharacterCustomizingEx.ePlay.Playing)
            {
                bWaitCharacterCompleteLoad = false;

                // Only re-enables if still waiting; if the timeout already re-enabled the button,
                // there is nothing left to do.
                if (bWaitFriendFeature)
                {
                    SetButton(true);
                }
            }
        }
	}

    public override void OnOpenEvent()
    {
        // The player's own entry is not a valid opponent, so it is deselected first.
        if (uiRanking.select != null)
        {
            if (uiRanking.select.bMyGirl)
            {
                uiRanking.OnSelectItem(null);
            }
        }      

        if (uiRanking.select == null)
        {
            // Needs sorterSesese to have already built a non-empty list.
            uiRanking.OnSelectItem(uiRanking.sorterSesese.GetSortList()[0].gameObject);
            uiRanking.sorterSesese.cameraMove.TopOn();
            SetButton(false);
        }
        else
        {
            PacketHandler.Instance.send_KFFriendFeature(uiRanking.select.friendData.szUserID, uiRanking.select.txtCharacterName.text);
            SetButton(false);
        }

        // Clears the previous opening's character, camera, reply and labels so stale data is not
        // shown while waiting.
        characterCustomizingEx.ClearCharacter();
        characterCustomizingEx.friendCamera.gameObject.SetActive(false);
        characterCustomizingEx.friendCamera = friendCamera;

        recvData = null;
        txt_Score.text = string.Empty;
        txt_Name.text = string.Empty;
        bWaitCharacterCompleteLoad = false;        
    }

    public void SetButton(bool bEnable)
    {
        if (bEnable)
        {
            bWaitFriendFeature = false;
            fTime_FriendFeature = 0f;

            //Fight Button 보이게... 
            bt_Battle.isEnabled = true;
        }
        else
        {
            bWaitFriendFeature = true;
            // Three-second timeout counted down in Update.
            fTime_FriendFeature = 3f;

            //Fight Button 안보이게...
            bt_Battle.isEnabled = false;
        }        
    }

    public void FriendFeature(revPck_KFFriendFeature recv)
    {
        if (uiRanking.select == null)
            return;

        // The own entry needs no reply; recvData stays null, and OnFight rejects this selection
        // anyway.
        if (uiRanking.select.friendData.szUserID == Managers.FamilyData.Userid)
        {
            //내 거 선택
            recvData = null;
            selectItem = uiRanking.select;

            txt_Score.text = selectItem.friendData.GetKFScore(eKFGameType.SeSeSe).ToString();
            txt_Name.text = selectItem.GetFamilyName();
            characterCustomizingEx.friendCamera.gameObject.SetActive(true);
        }
        else
        {
            if (recv != null)
            {
                // Ignores a reply for any account other than the current selection.
                if (recv.strAccount == uiRanking.select.friendData.szUserID)
                {
                    recvData = recv;	//유저 정보
                    selectItem = uiRanking.select;	//상대편의 씨씨용 유저 정보

                    txt_Score.text = selectItem.friendData.GetKFScore(eKFGameType.SeSeSe).ToString();
                    txt_Name.text = selectItem.GetFamilyName();
                    characterCustomizingEx.friendCamera.gameObject.SetActive(true);
                }
                else
                {
                    recvData = null;
                    selectItem = null;
                    txt_Score.text = string.Empty;
                    txt_Name.text = string.Empty;

                    //친구가 매칭이 안되어있음 상대 캐리터같은거.. 
                    friendCamera.gameObject.SetActive(false);
                }
            }
            else
            {
                //친구한테 매칭하고 있는 경우
                recvData = null;
                selectItem = null;
                txt_Score.text = string.Empty;
                txt_Name.text = string.Empty;
                friendCamera.gameObject.SetActive(false);
            }
        }

        // Reached on every path after a selection exists, so Update can re-enable the button once
        // the character has loaded.
        bWaitCharacterCompleteLoad = true;
    }

    void OnFight()
    {
        ClaySoundManager.Inst.Play("click");

        if (uiRanking.select == null)
        {
            nuiMessagePopup.ShowMessage(StringDefine.Get(179), 0f , NUIMessagePopup.BT.OK);
            return;
        }

        if (uiRanking.select.friendData.szUserID == Managers.FamilyData.Userid)
        {
            nuiMessagePopup.ShowMessage(StringDefine.Get(180), 0f, NUIMessagePopup.BT.OK);
            return;
        }

        // Without an accepted reply, pressing the button does nothing.
        if (recvData != null)
        {
            characterCustomizingEx.friendCamera.gameObject.SetActive(false);
            uiRanking.Show(false);
            uiVs2.SetUserInfo(recvData, uiRanking.select);
            uiVs2.Show(true);
            Show(false);
        }
    }
}
