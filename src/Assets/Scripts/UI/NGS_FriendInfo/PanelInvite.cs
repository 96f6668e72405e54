/*
 * Rebuilds the invite list from Managers.FriendsData.dicUnInstallFriendData each time the panel is
 * enabled, cloning the hidden template once per friend under the grid and keying each clone by
 * user ID so UpdateInvite can refresh a single row.
 */
using UnityEngine;
using System.Collections.Generic;

// 친구 초대 탭: 게임을 하지 않는 친구 목록 (InviteItem)
public class PanelInvite : MonoBehaviour
{
	public UIScrollView scrollView;
	public UIGrid grid;
	public InviteItem baseInviteItem;

	Dictionary<string, InviteItem> dicItem = new Dictionary<string, InviteItem>();

	void OnEnable()
	{
		baseInviteItem.gameObject.SetActive(false);

		// Old clones are destroyed immediately rather than at frame end, so they are no longer in
		// the grid when Reposition runs below.
		foreach (InviteItem item in dicItem.Values)
			DestroyImmediate(item.gameObject);
		dicItem.Clear();

		foreach (FriendData data in Managers.FriendsData.dicUnInstallFriendData.Values)
		{
			InviteItem item = Instantiate(baseInviteItem) as InviteItem;
			item.transform.parent = grid.transform;
			item.transform.localScale = Vector3.one;
			item.SetData(data);
			item.gameObject.SetActive(true);
			dicItem[data.szUserID] = item;
		}

		grid.Reposition();
		scrollView.ResetPosition();
	}

	// 초대를 보냈다: 그 친구의 초대 버튼을 새로 한다.
	public void UpdateInvite(string szAccount)
	{
		InviteItem item;
		if (dicItem.TryGetValue(szAccount, out item))
			item.SetData(item.friendData);
	}
}
