/*
 * Four UI list-item components. FriendItem fills a friend row from a FriendData, sends button
 * clicks through confirmation dialogs to packet calls, and refreshes its tiara button every 3
 * seconds while enabled. Its handlers read friendData, so SetData must run before any click. All
 * FriendItem rows share the static btnSelectedItem highlight. GiftItem shows a name and profile
 * texture, and HopeGuideItem renders goal lines and builds a numeric lookup key, clearing the
 * shared NGHopeGuide.bImmEnable when a goal is unmet. InlineChatting shows a text bubble that
 * hides itself 10 seconds after SetText.
 */
using UnityEngine;
using System;

public class FriendItem : MonoBehaviour
{
	/// <summary>
	/// In seconds: 14 days is 1,209,600.
	/// </summary>
	public const int WAKEUP_CHECK_TIME = 14*24*60*60;
	/// <summary>
	/// 86,400 seconds, added to dwWakeupTime in InvokeWakeup to get the moment the wake-up state
	/// expires.
	/// </summary>
	public const int WAKEUP_SEND_TIME = 24*60*60;
	/// <summary>
	/// 10,800 seconds, added to Time.realtimeSinceStartup on a successful send, so the tiara
	/// deadline is counted in app-runtime seconds rather than wall-clock time.
	/// </summary>
	public const int TIARA_SEND_TIME = 3 * 60 * 60;


	public UILabel labelGrade;
	public UILabel labelFamilyName;
	public UILabel labelXP;
	public UILabel labelXPAccrue;	
	public UILabel labelWakeUp;

	public UITexture texImage;

	public UIButton btnTiara;
	public UIButton btnBestFriend;
	public UIButton btnCancelFriend;
	public UIButton btnWakeUp;
	public UISprite sprBtnTiara;
	public UILabel labelBtnTiara;
	public UISprite sprBtnBestFriend;


	public UIEventListener listenerTiara;
	public UIEventListener listenerBestFriend;
	public UIEventListener listenerCancelFriend;
	public UIEventListener listenerFriendRoom;
	public UIEventListener listenerWakeUp;

	public UISprite sprGender;
	public UISprite sprBestFriend;
	public UISprite sprFriendType;
	public UISprite sprFamilyGrade;

	public UILabel labelConnect;
	public UILabel labelDisconnect;


	public GameObject goHelpDone;

	public enum eFriendType
	{
		Game,
		Kakao,
	}

	/// <summary>
	/// Binds the click handlers once. Only listenerWakeUp is null-checked, so the other four
	/// listeners must be assigned. btnBackground is this row's own UIButton, whose sprite marks the
	/// selected row.
	/// </summary>
	void Awake()
	{
		listenerTiara.onClick = OnClickTiara;
		listenerBestFriend.onClick = OnClickBestFriend;
		listenerCancelFriend.onClick = OnClickCancelFriend;
		listenerFriendRoom.onClick = OnClickFriendRoom;
		if (listenerWakeUp != null)
			listenerWakeUp.onClick = OnClickWakeUp;
		btnBackground = GetComponent<UIButton>();

	}

	/// <summary>
	/// Starts polling after 0.1 s and then every 3 s, so the countdown label and enabled state
	/// catch up with the deadline. UpdateTiaraBtn returns early while friendData is null, so
	/// polling before SetData does nothing.
	/// </summary>
	void OnEnable()
	{
		InvokeRepeating("UpdateTiaraBtn", 0.1f, 3f);
	}

	void OnDisable()
	{
		// Stops polling for hidden rows. The one-shot 0.1 s refresh calls use the same method
		// name, so they are cancelled too.
		CancelInvoke("UpdateTiaraBtn");
	}

	void OnClickTiara(GameObject o)
	{
		Managers.Audio.PushButtonSnd();

		// On the player's own row the button toggles byTiaraFlag between 0 and 1, sends the new
		// value and redraws the sprite. On other rows it requests a send instead.
		if (isMyData)
		{
			if (friendData.byTiaraFlag == 0)
			{
				friendData.byTiaraFlag = 1;
			}
			else
			{
				friendData.byTiaraFlag = 0;

				// Only when switching from 1 to 0 with bBlockMsg set. The dialog's OK sends 0
				// again, in addition to the send on the next line.
				if (friendData.bBlockMsg == true)
					NGMessageBox.Inst.Open(string.Empty, StringDefine.Get(20051), NGMessageBox.eMessageBoxType.okey, result =>
					{
						if (result == NGMessageBox.eMessageBoxType.okey)
						{
							Managers.Packet.sendTiaraFlag(0);
						}
					});
			}

			Managers.Packet.sendTiaraFlag(friendData.byTiaraFlag);

			UpdateTiaraBtn();
		}
		else if (friendData.friendType == (int)eFriendType.Kakao)
		{
			// The button is disabled at once. The 0.1 s refresh re-enables it unless
			// SendTiaraResult has set bSendTiara with a future deadline by then; otherwise it
			// stays disabled with a countdown.
			UIManager.SetBtnEnable(btnTiara, false, true);
			Invoke("UpdateTiaraBtn", 0.1f);

			Managers.Packet.sendSendTiara(friendData.szUserID);

		}

		else
		{
			UIManager.SetBtnEnable(btnTiara, false, true);
			Invoke("UpdateTiaraBtn", 0.1f);

			Managers.Packet.sendSendTiara(friendData.szUserID);
		}
	}

	void OnClickBestFriend(GameObject o)
	{
		Managers.Audio.PushButtonSnd();

		// sendBF only picks the dialog text (15015 or 15002). Each callback checks sendBF again
		// when OK is pressed, so it sends remove or add for the state at that moment.
		if (friendData.sendBF)
		{
			NGMessageBox.Inst.Open(string.Empty, string.Format(StringDefine.Get(15015), friendData.familyName), NGMessageBox.eMessageBoxType.okey, param =>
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
			NGMessageBox.Inst.Open(string.Empty, string.Format(StringDefine.Get(15002), friendData.familyName), NGMessageBox.eMessageBoxType.okey, param =>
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

	void OnClickCancelFriend(GameObject o)
	{
		Managers.Audio.PushButtonSnd();

		// With okeycancel only OK deletes; Cancel does nothing.
		NGMessageBox.Inst.Open(string.Empty, string.Format(StringDefine.Get(20061), friendData.familyName), NGMessageBox.eMessageBoxType.okeycancel,
			(param) =>
			{
				if (param == NGMessageBox.eMessageBoxType.okey)
				{
					Managers.Packet.SendFriendDelete(friendData.szUserID);
				}
			});
	}

	/// <summary>
	/// Static, so it is shared by every FriendItem and only one row shows the Mui_rankarea01 sprite
	/// at a time. Clicking a new row resets the previous one to Mui_rankarea02 before the new one
	/// is marked.
	/// </summary>
	static UIButton btnSelectedItem;
	void OnClickFriendRoom(GameObject o)
	{
		Managers.Audio.PushButtonSnd();

		// The own row ignores clicks, so it neither takes the highlight nor requests a title.
		if (isMyData)
		{
			return;
		}

		if (btnSelectedItem != null)
		{
			btnSelectedItem.normalSprite = "Mui_rankarea02";
		}

		btnSelectedItem = btnBackground;
		if (btnSelectedItem != null)
		{
			btnSelectedItem.normalSprite = "Mui_rankarea01";
		}

		PacketHandler.Instance.sendFriendReqTitle(friendData.szUserID);
	}

	void OnClickWakeUp(GameObject o)
	{

		Managers.Audio.PushButtonSnd();

		// A blocked friend gets only an information dialog and no packet is sent.
		if (friendData.bBlockMsg)
		{
			NGMessageBox.Inst.Open(string.Empty, StringDefine.Get(200208), NGMessageBox.eMessageBoxType.okey, null);
			return;
		}

		NGMessageBox.Inst.Open(string.Empty, string.Format(StringDefine.Get(34001), friendData.familyName), NGMessageBox.eMessageBoxType.okeycancel,
			(param) =>
			{
				if (param == NGMessageBox.eMessageBoxType.okey)
				{
					PacketHandler.Instance.SendFriendAwake(friendData.szUserID);
				}
			});
	}

	/// <summary>
	/// Clears the wake-up state once GetRemainTime reports a negative remainder for dwWakeupTime
	/// plus one day, or when no time is recorded (0). It then zeroes the time, blanks the label,
	/// re-enables the button and stops its own repeating invoke.
	/// </summary>
	void InvokeWakeup()
	{
		int secs = KakaoManager.GetRemainTime(friendData.dwWakeupTime + WAKEUP_SEND_TIME);
		if (secs < 0 || friendData.dwWakeupTime == 0)
		{
			friendData.dwWakeupTime = 0;
			labelWakeUp.text = null;
			btnWakeUp.isEnabled = true;
			CancelInvoke("InvokeWakeup");
		}
	}

	void OnClickMessage(GameObject o)
	{
		Managers.Audio.PushButtonSnd();

		UIManager.Inst.ngMailSend.Write(friendData.familyName, friendData.szUserID, string.Empty);
	}

	/// <summary>
	/// Set in SetData by comparing user IDs. It chooses the sprites and behaviour of nearly every
	/// button.
	/// </summary>
	private bool isMyData = false;
	public FriendData friendData;

	private UIButton btnBackground;
	/// <summary>
	/// Rebuilds the whole row from fd. UpdateTiaraBtn runs at the start and again at the end, so
	/// the tiara button matches the new data in both passes.
	/// </summary>
	public void SetData(FriendData fd)
	{
		friendData = fd;
		isMyData = Managers.FamilyData.Userid == friendData.szUserID;
		
		UpdateTiaraBtn();

		if (btnWakeUp != null)
			btnWakeUp.gameObject.SetActive(false);

		if (isMyData)
		{
			this.gameObject.name = "Item";
			listenerBestFriend.gameObject.SetActive(false);
			listenerCancelFriend.gameObject.SetActive(false);
			sprFriendType.spriteName = "MUI_friendicon05";
			sprBestFriend.gameObject.SetActive(false);
		}
		else
		{
			this.gameObject.name = string.Format("Item {0}", friendData.szUserID);
			listenerBestFriend.gameObject.SetActive(true);
			listenerCancelFriend.gameObject.SetActive(true);
			// friendType 0 is Game and 1 is Kakao. The value 2 is outside eFriendType and is
			// matched by its literal here and below.
			if (friendData.friendType == (int)eFriendType.Kakao)
			{
				CancelInvoke("InvokeWakeup");
				sprFriendType.spriteName = "MUI_friendicon06";
				btnCancelFriend.gameObject.SetActive(false);
			}
			else if (friendData.friendType == 2)
			{
				sprFriendType.spriteName = "MUI_friendicon07";
				btnCancelFriend.gameObject.SetActive(true);
			}
			else
			{
				sprFriendType.spriteName = null;
				btnCancelFriend.gameObject.SetActive(false);
			}

			// Badge: if both sides have sent, show rankfriend04. If only this player has sent
			// (sendBF), show rankfriend03. A friend who only received shows no badge.
			if (friendData.revBF && friendData.sendBF)
			{
				sprBestFriend.spriteName = "MUI_rankfriend04";
				sprBestFriend.gameObject.SetActive(true);
			}
			else if (friendData.sendBF)
			{
				sprBestFriend.spriteName = "MUI_rankfriend03";
				sprBestFriend.gameObject.SetActive(true);
			}
			else
			{
				sprBestFriend.spriteName = null;
				sprBestFriend.gameObject.SetActive(false);
			}

			// Runs after the type branch and overrides its cancel-button visibility. A name equal
			// to string 1 hides both the cancel and best-friend buttons; any other name shows
			// both.
			if (string.Compare(friendData.familyName, StringDefine.Get(1)) == 0)
			{
				btnCancelFriend.gameObject.SetActive(false);
				btnBestFriend.gameObject.SetActive(false);
			}
			else
			{
				btnCancelFriend.gameObject.SetActive(true);
				btnBestFriend.gameObject.SetActive(true);
			}
		}

		// Type 2 always uses the Prefer-table icon, falling back to tempImg. A cached profile
		// image is used directly, but if it is tempImg the Prefer icon is tried instead. Otherwise
		// tempImg shows while the profile loads, and the callback uses the fetched image or, if
		// that is tempImg, the Prefer icon.
		if (friendData.friendType == 2)
		{
			GameTableStruct.PREFER_TABLE fvt = null;
			if (Managers.table.m_tbl_Prefer.TryGetValue((int)friendData.byPrefer, out fvt))
			{
				AssetBundleManager.ObjectLoader.LoadObject(fvt.szIcon + "_png", (param1, param2) =>
				{
					Texture iconImg = param1 as Texture;
					if (iconImg != null)
					{
						texImage.mainTexture = iconImg;
					}
					else
					{
						texImage.mainTexture = KakaoManager.Instance.tempImg;
					}
				}, fvt.dwIndex);
			}
			else
			{
				texImage.mainTexture = KakaoManager.Instance.tempImg;
			}
		}
		else if (KakaoManager.Instance.dicProfileImg.ContainsKey(friendData.szUserID))
		{
			texImage.mainTexture = KakaoManager.Instance.GetProfileImg(friendData.szUserID);

			if (texImage.mainTexture == KakaoManager.Instance.tempImg)
			{
				GameTableStruct.PREFER_TABLE fvt = null;
				if (Managers.table.m_tbl_Prefer.TryGetValue((int)friendData.byPrefer, out fvt))
				{
					AssetBundleManager.ObjectLoader.LoadObject(fvt.szIcon + "_png", (param1, param2) =>
					{
						Texture iconImg = param1 as Texture;
						if (iconImg != null)
						{
							texImage.mainTexture = iconImg;
						}
					}, fvt.dwIndex);
				}
			}
		}
		else
		{
			texImage.mainTexture = KakaoManager.Instance.tempImg;

			// The callback reads friendData.byPrefer when it runs, not when it was registered.
			KakaoManager.Instance.GetProfileImg(friendData.szUserID, param =>
			{
				var imgFromMemory = KakaoManager.Instance.GetProfileImg(param);

				if (imgFromMemory != null)
				{
					if (imgFromMemory == KakaoManager.Instance.tempImg)
					{
						GameTableStruct.PREFER_TABLE fvt = null;
						if (Managers.table.m_tbl_Prefer.TryGetValue((int)friendData.byPrefer, out fvt))
						{
							AssetBundleManager.ObjectLoader.LoadObject(fvt.szIcon + "_png", (param1, param2) =>
							{
								Texture iconImg = param1 as Texture;
								if (iconImg != null)
								{
									texImage.mainTexture = iconImg;
								}
							}, fvt.dwIndex);
						}
					}
					else
					{
						texImage.mainTexture = imgFromMemory;
					}
				}
			});
		}
		labelFamilyName.text = friendData.familyName;
		// A Kakao friend with a profile name gets it in parentheses; the own row gets the player's
		// own profile name.
		if (friendData.friendType == (int)eFriendType.Kakao && !string.IsNullOrEmpty(friendData.szKakaoProfileName))
		{
			labelFamilyName.text += string.Format("({0})", friendData.szKakaoProfileName);
		}
		else if (isMyData)
			labelFamilyName.text += string.Format("({0})", Managers.mProfile.szKakaoProfileName);

		labelGrade.text = Managers.FriendsData.GetStringGrade(friendData.byGrade);
		// D2 pads to two digits, so grade 3 gives MUI_markfamily03; bySex is padded the same way.
		sprFamilyGrade.spriteName = string.Format("MUI_markfamily{0:D2}", friendData.byGrade);
		sprGender.spriteName = string.Format("MUI_rankfriend{0:D2}", friendData.bySex);
		// N0 adds group separators with no decimals: 1234567 becomes 1,234,567, using the current
		// culture's separator.
		labelXP.text = string.Format("{0:N0}", friendData.dwWeeklyScore);
		labelXPAccrue.text = string.Format("{0:N0}", friendData.dwAccrueScore);

		if (isMyData)
			btnBackground.normalSprite = "Mui_rankarea01";
		else
			btnBackground.normalSprite = "Mui_rankarea02";

		// 접속여부
		if (fd.byLoginState == 1)
		{
			labelConnect.gameObject.SetActive(true);
			labelDisconnect.gameObject.SetActive(false);

		}
		else
		{
			labelConnect.gameObject.SetActive(false);
			labelDisconnect.gameObject.SetActive(true);
			// dwLastPlayTime is an int, so this test means at least 1. A zero time shows the same
			// string 29 as a logout longer than 90 days.
			if (fd.dwLastPlayTime > 0.5f)
			{
				if (IsLongTimeLogOut(fd.dwLastPlayTime))
				{
					labelDisconnect.text = StringDefine.Get(29);
				}
				else
					labelDisconnect.text = string.Format(StringDefine.Get(141), KakaoManager.GetPassedTimeHM(fd.dwLastPlayTime));
			}
			else
				labelDisconnect.text = StringDefine.Get(29);

			// The own row shows the disconnected label but leaves it empty.
			if (isMyData)
				labelDisconnect.text = string.Empty;
		}

		// A name equal to string 1 hides both connection labels, whatever the login state.
		if (string.Compare(friendData.familyName, StringDefine.Get(1)) == 0)
		{
			labelConnect.gameObject.SetActive(false);
			labelDisconnect.gameObject.SetActive(false);
		}

		if (!isMyData)
		{
			if (friendData.sendBF)
			{
				btnBestFriend.normalSprite = "MUI_friendbtn01_1";
			}
			else
			{
				btnBestFriend.normalSprite = "MUI_friendbtn01";
			}
		}
		
		// The best-friend button is disabled only on the own row.
		UIManager.SetBtnEnable(btnBestFriend, !isMyData, true);

		if (goHelpDone)
			goHelpDone.SetActive((Managers.FriendRoomData.GetSendHelpCount(friendData.szUserID) == 3));

		UpdateTiaraBtn();
	}

	/// <summary>
	/// Result 1 starts the cooldown: at runtime 500 s the deadline becomes 11,300. Result 10 sets
	/// the flag to 1 both here and in FriendsData, under the account in the packet. Any other
	/// result clears the cooldown but does not redraw the button, so the next poll, at most 3 s
	/// away, re-enables it.
	/// </summary>
	public void SendTiaraResult(revPck_Tiara data)
	{
		if (data.byResult == 1)
		{
			friendData.bSendTiara = true;
			friendData.dwSendTiaraTime = (int)Time.realtimeSinceStartup + TIARA_SEND_TIME;

			UIManager.Inst.ngChatting.SysMessage(StringDefine.Get(1427));

			UpdateTiaraBtn();
		}
		else if (data.byResult == 10)		// 받기 거부 시
		{
			friendData.byTiaraFlag = 1;

			NGMessageBox.Inst.Open(string.Empty, string.Format(StringDefine.Get(15017), friendData.familyName), NGMessageBox.eMessageBoxType.okey, null);
			Managers.FriendsData.setTiaraFlag(data.strAccount, 1);

			UpdateTiaraBtn();
		}
		else
		{
			friendData.bSendTiara = false;
			friendData.dwSendTiaraTime = 0;

			NGMessageBox.Inst.Open(string.Empty, StringDefine.Get(15018), NGMessageBox.eMessageBoxType.okey, null);
		}
	}

	// 3달 이상 로그인 ㄴㄴ
	private bool IsLongTimeLogOut(int dwTime)
	{
		// Starts from the base time built here, adds dwTime plus 7,776,000 seconds (90 days) and
		// compares against local DateTime.Now. The result is true once more than 90 days have
		// passed since dwTime.
		System.DateTime dt = new System.DateTime(1970, 1, 1, 9, 0, 0);
		dt = dt.AddSeconds((double)(dwTime + 7776000));
		if (System.DateTime.Now.Ticks > dt.Ticks)
		{
			return true;
		}
		return false;
	}

	private int GetTiaraRemainTime()
	{
		// Goes negative once the deadline has passed; UpdateTiaraBtn treats 0 or less as expired.
		return friendData.dwSendTiaraTime - (int)Time.realtimeSinceStartup;
	}
	private string GetTiaraRemainTimeString()
	{
		// Uses only the largest nonzero unit. 7,300 s gives Hours 2, formatted with string 23. 90
		// s gives Minutes 1, formatted with string 27. Anything under a minute gives string 28.
		TimeSpan t = TimeSpan.FromSeconds(friendData.dwSendTiaraTime - (int)Time.realtimeSinceStartup);
		string timeString;
		if (t.Days > 0)
			timeString = t.Days + StringDefine.Get(4); // day
		else if (t.Hours > 0)
			timeString = string.Format(StringDefine.Get(23), t.Hours);
		else if (t.Minutes > 0)
			timeString = string.Format(StringDefine.Get(27), t.Minutes); // 약 {0}분 후
		else
			timeString = StringDefine.Get(28); // 약 1분 미만

		return timeString;
	}

	/// <summary>
	/// The sprite depends on isMyData and byTiaraFlag. The label is cleared first and shows a
	/// countdown only on other rows with an active cooldown. The button is disabled while the
	/// deadline is in the future and enabled otherwise.
	/// </summary>
	private void UpdateTiaraBtn()
	{
		if (friendData == null)
			return;

		if (isMyData)
		{
			if (friendData.byTiaraFlag == 1)
				btnTiara.normalSprite = "MUI_friendbtn06";
			else
				btnTiara.normalSprite = "MUI_friendbtn05";
		}
		else
		{
			if (friendData.byTiaraFlag == 1)
				btnTiara.normalSprite = "MUI_friendbtn04";
			else
				btnTiara.normalSprite = "MUI_friendbtn03";
		}

		labelBtnTiara.text = string.Empty;

		if (friendData.bSendTiara)
		{
			if (GetTiaraRemainTime() <= 0)
			{
				// Re-enables only when disabled, so the 3 s polling does not call SetBtnEnable
				// over and over once the cooldown is over.
				if (!btnTiara.isEnabled)
				{
					UIManager.SetBtnEnable(btnTiara, true, true);
				}
			}
			else
			{
				if (!isMyData)
				{
					labelBtnTiara.text = GetTiaraRemainTimeString();
				}

				UIManager.SetBtnEnable(btnTiara, false, true);
			}
		}
		else
		{
			UIManager.SetBtnEnable(btnTiara, true, true);
		}

	}
}


public class GiftItem : MonoBehaviour
{
	public UITexture texImage;
	public UILabel labelFamilyName;
	public UILabel labelGift;

	public UIEventListener listenerGift;

	private FriendData friendData;

	void Start()
	{
		listenerGift.onClick = OnClickGift;

		labelGift.text = StringDefine.Get(15008);
	}

	void OnClickGift(GameObject o)
	{

	}

	/// <summary>
	/// A cached profile image is used at once. Otherwise tempImg shows until the fetch callback
	/// looks up the image by the returned key. The object is activated here, so a pooled item
	/// becomes visible when it is filled.
	/// </summary>
	public void SetData(FriendData fd)
	{
		friendData = fd;
		this.name = "Item " + friendData.familyName;

		if (KakaoManager.Instance.dicProfileImg.ContainsKey(friendData.szUserID))
		{
			texImage.mainTexture = KakaoManager.Instance.GetProfileImg(friendData.szUserID);
		}
		else
		{
			texImage.mainTexture = KakaoManager.Instance.tempImg;

			KakaoManager.Instance.GetProfileImg(friendData.szUserID, param =>
			{
				texImage.mainTexture = KakaoManager.Instance.GetProfileImg(param);
			});
		}

		this.gameObject.SetActive(true);
		labelFamilyName.text = friendData.familyName;
	}
}


public class HopeGuideItem : MonoBehaviour
{
	public UISprite imgGoal;
	public GameObject objComplete;
	public UILabel labelDesc;
	public UILabel labelStatus;

	public int nHelper;
	public int nBtIndex;

	/// <summary>
	/// Decimal key: nIndex without padding, then two 4-digit fields. nIndex 12, up 30, down 0 gives
	/// 1200300000. Ability setters build it this way; condition setters use the SCHEDULE_ALBA row
	/// type as the first part.
	/// </summary>
	private ulong n64HelpInfoTableIndex;

	public ulong GetHelpInfoTableIndex()
	{
		return n64HelpInfoTableIndex;
	}


	public void SetAbilityData(int nIndex, ushort sValueUp, ushort sValueDown)
	{
		string szIndex = string.Format("{0}{1:D4}{2:D4}", nIndex, sValueUp, sValueDown);
		n64HelpInfoTableIndex = ulong.Parse(szIndex);

		int nCurValue = 0;
		// Dword abilities are read as int. Others are cast to short, which keeps only the low 16
		// signed bits.
		if (Managers.FamilyData.child.ability.IsAbilityDword(nIndex))
			nCurValue = (int)Managers.FamilyData.child.ability.GetAbility(nIndex);
		else
			nCurValue = (short)Managers.FamilyData.child.ability.GetAbility(nIndex);

		bool bComparison = false;
		// up 0 means below down, down 0 means at least up, and both set means up <= value < down.
		// With up 30 and down 50, a value of 40 is met and 50 is not.
		if (sValueUp == 0)
		{
			if (sValueDown > nCurValue)
				bComparison = true;

			labelDesc.text = string.Format(StringDefine.Get(164), Ability.GetAbilityString(nIndex), sValueDown);
		}
		else if (sValueDown == 0)
		{
			if (sValueUp <= nCurValue)
				bComparison = true;

			labelDesc.text = string.Format(StringDefine.Get(165), Ability.GetAbilityString(nIndex), sValueUp);
		}
		else
		{
			if (sValueUp <= nCurValue && sValueDown > nCurValue)
				bComparison = true;

			labelDesc.text = string.Format(StringDefine.Get(166), Ability.GetAbilityString(nIndex), sValueUp, sValueDown);
		}

		// NGUI colour tags: blue when met, red when not, then reset to white after the number.
		labelStatus.text = StringDefine.Get(167) + " " + (bComparison == true ? ("[0000ff]" + nCurValue) : ("[ff0000]" + nCurValue + "[ffffff]"));

		if (bComparison)
		{
			imgGoal.spriteName = "MUI_schedulelmark02";
			objComplete.SetActive(true);
		}
		else
		{
			// Any unmet goal clears this static flag, and nothing here sets it back to true, so
			// the caller must reset it before filling the items.
			NGHopeGuide.bImmEnable = false;
			imgGoal.spriteName = "MUI_schedulelmark01";
			objComplete.SetActive(false);
		}
	}

	public void SetConditionData(int type, string szDesc, int nCount)
	{
		string szIndex = string.Format("{0}{1:D4}{2:D4}", (int)MathHelper.eRowType.SCHEDULE_ALBA, type, nCount);
		n64HelpInfoTableIndex = ulong.Parse(szIndex);

		labelDesc.text = szDesc;
		// With nCount 0 or type ACT_NONE no count is appended.
		if(nCount != 0)
		{
			if (type != (int)AlbaConCountType.ACT_NONE)
			{
				short albaCount = Managers.FamilyData.ConditionFunc.GetAlbaCount(type);

				if (albaCount >= nCount)
				{
					labelDesc.text += StringDefine.Get(168) + " : [0000ff]" + albaCount;
				}
				else
				{
					labelDesc.text += StringDefine.Get(168) + " : [ff0000]" + albaCount;
				}
			}
		}

		// && binds tighter than ||, so this matches type 39 or any type from ACT_ALBASTAT_STR to
		// ACT_ALBASTAT_HAPPINESS. It appends the child's highest alba ability, in blue when this
		// condition's ability is that maximum.
		if (type == 39 || type >= (byte)AlbaConCountType.ACT_ALBASTAT_STR && type <= (byte)AlbaConCountType.ACT_ALBASTAT_HAPPINESS)
		{
			int nIdx = Managers.FamilyData.ConditionFunc.GetAlbaAbilityIndex(type);
			int nMaxIdx = Managers.FamilyData.ConditionFunc.GetMaxAlbaAbilityType();

			string szMaxDesc = Ability.GetAbilityString(nMaxIdx);
			short nMaxValue = (short)Managers.FamilyData.child.ability.GetAbility(nMaxIdx);
			int nCondIdx = Managers.FamilyData.ConditionFunc.GetAlbaAbilityIndex(type);

			if (nIdx == nMaxIdx)
			{
				labelDesc.text += String.Format(".   [0000ff]{0} {1} : {2}", StringDefine.Get(172), szMaxDesc, nMaxValue);
			}
			else
			{
				labelDesc.text += String.Format(".   [ff0000]{0} {1} : {2}", StringDefine.Get(172), szMaxDesc, nMaxValue);
			}
		}

		// ConditionCal alone decides completion; the coloured count above is only for display.
		if (Managers.FamilyData.ConditionFunc.ConditionCal(type, nCount))
		{
			imgGoal.spriteName = "MUI_schedulelmark02";
			objComplete.SetActive(true);
		}
		else
		{
			NGHopeGuide.bImmEnable = false;
			imgGoal.spriteName = "MUI_schedulelmark01";
			objComplete.SetActive(false);
		}
	}

	/// <summary>
	/// Same description text as SetAbilityData, but no value is checked and no key is built, so
	/// GetHelpInfoTableIndex keeps whatever an earlier call set. The goal always shows as unmet.
	/// </summary>
	public void SetCAbilityData(int nIndex, ushort sValueUp, ushort sValueDown)
	{
		//  도움받기 능력치 목표
		if (sValueUp == 0)		// 00 이하  이 하
		{
			labelDesc.text = string.Format(StringDefine.Get(164), Ability.GetAbilityString(nIndex), sValueDown);
		}
		else if (sValueDown == 0)		// 00 이상  이 상
		{
			labelDesc.text = string.Format(StringDefine.Get(165), Ability.GetAbilityString(nIndex), sValueUp);
		}
		else
		{
			labelDesc.text = string.Format(StringDefine.Get(166), Ability.GetAbilityString(nIndex), sValueUp, sValueDown);
		}

		labelStatus.text = string.Empty;

		imgGoal.spriteName = "MUI_schedulelmark01";
		objComplete.SetActive(false);
	}

	/// <summary>
	/// type and nCount are ignored; the line shows only the description, marked unmet.
	/// </summary>
	public void SetCConditionData(int type, string szDesc, int nCount)
	{
		labelDesc.text = szDesc;

		imgGoal.spriteName = "MUI_schedulelmark01";
		objComplete.SetActive(false);
	}
}


public class InlineChatting : MonoBehaviour
{
    const float MAXTIME = 10.0f;

	[HideInInspector] public float hideTime = 0;
	public UILabel label;
	public UISprite bg;

	public Vector3 NextPosition
	{
		get
		{
			// The spot just below this bubble (its bg height plus a 5 px gap), used to stack the
			// next bubble.
			return transform.localPosition - new Vector3(0, bg.height + 5);
		}
	}

	void Start()
	{
		Init();
	}

	void LateUpdate()
	{
		// Runs every frame, so the background stays 10 px taller than the label as the text wraps.
		// The countdown hides the bubble through Init once hideTime drops below zero.
		bg.height = label.height + 10;

		hideTime -= Time.deltaTime;
		if (hideTime < 0)
		{
			Init();
		}
	}

	/// <summary>
	/// Clears the text and deactivates the object. An inactive object gets no LateUpdate, so the
	/// countdown stops until SetText activates it again.
	/// </summary>
	public void Init()
	{
		hideTime = 0;
		label.text = string.Empty;
		bg.height = label.height + 10;
		gameObject.SetActive(false);
	}

	public void SetText(string text)
	{
		hideTime = MAXTIME;
		gameObject.SetActive(true);
		label.text = text;
	}
}
