/*
 * Fills its list once, on the first enable after lstLastRanking is set, then sorts by the column
 * that matches the UIKFLastWeek field referencing this instance, falling back to SUM.
 */
using UnityEngine;

// 지난주 랭킹(UIKFLastWeek)의 한 종목 목록(kfRankSum/PangPang/Sesese): 처음 보일 때 lstLastRanking 으로 만든다
public class KFRankManager : MonoBehaviour
{
	public UIKFRankingSorter sorter;

	bool bMake = false;

	void OnEnable()
	{
		if (bMake || Managers.kingdomFestival.lstLastRanking == null)
			return;

		bMake = true;
		sorter.uiScrollControler.MakeLastFriendItem();
		sorter.Sort(GetSortType());
	}

	UIKFRankingSorter.eSortType GetSortType()
	{
		UIKFLastWeek lastWeek = NGUITools.FindInParents<UIKFLastWeek>(gameObject);
		if (lastWeek != null)
		{
			if (lastWeek.kfRankPangPang == this)
				return UIKFRankingSorter.eSortType.PANGPANG;
			if (lastWeek.kfRankSesese == this)
				return UIKFRankingSorter.eSortType.SESESE;
		}
		return UIKFRankingSorter.eSortType.SUM;
	}
}
