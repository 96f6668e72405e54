using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//-------------------------------------------------
//	UIKFRankingSorter
//-------------------------------------------------
public class UIKFRankingSorter : MonoBehaviour
{
	/// <summary>
	/// Raised from EndSort with the own item's ranking, or -1 when no own item was found.
	/// </summary>
	public delegate void CompleteSortEvent(int rank);

	bool bMakeSortList;
	List<KFScoreItem> lstSorting;
	List<KFScoreItem> LstWinFriendItem;
	eSortType sortType;

	public KFScoreItem myItem;
	public bool bAbleSortEvent;
	public CompleteSortEvent OnCompleteSortEvent;
	public UIScrollControler uiScrollControler;
	public bool bSortJump;

	public CameraMove cameraMove;
	Vector3 offSetVector = new Vector3(50f, 0f, 0f);

	public enum eSortType       	//정렬 방식,  킹덤페스티벌의 경우 SUM 또는 SESESE 를 주로 사용한다
	{
		SUM = 0,
		PANGPANG,
		SESESE,
		SCORE
	}

	//--------------------------------------------------------------------------------------
	int SortByName(KFScoreItem a, KFScoreItem b)		//이름 순	
	{
		return string.Compare(a.name, b.name);
	}
	int SortByWeeklyScore(KFScoreItem a, KFScoreItem b)
	{
		// Descending: the higher weekly score comes first.
		return b.friendData.dwWeeklyScore.CompareTo(a.friendData.dwWeeklyScore);
	}
	int SortByType(KFScoreItem a, KFScoreItem b)
	{
		// aScore holds b's score, so the order is descending.
		float aScore = b.GetScore_B(sortType);
		return aScore.CompareTo(a.GetScore_B(sortType));
	}

	/// <summary>
	/// Higher score first; equal scores fall back to ascending family name, not user ID.
	/// </summary>
	int SortBy_TypeScore_UserID(KFScoreItem a, KFScoreItem b)
	{
		int ret = b.GetScore(sortType).CompareTo(a.GetScore(sortType));
		if (ret == 0)
		{
			ret = string.Compare(a.GetFamilyName(), b.GetFamilyName());
		}
		return ret;
	}

	int SortBy_Rank_UserID(KFScoreItem a, KFScoreItem b)
	{
		// Higher ranking value comes first.
		int ret = b.ranking.CompareTo(a.ranking);
		if (ret == 0)
			ret = string.Compare(a.GetFamilyName(), b.GetFamilyName());
		return ret;
	}

	//------------------------------------------------------------------------
	void Start()
	{
	}

	public List<KFScoreItem> GetSortList()
	{
		return lstSorting;
	}

	//킹덤 페스티벌 - 랭킹 확인할때 한번 사용됨 리스트에 뿌려진 (베스트 스코어가 있는) 애들이 친구친구
	public int GetFriendRecorderCount()
	{
		int cnt = 0;
		// Needs a list built by MakeSortList_Total or MakeSortList_Friends first, or lstSorting is
		// null.
		for (int i=0;i<lstSorting.Count;++i)
		{
			if (lstSorting[i].GetScore(eSortType.SUM) > 0)
				cnt++;
		}
		return cnt;
	}

	
	/// <summary>
	/// Collects active children of the scroll list that carry a KFScoreItem, reusing the existing
	/// list.
	/// </summary>
	public void MakeSortList_Total()
	{
		if (lstSorting == null)
			lstSorting = new List<KFScoreItem>();
		else
			lstSorting.Clear();

		Transform tr = uiScrollControler.transform;

		for (int i = 0; i < tr.childCount; ++i)
		{
			Transform childTr = tr.GetChild(i);

			if (childTr == null)
				continue;

			if (childTr.gameObject.activeSelf)
			{
				KFScoreItem item = childTr.GetComponent<KFScoreItem>();
				if (item == null)
					continue;

				lstSorting.Add(item);

				if (item.bMyGirl)
				{
					// If several items are flagged the last one wins; myItem keeps its old value
					// when none is flagged.
					myItem = item;
				}
			}
		}

		// Later sorts skip rebuilding, so children activated afterwards are not picked up until a
		// Make call is made directly.
		bMakeSortList = true;
	}

	//킹덤 페스티벌 - 친구 랭킹 (10개 스크롤 리스트) 제작
	public void MakeSortList_Friends()
	{
		LstWinFriendItem = new List<KFScoreItem>();
		lstSorting = new List<KFScoreItem>();

		Transform tr = uiScrollControler.transform;

		for (int i = 0; i < tr.childCount; ++i)
		{
			Transform childTr = tr.GetChild(i);

			if (childTr == null)
				continue;

			if (childTr.gameObject.activeSelf)
			{
				KFScoreItem item = childTr.GetComponent<KFScoreItem>();
				if (item == null)
					continue;

				lstSorting.Add(item);

				// Own row is matched by user ID here, not by bMyGirl as in MakeSortList_Total.
				if (Managers.FamilyData.Userid == item.friendData.szUserID)
				{
					myItem = item;
					UIWidget[] widgets = childTr.GetComponentsInChildren<UIWidget>();
					foreach (UIWidget w in widgets)
					{
						// Depths up to 8 are raised by 8 (3 becomes 11), lifting the own row's
						// widgets above those at the same depth in other rows. This runs on every
						// rebuild.
						if (w.depth <= 8)
							w.depth += 8;
					}
				}
			}
		}

		bMakeSortList = true;
	}

	//total ranking 용임
	int SortTotalRank(KFScoreItem a, KFScoreItem b)		//파라메터 왼쪽이 큰쪽(left priority)
	{
		// An own item with score 0 is placed before every other item.
		if (a.bMyGirl)
		{
			if (a.score == 0)	//게임 1회 플레이로 들어온 경우 -rank, -score로 정하고 총합만 0으로 박아버려  총합랭킹으로서 1위로 들어가지만  score는 0이다
				return -1;
		}

		if (b.bMyGirl)
		{
			if (b.score == 0)	//게임 1회 플레이로 들어온 경우 -rank, -score로 정하고 총합만 0으로 박아버려	총합랭킹으로서 1위로 들어가지만  score는 0이다
				return 1;
		}

		int ret;
		int aScore = b.GetScore(sortType);
		ret = aScore.CompareTo(a.GetScore(sortType));
		if (ret == 0)
		{
			ret = string.Compare(a.GetFamilyName(), b.GetFamilyName());
		}
		return ret;
	}

	//킹덤 페스티벌 - 총합 랭킹 (API 순위 리스트) FriendSorter 에서 최초 정렬용으로 사용(점수 같을 때 배정)	
	public void SortTotalScore()	//총 점수 에 대한 전체 랭킹
	{
		if (!bMakeSortList)
			MakeSortList_Total();

		// An empty list returns before Reposition, so OnCompleteSortEvent is not raised.
		if (lstSorting.Count < 1)
			return;

		sortType = eSortType.SCORE;
		lstSorting.Sort(SortBy_TypeScore_UserID);

		//랭킹 보정
		int startIndex = Managers.kingdomFestival.startTotalRanking;
		// Equal scores share a rank and the next score skips ahead. With startIndex 5 and scores
		// 900, 900, 700 the ranks are 5, 5, 7.
		for(int i=0; i<lstSorting.Count; ++i)
		{
			int typeScore = lstSorting[i].GetScore(sortType);

			if(i > 0)
			{
				//점수가 같다면 이전 랭킹을 보정한다
				if (typeScore == lstSorting[i-1].GetScore(sortType))
				{
					lstSorting[i].SetRanking(lstSorting[i - 1].ranking, typeScore);
				}
				else
				{
					//시작 인덱스(startIndex)에 따라서 랭킹을 보정해준다.
					lstSorting[i].SetRanking(startIndex + i, typeScore);
				}
			}		
			else
			{
				//시작 인덱스(startIndex)에 따라서 랭킹을 보정해준다.
				lstSorting[i].SetRanking(startIndex + i, typeScore);
			}
		}

		//sortType 로 다시 정렬하여 보기만 좋게 만든다...
		lstSorting.Sort(SortTotalRank);

		for (int i = 0; i < lstSorting.Count; ++i)
		{
			lstSorting[i].SortIndex = i;
		}

		StartCoroutine(Reposition());
	}

	//총합랭킹 보상 줄 때 사용
	public void SortLastTotalScore()
	{
		if (!bMakeSortList)
			MakeSortList_Total();

		if (lstSorting.Count < 1)
			return;

		sortType = eSortType.SCORE;
		// No rankings are assigned here; items keep the rankings they already have.
		lstSorting.Sort(SortTotalRank);

		for (int i = 0; i < lstSorting.Count; ++i)
		{
			lstSorting[i].SortIndex = i;
		}

		StartCoroutine(Reposition());
	}

	//친구친구인 경우
	public void Sort(eSortType _sortType) //kfFriendSorter 의 SortAll (처음 들어왔을때 정렬) 에 사용
	{
		// With oldSortIndex 0 the own index is never below it, so the rank-up motion never plays.
		Sort(_sortType, 1, 0);
	}	
	public void Sort(eSortType _sortType, int oldMyRank, int oldSortIndex)	//폭탄가면에서 사용
	{
		bSortJump = false;
		sortType = _sortType;

		if(!bMakeSortList)
			MakeSortList_Friends();

		lstSorting.Sort(SortBy_TypeScore_UserID);

		// Friend ranks start at 1 and use the same shared-rank rule for ties as SortTotalScore.
		int startIndex = 1;

		for (int i = 0; i < lstSorting.Count; i++)
		{
			lstSorting[i].SetType(sortType);

			int typeScore = lstSorting[i].GetScore(sortType);

			if (i > 0)
			{
				//점수가 같다면 이전 랭킹을 보정한다
				if (typeScore == lstSorting[i - 1].GetScore(sortType))
				{
					lstSorting[i].SetRanking(lstSorting[i - 1].ranking, typeScore);
				}
				else
				{
					//시작 인덱스(startIndex)에 따라서 랭킹을 보정해준다.
					lstSorting[i].SetRanking(startIndex + i, typeScore);
				}
			}
			else
			{
				//시작 인덱스(startIndex)에 따라서 랭킹을 보정해준다.
				lstSorting[i].SetRanking(startIndex + i, typeScore);
			}

			lstSorting[i].SortIndex = i;
		}

		// Without an own item neither Reposition nor OnCompleteSortEvent runs.
		if (myItem == null)		//내 애인 등록 안했을때 null 떠서 죽는 문제 보정
			return;

		// The motion plays only when it is enabled and the own row moved to a smaller index.
		if (!bAbleSortEvent || oldSortIndex <= myItem.SortIndex)	//기존 순서가 하위일 경우도 연출은 안하자. 
			StartCoroutine(Reposition());
		else
		{
			LstWinFriendItem.Clear();

			// Example: old index 5 and new index 2 give 3 passed rows, at indices 3, 4 and 5.
			int winCount = oldSortIndex - myItem.SortIndex;
			int startIndex1 = (myItem.SortIndex + 1);
			
			for(int i = 0; i < winCount; ++i)
			{
				int listIndex = startIndex1 + i;

				if (listIndex >= lstSorting.Count)
					break;

				// Each passed row moves up one slot and the own row steps down. From the example,
				// rows 3, 4, 5 get 2, 3, 4 and the own row gets 5, which restores the old layout
				// before the motion.
				lstSorting[listIndex].SortIndex = myItem.SortIndex;
				myItem.SortIndex++;

				LstWinFriendItem.Add(lstSorting[listIndex]);
			}

			if (LstWinFriendItem.Count > 0)
			{
				bSortJump = true;
				// Lays out the old order; the tweens then swap rows one by one into the new order.
				uiScrollControler.Reposition();
				StartCoroutine(StartRanking1());
			}
			else
			{
				StartCoroutine(Reposition());
			}
		}
	}

	IEnumerator Reposition()
	{
		// Waits one frame before laying out; EndSort is the callback for either a grid or a table.
		yield return null;
		uiScrollControler.Reposition(new UIGrid.OnReposition(EndSort), new UITable.OnReposition(EndSort));
	}

	IEnumerator StartRanking1()
	{
		#region 랭킹 up 모션
		if (cameraMove)
		{
			cameraMove.SetTarget(myItem.transform, lstSorting.Count);
		}

		yield return null;
		yield return null;

		// The own row stays 50 units to the right while it moves; EndWait takes the offset back
		// off.
		myItem.transform.localPosition += offSetVector;

		yield return new WaitForSeconds(0.5f);

		StartRanking();
		#endregion
	}

	void StartRanking()
	{
		if (LstWinFriendItem != null && LstWinFriendItem.Count > 0)
			MoveRankUp();
		else
			StartCoroutine(EndWait());
	}

	IEnumerator EndWait()
    {
		yield return new WaitForSeconds(0.5f);
		myItem.transform.localPosition -= offSetVector;
		ClaySoundManager.Inst.Play("KFRankup2");
		EndSort();
	}

	void MoveRankUp()
	{
		KFScoreItem winItem = null;
		// The last entry is the row directly above the own row's current slot.
		winItem = LstWinFriendItem[LstWinFriendItem.Count - 1];
		LstWinFriendItem.Remove(winItem);

		TweenPosition prTween = TweenPosition.Begin(myItem.gameObject, 0.1f, winItem.transform.localPosition + offSetVector);
		// Each finished tween calls StartRanking again, chaining swaps until the list is empty.
		EventDelegate.Set(prTween.onFinished, StartRanking);
		TweenPosition.Begin(winItem.gameObject, 0.1f, myItem.transform.localPosition - offSetVector);
		ClaySoundManager.Inst.Play("KFRankup");
	}

	void EndSort()
	{
		if (cameraMove)
		{
			cameraMove.target = null;
		}

		if (OnCompleteSortEvent != null)
		{
			if(myItem != null)
				OnCompleteSortEvent(myItem.ranking);
			else
				OnCompleteSortEvent(-1);
		}
	}

	public void CheckProfile()
	{
		// Needs the sort list built first.
		for(int i=0; i<lstSorting.Count; ++i)
		{
			lstSorting[i].CheckProfileImage();
		}
	}
	//--------------------------------------------------------------------------------------
}
