/*
 * Fills one row of a weekly ranking list from a FriendData record and handles its four buttons.
 * SetData must run before any click, because every handler reads friendData. It sets the rank,
 * loads or requests the profile image, and enables each button depending on whether the row
 * belongs to the local user. Most actions open a message box and send a packet only when okey is
 * returned. The tiara button disables itself after a send, and Update re-enables it five seconds
 * later.
 */
using UnityEngine;

public class NGRankingItem : MonoBehaviour
{
	public UILabel labelRank;

	public UITexture texImage;

	public UILabel labelFamilyName;

	public UILabel labelGrade;

	public UILabel labelScore;

	public GameObject tiaraOnObj;

	public GameObject tiaraOffObj;

	public UIImageButton btnTiara;

	public UIImageButton btnBestFriend;

	public UIImageButton btnFriendRoom;

	public UIImageButton btnMessage;

	public UIEventListener listenerTiara;

	public UIEventListener listenerBestFriend;

	public UIEventListener listenerFriendRoom;

	public UIEventListener listenerMessage;

	private int index;

	private bool btnEnable = true;

	private FriendData friendData;

	/// <summary>
	/// Time of the last tiara send. If the click happens at 12.0, Update re-enables btnTiara on the
	/// first frame after 17.0.
	/// </summary>
	private float btnTiaraClickTime;

	private void Start()
	{
		listenerTiara.onClick = OnClickTiara;
		listenerBestFriend.onClick = OnClickBestFriend;
		listenerFriendRoom.onClick = OnClickFriendRoom;
		listenerMessage.onClick = OnClickMessage;
	}

	private void Update()
	{
		if (!btnTiara.isEnabled && Time.time > btnTiaraClickTime + 5f)
		{
			UIManager.SetBtnEnable(btnTiara, true);
		}
	}

	private void OnClickTiara(GameObject o)
	{
		Managers.Audio.PushButtonSnd();
		// On the user's own row the click toggles byTiaraFlag between 0 and 1 and sends the new
		// value at once. On any other row it asks for confirmation before sending a tiara to that
		// user.
		if (IsMyData(friendData.szUserID))
		{
			if (friendData.byTiaraFlag == 0)
			{
				friendData.byTiaraFlag = 1;
			}
			else
			{
				friendData.byTiaraFlag = 0;
				if (friendData.bBlockMsg)
				{
					// When the flag is switched off while messages are blocked, pressing okey
					// sends a second packet with flag 0, in addition to the unconditional send
					// below.
					NGMessageBox.Inst.Open(string.Empty, StringDefine.Get(20051), NGMessageBox.eMessageBoxType.okey, delegate(NGMessageBox.eMessageBoxType param)
					{
						if (param == NGMessageBox.eMessageBoxType.okey)
						{
							Managers.Packet.sendTiaraFlag(0);
						}
					});
				}
			}
			btnTiaraClickTime = Time.time;
			UIManager.SetBtnEnable(btnTiara, false);
			Managers.Packet.sendTiaraFlag(friendData.byTiaraFlag);
		}
		else
		{
			NGMessageBox.Inst.Open(string.Empty, string.Format(StringDefine.Get((friendData.friendType != 1) ? 200210 : 15014), friendData.familyName), NGMessageBox.eMessageBoxType.okeycancel, delegate(NGMessageBox.eMessageBoxType param)
			{
				if (param == NGMessageBox.eMessageBoxType.okey)
				{
					btnTiaraClickTime = Time.time;
					UIManager.SetBtnEnable(btnTiara, false);
					Managers.Packet.sendSendTiara(friendData.szUserID);
				}
			});
		}
		// The objects show the opposite of the flag: flag 1 activates tiaraOffObj. They update
		// immediately, even on another user's row before the confirmation is answered.
		if (friendData.byTiaraFlag == 1)
		{
			tiaraOnObj.SetActive(false);
			tiaraOffObj.SetActive(true);
		}
		else
		{
			tiaraOnObj.SetActive(true);
			tiaraOffObj.SetActive(false);
		}
	}

	private void OnClickBestFriend(GameObject o)
	{
		Managers.Audio.PushButtonSnd();
		// The two branches differ only in the prompt text. The callback checks sendBF again when
		// okey is pressed: it removes the best friend if sendBF is set and adds one otherwise.
		if (friendData.sendBF)
		{
			NGMessageBox.Inst.Open(string.Empty, string.Format(StringDefine.Get(15015), friendData.familyName), NGMessageBox.eMessageBoxType.okey, delegate(NGMessageBox.eMessageBoxType param)
			{
				if (param == NGMessageBox.eMessageBoxType.okey)
				{
					if (friendData.sendBF)
					{
						Managers.Packet.sendRemoveBF(friendData.szUserID);
					}
					else
					{
						Managers.Packet.sendAddBF(friendData.szUserID);
					}
				}
			});
		}
		else
		{
			NGMessageBox.Inst.Open(string.Empty, string.Format(StringDefine.Get(15002), friendData.familyName), NGMessageBox.eMessageBoxType.okey, delegate(NGMessageBox.eMessageBoxType param)
			{
				if (param == NGMessageBox.eMessageBoxType.okey)
				{
					if (friendData.sendBF)
					{
						Managers.Packet.sendRemoveBF(friendData.szUserID);
					}
					else
					{
						Managers.Packet.sendAddBF(friendData.szUserID);
					}
				}
			});
		}
	}

	private void OnClickFriendRoom(GameObject o)
	{
		Managers.Audio.PushButtonSnd();
		NGMessageBox.Inst.Open(string.Empty, string.Format(StringDefine.Get(15000), friendData.familyName), NGMessageBox.eMessageBoxType.okeycancel, delegate(NGMessageBox.eMessageBoxType param)
		{
			if (param == NGMessageBox.eMessageBoxType.okey)
			{
				// The visited ID is recorded before the visit request is sent.
				NGFriendInfo.szVisitButtonID = friendData.szUserID;
				Managers.Packet.sendFriendVisit(friendData.szUserID);
			}
		});
	}

	private void OnClickMessage(GameObject o)
	{
		Managers.Audio.PushButtonSnd();
		UIManager.Inst.ngMailSend.Write(friendData.familyName, friendData.szUserID, string.Empty);
	}

	public void SetData(int idx, FriendData fd)
	{
		// The displayed rank is one-based, so idx 0 shows "1" and names the object "Item 1".
		index = idx + 1;
		friendData = fd;
		base.name = "Item " + index;
		labelRank.text = index.ToString();
		// A cached image is used directly. Otherwise the placeholder is shown until the callback
		// delivers the loaded image for that ID.
		if (KakaoManager.Instance.dicProfileImg.ContainsKey(friendData.szUserID))
		{
			texImage.mainTexture = KakaoManager.Instance.GetProfileImg(friendData.szUserID);
		}
		else
		{
			texImage.mainTexture = KakaoManager.Instance.tempImg;
			KakaoManager.Instance.GetProfileImg(friendData.szUserID, delegate(string param)
			{
				texImage.mainTexture = KakaoManager.Instance.GetProfileImg(param);
			});
		}
		base.gameObject.SetActive(true);
		labelFamilyName.text = friendData.familyName;
		labelGrade.text = friendData.szGrade;
		// Digits are grouped in thousands and zero still prints as "0": 1234567 becomes
		// "1,234,567".
		labelScore.text = string.Format("{0:###,###,##0}", friendData.dwWeeklyScore);
		if (friendData.bSendTiara)
		{
			btnEnable = false;
		}
		if (!IsMyData(friendData.szUserID) && friendData.byTiaraFlag == 1)
		{
			btnEnable = false;
		}
		if (friendData.byTiaraFlag == 1)
		{
			tiaraOnObj.SetActive(false);
			tiaraOffObj.SetActive(true);
		}
		else
		{
			tiaraOnObj.SetActive(true);
			tiaraOffObj.SetActive(false);
		}
		// Best friend and message are disabled only on the user's own row. Friend room is also
		// disabled when this ID equals NGRanking.szVisitButtonID or ending mode is on.
		btnEnable = !IsMyData(friendData.szUserID);
		UIManager.SetBtnEnable(btnBestFriend, btnEnable);
		btnEnable = true;
		if (friendData.szUserID == NGRanking.szVisitButtonID || IsMyData(friendData.szUserID))
		{
			btnEnable = false;
		}
		if (Managers.FamilyData.bEndingMode)
		{
			btnEnable = false;
		}
		UIManager.SetBtnEnable(btnFriendRoom, btnEnable);
		btnEnable = true;
		btnEnable = !IsMyData(friendData.szUserID);
		UIManager.SetBtnEnable(btnMessage, btnEnable);
		btnEnable = true;
	}

	/// <summary>
	/// Plain string equality with the logged-in user's ID.
	/// </summary>
	public static bool IsMyData(string sid)
	{
		return Managers.FamilyData.Userid == sid;
	}
}
