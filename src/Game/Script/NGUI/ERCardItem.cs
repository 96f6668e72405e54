/*
 * Shows one friend's row in an ending-score ranking. SetData fills the name, grade, gender sprite,
 * profile picture and the score with thousands separators, and SetRanking then chooses a medal
 * sprite or a rank number. Clicking any other user's row moves a highlight that is shared across
 * all ERCardItem instances through a static reference.
 */
using UnityEngine;

public class ERCardItem : MonoBehaviour 
{
	public UILabel labelRanking;
    public UILabel labelGrade;
    public UILabel labelFamilyName;
    public UILabel labelXP;
    public UITexture texImage;
    public UISprite sprBackground;
    public UISprite sprGender;
    public UISprite sprRankingBG;
    public UISprite sprFamilyGrade;
    public UIEventListener listenerFriend;
    public FriendData friendData;

    bool isMyData=false;
    static UISprite sprSelectedItem = null;

    void Awake()
    {
        listenerFriend.onClick = OnClickFriend;

    }

    void OnClickFriend(GameObject o)
    {
        Managers.Audio.PushButtonSnd();

        if (isMyData)
            return;

        //clear pre selection
        if (sprSelectedItem != null)
            sprSelectedItem.spriteName = "Mui_rankarea02";
        sprSelectedItem = sprBackground;
        if (sprSelectedItem != null)
            sprSelectedItem.spriteName = "Mui_rankarea01";
    }


    public void SetData(FriendData fd)
    {
        this.friendData = fd;
        // The user's own row starts highlighted and ignores clicks.
        isMyData = Managers.FamilyData.Userid == this.friendData.szUserID;

        if (isMyData)
        {
            gameObject.name = "Item";
            sprBackground.spriteName = "Mui_rankarea01";
        }
        else
        {
            gameObject.name = string.Format("Item {0:D7}", friendData.nTotalRank);
            sprBackground.spriteName = "Mui_rankarea02";
        }


        if (KakaoManager.Instance.dicProfileImg.ContainsKey(friendData.szUserID))
        {
            texImage.mainTexture = KakaoManager.Instance.GetProfileImg(friendData.szUserID);
        }
        else
        {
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
        labelXP.text = string.Format("{0:N0}",friendData.dwEndingScore);
    }

    /// <summary>
    /// Needs SetData to have run first, since it reads friendData.
    /// </summary>
    public void SetRanking(int rank)
    {
        // A zero score shows "-" with the plain mark whatever the rank. Ranks 1 to 3 get their own
        // sprite and an empty label, e.g. rank 2 gives "MUI_f_rankmark02", and higher ranks show
        // the number.
        if(friendData.dwEndingScore==0)
        {
            sprRankingBG.spriteName = "MUI_f_rankmark04";
            labelRanking.text = "-";
        }
        else if (rank < 4)
        {
            sprRankingBG.spriteName = string.Format("MUI_f_rankmark{0:D2}", rank);
            labelRanking.text = null;
        }
        else
        {
            sprRankingBG.spriteName = "MUI_f_rankmark04";
            labelRanking.text = rank.ToString();
        }
        // Renaming by rank replaces the name SetData gave, e.g. rank 7 becomes "Item 0000007".
        this.gameObject.name = string.Format("Item {0:D7}", rank);
    }
}
