/*
 * Drives one friend row with two request buttons. SetData binds a FriendData record, loads its
 * profile picture and sets both buttons' enabled state, and Start wires the click listeners. Each
 * click opens an OK/Cancel box whose text depends on friendType. On OK the handler clears the
 * matching flag, both on its own record and on the shared friends dictionary entry, and then sends
 * a gift request. Update compares the buttons with those flags every frame, so a cleared flag
 * disables its button on the next frame.
 */
using UnityEngine;

public class PesterItem : MonoBehaviour
{
	public UITexture texImage;

	public UILabel labelFamilyName;

	public UIImageButton btnPesterTiara;

	public UIImageButton btnPesterRuby;

	public UIEventListener listenerPesterTiara;

	public UIEventListener listenerPesterRuby;

	/// <summary>
	/// Record bound by SetData. Update and both click handlers read it, so SetData has to run
	/// before they do.
	/// </summary>
	private FriendData friendData;

	private void Start()
	{
		this.listenerPesterTiara.onClick = new UIEventListener.VoidDelegate(this.OnClickTiara);
		this.listenerPesterRuby.onClick = new UIEventListener.VoidDelegate(this.OnClickRuby);
	}

	private void Update()
	{
		// SetBtnEnable is called only when the button's state differs from the flag, so once they
		// match the per-frame check does nothing.
		if (this.btnPesterTiara.isEnabled != this.friendData.bPesterTiara)
		{
			UIManager.SetBtnEnable(this.btnPesterTiara, this.friendData.bPesterTiara);
		}
		if (this.btnPesterRuby.isEnabled != this.friendData.bPesterRuby)
		{
			UIManager.SetBtnEnable(this.btnPesterRuby, this.friendData.bPesterRuby);
		}
	}

	private void OnClickTiara(GameObject o)
	{
		string empty = string.Empty;
		// friendType 1 selects a different message template than every other type. Both templates
		// are formatted with the family name as {0}.
		if (this.friendData.friendType == 1)
		{
			empty = StringDefine.Get(15023);
		}
		else
		{
			empty = StringDefine.Get(15059);
		}
		NGMessageBox.Inst.Open(string.Empty, string.Format(empty, this.friendData.familyName), NGMessageBox.eMessageBoxType.okeycancel, delegate(NGMessageBox.eMessageBoxType param)
		{
			if (param != NGMessageBox.eMessageBoxType.okey)
			{
				return;
			}
			// Clears the flag on this row's record and on the dicFriendData entry keyed by the
			// same user ID, then sends request code 7.
			this.friendData.bPesterTiara = false;
			Managers.FriendsData.dicFriendData[this.friendData.szUserID].bPesterTiara = false;
			Managers.Packet.sendGiftRequest(this.friendData.szUserID, 7);
		});
	}

	private void OnClickRuby(GameObject o)
	{
		string empty = string.Empty;
		if (this.friendData.friendType == 1)
		{
			empty = StringDefine.Get(15024);
		}
		else
		{
			empty = StringDefine.Get(15060);
		}
		NGMessageBox.Inst.Open(string.Empty, string.Format(empty, this.friendData.familyName), NGMessageBox.eMessageBoxType.okeycancel, delegate(NGMessageBox.eMessageBoxType param)
		{
			if (param != NGMessageBox.eMessageBoxType.okey)
			{
				return;
			}
			// Same flow as the tiara handler, but it uses the ruby flag and sends request code 6.
			this.friendData.bPesterRuby = false;
			Managers.FriendsData.dicFriendData[this.friendData.szUserID].bPesterRuby = false;
			Managers.Packet.sendGiftRequest(this.friendData.szUserID, 6);
		});
	}

	public void SetData(FriendData fd)
	{
		this.friendData = fd;
		base.name = "Item " + this.friendData.familyName;
		// A cached picture is used at once. Otherwise the placeholder shows until the fetch calls
		// back with the user ID, and then the loaded image replaces it.
		if (KakaoManager.Instance.dicProfileImg.ContainsKey(this.friendData.szUserID))
		{
			this.texImage.mainTexture = KakaoManager.Instance.GetProfileImg(this.friendData.szUserID);
		}
		else
		{
			this.texImage.mainTexture = KakaoManager.Instance.tempImg;
			KakaoManager.Instance.GetProfileImg(this.friendData.szUserID, delegate(string param)
			{
				this.texImage.mainTexture = KakaoManager.Instance.GetProfileImg(param);
			});
		}
		base.gameObject.SetActive(true);
		this.labelFamilyName.text = this.friendData.familyName;
		UIManager.SetBtnEnable(this.btnPesterTiara, this.friendData.bPesterTiara);
		UIManager.SetBtnEnable(this.btnPesterRuby, this.friendData.bPesterRuby);
	}
}
