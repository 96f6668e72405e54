/*
 * One row in the pet help list, showing a friend's profile image, family name, grade and gender
 * from the FriendData passed to SetData. Clicking the row opens a confirmation box whose text
 * depends on friendType; on OK it sends a pet help request for that friend's user ID and closes
 * the list. Profile images come from a cache, with a placeholder shown while a missing one loads.
 */
using UnityEngine;

public class NGPetHelpItem : MonoBehaviour {
	public UILabel uiLabelGrade;
	public UILabel uiLabelFamilyName;
	public UITexture uiTextureImage;
	public UISprite uiSpriteBackground;
	public UISprite uiSpriteGender;
	public UISprite uiSpriteFamilyGrade;
	
	public FriendData friendData;
	public UIEventListener listenerFriend;

	void Awake()
	{
		if (listenerFriend)
			listenerFriend.onClick = OnClickFriend;
	}

	public void OnClickFriend(GameObject go)
	{
		if (null != friendData)
		{
			// friendType 1 uses message 1420 and every other type 1422; both callbacks do the same
			// work.
			if (friendData.friendType == 1)
				NGMessageBox.Inst.Open(string.Empty, string.Format(StringDefine.Get(1420), friendData.familyName), NGMessageBox.eMessageBoxType.okeycancel, (param) =>
				{
					// The button sound plays on any answer, the request only on okey.
					if (null != Managers.Audio)
						Managers.Audio.PushButtonSnd();

					if (param == NGMessageBox.eMessageBoxType.okey)
					{
						if (null != Managers.Packet)
							Managers.Packet.SendPetHelpRequest(friendData.szUserID);

						// funcClose ignores the row passed in and hides the whole list panel.
						CloseList();
					}
				});
			else
				NGMessageBox.Inst.Open(string.Empty, string.Format(StringDefine.Get(1422), friendData.familyName), NGMessageBox.eMessageBoxType.okeycancel, (param) =>
				{
					if (null != Managers.Audio)
						Managers.Audio.PushButtonSnd();

					if (param == NGMessageBox.eMessageBoxType.okey)
					{
						if (null != Managers.Packet)
							Managers.Packet.SendPetHelpRequest(friendData.szUserID);

						CloseList();
					}
				});
		}
	}

	void CloseList()
	{
		if (UIManager.Inst.ngPetHelpList != null)
			UIManager.Inst.ngPetHelpList.funcClose(gameObject);
	}

	public void SetData(FriendData fd)
	{
		// A null argument leaves the previous friend and display unchanged.
		if (fd == null)
			return;

		friendData = fd;

		if (uiSpriteBackground)
			uiSpriteBackground.spriteName = "Mui_rankarea02";

		SetIcon();
		SetName();
		SetGrade();
		SetFamilyGrade();
		SetGender();
	}

	void SetIcon()
	{
		// A cached image is used at once; otherwise the placeholder shows until the download
		// callback swaps it in.
		if (KakaoManager.Instance.dicProfileImg.ContainsKey(friendData.szUserID))
		{
			if (uiTextureImage)
				uiTextureImage.mainTexture = KakaoManager.Instance.GetProfileImg(friendData.szUserID);
		}
		else
		{
			if (uiTextureImage)
				uiTextureImage.mainTexture = KakaoManager.Instance.tempImg;

			KakaoManager.Instance.GetProfileImg(friendData.szUserID, friendData.szImgUrl, (param) =>
				{
					// The row may have lost its texture by the time the download finishes, hence
					// the check.
					if (uiTextureImage)
						uiTextureImage.mainTexture = KakaoManager.Instance.GetProfileImg(param);
				});
		}
	}

	void SetName()
	{
		if (uiLabelFamilyName)
			uiLabelFamilyName.text = friendData.familyName;
	}

	void SetGrade()
	{
		if (uiLabelGrade)
			uiLabelGrade.text = Managers.FriendsData.GetStringGrade(friendData.byGrade);
	}

	void SetFamilyGrade()
	{
		if (uiSpriteFamilyGrade)
			uiSpriteFamilyGrade.spriteName = string.Format("MUI_markfamily{0:D2}", friendData.byGrade);
	}

	void SetGender()
	{
		if (uiSpriteGender)
			uiSpriteGender.spriteName = string.Format("MUI_rankfriend{0:D2}", friendData.bySex);
	}
}
