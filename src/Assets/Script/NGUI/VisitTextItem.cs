/*
 * Displays one guest-book entry. SetData fills the writer's name, message, local write time and
 * gender sprite, tints the background by the writer's relation to the owner, shows a best-friend
 * mark and a picture, and decides whether the delete button is visible. The delete button sends a
 * delete packet for this entry's dwID, addressed to the book owner. Tapping the writer area asks
 * for confirmation, then requests a visit to the writer's room and hides the guest-book window.
 * Both handlers use the writer and owner ids kept by SetData, so SetData must run before any
 * click.
 */
using UnityEngine;
using System;

public class VisitTextItem : MonoBehaviour 
{
    public UIEventListener	listenerDelete;
	public UIEventListener	listenerFriendRoom;

    public UILabel labelVisitName;
    public UILabel labelVisitText;
    public UILabel labelWriteTime;
    public UITexture texImage;
    public UISprite sprVisitTextBG;
    public UISprite sprGender;
    public UISprite sprBestFriend;
    public FriendData friendData;

    public  int	dwID;
    private  bool bProfileImgSet = false;
    private  string szWriterAccount;
    private  string szGuestBookOwner;
	
  
    
    void Awake()
    {
        listenerDelete.onClick = OnClickDelete;
		listenerFriendRoom.onClick = OnClickFriendRoom;

	}
    

	private void OnClickFriendRoom(GameObject ob)
	{
		// A visit is refused with a notice in ending mode, and silently ignored when already in a
		// friend's room or when the writer is the user.
		if (Managers.FamilyData.bEndingMode)
		{
			NGMessageBox.Inst.Open(string.Empty, StringDefine.Get(1404),
				NGMessageBox.eMessageBoxType.okey, null);
			return;
		}

		if (Managers.FriendRoomData.bIsFrienRoom)
			return;

		if( Managers.FriendsData.myData.szUserID  == szWriterAccount)
			return;


		if (Managers.Audio != null) Managers.Audio.PushButtonSnd();
		
		NGMessageBox.Inst.Open(string.Empty, string.Format(StringDefine.Get(15000), labelVisitName.text),
		NGMessageBox.eMessageBoxType.okeycancel, resultMsgBox_FriendInfomation);
	}


    

    void OnClickDelete(GameObject ob)
    {
        if (Managers.Audio != null) Managers.Audio.PushButtonSnd();

		sendPck_GuestBookTextDelete pck = new sendPck_GuestBookTextDelete();
		// In a friend's room the book belongs to that friend; otherwise it is the user's own.
		string szTarget = Managers.FriendRoomData.bIsFrienRoom ? szGuestBookOwner : Managers.FriendsData.myData.szUserID;
		// The id length goes as a byte ahead of the id string.
		pck.byTargetAccountLen = (byte)Managers.StrLength(szTarget);
		pck.szTargetAccount = szTarget;
		pck.dwID = dwID;
		Managers.Packet.SendGuestBookTextDelete(pck);
    }
    
    public void SetData(PckGuestBookText GBText, string szTargetUserID)
    {
        bProfileImgSet = false;
        dwID = GBText.dwID;
        // Subtracting the time from a fixed large number gives newer entries smaller names, e.g.
        // time 2,000,000,000 gives "Item 0100000000", so an ascending name sort lists the newest
        // first.
        this.gameObject.name = string.Format("Item {0:D10}", 2100000000 - GBText.dwTime);
        szWriterAccount = GBText.szWriterAccount;
        szGuestBookOwner = szTargetUserID;
        // 방문글쓰기 권한 - 방문 중이면 자기가 쓴 글만 지울 수 있게 해야됨
        if (!Managers.FriendRoomData.bIsFrienRoom)
        {
            // At home the user may delete any entry; while visiting, only entries they wrote.
            this.listenerDelete.gameObject.SetActive(true);
        }
        else
        {
            if (Managers.FriendsData.myData.szUserID == GBText.szWriterAccount)
            {
                this.listenerDelete.gameObject.SetActive(true);
            }
            else
            {
                this.listenerDelete.gameObject.SetActive(false);
            }
        }

        // 베스프친 표시
        sprBestFriend.gameObject.SetActive(false);

        // 배경색 결정
        if (szTargetUserID == GBText.szWriterAccount)
        {
            // White marks the owner's own posts, green marks listed friends of type 1 or 2, and
            // yellow marks writers missing from the friend list. A listed friend of any other type
            // keeps whatever tint the item already had.
            sprVisitTextBG.color = new Color(1, 1, 1, 1);
        }
        else
        {
            if (Managers.FriendsData.dicAppFriendData.ContainsKey(GBText.szWriterAccount))
            {

                this.friendData = Managers.FriendsData.dicAppFriendData[GBText.szWriterAccount];

                // 친구면..
                if (this.friendData.friendType == 1 || this.friendData.friendType == 2)
                {
                    sprVisitTextBG.color = new Color(0.38f, 0.83f, 0.75f, 1f);

                    // 베스트친구
                    if(this.friendData.revBF || this.friendData.sendBF)
                    {
                        sprBestFriend.gameObject.SetActive(true);
                    }
				}
            }
            else
            sprVisitTextBG.color = new Color(1, 0.92f, 0.62f, 1);
        }

        
        labelVisitName.text = GBText.szFamilyName;
        labelVisitText.text = GBText.szMessage;
        // dwTime is read as seconds since the Unix epoch in UTC and shown in the device's local
        // time zone.
        DateTime dt = new DateTime(1970, 1, 1, 0, 0, 0);
        dt = dt.AddSeconds(GBText.dwTime);

        DateTime dateValue = DateTime.SpecifyKind(dt, DateTimeKind.Utc);
        DateTime localTime = dateValue.ToLocalTime();

        labelWriteTime.text = localTime.ToString("yyyy.MM.dd HH:mm:ss");
        sprGender.spriteName = string.Format("MUI_rankfriend{0:D2}", GBText.bySex);

        if (Managers.FriendsData.myData.szUserID == GBText.szWriterAccount)
        {
            texImage.mainTexture = KakaoManager.Instance.GetProfileImg(GBText.szWriterAccount);
        }
        else
        {
            if (KakaoManager.Instance.dicProfileImg.ContainsKey(GBText.szWriterAccount))
            {
                texImage.mainTexture = KakaoManager.Instance.GetProfileImg(GBText.szWriterAccount);
            }
            else
            {
                // For a writer without a cached profile image, the icon comes from the preference
                // table keyed by the current friend room's byEmblem. The profile image is fetched
                // only when that lookup fails.
                GameTableStruct.PREFER_TABLE res;
                if (Managers.table.m_tbl_Prefer.TryGetValue(Managers.FriendRoomData.data.byEmblem, out res))
                {
                    AssetBundleManager.ObjectLoader.LoadObject(res.szIcon+"_png", (object param1, object param2) =>
                    {
                        Texture h = param1 as Texture;
                        if (h != null)
                        {
                            texImage.mainTexture = h;
                        }
                        else
                        {
                            texImage.mainTexture = KakaoManager.Instance.tempImg;
                        }
                    }
                        , res.dwIndex);
                }
                else
                {
                    texImage.mainTexture = KakaoManager.Instance.tempImg;
                    KakaoManager.Instance.GetProfileImg(GBText.szWriterAccount, TextImageSet);
                }
            }
        }


    }
    void resultMsgBox_FriendInfomation(NGMessageBox.eMessageBoxType param)
	{
		switch (param)
		{

		case NGMessageBox.eMessageBoxType.okey:
			{
                // The writer id is stored in a static on NGFriendInfo before the visit request is
                // sent.
                NGFriendInfo.szVisitButtonID = szWriterAccount;
                Managers.Packet.sendFriendVisit(szWriterAccount);

			    if (UIManager.Inst.ngGuestBook != null)
				     UIManager.Inst.ngGuestBook.Show(false);
            }
			break;


		}
	}

    void TextImageSet(string param)
    {
        // The placeholder is replaced only when the image is now available.
        Texture2D ImgProf = KakaoManager.Instance.GetProfileImg(param);
        if (ImgProf != null)
        {
            texImage.mainTexture = ImgProf;
        }
    }
}
