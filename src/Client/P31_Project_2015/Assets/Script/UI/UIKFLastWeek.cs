/*
 * Shows last week's festival rankings in tabs and handles the reward for the player's last-week
 * rank. Opening the panel requests a window of total ranks around the player. Dragging past either
 * end of the scroll view requests five more ranks on that side. Each reply rebuilds the list and
 * re-sorts it. The first reply also claims the reward and loads a character image, which is
 * released when the panel closes or is destroyed.
 */
using UnityEngine;

public class UIKFLastWeek : NUIBase {

	private const int ADDLASTRANKCOUNT = 5;

	public UIToggle Tab2;

	//지난주 전체 랭킹
	public UIScrollControler totalRanking;
	public UIScrollView totalScrollView;
	public UIPanel totalPanal;

	public UIKFRankingSorter totalSorter;

	public UITexture texture_RewardChar;
	public UILabel	txt_RewardMessage;

	private int		nTotalRankingMin;
	private int		nTotalRankingMax;

	public KFRankManager kfRankSum   = null;
	public KFRankManager kfRankPangPang = null;
	public KFRankManager kfRankSesese = null;

	string strTextureName = string.Empty;

	public override void Start ()
	{
		base.Start ();	
		totalScrollView.onDragFinished = new UIScrollView.OnDragFinished(OnDragLastTotal);
		Show (false);
	}

	public override void Update()
	{
		base.Update ();
	}

	public override void OnOpenEvent()
	{
		biPanel.transform.localPosition = new Vector3(0.0f,0.0f,-100.0f);

		// Players ranked in the top five get ranks 1 to 10; otherwise the window is five ranks on
		// each side. For example, rank 20 requests 15 to 25.
		if (Managers.FriendsData.myData.dwKF_LastTotalRank < 6)
		{
			nTotalRankingMin = 1;
			nTotalRankingMax = 10;
		}
		else
		{
			nTotalRankingMin = Managers.FriendsData.myData.dwKF_LastTotalRank - ADDLASTRANKCOUNT;
			nTotalRankingMax = Managers.FriendsData.myData.dwKF_LastTotalRank + ADDLASTRANKCOUNT;
		}
		
		// The receive callback is swapped between the initial handler and recv_AddLastTotalRank,
		// so only the first reply hides the progress dialog and sends the reward request.
		Managers.kingdomFestival.OnRecv_GameLastTotalRank = new KingdomFestival.delegate_GameTotalRank(recv_LastTotalRank);
		Managers.kingdomFestival.Send_KFGameLastTotalRank(nTotalRankingMin, nTotalRankingMax);
		EtceteraAndroid.showProgressDialog(string.Empty, string.Empty);

	}

	private void OnDragLastTotal()
	{
		Bounds bounds = totalScrollView.bounds;
		Vector3 vec;
		vec = totalPanal.CalculateConstrainOffset(bounds.min, bounds.max);

		// An offset beyond 100 units means the content was dragged past an edge. A positive y
		// requests up to five ranks above the current minimum, clamped at 1. For example, min 15
		// requests 10 to 14 and min 3 requests 1 to 2. At min 1 nothing is sent.
		if (vec.y > 100)
		{
			int min = nTotalRankingMin - ADDLASTRANKCOUNT;
			if (min < 1) min = 1;
			if (min < nTotalRankingMin)
			{
				Managers.kingdomFestival.OnRecv_GameLastTotalRank = new KingdomFestival.delegate_GameTotalRank(recv_AddLastTotalRank);
				Managers.kingdomFestival.Send_KFGameLastTotalRank(min, nTotalRankingMin - 1);				
			}
		}
		else if (vec.y < -100)
		{
			int max = nTotalRankingMax + ADDLASTRANKCOUNT;
			if (max > nTotalRankingMax)
			{	
				Managers.kingdomFestival.OnRecv_GameLastTotalRank = new KingdomFestival.delegate_GameTotalRank(recv_AddLastTotalRank);
				Managers.kingdomFestival.Send_KFGameLastTotalRank(nTotalRankingMax + 1, max);
			}
		}
	}

	public void recv_AddLastTotalRank(revPck_KFGameTotalRank recv)
	{
		int count = recv.KFTotalRankingList.Count;
		if (count > 0)
		{
			// The bounds only ever widen, using the first and last entries of the reply as its
			// lowest and highest ranks.
			if ( nTotalRankingMin > recv.KFTotalRankingList[0].dwRealRank )
			{
				nTotalRankingMin = recv.KFTotalRankingList[0].dwRealRank;
			}
			if ( nTotalRankingMax < recv.KFTotalRankingList[count-1].dwRealRank )
			{
				nTotalRankingMax = recv.KFTotalRankingList[count-1].dwRealRank;
			}
			totalRanking.MakeLastTotalRanking( recv );
			totalSorter.MakeSortList_Total();

			// The completion callback is cleared, so sorting after a page load does not re-pin the
			// player's own item.
			totalSorter.OnCompleteSortEvent = null;
			totalSorter.SortLastTotalScore();
		}
	}
	
	public void recv_LastTotalRank(revPck_KFGameTotalRank recv)
	{
		EtceteraAndroid.hideProgressDialog();
		int count = recv.KFTotalRankingList.Count;
		if (count > 0)
		{
			nTotalRankingMin = recv.KFTotalRankingList[0].dwRealRank;
			nTotalRankingMax = recv.KFTotalRankingList[count-1].dwRealRank;
			totalRanking.MakeLastTotalRanking( recv );
			totalSorter.MakeSortList_Total();
		}

		// This runs even when the reply is empty, so the reward is still handled.
		SendLastRewardInfo();

		Tab2.value = true;
	}

	public void OnTotal()
	{
		// UIToggle.current.value is true only for the toggle being switched on, so the handler of
		// the tab being switched off does nothing.
		if ( UIToggle.current.value )
		{
			kfRankSum.gameObject.SetActive( false );
			kfRankPangPang.gameObject.SetActive( false );
			kfRankSesese.gameObject.SetActive( false );
			totalRanking.gameObject.transform.parent.gameObject.SetActive( true );
			ClaySoundManager.Inst.Play( "click" );

			// The pinning in CompleteSortTotal runs only after the sort started from this tab
			// finishes.
			totalSorter.OnCompleteSortEvent = CompleteSortTotal;
			totalSorter.SortLastTotalScore();
		}
	}

	private void CompleteSortTotal(int rank)
	{
		if ( totalSorter.myItem != null )
		{
			SetTopMyItem( totalSorter );
		}
	}

	public void OnGameAll()
	{
		if ( UIToggle.current.value )
		{
			kfRankSum.gameObject.SetActive( true );
			kfRankPangPang.gameObject.SetActive( false );
			kfRankSesese.gameObject.SetActive( false );
			totalRanking.gameObject.transform.parent.gameObject.SetActive( false );
			ClaySoundManager.Inst.Play( "click" );
		}
	}

	public void OnGame1()
	{
		if ( UIToggle.current.value )
		{
			totalRanking.gameObject.transform.parent.gameObject.SetActive( false );
			kfRankSum.gameObject.SetActive( false );
			kfRankPangPang.gameObject.SetActive( true );
			kfRankSesese.gameObject.SetActive( false );
			ClaySoundManager.Inst.Play( "click" );
		}
	}

	public void OnGame2()
	{
		if ( UIToggle.current.value )
		{
			kfRankSum.gameObject.SetActive( false );
			kfRankPangPang.gameObject.SetActive( false );
			kfRankSesese.gameObject.SetActive( true );
			totalRanking.gameObject.transform.parent.gameObject.SetActive( false );
			ClaySoundManager.Inst.Play( "click" );
		}
	}

	// 본인 스코어 아이템을 상단,하단에 붙이는 함수.
	private void SetTopMyItem(UIKFRankingSorter sorter)
	{
		int itemCount = sorter.GetSortList().Count;
		
		if (itemCount > 4)
		{
			// With more than four items, the player's item is pinned at the top when its SortIndex
			// is at most count-4. Otherwise the last item's position is pinned at the bottom. For
			// example, with 10 items, SortIndex 6 pins the top and 7 pins the bottom.
			if( ((itemCount - 4) >= sorter.myItem.SortIndex) )
			{
				( ( sorter.transform.parent ).GetComponentInChildren<UITopOnChild>() ).
					TopOn( sorter.myItem.transform.position );
			}
			else
			{
				KFScoreItem topItem = sorter.GetSortList()[itemCount-1];
				( ( sorter.transform.parent ).GetComponentInChildren<UITopOnChild>() ).
					BottomOn( topItem.transform.position );
			}
		}
	}
	
	public void OnOk()
	{
		GetComponent<UIKFRanking>().Show(true);
		
		ClearTexture();

		Managers.kingdomFestival.LastRankingClear();
		Show(false);
		ClaySoundManager.Inst.Play( "click" );
	}

	public void OnClose()
	{
		//이전 스테이지에서 보여주는 패널.
		GetComponent<UIKFRanking>().Show(true);
		
		ClearTexture();
		Managers.kingdomFestival.LastRankingClear();
		Show(false);
		ClaySoundManager.Inst.Play( "click" );
	}

	void SendLastRewardInfo()
	{
		int Rank = 0;
		int RankKind = 0;
		string AreaCode = string.Empty;
		int iGameKind = 0;

		// If there is no last rank, nothing is shown or loaded.
		bool bRet = Managers.kingdomFestival.GetLastRank(out RankKind, out Rank, out AreaCode, out iGameKind);
		if(bRet == false)
			return;

		_LastRewardInfo ri =GetComponent<KfLastRewardTable>().GetReward(RankKind, Rank);
		// A reward is claimed only when the table has an entry for this rank kind and rank and the
		// game kind is positive. Otherwise the fallback message and image are used.
		if(ri != null && iGameKind > 0)
		{
			Managers.kingdomFestival.Send_GameRewardGive(ri.wID,AreaCode);

			txt_RewardMessage.text = string.Format(StringDefine.Get(182) ,Managers.FamilyData.child.name);
			// Ranks outside 1 to 10 leave the texture name unchanged.
			switch(Rank)
			{
			case 1:
				strTextureName = "N_2003_00_00";
				break;
			case 2:
				strTextureName = "N_2039_00_00";
				break;
			case 3:
				strTextureName = "N_2002_00_00";
				break;
			case 4:
				strTextureName = "N_1018_00_00";
				break;
			case 5:
				strTextureName = "N_1017_00_00";
				break;
			case 6:
				strTextureName = "N_1016_00_00";
				break;
			case 7:
				strTextureName = "N_1015_00_00";
				break;
			case 8:
				strTextureName = "N_1020_00_00";
				break;
			case 9:
				strTextureName = "N_1014_00_00";
				break;
			case 10:
				strTextureName = "N_1013_00_00";
				break;
			}

		}
		else
		{
			txt_RewardMessage.text = StringDefine.Get(183);
			strTextureName = "N_1019_00_00";
		}

		if(string.IsNullOrEmpty(strTextureName) == false)
		{
			// The stored name keeps the suffix, so ClearTexture removes the same key that was
			// loaded.
			strTextureName+= "_png";
			LoadTexture(strTextureName);
		}
	}

	void LoadTexture(string name)
	{
		
		AssetBundleManager.ObjectLoader.LoadObject(name, new LoadCompleted(OncomplteTexture), null);
	}

	void OnDestroy()
	{
		ClearTexture();
	}

	void ClearTexture()
	{
		// The name is reset after removal, so a second call from OnDestroy after OnOk or OnClose
		// does nothing.
		if(string.IsNullOrEmpty(strTextureName) == false)
		{
			texture_RewardChar.mainTexture = null;
			AssetBundleManager.ObjectLoader.RemoveObject(strTextureName);
			strTextureName = string.Empty;
		}
	}
	
	void OncomplteTexture(object param1, object param2)
	{
		Texture texture = param1 as Texture;
		if(texture != null)
		{
			texture_RewardChar.mainTexture = texture;
		}
	}

}
