/*
 * Lists the player and their friends in a reusing grid, with GAME or KAKAO friends chosen by
 * showType. InitFriendGrid rebuilds the list on Start and on each later re-enable: the player
 * first, then friends with sendBF set, then the rest, each group sorted by name or by last play
 * time. The grid pulls rows through index callbacks into appFriendList. UpdateFriend, DeleteFriend
 * and SendTiaraResult then patch single entries and their visible rows without a full rebuild.
 */
using UnityEngine;
using System.Collections.Generic;

public class PanelMyFriend : MonoBehaviour
{
	/// <summary>
	/// All has no case in InitFriendGrid, so under it the list holds only the player's own entry.
	/// </summary>
	public enum eShowType
	{
		All,
		Game,
		Kakao,
	}

	public eShowType showType = eShowType.All;

	public UIGridReuse myFriendGrid;
	public UIScrollView draggablePanelFriend;
	public UILabel labelKakaoComment;
	public UILabel labelFriendCount;

	/// <summary>
	/// The index order here is the row order the grid binds through OnInside.
	/// </summary>
	List<FriendData> appFriendList = new List<FriendData>();

	bool isStart = false;

	void Awake()
	{
		draggablePanelFriend.contentPivot = UIWidget.Pivot.Top;
		myFriendGrid.onCheckValidItem = OnCheckValidItem;
		myFriendGrid.onInsideGrid = OnInside;
		myFriendGrid.onOutsideGrid = OnOutside;
	}

	bool OnCheckValidItem(int idx)
	{
		if (idx < 0 || idx > appFriendList.Count - 1)
			return false;
		return true;
	}

	void OnInside(int idx)
	{
		if (idx < 0 || idx > appFriendList.Count - 1) return;
		if (myFriendGrid.itemList[idx] != null)
		{
			myFriendGrid.itemList[idx].GetComponent<FriendItem>().SetData(appFriendList[idx]);
		}
	}

	void OnOutside(int idx)
	{
		if (idx < 0 || idx > appFriendList.Count - 1) return;
	}

	void Start()
	{
		InitFriendGrid();
		isStart = true;
	}

	void OnEnable()
	{
		if (isStart)
		{
			InitFriendGrid();
		}
	}

	public void InitFriendGrid()
	{
		appFriendList.Clear();
		
		List<FriendData> listOnlineAppFriend = new List<FriendData>();
		List<FriendData> listOnlineAppFriendSend = new List<FriendData>();


		switch (showType)
		{
		case eShowType.Game:
			foreach (KeyValuePair<string, FriendData> kv in Managers.FriendsData.dicAppFriendData)
			{
				if(kv.Value.friendType == FriendData.FriendType.GAME)
				{
					// Friends with sendBF set are kept in a separate group that is listed ahead of
					// the others.
					if(kv.Value.sendBF)
						listOnlineAppFriendSend.Add(kv.Value);
					else
						listOnlineAppFriend.Add(kv.Value);
				}
			}
			break;  
		case eShowType.Kakao:
			if (labelKakaoComment != null)
			{
				labelKakaoComment.text = StringDefine.Get(20088);
			}
			foreach (KeyValuePair<string, FriendData> kv in Managers.FriendsData.dicAppFriendData)
			{
				if(kv.Value.friendType == FriendData.FriendType.KAKAO)
				{
					if(kv.Value.sendBF)
						listOnlineAppFriendSend.Add(kv.Value);
					else
						listOnlineAppFriend.Add(kv.Value);
				}
			}
			break; 
		}
		// Sorting mode 0 orders each group by familyName ascending; any other mode sorts by
		// dwLastPlayTime and then reverses, giving most recent first, with ties also reversed.
		if(UIManager.Inst.ngFriendInfo.panelFriendInfo.friendSorting == 0)
		{
			listOnlineAppFriend.Sort(delegate (FriendData f1, FriendData f2) { return f1.familyName.CompareTo(f2.familyName); });
			listOnlineAppFriendSend.Sort(delegate (FriendData f1, FriendData f2) { return f1.familyName.CompareTo(f2.familyName); });
		}
		else
		{
			listOnlineAppFriend.Sort(delegate (FriendData f1, FriendData f2) { return f1.dwLastPlayTime.CompareTo(f2.dwLastPlayTime); });
			listOnlineAppFriend.Reverse();
			listOnlineAppFriendSend.Sort(delegate (FriendData f1, FriendData f2) { return f1.dwLastPlayTime.CompareTo(f2.dwLastPlayTime); });
			listOnlineAppFriendSend.Reverse();
		}


		// Row 0 is always the player's own data, followed by the sendBF group and then everyone
		// else.
		appFriendList.Insert(0, Managers.FriendsData.myData);
		appFriendList.AddRange(listOnlineAppFriendSend);
		appFriendList.AddRange(listOnlineAppFriend);
		
		if(showType == eShowType.Game)
		{
			// In Game mode, the entry whose familyName equals StringDefine.Get(1) is moved to
			// index 1, just below the player.
			FriendData groupfriendData = appFriendList.Find(data => string.Compare(StringDefine.Get(1), data.familyName) == 0);
		  	if(groupfriendData != null)
			{
				 bool isRemove = appFriendList.Remove(groupfriendData);
				appFriendList.Insert(1, groupfriendData);
			}
		}


		myFriendGrid.DeleteUpdate(0);
		UpdateFriendCount();
	}
	
	public void UpdateFriend(FriendData friendData)
	{
		// The player's own user ID is accepted whatever showType is.
		if((showType == eShowType.Game && friendData.friendType == FriendData.FriendType.GAME) ||
			(showType == eShowType.Kakao && friendData.friendType == FriendData.FriendType.KAKAO) ||
			Managers.FamilyData.Userid == friendData.szUserID)
		{
			int index = appFriendList.FindIndex(fd => fd.szUserID == friendData.szUserID);
			if (index >= 0)
			{
				// A known entry is replaced in place and keeps its row; an unknown entry is
				// appended at the end without re-sorting.
				appFriendList[index] = friendData;
				// The grid's itemList can be shorter than the data list, so the index is checked
				// before touching a row.
				if(index < myFriendGrid.itemList.Count)
				{
					if (myFriendGrid.itemList[index] != null)
					{
						myFriendGrid.itemList[index].GetComponent<FriendItem>().SetData(appFriendList[index]);
					}
				}
			}
			else
			{
				appFriendList.Add(friendData);
			}
			UpdateFriendCount();
		}
	}
	
	public void DeleteFriend(string account)
	{

		
		// The same index is removed from both appFriendList and the grid's itemList to keep rows
		// aligned with data.
		int index = appFriendList.FindIndex(fd => fd.szUserID == account);
		if (index >= 0)
		{
			appFriendList.RemoveAt(index);
			myFriendGrid.DeleteUpdate(index);

			if(index < myFriendGrid.itemList.Count)
			{
				myFriendGrid.itemList.RemoveAt(index);
			}
			myFriendGrid.bForceUpdate = true;
      		UpdateFriendCount();
		}
	}

	void UpdateFriendCount()
	{
		if (labelFriendCount != null)
		{
			if (appFriendList != null)
			{
				if (appFriendList.Count > 0)
				{
					string strGM = StringDefine.Get(1);
					int index = appFriendList.FindIndex(data => data.familyName == strGM);
					// The count excludes the player's own row and the StringDefine.Get(1) entry
					// when present; for example, 12 entries including it show "10/50".
					labelFriendCount.text = string.Format("{0}/50", appFriendList.Count - (index == -1? 1:2));
					return;
				}
			}
			labelFriendCount.text = string.Empty;
		}
	}

	public void SendTiaraResult(revPck_Tiara data)
	{
		int index = appFriendList.FindIndex(fd => fd.szUserID == data.strAccount);
		if (index < 0)
			return;
		// A visible row handles the result itself; otherwise the stored data is updated here
		// directly.
		if (myFriendGrid.itemList[index] != null)
		{
			myFriendGrid.itemList[index].GetComponent<FriendItem>().SendTiaraResult(data);
		}
		else
		{
			FriendData fd = appFriendList[index];
			fd.bSendTiara = true;
			// realtimeSinceStartup is in seconds, so this marks the send as lasting 3 hours from
			// now.
			fd.dwSendTiaraTime = (int)Time.realtimeSinceStartup + 3600 * 3;
			// Result 1 posts a chat message, 10 sets the tiara flag in both the entry and
			// Managers.FriendsData, and any other code clears the send state.
			if (data.byResult == 1)
			{
				UIManager.Inst.ngChatting.SysMessage(StringDefine.Get(1427));
			}
			else if (data.byResult == 10)
			{
				fd.byTiaraFlag = 1;
				NGMessageBox.Inst.Open("", string.Format(StringDefine.Get(15017), fd.familyName), NGMessageBox.eMessageBoxType.okey);
				Managers.FriendsData.setTiaraFlag(data.strAccount, 1);
			}
			else
			{
				fd.bSendTiara = false;
				fd.dwSendTiaraTime = 0;
				NGMessageBox.Inst.Open("", StringDefine.Get(15018), NGMessageBox.eMessageBoxType.okey);
			}
		}
	}
}
