/*
 * Shows a ranking of ending scores for the player and their app friends within one ending group.
 * Show takes the ending's name and group from the ending table, builds one card per person the
 * first time it runs (later calls reuse the cards), and sends a rank request for that group.
 * ParserEndingRank gathers the returned account scores into dicParserData. When a packet is
 * flagged as last, ListSort writes the scores onto the cards, sorts them high to low, numbers them
 * with shared ranks for ties and repositions the grid. OnReposition then scrolls the list so the
 * player's card or the lowest card is in view.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class NGEndingRank : MonoBehaviour
{
	public GameObject ItemBoast;

	public GameObject ItemCard;

	public UILabel labelTitle;

	public GameObject gridObj;

	public GameObject gridBoast;

	public GameObject[] CloseBtn = new GameObject[2];

	public GameObject[] obj = new GameObject[4];

	/// <summary>
	/// Keeps its previous value when Show gets an index that is not in the ending table.
	/// </summary>
	private byte byEndGroup;

	private ERCardItem myERCardItem;

	/// <summary>
	/// Once set, SetCardItem skips card creation and only resends the rank request, so cards are
	/// built once per component.
	/// </summary>
	private bool bCardSet;

	/// <summary>
	/// Keyed by user ID; Dictionary.Add throws if an ID is added twice, so the player's ID must not
	/// also appear among the friends.
	/// </summary>
	private Dictionary<string, ERCardItem> DataItemDic = new Dictionary<string, ERCardItem>();

	private string EndingName = string.Empty;

	private List<ERCardItem> list = new List<ERCardItem>();

	/// <summary>
	/// Account to score, filled from one or more rank packets; SetCardItem clears it before each
	/// request so scores from another group do not carry over.
	/// </summary>
	private Dictionary<string, int> dicParserData = new Dictionary<string, int>();

	private void Awake()
	{
		UIEventListener.Get(CloseBtn[0]).onClick = onClose;
		UIEventListener.Get(CloseBtn[1]).onClick = onClose;
	}

	private void panelActive()
	{
		gridObj.SetActive(true);
		obj[2].SetActive(true);
		obj[3].SetActive(true);
	}

	/// <summary>
	/// If nEndIndex is missing from the table, EndingName and byEndGroup keep the values from the
	/// previous Show.
	/// </summary>
	public void Show(int nEndIndex = 0)
	{
		panelActive();
		GameTableStruct.PMO_ENDING_TABLE value;
		if (Managers.table.m_tbl_Ending.TryGetValue(nEndIndex, out value))
		{
			EndingName = value.szName;
			byEndGroup = value.EGroup;
		}
		SetCardItem();
		SetLabelText(byEndGroup);
	}

	private void SetCardItem()
	{
		dicParserData.Clear();
		if (bCardSet)
		{
			Managers.Packet.SendEndingRank(byEndGroup);
			return;
		}
		// The player's own card is created first, before any friend cards.
		GameObject val2 = NGUITools.AddChild(gridObj, ItemCard);
		myERCardItem = val2.GetComponent<ERCardItem>();
		myERCardItem.SetData(Managers.FriendsData.myData);
		DataItemDic.Add(Managers.FriendsData.myData.szUserID, myERCardItem);
		val2.SetActive(true);
		foreach (FriendData value in Managers.FriendsData.dicAppFriendData.Values)
		{
			// Friends whose familyName equals StringDefine.Get(1) get no card.
			if (value.familyName == StringDefine.Get(1))
			{
				
			}
			else
			{
				GameObject val3 = NGUITools.AddChild(gridObj, ItemCard);
				ERCardItem component = val3.GetComponent<ERCardItem>();
				component.SetData(value);
				DataItemDic.Add(value.szUserID, component);
				val3.SetActive(true);
			}
		}
		// The sort list is rebuilt from the grid's active children that carry an ERCardItem, so it
		// holds the player's card and every friend card.
		list.Clear();
		Transform transform = gridObj.transform;
		for (int j = 0; j < transform.childCount; j++)
		{
			Transform val4 = transform.GetChild(j);
			if (val4 && val4.gameObject.activeSelf)
			{
				ERCardItem component2 = val4.GetComponent<ERCardItem>();
				if (component2 == null)
				{
					continue;
				}
				list.Add(component2);
			}
		}
		bCardSet = true;
		Managers.Packet.SendEndingRank(byEndGroup);
	}

	private void ListSort()
	{
		foreach (ERCardItem item in list)
		{
			// A card with no server entry is scored 0, so it sorts after every card with a
			// positive score.
			if (dicParserData.ContainsKey(item.friendData.szUserID))
			{
				
				item.friendData.dwEndingScore = dicParserData[item.friendData.szUserID];
				item.labelXP.text = string.Format("{0:N0}", item.friendData.dwEndingScore);
			}
			else
			{
				item.friendData.dwEndingScore = 0;
				item.labelXP.text = string.Format("{0:N0}", item.friendData.dwEndingScore);
			}
		}
		list.Sort(SortByEndingScore);
		// num is the current rank and num2 counts extra cards tied at it. Scores 900, 900, 700,
		// 500 give ranks 1, 1, 3, 4: the second 900 adds 1 to num2, and at 700 num becomes
		// 1+1+1=3.
		int num = 1;
		int num2 = 0;
		for (int i = 0; i < list.Count; i++)
		{
			if (i > 0)
			{
				if (list[i].friendData.dwEndingScore < list[i - 1].friendData.dwEndingScore)
				{
					num += 1 + num2;
					list[i].SetRanking(num);
					num2 = 0;
				}
				else
				{
					list[i].SetRanking(num);
					num2++;
				}
			}
			else
			{
				list[i].SetRanking(num);
			}
		}
		UIGrid component = gridObj.GetComponent<UIGrid>();
		component.onReposition = OnReposition;
		// Turned off for this one Reposition so inactive children are laid out too, then turned
		// back on.
		component.hideInactive = false;
		component.Reposition();
		component.hideInactive = true;
	}

	private void OnReposition()
	{
		// Finds the card placed lowest in the grid (smallest y) and counts how many cards sit
		// below the player's card. With at least five cards, fewer than four below means scrolling
		// to the bottom card; otherwise the player's card is scrolled to the top. With fewer than
		// five cards nothing scrolls.
		int num = 0;
		ERCardItem eRCardItem = null;
		foreach (ERCardItem item in list)
		{
			if (!eRCardItem)
			{
				eRCardItem = item;
			}
			else if (item.transform.localPosition.y < eRCardItem.transform.localPosition.y)
			{
				eRCardItem = item;
			}
			if (item.transform.localPosition.y < myERCardItem.transform.localPosition.y)
			{
				num++;
			}
		}
		if (list.Count >= 5)
		{
			if (num < 4)
			{
				BottomOn(eRCardItem.gameObject.transform.position);
			}
			else
			{
				TopOn(myERCardItem.gameObject.transform.position);
			}
		}
	}

	public void ParserEndingRank(revPck_EndingRank data)
	{
		foreach (EndingRank listEndingRank in data.listEndingRank)
		{
			// A repeated account in a later packet overwrites the earlier score.
			dicParserData[listEndingRank.szAccount] = listEndingRank.dwScore;
		}
		// Scores are applied and sorted only on the last packet, but the panel is shown on every
		// packet.
		if (data.byLast == 1)
		{
			ListSort();
		}
		gameObject.SetActive(true);
	}

	public int SortByEndingScore(ERCardItem a, ERCardItem b)
	{
		// Compares b to a, so higher scores come first.
		return b.friendData.dwEndingScore.CompareTo(a.friendData.dwEndingScore);
	}

	public void onClose(GameObject obj)
	{
		if (Managers.Audio != null)
		{
			Managers.Audio.PushButtonSnd();
		}
		gameObject.SetActive(false);
		UIManager.Inst.ngAlbum.ShowNewCollectionMessage(EndingName);
	}

	private void SetLabelText(byte byEndingGroup)
	{
		labelTitle.text = string.Format("[ffc000]{0} [ffff00]{1}", EndingName, StringDefine.Get(15006));
	}

	/// <summary>
	/// Moves the target into the panel's local space and takes its offset from the panel's
	/// top-right corner (worldCorners[2]). Axes the scroll view cannot move are zeroed, and half a
	/// cell height is added. SpringPanel then slides the panel by that offset at strength 100.
	/// </summary>
	public void TopOn(Vector3 worldTargetPostion)
	{
		UIScrollView uIScrollView = NGUITools.FindInParents<UIScrollView>(gridObj);
		UIGrid component = gridObj.GetComponent<UIGrid>();
		if (uIScrollView != null && uIScrollView.panel != null)
		{
			Transform cachedTransform = uIScrollView.panel.cachedTransform;
			Vector3 vector = cachedTransform.InverseTransformPoint(worldTargetPostion);
			Vector3 vector2 = cachedTransform.InverseTransformPoint(uIScrollView.panel.worldCorners[2]);
			Vector3 vector3 = vector - vector2;
			if (!uIScrollView.canMoveHorizontally)
			{
				vector3.x = 0f;
			}
			if (!uIScrollView.canMoveVertically)
			{
				vector3.y = 0f;
			}
			vector3.z = 0f;
			if (component != null)
			{
				vector3.y += component.cellHeight * 0.5f;
			}
			SpringPanel.Begin(uIScrollView.panel.cachedGameObject, cachedTransform.localPosition - vector3, 100f).onFinished = OnTopFinish;
		}
	}

	/// <summary>
	/// Same as TopOn, but measures from the panel's bottom-left corner (worldCorners[0]) and
	/// subtracts half a cell height, so the target lands near the bottom edge.
	/// </summary>
	public void BottomOn(Vector3 worldTargetPostion)
	{
		UIScrollView uIScrollView = NGUITools.FindInParents<UIScrollView>(gridObj);
		UIGrid component = gridObj.GetComponent<UIGrid>();
		if (uIScrollView != null && uIScrollView.panel != null)
		{
			Transform cachedTransform = uIScrollView.panel.cachedTransform;
			Vector3 vector = cachedTransform.InverseTransformPoint(worldTargetPostion);
			Vector3 vector2 = cachedTransform.InverseTransformPoint(uIScrollView.panel.worldCorners[0]);
			Vector3 vector3 = vector - vector2;
			if (!uIScrollView.canMoveHorizontally)
			{
				vector3.x = 0f;
			}
			if (!uIScrollView.canMoveVertically)
			{
				vector3.y = 0f;
			}
			vector3.z = 0f;
			if (component != null)
			{
				vector3.y -= component.cellHeight * 0.5f;
			}
			SpringPanel.Begin(uIScrollView.panel.cachedGameObject, cachedTransform.localPosition - vector3, 100f).onFinished = OnTopFinish;
		}
	}

	private void OnTopFinish()
	{
	}
}
