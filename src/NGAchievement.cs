/*
 * Keeps achievement progress in static arrays indexed by achievement id and drives the achievement
 * panel from them. SetData and UpdataRate derive levels and progress rates from the achievement
 * table. UpdataRate pushes a refreshed row to the panel only while the panel is open. Button-click
 * achievements are reported through EventButtonClick, which skips UI types already held in a
 * shared static list. Show rebuilds the rows on open and snapshots the claimable count that IsNew
 * later compares against.
 */
using UnityEngine;
using System.Collections.Generic;

public class NGAchievement : MonoBehaviour
{
	/// <summary>
	/// Current level per achievement id; SetData replaces this reference with the caller's array.
	/// </summary>
	static public byte[]			achieveLevel = new byte[100];
	static public int[]				achieveData = new int[100];
	/// <summary>
	/// Progress toward the current goal, 0 to 1; exactly 1.0 marks a claimable reward.
	/// </summary>
	static public float[]			achieveRate = new float[100];
	/// <summary>
	/// Number of levels per id, taken from the table entry count; an id is complete once its level
	/// reaches this.
	/// </summary>
	static public byte[]			achieveLevelComplete = new byte[100];
	/// <summary>
	/// UI types that EventButtonClick skips; entries are only ever added.
	/// </summary>
	static private List<AchievementUIType> listEventButtonClick = new List<AchievementUIType>();

	public AchievementItem baseAchievementItem;

	public List<AchievementItem> listItem = new List<AchievementItem>();
	public UIScrollView scrollView;
	public UIGrid grid;

	static public void SetData(byte[] _achieveLevel, int[] _achieveData)
	{
		achieveLevel		= _achieveLevel;
		achieveData			= _achieveData;

		// Each table key is used directly as an array index, so keys must fit inside these arrays.
		foreach(int nIndex in Managers.table.m_tbl_Achievement.Keys)
		{
			achieveLevelComplete[nIndex] = (byte)Managers.table.m_tbl_Achievement[nIndex].Count;
			UpdataRate( nIndex );
		}
	}

	static public void UpdataRate( int nIndex )
	{
		if( false == Managers.table.m_tbl_Achievement.ContainsKey( nIndex ) )
			return;

		// Button-click achievements are measured against the first entry's goal, whatever the
		// level.
		if( Managers.table.m_tbl_Achievement[nIndex][0].byAchievementType == (int)AchievementType.EVENT_BUTTON_CLICK )
		{
			achieveRate[nIndex]	= Mathf.Clamp01((float)achieveData[nIndex] / (float)Managers.table.m_tbl_Achievement[nIndex][0].nGoal);
		}
		else
		{
			// While levels remain, the rate is data over the current level's goal: data 3 with
			// goal 4 gives 0.75, and data 6 clamps to 1. Past the last level the rate is fixed at
			// 1.
			if(Managers.table.m_tbl_Achievement[nIndex].Count > achieveLevel[nIndex]) 
				achieveRate[nIndex]	= Mathf.Clamp01((float)achieveData[nIndex] / (float)Managers.table.m_tbl_Achievement[nIndex][achieveLevel[nIndex]].nGoal);
			else 
				achieveRate[nIndex]	= 1.0f;
		}


		// Only an open panel is refreshed here; a closed panel rebuilds its rows in SetTable when
		// reopened.
		if(UIManager.Inst.ngAchievement.gameObject.activeSelf)
			UIManager.Inst.ngAchievement.UpdateItem ( nIndex );
	}

	static public void UpdataEventButtonClick( int nIndex )
	{
		if( false == Managers.table.m_tbl_Achievement.ContainsKey( nIndex ) )
			return;

		if( Managers.table.m_tbl_Achievement[nIndex][0].byAchievementType == (int)AchievementType.EVENT_BUTTON_CLICK )
		{
			// The sub type becomes an AchievementUIType and is recorded once, so later
			// EventButtonClick calls for it are skipped.
			object objUIType = System.Enum.ToObject(typeof(AchievementUIType), Managers.table.m_tbl_Achievement[nIndex][0].dwAchievementSubType);

			if(objUIType == null)
				return;

			if(listEventButtonClick.IndexOf((AchievementUIType)objUIType) != -1)
				return;

			listEventButtonClick.Add((AchievementUIType)objUIType);
		}
	}

	static public bool IsComplete(int nIndex)
	{
		// A table with 3 entries gives a complete count of 3, so a level of 3 or more is complete.
		return achieveLevel[nIndex] >= achieveLevelComplete[nIndex];
	}

	static public void EventButtonClickAlways( AchievementUIType uitype )
	{
		// Finds the first button-click achievement whose sub type equals uitype; a match sends the
		// packet and returns without recording uitype.
		foreach(List<GameTableStruct.ACHIEVEMENT_TABLE> list in Managers.table.m_tbl_Achievement.Values)
		{
			if(list.Count <= 0)
				continue;

			if(list[0].byAchievementType == (int)AchievementType.EVENT_BUTTON_CLICK)
			{
				switch(uitype)
				{
					// The only case is default, so every uitype goes through the sub type match.
					default:
						if(list[0].dwAchievementSubType != (uint)uitype)
							continue;
						break;
				}

				Managers.Packet.sendEventButtonClick((int)uitype);
				return;
			}
		}

		// With no matching achievement, uitype is remembered so EventButtonClick stops rescanning
		// the table for it.
		if(listEventButtonClick.IndexOf(uitype) != -1)
			return;
		
		listEventButtonClick.Add(uitype);
	}

	static public void EventButtonClick( AchievementUIType uitype )
	{
		if(listEventButtonClick.IndexOf(uitype) != -1)
			return;

		EventButtonClickAlways ( uitype );
	}

	public void SetTable()
	{
		foreach(AchievementItem achievementItem in listItem)
		{
			// Destroying immediately keeps old rows from lingering under the grid until frame end,
			// when Reposition runs below.
			DestroyImmediate(achievementItem.gameObject);
		}
		listItem.Clear ();

		foreach(int nType in Managers.table.m_tbl_Achievement.Keys)
		{
			// Ids beyond the level array have no progress slot and get no row.
			if(nType >= achieveLevel.Length)
				continue;

			AchievementItem newAchievementItem = (AchievementItem)GameObject.Instantiate(baseAchievementItem);

			newAchievementItem.transform.parent = grid.transform;
			newAchievementItem.SetTable( nType );

			newAchievementItem.gameObject.SetActive( true );
			listItem.Add( newAchievementItem );

			if(newAchievementItem.IsType((int)AchievementType.LOGIN, (int)LoginType.GIFT_CARD)) 
			{
				if(IsComplete( newAchievementItem.listAchievements[0].wAchievementID ) == false)
					newAchievementItem.name = 0 + listItem[0].name;
			}
		}

		grid.Reposition ();
	}

	public void UpdateItem( int nIndex )
	{
	    foreach(AchievementItem achievementItem in listItem)
	    {
	        // Only the first row with a matching nID is refreshed, level before data.
	        if(nIndex != achievementItem.nID)
	            continue;

	        achievementItem.SetLevel();
	        achievementItem.SetData ();
	        return;
	    }
	}

	public void UpdateItemDay(int nIndex)
	{
	}

	public void OnClose()
	{
		Show(false);
	}

	public void Show(bool bShow)
	{
		// Repeating the current state does nothing, so the escape-close registration is not
		// repeated.
		if(gameObject.activeSelf == bShow)
			return;

		UIManager.Inst.SetEscClose( UIManager.NGType.Achievement, bShow, new UIManager.Callback(OnClose));

		gameObject.SetActive (bShow);
		// The claimable count is snapshotted on both open and close; IsNew compares against it.
		nRewardCount = GetRewardCount ();

		if(bShow)
			SetTable ();
	}


	public void OnFamily()
	{
		foreach(AchievementItem achievementItem in listItem)
		{
			achievementItem.gameObject.SetActive(true);
		}
		grid.Reposition ();
		// Resets the scroll view to its start after the set of visible rows changes.
		scrollView.SetDragAmount(0.0f, 0.0f, false);
	}

	public void OnChild()
	{
		foreach(AchievementItem achievementItem in listItem)
		{
			achievementItem.gameObject.SetActive(false);
		}
		grid.Reposition ();
		scrollView.SetDragAmount(0.0f, 0.0f, false);
	}


	/// <summary>
	/// Set when the first new-reward chat message is posted and never cleared, so that message
	/// appears once per instance.
	/// </summary>
	bool bFirstNew = false;
	int nRewardCount;
	public bool IsNew()
	{
		// An open panel never reports new rewards.
		if(gameObject.activeSelf)
			return false;
		
		bool bNew = (nRewardCount != GetRewardCount ());
		if(bNew && !bFirstNew)
		{
			bFirstNew = true;
			UIManager.Inst.ngChatting.SysMessage(StringDefine.Get(312));
		}
		
		return bNew;
	}
	public int GetRewardCount()
	{
		int nCount = 0;
		// Counts ids not yet complete whose rate is exactly 1.0; level 1 of 3 at rate 1 counts,
		// while a completed id does not.
		for(int i = 0 ; i < achieveRate.Length ; i ++)
		{
			if(IsComplete(i))
				continue;
			
			nCount += achieveRate[i] == 1.0f ? 1 : 0;
		}
		
		return nCount;
	}

	public void tutoRewardClick()
	{
		foreach(AchievementItem achievementItem in listItem)
		{
			// Claims only the first gift-card login row.
			if(achievementItem.IsType((int)AchievementType.LOGIN, (int)LoginType.GIFT_CARD))
			{
				achievementItem.OnReward();
				break;
			}
		}
	}
}
