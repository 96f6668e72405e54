/*
 * Shows two switchable ranking lists: a global ranking paged in from the server and a friend
 * ranking built on the client. The global list requests pages of rankingAllCount ranks through
 * PacketHandler whenever the view is opened, dragged past an edge or jumped to the player's own
 * rank. Each request first stores its start rank in reqStart, and InitRankingAllGrid later
 * consumes it when the page's data arrives. The friend list ranks the player and their GAME
 * friends by weekly score and feeds a reusing grid through index callbacks that read two parallel
 * lists.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PanelRanking : MonoBehaviour
{
	/// <summary>
	/// Unity calls OnEnable before Start on the first activation, so this flag lets Start build the
	/// friend grid once and OnEnable rebuild it only on later re-activations.
	/// </summary>
	private bool isStart = false;
	
	/// <summary>
	/// rankingAllStart and rankingAllEnd are the first and last global ranks currently shown,
	/// counted from 1.
	/// </summary>
	int rankingAllStart = 1;
	int rankingAllEnd;
	int rankingAllCount = 20;
	
	/// <summary>
	/// reqStart is the start rank of the last page requested; InitRankingAllGrid copies it into
	/// rankingAllStart, so it must be set before each SendReqTotalUserInfo call.
	/// </summary>
	int reqStart;
	int reqEnd;
	
	Dictionary<string, RankingItem> rankingAllItemDic = new Dictionary<string, RankingItem>();
	Dictionary<string, FriendData> dicRankingFriendData;
	
	List<FriendData> rankingFriendItemList = new List<FriendData>();
	/// <summary>
	/// Parallel to rankingFriendItemList: entry i holds the displayed rank of friend entry i.
	/// </summary>
	List<int> friendRankingList = new List<int>();
	
	public UIToggle[] toggleRank = new UIToggle[2];
	
	public UIToggle toggleRankingAll;
	public UIToggle toggleRankingFriend;
	
	public GameObject panelRankingAllObj;
	public GameObject panelRankingFriendObj;
	public GameObject rankingAllItemObj;
	public GameObject rankingFriendItemObj;
	
	public UIGrid rankingAllGrid;
	public UIGridReuse rankingFriendGrid;
	public UIScrollView dragRankingAll;
	public UIScrollView dragRankingFriend;
	
	//내랭킹
	public UIEventListener listenerMyRanking;
	
	public UILabel labelRefreshRemainDay;
	
	RankingItem myItemAll;
	RankingItem myItemFriend;
	Transform myItemFriendTrans;
	
	public int SortByName(RankingItem a, RankingItem b)
	{
		return string.Compare(a.name, b.name);
	}
	public int SortByWeeklyScore(RankingItem a, RankingItem b)
	{
		// The arguments are compared in reverse, so sorting puts the highest weekly score first.
		return b.friendData.dwWeeklyScore.CompareTo(a.friendData.dwWeeklyScore);
	}
	public int SortByWeeklyScore(FriendData a, FriendData b)
	{
		return b.dwWeeklyScore.CompareTo(a.dwWeeklyScore);
	}
	
	void Awake()
	{
		dragRankingAll.contentPivot = UIWidget.Pivot.Top;
		dragRankingFriend.contentPivot = UIWidget.Pivot.Top;
		
		toggleRankingAll.onChange.Add(new EventDelegate(OnChangeRankingAll));
		toggleRankingFriend.onChange.Add(new EventDelegate(OnChangeRankingFriend));
		
		// This keeps a reference to the shared dictionary, so each InitRankingFriendGrid reads its
		// current contents.
		dicRankingFriendData = Managers.FriendsData.dicAppFriendData;
		
		dragRankingAll.onDragFinished = OnDragFinishedRankingAll;
		dragRankingFriend.onDragFinished = OnDragFinishedRankingFriend;
		
		if (listenerMyRanking != null)
		{
			listenerMyRanking.onClick = OnClickMyRanking;
		}
		
		// The reusing grid asks these callbacks whether an index exists and when a row at an index
		// scrolls into view.
		rankingFriendGrid.onCheckValidItem = OnCheckValidItem;
		rankingFriendGrid.onInsideGrid = OnInside;
		rankingFriendGrid.onOutsideGrid = OnOutside;
		
	}
	
	void Start()
	{
		InitRankingFriendGrid();
		isStart = true;
	}
	
	void OnEnable()
	{
		if (isStart)
		{
			InitRankingFriendGrid();
		}
	}
	
	public void OnChangeRankingAll()
	{
		// The guard skips the onChange call made when this toggle switches off.
		if (UIToggle.current.value)
		{
			panelRankingAllObj.SetActive(true);
			panelRankingFriendObj.SetActive(false);
			
			//내정보요청
			PacketHandler.Instance.SendReqTotalMyinfo();
			
			// The first open requests ranks 1 through 20.
			PacketHandler.Instance.SendReqTotalUserInfo(rankingAllStart, rankingAllStart + rankingAllCount - 1);

			reqStart = rankingAllStart;
			reqEnd = rankingAllStart + rankingAllCount;
		}
	}
	
	public void OnChangeRankingFriend()
	{
		if (UIToggle.current.value)
		{
			panelRankingAllObj.SetActive(false);
			panelRankingFriendObj.SetActive(true);
		}
	}
	
	private void OnDragFinishedRankingAll()
	{
		Bounds b = dragRankingAll.bounds;
		Vector3 constraint = dragRankingAll.panel.CalculateConstrainOffset(b.min, b.max);

		//리스트마다 엣지값이 달라, 일단 하드코딩한다.
		int ed = 180;
		// The edge distance the content must be pulled past before another page loads depends on
		// the row count, and that count includes the player's own row.
		switch(rankingAllGrid.transform.childCount)
		{
		default:
			ed = 180;
			break;
		case 1:
			ed = 90;
			break;
		case 2:
			ed = 150;
			break;
		}
		
		// When the content is pulled past the top, the previous page is requested; for example,
		// start 41 gives 21..40, while start 1 or 11 gives 1..20, which reloads the first page.
		if (constraint.y > ed)
		{
			//요청 다시해야함
			reqStart = Mathf.Min(Mathf.Max(1, rankingAllStart - rankingAllCount),
			                                   Mathf.Max(rankingAllCount, rankingAllStart - 1));
			reqEnd = Mathf.Max(Mathf.Max(1, rankingAllStart - rankingAllCount), Mathf.Max(rankingAllCount, rankingAllStart - 1));
			PacketHandler.Instance.SendReqTotalUserInfo(reqStart, reqEnd);
		}
		else if(constraint.y < -ed)
		{
			// When the content is pulled past the bottom, the page after rankingAllEnd is
			// requested, capped at rank 1000000; for example, end 40 gives 41..60.
			if (rankingAllEnd < 1000000)
			{
				//요청 다시해야함
				reqStart = rankingAllEnd + 1;
				reqEnd = Mathf.Min(rankingAllEnd + rankingAllCount, 1000000);
				PacketHandler.Instance.SendReqTotalUserInfo(reqStart, reqEnd);
			}
		}
	}
	
	void OnDragFinishedRankingFriend()
	{
		
	}

	void OnClickMyRanking(GameObject o)
	{
		if (toggleRankingAll.value)
		{
			// Ranks outside 1..1000000 mean there is no valid global position, so no page is
			// requested.
			if (Managers.FriendsData.myData.nTotalRank < 1 || Managers.FriendsData.myData.nTotalRank > 1000000)
				return;
			reqStart = Managers.FriendsData.myData.nTotalRank;
			reqEnd = Managers.FriendsData.myData.nTotalRank + rankingAllCount;
			PacketHandler.Instance.SendReqTotalUserInfo(Managers.FriendsData.myData.nTotalRank, Managers.FriendsData.myData.nTotalRank + rankingAllCount);
		}
		else
		{
			if (myItemFriendTrans == null)
				return;
			
			UIPanel panel = dragRankingFriend.GetComponent<UIPanel>();
			// Negating the item's position in panel space gives the panel offset that brings the
			// item to the panel origin; the grid offset minus one cell is then added.
			Vector3 pos = -panel.cachedTransform.InverseTransformPoint(myItemFriendTrans.position);
			
			pos += rankingFriendGrid.transform.localPosition - new Vector3(rankingFriendGrid.cellWidth, rankingFriendGrid.cellHeight, 0f);
			
			// Axes the scroll view cannot move keep the panel's current coordinate, so the jump
			// only scrolls along movable axes.
			if (!(dragRankingFriend.canMoveHorizontally))
			{
				pos.x = panel.cachedTransform.localPosition.x;
			}
			if (!(dragRankingFriend.canMoveVertically))
			{
				pos.y = panel.cachedTransform.localPosition.y;
			}
			
			// The panel springs to the target position with strength 6 instead of snapping to it.
			SpringPanel.Begin(panel.cachedGameObject, pos, 6f);
		}
	}
	
	public void InitRankingAllGrid(List<FriendData> dataList)
	{
		// An empty page leaves the current rows and rankingAllStart untouched.
		if (dataList.Count < 1)
			return;
		
		if (myItemAll != null)
		{
			UnityEngine.Object.Destroy(myItemAll.gameObject);
			myItemAll = null;
		}
		
		// All rows from the previous page are destroyed before the new page is built.
		foreach(KeyValuePair<string, RankingItem> kv in rankingAllItemDic)
		{
			UnityEngine.Object.Destroy(kv.Value.gameObject);
		}
		rankingAllItemDic.Clear();
		
		GameObject go = rankingAllGrid.gameObject;
		
		if (myItemAll == null)
		{	
			GameObject go2 = NGUITools.AddChild(go, rankingAllItemObj);
			myItemAll = go2.GetComponent<RankingItem>();
			myItemAll.SetData(Managers.FriendsData.myData);
		}
		
		// The player's own row appears only on the first page, and is hidden when the player is
		// rank 1 and so heads the list anyway.
		if (dataList[0].nTotalRank == 1)
		{
			if (Managers.FriendsData.myData.nTotalRank != 1)
			{
				myItemAll.gameObject.SetActive(true);
			}
			else
			{
				myItemAll.gameObject.SetActive(false);
			}
		}
		else
		{
			myItemAll.gameObject.SetActive(false);
		}
		
		for (int i = 0; i < dataList.Count ; i++)
		{
			FriendData fd = dataList[i];
			
			GameObject go2 = NGUITools.AddChild(go, rankingAllItemObj);
			
			RankingItem rankItem = go2.GetComponent<RankingItem>();
			rankItem.SetData(fd);
			// Zero-padding makes alphabetical order match rank order up to seven digits, for
			// example rank 42 becomes "Item 0000042".
			rankItem.name = string.Format("Item {0:D7}", fd.nTotalRank);
			
			// Dictionary.Add throws if two entries in one page share a szUserID.
			rankingAllItemDic.Add(fd.szUserID, rankItem);
			go2.SetActive(true);
		}
		
		rankingAllStart = reqStart;
		// For example, reqStart 21 with 20 entries gives 40, so the next downward drag requests 41
		// onward.
		rankingAllEnd = reqStart + dataList.Count - 1;
		
		rankingAllGrid.repositionNow = true;
		
		dragRankingAll.ResetPosition();
	}
	
	void InitRankingFriendGrid()
	{
		rankingFriendItemList.Clear();
		// The player's own data is added first so it is ranked alongside friends.
		rankingFriendItemList.Add(Managers.FriendsData.myData);
		
		foreach (FriendData fd in dicRankingFriendData.Values)
		{
			bool isAdd = false;
			
			if (fd.friendType == FriendData.FriendType.GAME)
			{
				isAdd = true;
			}
			
			if (isAdd)
			{
				rankingFriendItemList.Add(fd);
			}
		}
		
		rankingFriendItemList.Sort(SortByWeeklyScore);
		
		friendRankingList.Clear();
		// This is dense ranking: scores 500, 500, 300 get ranks 1, 1, 2, and a rank rises only
		// when the score drops below the previous entry's score.
		int rank = 1;
		for (int i = 0; i < rankingFriendItemList.Count; i++)
		{
			if (i > 0)
			{
				if (rankingFriendItemList[i].dwWeeklyScore < rankingFriendItemList[i - 1].dwWeeklyScore)
				{
					friendRankingList.Add(++rank);
				}
				else
				{
					friendRankingList.Add(rank);
				}
			}
			else
			{
				friendRankingList.Add(rank);
			}
		}

		rankingFriendGrid.SetMaxItemCount(friendRankingList.Count);
		
		labelRefreshRemainDay.text = string.Format("D-{0}", Managers.FriendsData.rankRefreshRemainDay.ToString());
	}
	
	bool OnCheckValidItem(int idx)
	{
		// Valid indexes run from 0 to Count-1; an empty list accepts none.
		if (idx < 0 || idx > rankingFriendItemList.Count - 1)
			return false;
		return true;
	}
	
	void OnInside(int idx)
	{
		if (idx < 0 || idx > rankingFriendItemList.Count - 1) return;
		// Recycled rows are rebound to the data and rank at their index each time they come into
		// view.
		if (rankingFriendGrid.itemList[idx] != null)
		{
			RankingItem item = rankingFriendGrid.itemList[idx].GetComponent<RankingItem>();
			item.SetData(rankingFriendItemList[idx]);
			item.SetRanking(friendRankingList[idx]);
		}
	}
	
	void OnOutside(int idx)
	{
		if (idx < 0 || idx > rankingFriendItemList.Count - 1) return;
	}
	
	/// <summary>
	/// This selects the second ranking toggle by turning the first off and the second on.
	/// </summary>
	public void ChangeToggle()
	{
		toggleRank[0].value = false;
		toggleRank[1].value = true;
	}
}
