/*
 * Shows one help-out marker on a house furniture slot. The first SetData overload shows a work
 * icon, and its completion message uses the friend room owner's name. The second overload shows a
 * friend's portrait, gender mark and best-friend badge. Clicks go to the static delegates with
 * this item's type. SetResult fills the reward labels and starts a countdown that Update drains
 * while it fills the progress bar. At zero, SetReward shows the rewards and hides the item three
 * seconds later. An optional effect is loaded and destroyed on its own timer.
 */
using System;
using UnityEngine;

public class HelpOutItem : MonoBehaviour
{
    /// <summary>
    /// Seconds that fill the whole progress bar; this is also the countdown length used when
    /// SetResult gets no duration.
    /// </summary>
    public const float MAXTIME = 2f;
    public delegate void HelpOutFunction(int id);
    /// <summary>
    /// The static delegates are shared by every item. A null delegate makes the click do nothing.
    /// </summary>
    public static HelpOutFunction funcHelpOutStart = null;
    public delegate void BeHelpFunction(string userAccount, int id);
    public static BeHelpFunction funcBeHelpStart;
    public UISprite spriteWork;
    public UIProgressBar pbWork;
    public UITexture texImage;
    public UISprite sprBestFriend;
    public UISprite sprGender;
    public UILabel labelFamilyPoint;
    public UILabel labelTiara;
    /// <summary>
    /// Set to the table entry's id in the first overload and to the slot number in the second. It
    /// is passed to the delegates and used to place the effect.
    /// </summary>
    [HideInInspector]
    public int type;
    [HideInInspector]
    public string strAccount;
    [HideInInspector]
    public float fWork;
    /// <summary>
    /// Seconds until goEffect is destroyed.
    /// </summary>
    float fTimeEffect;
    GameObject goEffect;

    public void SetData(GameTableStruct.FURNITUREINFOPOS_TABLE tbl)
    {
        gameObject.SetActive(true);

        gameObject.name = tbl.szName;     
        transform.localPosition = new Vector3(tbl.fX, tbl.fY, tbl.fZ);
        transform.localScale = new Vector3(tbl.fScale, tbl.fScale, 0);

        spriteWork.gameObject.SetActive(true);
        spriteWork.spriteName = tbl.szHelpOutIcon;
        // Work-icon mode: the icon is shown and the portrait hidden. SetReward checks this icon to
        // decide whether to post the done message.
        texImage.gameObject.SetActive(false);

        strEffect = tbl.szHelpOutEffect;
        type = (int)tbl.dwID;
        string str = string.Empty;

        // Ids not listed leave str empty, so the done message is empty.
        switch ((UIIconType)tbl.dwID)
        {
            case UIIconType.BedSlot: { str = StringDefine.Get(17002); break; }   // 심부름 완료 시
            case UIIconType.FireplaceSlot: { str = StringDefine.Get(17001); break; }
            case UIIconType.TeaTableSlot: { str = StringDefine.Get(17004); break; }
            case UIIconType.EntranceSlot: { str = StringDefine.Get(17005); break; }
            case UIIconType.SofaSlot: { str = StringDefine.Get(17006); break; }
            case UIIconType.BookshelfSlot: { str = StringDefine.Get(17003); break; }
            case UIIconType.FlowerpotSlot: { str = StringDefine.Get(17009); break; }
            case UIIconType.TableSlot: { str = StringDefine.Get(17010); break; }
            case UIIconType.Window01Slot: { str = StringDefine.Get(17008); break; }
            case UIIconType.SinkSlot: { str = StringDefine.Get(17007); break; }
        }
        
        UIButton btn = spriteWork.gameObject.GetComponent<UIButton>();
        // Makes the button's normal sprite match the icon, so the button shows this icon when
        // idle.
        btn.normalSprite = spriteWork.spriteName;

        // The room owner's name fills the {0} placeholder of the looked-up string.
        strDoneMessage = string.Format(str, Managers.FriendRoomData.data.strName);
    }

    string strDoneMessage = string.Empty;
    string strEffect = string.Empty;

    public void SetData(GameTableStruct.FURNITUREINFOPOS_TABLE tblPos, string strAccount, int slot, FriendData friendData)
    {
        this.strAccount = strAccount;

        gameObject.SetActive(true);

        gameObject.name = tblPos.szName;

        // The sex value is padded to two digits to form the sprite name.
        sprGender.spriteName = string.Format("MUI_rankfriend{0:D2}", friendData.bySex);

        transform.localPosition = new Vector3(tblPos.fX, tblPos.fY, tblPos.fZ);
        transform.localScale = new Vector3(tblPos.fScale, tblPos.fScale, 0);

        // Portrait mode hides the work icon, so SetReward posts no chat message for this item.
        spriteWork.gameObject.SetActive(false);
        texImage.gameObject.SetActive(true);

        type = slot;

        // When friendType is 2, the portrait is the prefer-table icon instead of a profile image.
        if (friendData.friendType == 2)
        {
            GameTableStruct.PREFER_TABLE tblPrefer = null;
            if (Managers.table.m_tbl_Prefer.TryGetValue(friendData.byPrefer, out tblPrefer) == true)
            {
                // The icon loads asynchronously. A result that is not a Texture falls back to the
                // placeholder image.
                AssetBundleManager.ObjectLoader.LoadObject(tblPrefer.szIcon + "_png", (param1, param2) =>
                {
                    Texture tex = param1 as Texture;
                    if (tex != null)
                        texImage.mainTexture = tex;
                    else
                        texImage.mainTexture = KakaoManager.Instance.tempImg;
                }, tblPrefer.dwIndex);
            }
            else
            {
                texImage.mainTexture = KakaoManager.Instance.tempImg;
            }
        }
        else
        {
            // A cached profile image is used at once. Otherwise the placeholder shows until the
            // fetch callback returns a texture.
            if (KakaoManager.Instance.dicProfileImg.ContainsKey(friendData.szUserID))
            {
                texImage.mainTexture = KakaoManager.Instance.GetProfileImg(friendData.szUserID);
            }
            else
            {
                texImage.mainTexture = KakaoManager.Instance.tempImg;
                KakaoManager.Instance.GetProfileImg(friendData.szUserID, ( param ) =>
                {
                    Texture2D tex = KakaoManager.Instance.GetProfileImg(param);
                    if (tex != null)
                        texImage.mainTexture = tex;
                });
            }
        }

        // The badge depends on both flags: both set gives sprite 04, only sendBF gives 03, and any
        // other case hides the badge.
        if (friendData.revBF && friendData.sendBF)
        {
            sprBestFriend.spriteName = "MUI_rankfriend04";
            sprBestFriend.gameObject.SetActive(true);
        }
        else if(friendData.sendBF)
        {
            sprBestFriend.spriteName = "MUI_rankfriend03";
            sprBestFriend.gameObject.SetActive(true);
        }
        else
        {
            sprBestFriend.spriteName = null;
            sprBestFriend.gameObject.SetActive(false);
        }
    }

    void Update()
    {
        if (fWork > 0)
        {
            // The value is clamped at 0. For example, fWork 2 with deltaTime 0.5 gives 1.5, and
            // the bar shows 1 - 1.5/2 = 0.25.
            fWork = Mathf.Clamp(fWork - Time.deltaTime, 0, MAXTIME);
            pbWork.value = 1f - (fWork / MAXTIME);

            // The clamp makes fWork exactly 0, and the fWork > 0 check then stops further frames,
            // so SetReward runs once.
            if (fWork == 0)
            {
                SetReward();
            }
        }

        if (fTimeEffect > 0)
        {
            // The clamp caps the effect timer at 10 seconds, even when the particle duration plus
            // 1 is longer.
            fTimeEffect = Mathf.Clamp(fTimeEffect - Time.deltaTime, 0, 10f);
            if (fTimeEffect == 0)
            {
                Destroy(goEffect);
            }
        }
    }

    /// <summary>
    /// Called through Invoke three seconds after SetReward.
    /// </summary>
    public void InvokeHide()
    {
        gameObject.SetActive(false);
    }

    public void OnWork()
    {
        if (funcHelpOutStart != null)
        {
            funcHelpOutStart(type);
        }
    }

    public void OnWho()
    {
        if (funcBeHelpStart != null)
            funcBeHelpStart(strAccount, type);
    }

    /// <summary>
    /// Uses the default countdown of MAXTIME seconds.
    /// </summary>
    public void SetResult(byte byFamilyPoint, byte byTiara)
    {
        SetResult(byFamilyPoint, byTiara, MAXTIME);
    }

    public void SetResult(byte byFamilyPoint, byte byTiara, float fWork)
    {
        // A zero reward leaves the label empty, and SetReward only shows labels that have text.
        if (byFamilyPoint != 0)
        {
            labelFamilyPoint.text = "+" + byFamilyPoint.ToString();
        }
        else
        {
            labelFamilyPoint.text = string.Empty;
        }

        if (byTiara != 0)
        {
            labelTiara.text = "+" + byTiara.ToString();
        }
        else
        {
            labelTiara.text = string.Empty;
        }

        // A positive duration starts the countdown and a zero duration rewards at once. A negative
        // one only updates the labels.
        if (fWork > 0)
        {
            this.fWork = fWork;
            pbWork.gameObject.SetActive(true);

            // The effect loads only when the table gave an effect name.
            if (strEffect != string.Empty)
            {
                AssetBundleManager.ObjectLoader.LoadObject(strEffect, (param1, param2) =>
                {
                    if (param1 != null)
                    {
                        this.goEffect = UnityEngine.Object.Instantiate(param1 as UnityEngine.Object) as GameObject;
                        // Places the effect on the house slot that matches this item's type.
                        GameObject obj = EnvHouseCommon.EquipHouseSlots[(int)EnvHouseCommon.ConvertHouseSlot((UIIconType)this.type)];
                        if (obj)
                        {
                            if (this.goEffect)
                            {
                                this.goEffect.transform.position = obj.transform.position;
                            }
                        }
                        // Resets the timer, then sets it to the particle duration plus one second.
                        fTimeEffect = 0;
                        this.fTimeEffect += this.goEffect.GetComponent<Renderer>().particleSystem.duration + 1;
                    }
                });
            }
        }
        else if (fWork == 0)
        {
            SetReward();
        }
    }

    void SetReward()
    {
        // Only items in work-icon mode post the completion message.
        if (spriteWork.gameObject.activeSelf == true)
        {
            UIManager.Inst.ngChatting.SysMessage(strDoneMessage);
        }

        pbWork.gameObject.SetActive(false);
        spriteWork.gameObject.SetActive(false);
        texImage.gameObject.SetActive(false);

        if (labelFamilyPoint.text != string.Empty)
            labelFamilyPoint.gameObject.SetActive(true);

        if (labelTiara.text != string.Empty)
            labelTiara.gameObject.SetActive(true);

        // Hides the item after 3 seconds.
        Invoke("InvokeHide", 3);
    }
}
