/*
 * Shows one incoming friend invite and handles the accept-or-decline choice for it. SetData stores
 * the invite, fills the labels and gender sprite, and loads the preference icon asynchronously
 * into OnLoaded. A static sprSelectedItem shared by all rows keeps a single highlighted row. The
 * choice button opens an OK/cancel box, and eventBoxClick turns the result into an accept (1) or
 * decline (0) packet.
 */
using UnityEngine;
using System;

public class FriendInviteItem : MonoBehaviour 
{
	public UILabel		labelGrade;
	public UILabel 		labelFamilyName;
	public UITexture	texImage;

	public UISprite 	sprGender;
	public UISprite 	sprFriendType;
	public UISprite		sprBackground;
	/// <summary>
	/// Static, so it is shared by every FriendInviteItem.
	/// </summary>
	private static UISprite sprSelectedItem;

	public UIEventListener	listenerItem;
	public UIEventListener	listenerChoice;

	private revPck_FriendInviteList.FriendInviteInfo	inviteInfo;

	void Awake()
	{
		listenerItem.onClick = OnClickItem;
		listenerChoice.onClick = OnClickChoice;
	}

	void OnClickItem(GameObject o)
	{
		// Restores the previous row's background before highlighting this one.
		if (sprSelectedItem != null)
			sprSelectedItem.spriteName = "Mui_rankarea02";

		sprSelectedItem = sprBackground;
		
		if (sprSelectedItem != null)
			sprSelectedItem.spriteName = "Mui_rankarea01";
	}

	void OnClickChoice(GameObject o)
	{
		Managers.Audio.PushButtonSnd();
		NGMessageBox.Inst.Open("", StringDefine.Get(148), new Action<NGMessageBox.eMessageBoxType>(eventBoxClick), NGMessageBox.eMessageBoxType.okeycancel, new string[2] { StringDefine.Get(43), StringDefine.Get(31) });
	}

	public void SetData( revPck_FriendInviteList.FriendInviteInfo info )
	{
		inviteInfo = info;

		labelFamilyName.text = info.strFamilyName;
		labelGrade.text = Managers.FriendsData.GetStringGrade(inviteInfo.familyGrade);
		// For example, gender 1 gives "MUI_rankfriend01".
		sprGender.spriteName = string.Format("MUI_rankfriend{0:D2}", inviteInfo.gender);

		GameTableStruct.PREFER_TABLE tblPrefer = null;
		if(Managers.table.m_tbl_Prefer.TryGetValue((int)inviteInfo.prefer, out tblPrefer))
		{
			AssetBundleManager.ObjectLoader.LoadObject(tblPrefer.szIcon + "_png", OnLoaded, tblPrefer.dwIndex);
		}
	}

	void eventBoxClick(NGMessageBox.eMessageBoxType param)
	{
		if (param == NGMessageBox.eMessageBoxType.okey)
		{
			// Counts only entries whose type is Friend.
			int friendCnt = 0;
			foreach(var iter in Managers.FriendsData.dicAppFriendData)
			{
				if(iter.Value.friendType == FriendsData.emFriendsType.Friend)
					friendCnt++;
			}
		
			// Sends when friendCnt is at most 50. For example, 50 gives 49 < 50 and sends, while
			// 51 instead shows message 151.
			if (friendCnt -1 < 50)
				PacketHandler.Instance.SendFriendAccept(1, inviteInfo.strAccount, inviteInfo.strFamilyName);
			else
				NGMessageBox.Inst.Open("", StringDefine.Get(151), null, NGMessageBox.eMessageBoxType.okey, new string[0]);
		}
		else
			PacketHandler.Instance.SendFriendAccept(0, inviteInfo.strAccount, inviteInfo.strFamilyName);
	}

	void OnLoaded(object param1, object param2)
	{
		// If the load gives no Texture, tempImg is shown instead.
		Texture texture = param1 as Texture;
		if(texture != null)
		{
			texImage.mainTexture = texture;
		}
		else
		{
			texImage.mainTexture = KakaoManager.Instance.tempImg;
		}
	}
}
