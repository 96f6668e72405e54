/*
 * Shows one friend row in an invite list. SetData stores the friend, names the GameObject after
 * the family name, and shows a cached profile image, or a placeholder until the asynchronous fetch
 * calls back. The invite button is enabled only while bInviteMsg is false. Clicking it plays a
 * sound and opens an OK/cancel box that contains the family name.
 */
using UnityEngine;
using GameTableStruct;

public class InviteItem : MonoBehaviour
{
	public UILabel	labelGrade;
	public UILabel	labelFamilyName;
	public UITexture texImage;
	public UISprite sprGender;
	public UISprite sprFamilyGrade;
	public UIEventListener	listenerItem;
	public UIEventListener	listenerFriendInvite;
	public UISprite	sprBtnFriendInvite;
	public UIButton	btnFriendInvite;
	/// <summary>
	/// Static, so it is shared by every row. It holds the background button of the last clicked
	/// row, so OnClickItem can restore that row's normal sprite before highlighting the new one. As
	/// a result only one row is highlighted at a time.
	/// </summary>
	static UIButton btnSelectedItem;
	UIButton btnBackground;

	public FriendData friendData;

	void Awake()
	{
		listenerItem.onClick = OnClickItem;
		listenerFriendInvite.onClick = OnClickFriendInvite;
		btnBackground = GetComponent<UIButton>();
	}

	void OnClickItem( GameObject o )
	{
		if( btnSelectedItem != null )
			btnSelectedItem.normalSprite = "Mui_rankarea02";
		
		btnSelectedItem = btnBackground;
		if( btnSelectedItem != null )
			btnSelectedItem.normalSprite = "Mui_rankarea01";
	}

	void OnClickFriendInvite(GameObject go)
	{
		Managers.Audio.PushButtonSnd();
		NGMessageBox.Inst.Open(string.Empty, string.Format(StringDefine.Get(15038), friendData.familyName), NGMessageBox.eMessageBoxType.okeycancel, OnClickConfirm);
	}

	void OnClickConfirm(NGMessageBox.eMessageBoxType param)
	{
		if (param == NGMessageBox.eMessageBoxType.okey)
		{
		}
	}

	public void SetData(FriendData fd)
	{
		friendData = fd;
		gameObject.name = string.Format("Item {0}", friendData.familyName);
		
		if( KakaoManager.Instance.dicProfileImg.ContainsKey(friendData.szUserID) )
		{
			texImage.mainTexture = KakaoManager.Instance.GetProfileImg(friendData.szUserID);
		}
		else
		{
			texImage.mainTexture = KakaoManager.Instance.tempImg;
			// The callback receives the user ID and reads the image from the cache once the fetch
			// finishes.
			KakaoManager.Instance.GetProfileImg(friendData.szUserID, (param) =>
			{
				texImage.mainTexture = KakaoManager.Instance.GetProfileImg(param);
			});
		}

		labelFamilyName.text = friendData.familyName;
		UIManager.SetBtnEnable( btnFriendInvite, !friendData.bInviteMsg, true );
	}
}
