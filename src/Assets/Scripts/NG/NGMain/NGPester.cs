/*
 * Gift-request popup for one friend. SetData stores the FriendData, enables each button's collider
 * according to bPesterTiara or bPesterRuby, registers ESC handling and shows the popup. Each
 * button opens a confirmation box. On okey the flag is cleared in the local copy and in
 * Managers.FriendsData.dicFriendData, the button is disabled, and sendGiftRequest goes out with
 * code 6 for ruby or 7 for tiara.
 */
using UnityEngine;

public class NGPester : MonoBehaviour {

	public UIButton btnPesterTiara;
	public UIButton btnPesterRuby;


	private FriendData friendData;



	public void OnClose()
	{
		gameObject.SetActive(false);
	}

	public void OnClickRuby ()
	{
		
		string text = string.Empty;
		// A friendType of 1 selects a different message; the friend's familyName is formatted into
		// it.
		if(friendData.friendType==1)
		{
			text = StringDefine.Get(15024);
		}
		else
		{
			text = StringDefine.Get(15060);
		}
		NGMessageBox.Inst.Open(
			string.Empty
			, string.Format(text, friendData.familyName)
			, NGMessageBox.eMessageBoxType.okeycancel
			, param =>
			{
				if(param == NGMessageBox.eMessageBoxType.okey)
				{
						friendData.bPesterRuby = false;
						SyncEnable(btnPesterRuby.gameObject, friendData.bPesterRuby);
						// The indexer throws KeyNotFoundException if szUserID is missing from the
						// dictionary.
						Managers.FriendsData.dicFriendData[friendData.szUserID].bPesterRuby = false;
						Managers.Packet.sendGiftRequest(friendData.szUserID, 6);
				}
				return;
			});

	}

	public void OnClickTiara ()
	{
		
		
		string text = string.Empty;
		if(friendData.friendType==1)
		{
			text = StringDefine.Get(15023);
		}
		else
		{
			text = StringDefine.Get(15059);
		}
		NGMessageBox.Inst.Open(
			string.Empty
			, string.Format(text, friendData.familyName)
			, NGMessageBox.eMessageBoxType.okeycancel
			, param =>
			{
				if(param == NGMessageBox.eMessageBoxType.okey)
				{
					friendData.bPesterTiara = false;
					SyncEnable(btnPesterTiara.gameObject, friendData.bPesterTiara);
					Managers.FriendsData.dicFriendData[friendData.szUserID].bPesterTiara = false;
					Managers.Packet.sendGiftRequest(friendData.szUserID, 7);
				}
				return;
			});
	}
	#region esc
	public void EscClose()
	{
		OnClose();
	}
	#endregion
	public void SetData(FriendData fd)
	{
		friendData = fd;

		SyncEnable(btnPesterTiara.gameObject, friendData.bPesterTiara);
		SyncEnable(btnPesterRuby.gameObject, friendData.bPesterRuby);

		UIManager.Inst.SetEscClose(UIManager.NGType.Pester, true, EscClose);
		gameObject.SetActive(true);
	}

	/// <summary>
	/// The parameter hides the component's own gameObject, so this acts on the button passed in. A
	/// missing BoxCollider is skipped, and the object is then deactivated and reactivated.
	/// </summary>
	void SyncEnable(GameObject gameObject,bool _enabled)
	{
		BoxCollider btnColider = (BoxCollider)gameObject.GetComponent<BoxCollider> ();
		if(btnColider) btnColider.enabled = _enabled;
		gameObject.SetActive(false);
		gameObject.SetActive(true);
	}
}
