/*
 * Fills one recommended-friend row and handles its two buttons. SetData shows the name, grade text
 * and gender sprite, with a placeholder picture that the preference-table icon replaces once
 * loaded. Tapping the row moves the shared selection highlight onto it and offers a visit only
 * when Managers.bDevelop is set. The invite button confirms and then sends a friend invite.
 */
using UnityEngine;

public class RecommendFriendItem : MonoBehaviour
{
	public UILabel labelGrade;

	public UILabel labelFamilyName;

	public UITexture texImage;

	public UIEventListener listenerItem;

	public UIEventListener listenerFriendInvite;

	public UISprite sprGender;

	public FriendData friendData;

	private UIButton btnBackground;

	/// <summary>
	/// Static, so one highlight is shared across all recommended rows. It is kept apart from the
	/// ranking rows' highlight field.
	/// </summary>
	private static UIButton btnSelectedItem;

	private string m_szKey;

	private void Awake()
	{
		this.listenerItem.onClick = new UIEventListener.VoidDelegate(this.OnClickItem);
		this.listenerFriendInvite.onClick = new UIEventListener.VoidDelegate(this.OnClickFriendInvite);
		this.btnBackground = base.GetComponent<UIButton>();
	}

	private void OnClickItem(GameObject o)
	{
		// Highlight hand-over: the previously selected background goes back to rankarea02, then
		// this row's background becomes rankarea01.
		if (RecommendFriendItem.btnSelectedItem != null)
		{
			RecommendFriendItem.btnSelectedItem.normalSprite = "Mui_rankarea02";
		}
		RecommendFriendItem.btnSelectedItem = this.btnBackground;
		if (RecommendFriendItem.btnSelectedItem != null)
		{
			RecommendFriendItem.btnSelectedItem.normalSprite = "Mui_rankarea01";
		}
		// Visiting from this list is offered only when bDevelop is true. Otherwise a tap only
		// changes the highlight.
		if (Managers.bDevelop)
		{
			NGMessageBox.Inst.Open(string.Empty, string.Format(StringDefine.Get(15000), this.friendData.familyName), NGMessageBox.eMessageBoxType.okeycancel, delegate(NGMessageBox.eMessageBoxType param)
			{
				if (param != NGMessageBox.eMessageBoxType.okey)
				{
					return;
				}
				NGFriendInfo.szVisitButtonID = this.friendData.szUserID;
				Managers.Packet.sendFriendVisit(this.friendData.szUserID);
			});
		}
	}

	private void OnClickFriendInvite(GameObject o)
	{
		Managers.Audio.PushButtonSnd();
		// The family name fills {0} of the prompt. SendFriendInvite runs only after OK.
		NGMessageBox.Inst.Open(string.Empty, string.Format(StringDefine.Get(20062), this.friendData.familyName), NGMessageBox.eMessageBoxType.okeycancel, delegate(NGMessageBox.eMessageBoxType param)
		{
			if (param != NGMessageBox.eMessageBoxType.okey)
			{
				return;
			}
			Managers.Packet.SendFriendInvite(this.friendData.szUserID, this.friendData.familyName);
		});
	}

	public void SetData(string szKey, FriendData fd)
	{
		this.m_szKey = szKey;
		this.friendData = fd;
		base.name = "Item " + this.friendData.familyName;
		// The placeholder is set before the asynchronous icon load. It stays if the preference
		// index has no table entry or the load yields no Texture.
		this.texImage.mainTexture = KakaoManager.Instance.tempImg;
		this.labelFamilyName.text = this.friendData.familyName;
		this.labelGrade.text = this.friendData.szGrade;
		this.sprGender.spriteName = string.Format("MUI_rankfriend{0:D2}", this.friendData.bySex);
		GameTableStruct.PREFER_TABLE preferTable = null;
		if (Managers.table.m_tbl_Prefer.TryGetValue((int)this.friendData.byPrefer, out preferTable))
		{
			AssetBundleManager.ObjectLoader.LoadObject(preferTable.szIcon + "_png", delegate(object param1, object param2)
			{
				Texture texture = param1 as Texture;
				if (texture != null)
				{
					this.texImage.mainTexture = texture;
				}
				else
				{
					this.texImage.mainTexture = KakaoManager.Instance.tempImg;
				}
			}, preferTable.dwIndex);
		}
	}
}
