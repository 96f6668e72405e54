/*
 * Runs a friend popup with two NGUI grids: pending invites and GPS-based recommended friends.
 * Awake wires the buttons and takes the invite dictionary from Managers.FriendsData. Start draws
 * both grids, syncs GPS state with the server and sets isDoneStart. Later activations and app
 * focus return repeat the GPS sync. GPS is turned on only when the stored agreement, the device
 * check and the server flag all allow it; otherwise the code asks the server for the full friend
 * list. InviteAdd and InviteDel always update the shared invite data but only touch grid items
 * after Start; the recommended grid is rebuilt whole from the shared dictionary.
 */
using System.Collections.Generic;
using UnityEngine;

public class PanelRecommendFriend : MonoBehaviour
{
	/// <summary>
	/// Values compared with Managers.FamilyData.GpsFlag and sent with sendGpsFlag; only GPS_OFF is
	/// tested exactly, so any other flag value counts as on in InitRecommendFriend.
	/// </summary>
	private const byte GPS_ON = 0x00;
	private const byte GPS_OFF = 0x01;
	public UILabel labelAcceptWait;
	public UIToggle toggleGPS;
	public UIEventListener listenerGPS;
	public UIEventListener listenerSearch;
	public GameObject inviteItemObj;
	public GameObject recommendFriendItemObj;
	public UIScrollView draggablePanelInvite;
	public UIScrollView draggablePanelRecommend;
	public UIGrid gridInvite;
	public UIGrid gridRecommendFriend;
	public UIInput inputFind;

	public Dictionary<string, revPck_FriendInviteList.FriendInviteInfo> dicInviteData;
	/// <summary>
	/// One invite item per account key, kept so InitInviteGrid and InviteDel can destroy the
	/// matching GameObject.
	/// </summary>
	private Dictionary<string, FriendInviteItem> inviteItemDic = new Dictionary<string, FriendInviteItem>(); 
	public List<RecommendFriendItem> listItem = new List<RecommendFriendItem>();
	public Dictionary<string, FriendData> dicGpsUserData;

	/// <summary>
	/// Unity calls OnEnable before Start on the first activation; this flag stops that first
	/// OnEnable from syncing GPS and drawing the invite grid a second time.
	/// </summary>
	private bool isDoneStart = false; //< 실행여부 확인
	private bool isInputSubmit = false; //< 입력 여부 확인
	/// <summary>
	/// Mode arguments for sendGpsLoad.
	/// </summary>
	private const byte FRIEND_GPS = 0x01;
	private const byte FRIEND_ALL = 0x02;

	private void Awake()
	{
		draggablePanelInvite.contentPivot = UIWidget.Pivot.Top;
		draggablePanelRecommend.contentPivot = UIWidget.Pivot.Top;

		// Listeners are wired in Awake so they exist before any click, whatever order Start runs
		// in.
		listenerGPS.onClick = OnClickGPS;
		listenerSearch.onClick = OnClickSearch;

		EventDelegate.Add(inputFind.onSubmit, OnInputSubmit);

        dicInviteData = Managers.FriendsData.dicInviteData;
	}

	private void Start()
	{
		InitInviteGrid();
		InitRecommendFriend();
		SetRecommendFriendGrid( Managers.FriendsData.dicGpsUserData );

		isDoneStart = true;
	}

	// #2843 활성화시 갱신
	void OnEnable()
	{
		if ( !isDoneStart )
			return;

		// All three checks must pass: agreement saved as the string "true", the device GPS check
		// returning 1, and the server flag already on.
		if ( PlayerPrefs.GetString("GpsAgreement") == "true"
			&& KakaoManager.Instance.CallGpsOnOff() == 1
			&& Managers.FamilyData.GpsFlag == GPS_ON )
		{
			Managers.Packet.sendGpsFlag(GPS_ON);
			GPSManager.Instance.GpsStart();
		}
		else
		{
			// If the server still thinks GPS is on but the device or agreement check failed, it is
			// switched off first. The full list is then requested, so the recommended list is
			// still filled.
			if ( Managers.FamilyData.GpsFlag == GPS_ON )
			{
				Managers.Packet.sendGpsFlag(GPS_OFF);
			}

			//< 친구 목록 갱신
			Managers.Packet.sendGpsLoad(PanelRecommendFriend.FRIEND_ALL);
		}

		InitInviteGrid();
	}

    void OnDisable()
    {
        // Saves the invite count when the panel closes so other code can read it while the panel
        // is hidden.
        Managers.FriendsData.countInviteByMe = Managers.FriendsData.dicInviteData.Count;
    }

    // 어플리케이션 포커스 상태가되면
    void OnApplicationFocus(bool focusStatus)
    {
        // true : 포커스 온, false : 포커스 오프
        // 초대코드 입력시 재호출 방지
        if (focusStatus && isInputSubmit == false)
        {
            // Only phones react to focus. This path does not check the saved agreement, and it
            // sends GPS_OFF even when the flag is already off.
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                if (Managers.FamilyData.GpsFlag == GPS_ON && KakaoManager.Instance.CallGpsOnOff() == 1)
                {
                    Managers.Packet.sendGpsFlag(GPS_ON);
                    GPSManager.Instance.GpsStart();
                    return;
                }

                // 친구 목록 갱신
                Managers.Packet.sendGpsFlag(GPS_OFF);
                Managers.Packet.sendGpsLoad((byte)PanelRecommendFriend.FRIEND_ALL);
            }
        }

        // Reached whenever the flag was set, so one input submit skips exactly the next focus
        // event, whether it is a gain or a loss.
        isInputSubmit = false;
    }

	private void InitInviteGrid()
	{
		// Destroys all existing items before rebuilding, so calling this again never duplicates
		// rows.
		foreach(var kvp in inviteItemDic)
        	Destroy(kvp.Value.gameObject);
		inviteItemDic.Clear();

		GameObject parent = gridInvite.gameObject;
		foreach(var kvp in dicInviteData)
        {
			var obj = NGUITools.AddChild(parent, inviteItemObj);
			var item = obj.GetComponent<FriendInviteItem>();
			item.SetData(kvp.Value);
			inviteItemDic.Add(kvp.Value.strAccount, item);
			obj.SetActive(true);
		}

		gridInvite.repositionNow = true;
		draggablePanelInvite.ResetPosition();

		// Fills the localized waiting-count text with the number of pending invites, e.g. 3
		// invites gives the string with 3 inserted at {0}.
		labelAcceptWait.text = string.Format(StringDefine.Get(171), dicInviteData.Count);
	}

	public void InviteAdd(revPck_FriendInviteList.FriendInviteInfo info)
	{
		// A duplicate account is ignored, so the data and the grid each hold one entry per
		// account.
		if (Managers.FriendsData.dicInviteData.ContainsKey(info.strAccount))
            return;

        // Stored before the Start check, so an invite arriving early still shows when Start's
        // InitInviteGrid reads the invite dictionary.
        Managers.FriendsData.dicInviteData.Add(info.strAccount, info);

		// Start 전이면 패스
		if (!isDoneStart)
			return;

		GameObject parent = gridInvite.gameObject;
		var obj = NGUITools.AddChild(parent, inviteItemObj);
		var item = obj.GetComponent<FriendInviteItem>();
		item.SetData(info);
		inviteItemDic.Add(info.strAccount, item);
		obj.SetActive(true);
		gridInvite.repositionNow = true;
		draggablePanelInvite.ResetPosition();

		labelAcceptWait.text = string.Format(StringDefine.Get(171), Managers.FriendsData.dicInviteData.Count);
	}

	public void InviteDel(string account)
	{
		if (Managers.FriendsData.dicInviteData.ContainsKey(account))
			Managers.FriendsData.dicInviteData.Remove(account);

		// Start 전이면 패스
		if (!isDoneStart)
			return;
		
		// The item may not exist, for example when the account was never drawn; the data removal
		// above still happened.
		if (!inviteItemDic.ContainsKey(account))
			return;
		Destroy(inviteItemDic[account].gameObject);
		bool result = inviteItemDic.Remove(account);	

		labelAcceptWait.text = string.Format(StringDefine.Get(171), Managers.FriendsData.dicInviteData.Count);

		gridInvite.repositionNow = true;
		draggablePanelInvite.ResetPosition();
	}

	private void InitRecommendFriend()
	{
		// On phones the server and GPS are synced. Elsewhere only the toggle is set from the flag
		// and no packets are sent.
		if ( Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer )
		{
			if ( Managers.FamilyData.GpsFlag == GPS_ON
				&& PlayerPrefs.GetString("GpsAgreement") == "true"
				&& KakaoManager.Instance.CallGpsOnOff() == 1 )
			{
				Managers.Packet.sendGpsFlag(GPS_ON);
				GPSManager.Instance.GpsStart();
			}
			else
			{
				// 친구 목록 갱신
				Managers.Packet.sendGpsFlag(GPS_OFF);
				Managers.Packet.sendGpsLoad(PanelRecommendFriend.FRIEND_ALL);
			}
		}
		else
		{
			toggleGPS.value = (Managers.FamilyData.GpsFlag == GPS_OFF) ? false : true;
		}
	}

	public void OnChangeGPS()
	{
	}

	private void OnClickGPS(GameObject o)
	{
		Managers.Audio.PushButtonSnd();

		// On phones nothing happens without the saved agreement. If device GPS is off, the native
		// GPS check is called instead of changing the flag.
		if ( Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer )
		{
			if (PlayerPrefs.GetString("GpsAgreement") == "true")
			{
				if ( KakaoManager.Instance.CallGpsOnOff() == 1 )
				{
					if ( Managers.FamilyData.GpsFlag == GPS_OFF) //< 추천 친구(비공개) -> (공개)
					{
						// The flag changes only inside the message box callback, after the player
						// presses OK; the callback ignores which button value it gets.
						NGMessageBox.Inst.Open(string.Empty, StringDefine.Get(20066), NGMessageBox.eMessageBoxType.okey, delegate(NGMessageBox.eMessageBoxType param)
						{							
							Managers.Packet.sendGpsFlag(GPS_ON);
							GPSManager.Instance.GpsStart();
						});
					}
					else //< 추천 친구(공개) -> (비공개)
					{
						NGMessageBox.Inst.Open(string.Empty, StringDefine.Get(20067), NGMessageBox.eMessageBoxType.okey, delegate(NGMessageBox.eMessageBoxType param)
						{							
							Managers.Packet.sendGpsFlag(GPS_OFF);
							Managers.Packet.sendGpsLoad(PanelRecommendFriend.FRIEND_ALL);
						});
					}
				}
				else
				{
					KakaoManager.Instance.CallCheckGps();
				}
			}
		}
		else
		{
			if ( Managers.FamilyData.GpsFlag == GPS_OFF) //< 추천 친구(비공개) -> (공개)
			{
				NGMessageBox.Inst.Open(string.Empty, StringDefine.Get(20066), NGMessageBox.eMessageBoxType.okey, delegate(NGMessageBox.eMessageBoxType param){			
					Managers.Packet.sendGpsFlag(GPS_ON);
					GPSManager.Instance.GpsStart();
				});
			}
			else //< 추천 친구(공개) -> (비공개)
			{
				NGMessageBox.Inst.Open(string.Empty, StringDefine.Get(20067), NGMessageBox.eMessageBoxType.okey, delegate(NGMessageBox.eMessageBoxType param){	
					Managers.Packet.sendGpsFlag(GPS_OFF);		
					Managers.Packet.sendGpsLoad(PanelRecommendFriend.FRIEND_ALL);
				});
			}
		}
	}

	void OnClickSearch(GameObject o)
	{
		Managers.Audio.PushButtonSnd();

		// Empty input sends nothing; after sending, the field is cleared for the next search.
		if (inputFind.value.Length > 0)
		{
			Managers.Packet.SendGpsFindFriend(inputFind.value);

			inputFind.value = string.Empty; //< 입력이 끝나면 입력창을 비워준다.
		}
	}

	public void SetRecommendFriendGrid(Dictionary<string, FriendData> fd)
	{	
		// Destroys the previous items before rebuilding from fd; fd is kept as dicGpsUserData and
		// each item gets its dictionary key.
		foreach(var item in listItem)
		{
			Destroy(item.gameObject);
		}	
		
		listItem.Clear();
		dicGpsUserData = fd;

		GameObject parent = gridRecommendFriend.gameObject;
		foreach(var kvp in dicGpsUserData)
		{
			FriendData f = kvp.Value;

			var obj = NGUITools.AddChild(parent, recommendFriendItemObj);
			var item = obj.GetComponent<RecommendFriendItem>();
			item.SetData(kvp.Key, f);
			listItem.Add(item);

			obj.SetActive(true);
		}

		gridRecommendFriend.repositionNow = true;
		draggablePanelRecommend.ResetPosition();
	}

	public void DelRecommendFriendItem (string szkey)
	{
		// Unknown keys are ignored. Otherwise the entry is removed from the shared data and the
		// whole grid is redrawn from it.
		if ( Managers.FriendsData.dicGpsUserData.ContainsKey(szkey))
		{
			Managers.FriendsData.dicGpsUserData.Remove(szkey);
			UpdateRecommendFriendList();
		}
	}

	public void UpdateRecommendFriendList()
	{
		// Checks only this object's own active flag; while it is off, the grid keeps old items
		// until the next redraw.
		if ( !this.gameObject.activeSelf )
			return;

		SetRecommendFriendGrid( Managers.FriendsData.dicGpsUserData );
	}
  
	public void OnInputSubmit()
	{
		// Hooked to the input's onSubmit in Awake. OnApplicationFocus reads this flag and resets
		// it.
		isInputSubmit = true;
	}
}
