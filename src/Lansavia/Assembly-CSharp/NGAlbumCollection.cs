/*
 * Builds and drives an album screen of ending cards. SetTables makes one card per ending group
 * (EGroup) from the ending table, fills each card's per-job-rank ending slots, then marks
 * collected endings from NGAlbum.pckReadCollection. Reposition gives every card a zero-padded name
 * in one of two orderings, counts collected cards for GetTakeCount and asks the grid to
 * reposition. Clicking a group card swaps the grid for a three-card carousel (jobRanks) that
 * trJobRank turns 120 degrees per step. While that tween runs, Update re-sorts panel depths by
 * distance from cameraJobRank, so the nearest card draws on top.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NGAlbumCollection : MonoBehaviour
{
	public AlbumCardItem baseAlbumCardItem;
	public UIScrollView scroll_Collection;
	public UIGrid gridCardItem;
	public GameObject goCollection;
	public GameObject goJobRank;
	public GameObject objAlbumBg;

	public UIPanel uiJobRank_Panel_BG;
	public Camera cameraJobRank;
	public TweenRotation trJobRank;
	/// <summary>
	/// The three carousel cards. Both sort methods reorder this array in place, so OnCardClick
	/// sorts by object name first to line index i up with endingInfos[i].
	/// </summary>
	public AlbumCardItem[] jobRanks = (new AlbumCardItem[3]);

	/// <summary>
	/// True after Reposition last used grade ordering; OnSorting flips it.
	/// </summary>
	private bool bSort;
	private int takeCount;
	private AlbumCardItem clickItem;
	/// <summary>
	/// Index 0..2 of the rank card facing the camera; PreviousCard and NextCard wrap it around.
	/// </summary>
	private int nFrontCard;
	/// <summary>
	/// One card per ending group byte; its key count is the total shown by GetTakeCount.
	/// </summary>
	private Dictionary<byte, AlbumCardItem> dicCardItem = new Dictionary<byte, AlbumCardItem>();

	private void Start()
	{
		trJobRank.enabled = false;
		baseAlbumCardItem.gameObject.SetActive(false);
	}

	private void Update()
	{
		if (trJobRank.enabled)
		{
			// Card distances to the camera change on every frame of the turn, so depths are
			// re-sorted until the tween stops.
			SortJobRanks_Magnitude();
		}
	}

	public void SetTables()
	{
		foreach (int current in Managers.table.m_tbl_Ending.Keys)
		{
			GameTableStruct.PMO_ENDING_TABLE pMO_ENDING_TABLE = Managers.table.m_tbl_Ending[current];
			AlbumCardItem albumCardItem;
			// The first ending row of a group clones the hidden template; later rows of the same
			// group reuse that card.
			if (!dicCardItem.ContainsKey(pMO_ENDING_TABLE.EGroup))
			{
				albumCardItem = (UnityEngine.Object.Instantiate(baseAlbumCardItem) as AlbumCardItem);
				albumCardItem.gameObject.SetActive(true);
				// Parked off to the side at x = 1000 until the grid repositions it.
				albumCardItem.gameObject.transform.localPosition = new Vector3(1000f, 0f, 0f);
				albumCardItem.transform.parent = gridCardItem.transform;
				albumCardItem.SetTable(pMO_ENDING_TABLE.wEndIndex);
				dicCardItem.Add(pMO_ENDING_TABLE.EGroup, albumCardItem);
			}
			else
			{
				albumCardItem = dicCardItem[pMO_ENDING_TABLE.EGroup];
			}
			// bJobRank is 1-based; clamping keeps the slot in range, e.g. bJobRank 0 gives -1 and
			// becomes 0, and bJobRank 5 with three slots becomes 2.
			int num = Mathf.Clamp((int)(pMO_ENDING_TABLE.bJobRank - 1), 0, albumCardItem.endingInfos.Length - 1);
			// An endingId of 0 marks an empty slot, so only the first ending seen for a slot is
			// kept.
			if (albumCardItem.endingInfos[num].endingId == 0)
			{
				albumCardItem.endingInfos[num].endingId = pMO_ENDING_TABLE.wEndIndex;
			}
		}
		// Runs after every card exists; collection entries whose ending index is not in the table
		// are skipped.
		foreach (CollectionItem current2 in NGAlbum.pckReadCollection.listCollection)
		{
			GameTableStruct.PMO_ENDING_TABLE pMO_ENDING_TABLE;
			if (Managers.table.m_tbl_Ending.TryGetValue(current2.dwEndingIndex, out pMO_ENDING_TABLE))
			{
				this.dicCardItem[pMO_ENDING_TABLE.EGroup].SetLearnInfo(current2.szName, current2.dwEndingIndex, true);
			}
		}
	}

	public void UpdateAlbumIcon()
	{
		// The button is reset first, then turned on if any collected slot (count > 0) has album
		// info.
		foreach (AlbumCardItem current in this.dicCardItem.Values)
		{
			current.SetAlbumButton(false);
			for (int i = 0; i < current.endingInfos.Length; i++)
			{
				if (current.endingInfos[i].count > 0)
				{
					if (NGAlbum.IsAlbumInfo(current.endingInfos[i].endingId))
					{
						current.SetAlbumButton(true);
						break;
					}
				}
			}
		}
	}

	public string GetTakeCount()
	{
		// Gives, e.g., "5 / 12"; takeCount is only updated by Reposition, so it reads 0 before the
		// first Reposition.
		return this.takeCount.ToString() + " / " + this.dicCardItem.Keys.Count.ToString();
	}

	public void Reposition(bool bEndingGradeType)
	{
		takeCount = 0;
		if (bEndingGradeType)
		{
			bSort = true;
			foreach (AlbumCardItem current in dicCardItem.Values)
			{
				// Grade ordering: grade 2 with ending 15 gives the name "002015".
				current.name = current.bEndingGradeType.ToString("000") + current.endingId.ToString("000");
				takeCount += (current.count != 0) ? 1 : 0;
			}
        }
        else
        {
			bSort = false;
			foreach (AlbumCardItem current in dicCardItem.Values)
			{				
				// Collected cards get the "0_" prefix so they come before uncollected "1_" cards,
				// then job type, grade and ending id, e.g. "0_003002015".
				current.name = ((current.count != 0) ? "0_" : "1_") + current.bJobType.ToString("000") + current.bEndingGradeType.ToString("000") + current.endingId.ToString("000");
				takeCount += (current.count != 0) ? 1 : 0;
			}
		}
		this.gridCardItem.Reposition();
	}

	public void Clear()
	{
		AlbumCardItem[] array = jobRanks;
		for (int i = 0; i < array.Length; i++)
		{
			AlbumCardItem albumCardItem = array[i];
			albumCardItem.texture.mainTexture = null;
			albumCardItem.texture.uvRect = new Rect(0f, 0f, 0f, 0f);
		}
		byte key;
		foreach (byte current in dicCardItem.Keys)
		{
			key = current;
			dicCardItem[key].texture = null;
		}
		// Walks backwards because destroying a child shifts the indices of later children;
		// inactive children are left in place.
		for (int j = gridCardItem.transform.childCount - 1; j >= 0; j--)
		{
			if (gridCardItem.transform.GetChild(j).gameObject.activeSelf)
			{
				UnityEngine.Object.DestroyImmediate(gridCardItem.transform.GetChild(j).gameObject);
			}
		}
		dicCardItem.Clear();
	}

	public bool OnCardClick(GameObject obj)
	{
		clickItem = obj.GetComponent<AlbumCardItem>();
		if (clickItem == null)
		{
			return false;
		}
		// Only a card whose goGroup exists and is active opens the carousel; any other card
		// returns false.
		if (clickItem.goGroup)
		{
			if (clickItem.goGroup.activeSelf)
			{
				SortJobRanks_ObjectName();
				SetActive_JobRank(true);
				goCollection.SetActive(false);
				// Defaults to rank 2 when no rank is collected; otherwise the loop leaves it at
				// the highest collected rank index.
				int nCard = 2;
				for (int i = 0; i < jobRanks.Length; i++)
				{
					jobRanks[i].SetTable(clickItem.endingInfos[i].endingId);
					jobRanks[i].SetActive(clickItem.endingInfos[i].count != 0);
					jobRanks[i].SetJobRank(i);
					jobRanks[i].spriteBG.spriteName = clickItem.spriteBG.spriteName;
					if (clickItem.endingInfos[i].count != 0)
					{
						nCard = i;
						// Without a loaded group texture, each rank loads its own illustration;
						// otherwise the group texture and its UV rect are shared.
						if (clickItem.texture.mainTexture == null)
						{
							jobRanks[i].LoadIllust();
						}
						else
						{
							jobRanks[i].texture.mainTexture = clickItem.texture.mainTexture;
							jobRanks[i].texture.uvRect = clickItem.texture.uvRect;
						}
					}
					if (clickItem.endingInfos[i].count > 0)
					{
						// The album button is shown only for collected endings with album info
						// while bIsEndDirect is off; continue skips the hide at the end of the
						// loop.
						if (NGAlbum.IsAlbumInfo(clickItem.endingInfos[i].endingId) && !Managers.FamilyData.bIsEndDirect)
						{
							jobRanks[i].SetAlbumButton(true);
							continue;
						}
					}
					jobRanks[i].SetAlbumButton(false);
				}
				FixCard(nCard);
				return true;
			}
		}
		return false;
	}

	public void PreviousCard()
	{
		int nCard = nFrontCard;
		// Wraps 0 back to 2.
		if ((nFrontCard -= 1) < 0)
		{
			nFrontCard = 2;
		}
		RotationCard(nCard, nFrontCard);
	}

	public void NextCard()
	{
		int nCard = nFrontCard;
		// Wraps 2 back to 0.
		if ((nFrontCard += 1) > 2)
		{
			nFrontCard = 0;
		}
		RotationCard(nCard, nFrontCard);
	}

	private void RotationCard(int nOldCard, int nCard)
	{
		// Cards sit 120 degrees apart: card 0 at 360, card 1 at 240, card 2 at 120.
		trJobRank.from = new Vector3(0f, (float)(360 - nOldCard * 120), 0f);
		trJobRank.to = new Vector3(0f, (float)(360 - nCard * 120), 0f);
		// On a wrap between cards 0 and 2, turning 360 into 0 keeps the tween a 120-degree step.
		// Example: NextCard from 2 to 0 tweens 120 to 0 rather than 120 to 360.
		if (Mathf.Abs(nOldCard - nCard) == 2)
		{
			if (nOldCard < nCard)
			{
				trJobRank.from.y = (trJobRank.from.y == 360f) ? 0f : trJobRank.from.y;
			}
			else
			{
				trJobRank.to.y = (trJobRank.to.y == 360f) ? 0f : trJobRank.to.y;
			}
		}
		trJobRank.ResetToBeginning();
		trJobRank.PlayForward();
	}

	private void FixCard(int nCard)
	{
		nFrontCard = nCard;
		// Snaps with no tween, so depths are sorted right away; Update only sorts while the tween
		// is enabled.
		trJobRank.transform.localRotation = Quaternion.Euler(new Vector3(0f, (float)(360 - nCard * 120), 0f));
		SortJobRanks_Magnitude();
	}

	public void OnSorting()
	{
		Reposition(!bSort);
	}

	private static int CompareOrderObjectName(AlbumCardItem m1, AlbumCardItem m2)
	{
		return m1.gameObject.name.CompareTo(m2.gameObject.name);
	}

	private static int CompareOrderMagnitude(AlbumCardItem m1, AlbumCardItem m2)
	{
		// Static, so it reaches the camera through the UIManager.Inst path. Returning
		// magnitude2.CompareTo(magnitude) puts the farthest card first.
		float magnitude = (UIManager.Inst.ngAlbum.ngAlbumCollection.cameraJobRank.transform.position - m1.transform.position).magnitude;
		float magnitude2 = (UIManager.Inst.ngAlbum.ngAlbumCollection.cameraJobRank.transform.position - m2.transform.position).magnitude;
		return magnitude2.CompareTo(magnitude);
	}

	private void SortJobRanks_ObjectName()
	{
		Array.Sort<AlbumCardItem>(jobRanks, new Comparison<AlbumCardItem>(CompareOrderObjectName));
		for (int i = 0; i < jobRanks.Length; i++)
		{
			// Reverse depths: the first name gets depth 3 and the last gets 1.
			jobRanks[i].panel.depth = jobRanks.Length - i;
		}
	}

	private void SortJobRanks_Magnitude()
	{
		Array.Sort<AlbumCardItem>(jobRanks, new Comparison<AlbumCardItem>(CompareOrderMagnitude));
		for (int i = 0; i < jobRanks.Length; i++)
		{
			if (jobRanks[i].panel)
			{
				// The farthest card gets depth 1 and the nearest gets 3; depth is only written
				// when it changes.
				if (jobRanks[i].panel.depth != i + 1)
				{
					jobRanks[i].panel.depth = i + 1;
				}
			}
		}
	}

	public void ShowJobCollection(int _EndingIndex)
	{
		GameTableStruct.PMO_ENDING_TABLE pMO_ENDING_TABLE;
		if (Managers.table.m_tbl_Ending.TryGetValue(_EndingIndex, out pMO_ENDING_TABLE))
		{
			// Needs SetTables to have run so the group's card exists. The clamp below then
			// overrides the rank that OnCardClick chose.
			AlbumCardItem albumCardItem = this.dicCardItem[pMO_ENDING_TABLE.EGroup];
			this.OnCardClick(albumCardItem.gameObject);
			int nCard = Mathf.Clamp((int)(pMO_ENDING_TABLE.bJobRank - 1), 0, albumCardItem.endingInfos.Length - 1);
			this.FixCard(nCard);
		}
	}

	public void SetActive_JobRank(bool bShow)
	{
		if (bShow)
		{
			goJobRank.SetActive(true);
			objAlbumBg.SetActive(false);
			// The background panel depth is reset to 0 each time the carousel is shown.
			uiJobRank_Panel_BG.depth = 0;
        }
        else
        {
			goJobRank.SetActive(false);
			objAlbumBg.SetActive(true);
		}
	}
}
