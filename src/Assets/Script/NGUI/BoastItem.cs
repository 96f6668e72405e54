/*
 * Shows one friend's row in a ranking list. SetData fills the labels, the grade and gender sprites
 * and the profile picture, and records whether the row is the logged-in user's own. Clicking any
 * other row highlights its background and restores the previously highlighted row through a static
 * reference shared by every BoastItem. The click then opens an OK/cancel message box with the
 * friend's family name, whose answer goes to resultMsgBox.
 */
using UnityEngine;

public class BoastItem : MonoBehaviour
{
    public UILabel labelGrade;
    public UILabel labelFamilyName;
    public UITexture texImage;
    public UISprite sprBackground;
    public UISprite sprGender;
    public UISprite sprFamilyGrade;
    public UIEventListener listenerFriend;

    bool isMyData;
    public FriendData friendData;
    /// <summary>
    /// Shared by all instances, so selecting one row can reset the background of whichever row was
    /// picked before; it is only reassigned in OnClickFriend.
    /// </summary>
    static UISprite sprSelectedItem = null;

    void Awake()
    {
        listenerFriend.onClick = OnClickFriend;
    }
    void OnClickFriend(GameObject o)
    {
        Managers.Audio.PushButtonSnd();

        // The user's own row cannot be selected and opens no dialog; isMyData is only meaningful
        // after SetData has run.
        if (isMyData)
            return;

        //clear pre selection
        if (sprSelectedItem != null)
            sprSelectedItem.spriteName = "Mui_rankarea02";
        sprSelectedItem = sprBackground;
        if (sprSelectedItem != null)
            sprSelectedItem.spriteName = "Mui_rankarea01";

        NGMessageBox.Inst.Open(string.Empty, 
		        string.Format(StringDefine.Get(12), 
                friendData.familyName),
		        NGMessageBox.eMessageBoxType.okeycancel,
                resultMsgBox);
    }
    public void SetData(FriendData fd)
    {
        this.friendData = fd;
        // This comparison with the logged-in user id decides both the object name and the starting
        // background below.
        isMyData = Managers.FamilyData.Userid == this.friendData.szUserID;

        if (isMyData)
        {
            gameObject.name = "Item";
            sprBackground.spriteName = "Mui_rankarea01";
        }
        else
        {
            // Zero-padded to seven digits so names compare in the same order as ranks, e.g. rank
            // 42 gives "Item 0000042".
            gameObject.name = string.Format("Item {0:D7}", friendData.nTotalRank);
            sprBackground.spriteName = "Mui_rankarea02";
        }


        if (KakaoManager.Instance.dicProfileImg.ContainsKey(friendData.szUserID))
        {
            texImage.mainTexture = KakaoManager.Instance.GetProfileImg(friendData.szUserID);
        }
        else
        {
            // A placeholder shows until the download finishes; the callback then reads the cached
            // image by the id it is given.
            texImage.mainTexture = KakaoManager.Instance.tempImg;
            KakaoManager.Instance.GetProfileImg(friendData.szUserID, friendData.szImgUrl, (string param) =>
            {
                texImage.mainTexture = KakaoManager.Instance.GetProfileImg(param);
            });
        }

        labelFamilyName.text = friendData.familyName;
        labelGrade.text = Managers.FriendsData.GetStringGrade(friendData.byGrade);
        sprFamilyGrade.spriteName = string.Format("MUI_markfamily{0:D2}", friendData.byGrade);
        sprGender.spriteName = string.Format("MUI_rankfriend{0:D2}", friendData.bySex);
    }

    static void resultMsgBox(NGMessageBox.eMessageBoxType param)
    {
        if (Managers.Audio != null) Managers.Audio.PushButtonSnd();

        switch (param)
        {
            case NGMessageBox.eMessageBoxType.okey:
                {
                }
                break;
        }
    }
}
