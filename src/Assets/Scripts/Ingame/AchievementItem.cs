/*
 * Shows one achievement row: its title, info, reward icon and label, progress bar, score, stars,
 * completion mark and claim button. SetTable loads the achievement's level rows from the table
 * manager, then calls SetLevel and SetData. OnEnable repeats those two calls whenever the row is
 * shown again. Both methods read the player's progress from the static arrays on NGAchievement,
 * indexed by nID. OnReward sends the claim request for the current level.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AchievementItem : MonoBehaviour
{
	public UISprite[] sprRewardImage = new UISprite[9];

	public UISprite sprComplete;

	public UILabel labelReward;

	public UILabel labelMainTitle;

	public UILabel labelSubinfo;

	public UILabel labelScore;

	public UIProgressBar progBar;

	public UISprite[] sprStar = new UISprite[3];

	public GameObject goButton;

	/// <summary>
	/// -1 means SetTable has not run yet; OnEnable checks for it and skips the refresh.
	/// </summary>
	public int nID = -1;

	public int nLevel;

	/// <summary>
	/// One table row per achievement level, indexed by nLevel, so index 0 is the first level.
	/// IsType reads index 0, so it assumes the list is non-empty.
	/// </summary>
	public List<GameTableStruct.ACHIEVEMENT_TABLE> listAchievements = new List<GameTableStruct.ACHIEVEMENT_TABLE>();

	public static byte[] achieveLevel = new byte[100];

	public static int[] achieveData = new int[100];

	public static float[] achieveRate = new float[100];

	public static byte[] achieveLevelComplete = new byte[100];

	public bool IsType(int type)
	{
		return this.listAchievements[0].byAchievementType == type;
	}

	public bool IsType(int type, int subtype)
	{
		return this.listAchievements[0].byAchievementType == type && (long)((ulong)this.listAchievements[0].dwAchievementSubType) == (long)subtype;
	}

	public void SetTable(int nAchievementID)
	{
		this.nID = nAchievementID;
		// If the ID is missing from the table, the list stays as it was, and SetLevel/SetData are
		// skipped when it is empty.
		if (Managers.table.m_tbl_Achievement.ContainsKey(nAchievementID))
		{
			this.listAchievements = Managers.table.m_tbl_Achievement[nAchievementID];
		}
		if (this.listAchievements.Count != 0)
		{
			this.SetLevel();
			this.SetData();
		}
		// The object name gets the prefix "1_" while the reward can be claimed and "2_" otherwise,
		// so claimable rows sort first by name; e.g. ID 7 when claimable becomes "1_007".
		string str;
		if (this.progBar.value == 1f && !NGAchievement.IsComplete(this.nID))
		{
			str = "1_";
		}
		else
		{
			str = "2_";
		}
		base.name = str + nAchievementID.ToString("000");
	}

	private void OnEnable()
	{
		if (this.nID == -1)
		{
			return;
		}
		this.SetLevel();
		this.SetData();
	}

	public void SetLevel()
	{
		// Stored levels past the last row are clamped to it: with 3 rows, a level of 3 shows row
		// 2.
		this.nLevel = (int)NGAchievement.achieveLevel[this.nID];
		if (this.nLevel >= this.listAchievements.Count)
		{
			this.nLevel = this.listAchievements.Count - 1;
		}
		this.labelMainTitle.text = this.listAchievements[this.nLevel].szAchievementName;
		this.labelSubinfo.text = this.listAchievements[this.nLevel].szAchievementInfo;
		this.labelReward.text = this.listAchievements[this.nLevel].Reward.ToString();
		// Every reward icon is hidden first, so only the one chosen by byRewardType is visible
		// afterwards; a type outside 1–8 shows no icon.
		this.sprComplete.gameObject.SetActive(false);
		UISprite[] array = this.sprRewardImage;
		for (int i = 0; i < array.Length; i++)
		{
			UISprite uISprite = array[i];
			uISprite.gameObject.SetActive(false);
		}
		switch (this.listAchievements[this.nLevel].byRewardType)
		{
		case 1:
			this.sprRewardImage[0].gameObject.SetActive(true);
			break;
		case 2:
			this.sprRewardImage[1].gameObject.SetActive(true);
			break;
		case 3:
			this.sprRewardImage[2].gameObject.SetActive(true);
			break;
		case 4:
			this.sprRewardImage[3].gameObject.SetActive(true);
			break;
		case 5:
		{
			this.sprRewardImage[4].gameObject.SetActive(true);
			GameTableStruct.ITEM_TABLE iTEM_TABLE = null;
			// For item rewards, Reward is an item ID. The icon and label come from the item table,
			// with a count of 1; if the ID is not found, the plain Reward number set above stays.
			if (Managers.table.m_tbl_Item.TryGetValue(this.listAchievements[this.nLevel].Reward, out iTEM_TABLE))
			{
				this.sprRewardImage[4].spriteName = iTEM_TABLE.dwIconNumber.ToString();
				this.labelReward.text = string.Format(StringDefine.Get(225), iTEM_TABLE.szName, 1);
			}
			break;
		}
		case 6:
		{
			this.sprRewardImage[5].gameObject.SetActive(true);
			GameTableStruct.ITEM_TABLE iTEM_TABLE2 = null;
			if (Managers.table.m_tbl_Item.TryGetValue(this.listAchievements[this.nLevel].Reward, out iTEM_TABLE2))
			{
				this.sprRewardImage[5].spriteName = iTEM_TABLE2.dwIconNumber.ToString();
				this.labelReward.text = string.Format(StringDefine.Get(225), iTEM_TABLE2.szName, 1);
			}
			break;
		}
		case 7:
			this.sprRewardImage[7].gameObject.SetActive(true);
			break;
		case 8:
			this.sprRewardImage[8].gameObject.SetActive(true);
			break;
		}
	}

	public void SetData()
	{
		// The claim button appears only when the rate is exactly 1 and the achievement is not yet
		// marked complete.
		this.progBar.value = NGAchievement.achieveRate[this.nID];
		if (this.progBar.value == 1f && !NGAchievement.IsComplete(this.nID))
		{
			this.goButton.SetActive(true);
		}
		else
		{
			this.goButton.SetActive(false);
		}
		this.labelScore.text = NGAchievement.achieveData[this.nID] + "/" + this.listAchievements[this.nLevel].nGoal;
		// All stars are reset to visible and black before the type-specific logic lights some of
		// them white.
		UISprite[] array = this.sprStar;
		for (int i = 0; i < array.Length; i++)
		{
			UISprite uISprite = array[i];
			uISprite.gameObject.SetActive(true);
			uISprite.color = Color.black;
		}
		// Type 5 uses a single star that lights only when the achievement is complete.
		if (this.IsType(5))
		{
			this.sprStar[0].gameObject.SetActive(true);
			this.sprStar[1].gameObject.SetActive(false);
			this.sprStar[2].gameObject.SetActive(false);
			if (NGAchievement.IsComplete(this.nID))
			{
				this.sprStar[0].color = Color.white;
				this.sprComplete.gameObject.SetActive(true);
				this.labelScore.text = string.Empty;
			}
		}
		else
		{
			// The number of white stars is the level modulo 3, so level 4 lights one star.
			for (int j = 0; j < this.nLevel % 3; j++)
			{
				this.sprStar[j].color = Color.white;
			}
			// Compares the raw stored level rather than the clamped nLevel, so this branch is
			// reached only when every level is done; it then lights the third star and replaces
			// the score with the completion mark.
			if ((int)NGAchievement.achieveLevel[this.nID] >= this.listAchievements.Count)
			{
				this.sprStar[2].color = Color.white;
				this.sprComplete.gameObject.SetActive(true);
				this.labelScore.text = string.Empty;
			}
		}
	}

	public void OnReward()
	{
		// The ID is narrowed to short for the packet.
		Managers.Packet.SendAchievementLevelUpReward((short)this.nID);
		if (this.listAchievements[this.nLevel].byRewardType == 5)
		{
			// Item rewards (type 5) show a message box; its OK refreshes the mail UI one second
			// later.
			NGMessageBox.Inst.Open(string.Empty, StringDefine.Get(321), NGMessageBox.eMessageBoxType.okey, delegate(NGMessageBox.eMessageBoxType param)
			{
				UIManager.Inst.ngMail.Invoke("OnRefresh", 1f);
			});
		}
	}
}
