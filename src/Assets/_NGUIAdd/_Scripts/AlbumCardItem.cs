/*
 * Drives one album card's display from the ending table. SetTable fills the name, grade mark and
 * frame, then shows the card as not yet owned. SetLearnInfo then marks the card owned, picks a
 * frame by grade and starts loading the illustration. SetData runs both calls in that order. The
 * illustration comes back through the album's coroutine, which calls funcLoadCompleted. A timed
 * InvokeCheckFail runs MaxLoadingTime seconds after each load starts and falls back to the no-card
 * state if no texture has arrived. SetCardState switches the overlay objects for the three states
 * and clears the texture whenever no illustration is shown.
 */
using UnityEngine;

public class AlbumCardItem : MonoBehaviour
{
	/// <summary>
	/// Holds one job-rank slot. SetLearnInfo counts into the slot at the clamped rank index.
	/// </summary>
	public class EndingInfo
	{
		public int endingId;
		public int count;
	}
	
	public enum eCardState
	{
		Illustration,
		NoCard,
		Loading
	}
	
	public NGAlbum.CardType cardType;
	
	public UIPanel panel;								// card 그릴 Panel
	public UISprite spriteBG;							// Card배경 이미지
	public UISprite spriteDisable;						// 비활성화 이미지
	public GameObject goGroup;							// 우측 버튼 영역 (미획득시 버튼 안눌리도록)	
	
	public UITexture texture;							// Card 일러스트
	public UISprite spriteGrade;						// Card 등급 이미지	
	public UISprite[] spriteStar = new UISprite[3];		// Card 직업 아이콘
	public UILabel labelTitle;							// Card 이름
	
	public GameObject objAlbumIcon;						// 앨범 아이콘
	public GameObject objLoading;						// 로딩중
	public GameObject objNoCard;						// 미획득
	public GameObject objLoadFail;						// 이미지 로딩 실패

	[HideInInspector]
	public string daughterName;
	[HideInInspector]
	public int endingId;
	[HideInInspector]
	public byte bJobType;
	[HideInInspector]
	public byte bEndingGradeType;
	[HideInInspector]
	public int count {
		// Sums exactly three slots, which relies on endingInfos keeping the three entries it is
		// created with.
		get {return endingInfos[0].count + endingInfos[1].count + endingInfos[2].count;}
	}
		
	/// <summary>
	/// This value is static, so it is shared by every card. It is the number of seconds LoadIllust
	/// waits before InvokeCheckFail runs.
	/// </summary>
	public static float MaxLoadingTime = 5;

	[HideInInspector]
	public EndingInfo[] endingInfos = new EndingInfo[] { new EndingInfo(), new EndingInfo(), new EndingInfo() };
	
	[HideInInspector]
	public eCardState curState = eCardState.NoCard;	
	
	/// <summary>
	/// The order matters: SetTable resets the card to locked, then SetLearnInfo unlocks it. Passing
	/// false leaves the per-rank counts unchanged.
	/// </summary>
	public void SetData(revPck_EndingReadAlbum.AlbumInfo learnInfo)
	{
		SetTable(learnInfo.endingId);
		SetLearnInfo(learnInfo.daughterName, learnInfo.endingId, false);
	}

	public void SetTable(int endingId)
	{
		this.endingId = endingId;
		// An id of 0 is still stored, so a later LoadIllust also returns early.
		if (endingId == 0) { return; }
		GameTableStruct.PMO_ENDING_TABLE table = null;
		if (Managers.table.m_tbl_Ending.TryGetValue(endingId, out table))
		{
			bJobType = table.bJobType;
			bEndingGradeType = table.bEndingGradeType;
			
			if (labelTitle) { labelTitle.text = table.szName; }
			// The grade is padded to two digits, so grade 3 gives "MUI_grademark03".
			if (spriteGrade) { spriteGrade.spriteName = string.Format("MUI_grademark{0:D2}", table.bEndingGradeType); }
			
			// Every star is hidden first, so the SetJobRank call below leaves exactly one star
			// visible.
			for (int i = 0; i < spriteStar.Length; i++)
			{
				spriteStar[i].gameObject.SetActive(false);
			}
			
			// 컬랙션인 경우 JobRank 정보 Set
			if (cardType == NGAlbum.CardType.JobRank)
			{
				// The rank is clamped into 0..2. Rank 0 gives -1 and is clamped to 0; rank 5 is
				// clamped to 2.
				int index = Mathf.Clamp(table.bJobRank - 1, 0, spriteStar.Length - 1);
				SetJobRank(index);
			}			
			
			SetActive(false);
			SetCardState(eCardState.NoCard);
			if (spriteBG)
			{
				spriteBG.spriteName = "Card_Frame_Default";
			}
		}
	}

	public void SetLearnInfo(string daughterName, int endingId, bool bCardCount)
	{
		if (endingId == 0) { return; }

		// Cancels a timer left from an earlier load, so it cannot fire early against the new load
		// before LoadIllust starts a fresh one.
		CancelInvoke("InvokeCheckFail");

		this.daughterName = daughterName;
		this.endingId = endingId;

		GameTableStruct.PMO_ENDING_TABLE table = null;
		if (Managers.table.m_tbl_Ending.TryGetValue(endingId, out table))
		{
			SetActive(true);
			if (spriteBG)
			{				
				// Grades outside 1..5 keep the current frame, for example the default frame that
				// SetTable set.
				switch (table.bEndingGradeType)
				{
				case 1: { spriteBG.spriteName = "Card_Frame_00"; break; }
				case 2: { spriteBG.spriteName = "Card_Frame_01"; break; }
				case 3: { spriteBG.spriteName = "Card_Frame_02"; break; }
				case 4: { spriteBG.spriteName = "Card_Frame_03"; break; }
				case 5: { spriteBG.spriteName = "Card_Frame_04"; break; }
				}
			}
			
			LoadIllust();
			
			// Non-JobRank cards show their star here. JobRank cards get their star in SetTable.
			if (cardType != NGAlbum.CardType.JobRank)
			{
				// SetJobRank lights spriteStar[2 - index]. Rank 1 therefore lights the last star
				// and rank 3 lights the first.
				int index = Mathf.Clamp(table.bJobRank - 1, 0, spriteStar.Length - 1);
				SetJobRank(index);
				
				if (bCardCount)
				{
					// Counts the owned card under its rank slot; the count property sums these
					// slots.
					endingInfos[index].count++;
				}
			}
		}
	}

	public void LoadIllust()
	{
		if (endingId == 0) { return; }
		// The Loading state nulls the texture, so InvokeCheckFail sees null until
		// funcLoadCompleted assigns one.
		SetCardState(eCardState.Loading);
		UIManager.Inst.ngAlbum.StartCoroutineLoadIllust(endingId, funcLoadCompleted);

		Invoke("InvokeCheckFail", MaxLoadingTime);
	}
	
    /// <summary>
    /// The file name is the key into NGAlbum.dicIllust. If the key is absent, nothing changes and
    /// the timed check decides the state.
    /// </summary>
    public void funcLoadCompleted(string szFileName, string szEl)
    {                  
		if (NGAlbum.dicIllust.ContainsKey(szFileName) == true)
        {
			SetCardState(eCardState.Illustration);
			// The UV rect comes from the atlas entry szEl. The flag is true only for Collection
			// and JobRank cards.
			texture.uvRect = TableHelper.GetAtlasInfo(szEl, cardType == NGAlbum.CardType.Collection || cardType == NGAlbum.CardType.JobRank);
            texture.mainTexture = NGAlbum.dicIllust[szFileName];
        }
    }
	
	void InvokeCheckFail()
	{
		// If the texture is still missing when the timer fires, the load did not finish in time
		// and the card returns to the no-card state.
		if (texture.mainTexture == null)
		{
			if (objLoadFail)
			{
				if (!objLoadFail.activeSelf)
				{
					objLoadFail.SetActive(true);
				}
			}
			SetCardState(eCardState.NoCard);
		}
		else
		{
			SetCardState(eCardState.Illustration);
			objLoadFail.SetActive(false);
		}
	}
	
	/// <summary>
	/// The button area and the disable overlay are always set to opposite visibility.
	/// </summary>
	public void SetActive(bool bActive)
	{
		if (goGroup)
		{
			goGroup.SetActive(bActive);
		}
		if (spriteDisable)
		{
			spriteDisable.gameObject.SetActive(!bActive);
		}
	}
		
	/// <summary>
	/// Expects an index from 0 to 2 and lights the mirrored star slot.
	/// </summary>
	public void SetJobRank(int jobRank)
	{
		if (spriteStar[2 - jobRank])
		{
			spriteStar[2 - jobRank].gameObject.SetActive(true);
		}
	}
	
 	public void SetAlbumButton(bool bActive)
	{
		UIButton pButton = gameObject.GetComponent<UIButton>();
		if (pButton != null)
		{
			pButton.enabled = bActive;
		}
 	 	if (objAlbumIcon != null)
		{
			objAlbumIcon.SetActive(bActive);
		}
	}	
	
	/// <summary>
	/// Each call hides the load-fail object first. Only the Loading and NoCard branches touch the
	/// texture.
	/// </summary>
	public void SetCardState(eCardState cardState)
	{
		curState = cardState;
		if (objLoadFail)
		{
			objLoadFail.SetActive(false);
		}
		if (cardState == eCardState.Illustration)
		{
			if (spriteDisable != null)
			{
				spriteDisable.gameObject.SetActive(false);
			}
			
			if (objLoading != null)
			{
				objLoading.SetActive(false);
			}
		}
		else if (cardState == eCardState.Loading)
		{
			// Clears the texture and UV rect so the previous illustration cannot show while the
			// load is pending.
			texture.mainTexture = null;
			texture.uvRect = new Rect(0, 0, 0, 0);
			if (spriteDisable != null)
			{
				spriteDisable.gameObject.SetActive(true);
			}
			if (objNoCard != null)
			{
				objNoCard.SetActive(false);
			}
			if (objLoading != null)
			{
				objLoading.SetActive(true);
			}
		}
		else if (cardState == eCardState.NoCard)
		{
			texture.mainTexture = null;
			texture.uvRect = new Rect(0, 0, 0, 0);
			if (spriteDisable != null)
			{
				spriteDisable.gameObject.SetActive(true);
			}
			if (objNoCard != null)
			{
				objNoCard.SetActive(true);
			}
			if (objLoading != null)
			{
				objLoading.SetActive(false);
			}
		}
	}
}
