/*
 * Drives one row of the festival friend ranking list, which shows rank, score, family name, best
 * character name and a profile picture. The SetData overloads fill a row from live FriendData, and
 * SetInfo fills it from last-ranking values. SetType and GetScore/GetScore_B let a sorter relabel
 * rows and order them by one game mode. Profile pictures load lazily: CheckProfileImage starts a
 * coroutine pair that loads the image while the row is near viewCameraTf. It puts the placeholder
 * tempImg back once the row scrolls away. bLoading is the state the two coroutines share.
 */
using UnityEngine;
using System.Collections;

public class KFScoreItem : MonoBehaviour
{
    public UISprite      sprBG;

    public int           ranking;
    public int           score;
    
    public UILabel       txtRanking;

    public UITexture     uiTexture;
    public UILabel       txtScore;
    public UILabel       txtKakaoName;
    public UILabel       txtCharacterName;
    
    public UISprite      sprRankingBG;
	/// <summary>
	/// Null after SetInfo, which builds a row without live friend data; GetFamilyName relies on
	/// this to fall back to the label.
	/// </summary>
	public FriendData    friendData			= null;
    
    /// <summary>
    /// True when the row belongs to the local user; GetScore_B and SetType treat such rows
    /// specially.
    /// </summary>
    public bool          bMyGirl = false;

    /// <summary>
    /// Backing field for SortIndex, whose setter also renames the GameObject.
    /// </summary>
    private int          sortIndex;
    public bool          bRealTimeCheck;

    /// <summary>
    /// True while a profile image is shown and CheckRelease is watching the row; false means
    /// CheckProfileImage may start a new load.
    /// </summary>
    [HideInInspector]
    public bool          bLoading;
    public Camera        viewCamera;
    private Transform    viewCameraTf;
    /// <summary>
    /// Half-height, in world units, of the vertical band around the camera in which a row counts as
    /// visible.
    /// </summary>
    private float        viewSize = 255.0f;

    // Use this for initialization
    void Start()
    {
    }

    public void CheckProfileImage()
    {
        // Once an image is loaded and being watched, nothing more is started; after CheckRelease
        // clears the flag, a later call can load again.
        if (!bLoading)
        {
            StartCoroutine("CheckLoading");
        }
    }

    IEnumerator CheckLoading()
    {
        // The short delay lets the list settle, for example after a scroll, before visibility is
        // tested.
        yield return new WaitForSeconds(0.5f);

        // The row is visible when its y, shifted down by 55, lies within 255 of the camera y. For
        // example, a row at y 300 with the camera at 0 gives 245, so it loads. If it is out of
        // range, nothing happens and bLoading stays false.
        if (Mathf.Abs(transform.position.y - 55 - viewCameraTf.position.y) <= viewSize)
        {
            // A cached image is applied at once; otherwise the manager fetches it and the callback
            // applies it when it arrives.
            if (KakaoManager.Instance.dicProfileImg.ContainsKey(friendData.szUserID))
            {
                uiTexture.mainTexture = KakaoManager.Instance.GetProfileImg(friendData.szUserID);
            }
            else
            {
                KakaoManager.Instance.GetProfileImg(friendData.szUserID, (param) =>
                {
                    uiTexture.mainTexture = KakaoManager.Instance.GetProfileImg(param);
                });
            }


            // Set only after a load has been triggered, so rows never seen keep the placeholder
            // and cost nothing.
            bLoading = true;
            StartCoroutine("CheckRelease");
        }
        yield break;
    }

    IEnumerator CheckRelease()
    {
        // Polls once per second until the row leaves the visible band, then swaps back to the
        // placeholder so the real texture is no longer referenced by this row.
        while (bLoading)
        {
            yield return new WaitForSeconds(1f);

            if (Mathf.Abs(transform.position.y - 55 - viewCameraTf.position.y) > viewSize)
            {
                uiTexture.mainTexture = KakaoManager.Instance.tempImg;
                bLoading = false;
                yield break;
            }
        }
    }

    public void SetType(UIKFRankingSorter.eSortType resType)
    {
        // Any sort type not matched here, such as SCORE, leaves the score and character labels
        // unchanged.
        if(resType == UIKFRankingSorter.eSortType.SUM)
        {
            txtScore.text           = string.Format("{0:N0}", friendData.GetKFScore(eKFGameType.Sum));
            txtCharacterName.text   = friendData.GetKFBestGirl(eKFGameType.Sum);
        }
        else if (resType == UIKFRankingSorter.eSortType.PANGPANG)
        {
            txtScore.text = string.Format("{0:N0}", friendData.GetKFScore(eKFGameType.PangPang));
            txtCharacterName.text = friendData.GetKFBestGirl(eKFGameType.PangPang);
        }
        else if (resType == UIKFRankingSorter.eSortType.SESESE)
        {
            txtScore.text = string.Format("{0:N0}", friendData.GetKFScore(eKFGameType.SeSeSe));
            txtCharacterName.text = friendData.GetKFBestGirl(eKFGameType.SeSeSe);
        }

        // For the local user's row, an empty best-character name falls back to the current child's
        // name.
        if (bMyGirl)
        {
            if (string.IsNullOrEmpty(txtCharacterName.text)) txtCharacterName.text = Managers.FamilyData.child.name;
        }
    }

    public int GetScore(UIKFRankingSorter.eSortType resType)
    {
        int value = 0;

        if (resType == UIKFRankingSorter.eSortType.SUM)
        {
            value = friendData.GetKFScore(eKFGameType.Sum);
        }
        else if (resType == UIKFRankingSorter.eSortType.PANGPANG)
        {
            value = friendData.GetKFScore(eKFGameType.PangPang);
        }
        else if (resType == UIKFRankingSorter.eSortType.SESESE)
        {
            value = friendData.GetKFScore(eKFGameType.SeSeSe);
        }
        else if (resType == UIKFRankingSorter.eSortType.SCORE)
        {
            // SCORE mode uses the plain score field set by SetInfo rather than live friend data;
            // any other unmatched type yields 0.
            value = score;
        }

        return value;
    }

    /// <summary>
    /// Adds 0.1 to the local user's own score so that, when sorted by value, it ranks above a
    /// friend with an equal integer score. For example, 1000 becomes 1000.1 against a friend's
    /// 1000.
    /// </summary>
    public float GetScore_B(UIKFRankingSorter.eSortType resType)
    {
        if (bMyGirl) return GetScore(resType) + 0.1f;
        else        return GetScore(resType);
    }

    #region KakaoFriendDataLoad
    public string GetFamilyName()
    {
        if (friendData != null) return friendData.familyName;
        else                    return txtKakaoName.text;
    }

    public void SetProfileImage()
    {
		// friendType 2 rows show an emblem icon looked up by byPrefer in the prefer table and
		// loaded from an asset bundle by szIcon plus "_png". If the entry or the texture is
		// missing, the placeholder is used.
		if(friendData.friendType == 2)
		{
			GameTableStruct.PREFER_TABLE stPrefer = null;
			if( Managers.table.m_tbl_Prefer.TryGetValue((int)friendData.byPrefer, out stPrefer ) )
			{
				AssetBundleManager.ObjectLoader.LoadObject(stPrefer.szIcon+"_png", (param1, param2) =>
				{
					Texture tempTex = param1 as Texture;
					if (tempTex != null)uiTexture.mainTexture = tempTex;
					else				uiTexture.mainTexture = KakaoManager.Instance.tempImg;
				}, stPrefer.dwIndex );
			}
			else
			{
				uiTexture.mainTexture = KakaoManager.Instance.tempImg;
			}
		}
		else if (KakaoManager.Instance.dicProfileImg.ContainsKey(friendData.szUserID))
        {
            uiTexture.mainTexture = KakaoManager.Instance.GetProfileImg(friendData.szUserID);
        }
        else
        {
            // The placeholder is shown first so the row is never blank while the async fetch is
            // running.
            uiTexture.mainTexture = KakaoManager.Instance.tempImg;
			KakaoManager.Instance.GetProfileImg(friendData.szUserID, (param) =>
            {
                uiTexture.mainTexture = KakaoManager.Instance.GetProfileImg(param);
            });
        }
    }
	
	//게임 룸..
	public void SetData(FriendData fd)
    {
		// Game-room variant: it clears rank, score and character text and shows only the
		// placeholder. bLoading is reset so CheckProfileImage can later load the real picture
		// lazily.
		friendData = fd;
		
		txtRanking.text     = string.Empty;
        txtScore.text       = string.Empty;

        txtKakaoName.text           = fd.familyName;
        txtCharacterName.text       = string.Empty;
            
        bMyGirl = (fd.szUserID == Managers.FamilyData.Userid) ? true : false;
        

        uiTexture.mainTexture = KakaoManager.Instance.tempImg;

        bLoading = false;
    }
	
	//게임 룸 상단 랭킹 순위표.. 
	public void SetData(FriendData fd, eKFGameType gameType)
    {
        // Top-of-room ranking variant: unlike the plain SetData, it loads the profile image right
        // away instead of waiting for visibility.
        friendData = fd;
        
        txtKakaoName.text = fd.familyName;
        // The stored per-mode friend rank is indexed by the game type's integer value; a score of
        // 0 makes SetRanking show "-".
        SetRanking(fd.dwKF_FriendRank[(int)gameType], fd.GetKFScore(gameType));

        if (gameType == eKFGameType.Sum)
        {
            txtScore.text = string.Format("{0:N0}", friendData.GetKFScore(eKFGameType.Sum));
            txtCharacterName.text = friendData.GetKFBestGirl(eKFGameType.Sum);
        }
        else if (gameType == eKFGameType.PangPang)
        {
            txtScore.text = string.Format("{0:N0}", friendData.GetKFScore(eKFGameType.PangPang));
            txtCharacterName.text = friendData.GetKFBestGirl(eKFGameType.PangPang);
        }
        else if (gameType == eKFGameType.SeSeSe)
        {
            txtScore.text = string.Format("{0:N0}", friendData.GetKFScore(eKFGameType.SeSeSe));
            txtCharacterName.text = friendData.GetKFBestGirl(eKFGameType.SeSeSe);
        }

        // Assigned after the labels are filled, so the empty-name fallback in SetType is not
        // applied on this path.
        bMyGirl = (fd.szUserID == Managers.FamilyData.Userid) ? true : false;

        //프로필 이미지 셋팅..
        SetProfileImage();		
	}
	
    //지난 랭킹 셋팅..
	public void SetInfo(int _ranking, int _score, string kakaoname, string characterName, string userId, int nEmblem)
    {
        // Clearing friendData makes GetFamilyName return the label text and ties the row to the
        // ranking and score fields instead.
        friendData = null;

        ranking     = _ranking;
        score       = _score;

        txtRanking.text = string.Empty;
        txtScore.text = string.Format("{0:N0}", score);

        txtKakaoName.text = kakaoname;
        txtCharacterName.text = characterName;

        // Users not found in the app friend list default to type 2, so they get the emblem from
        // nEmblem rather than a fetched profile picture.
        int type = 2;
        FriendData fData = null;
        if (Managers.FriendsData.dicAppFriendData.TryGetValue(userId, out fData))
        {
            type = fData.friendType;
        }

        //프로필 이미지 셋팅.
		if(type == 2)
		{
			GameTableStruct.PREFER_TABLE stPrefer = null;
			if( Managers.table.m_tbl_Prefer.TryGetValue(nEmblem, out stPrefer ) )
			{
				AssetBundleManager.ObjectLoader.LoadObject( stPrefer.szIcon+"_png", (param1, param2) =>
				{
					Texture tempTex = param1 as Texture;
					if (tempTex != null)uiTexture.mainTexture = tempTex;
					else				uiTexture.mainTexture = KakaoManager.Instance.tempImg;
				}, stPrefer.dwIndex );
			}
			else
			{
				uiTexture.mainTexture = KakaoManager.Instance.tempImg;
			}
		}
		else if (KakaoManager.Instance.dicProfileImg.ContainsKey(userId))
        {
            uiTexture.mainTexture = KakaoManager.Instance.GetProfileImg(userId);
        }
        else
        {
            uiTexture.mainTexture = KakaoManager.Instance.tempImg;
            KakaoManager.Instance.GetProfileImg(userId, (param) =>
            {
                uiTexture.mainTexture = KakaoManager.Instance.GetProfileImg(param);
            });
        }
    }

    public void SetRanking(int rank, int rankScore)
    {
        ranking     = rank;
        
        // Scored ranks 1 to 3 get their own medal sprite with no number; for example, rank 2 gives
        // "MUI_f_rankmark02". Rank 4 and up share the fourth sprite and show the number, so rank 7
        // shows "7". An entry with no score shows "-" whatever its rank.
        if (rankScore > 0)
        {
            if (rank < 4)
            {
                sprRankingBG.spriteName = string.Format("MUI_f_rankmark{0:D2}", rank);
                txtRanking.text = string.Empty;
            }
            else
            {
                sprRankingBG.spriteName = "MUI_f_rankmark04";
                txtRanking.text = rank.ToString();
            }
        }
        else
        {
            sprRankingBG.spriteName = "MUI_f_rankmark04";
            txtRanking.text = "-";
        }
    }

    public int SortIndex
    {
        get { return sortIndex; }
        set
        {
            sortIndex = value;
            // The GameObject is renamed to the zero-padded index, so 42 becomes "00042";
            // name-based ordering of children then matches numeric order.
            name = string.Format("{0:00000}", sortIndex);
        }
    }
    #endregion
}
