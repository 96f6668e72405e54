/*
 * Shows one friend row in the friend selection list: name, tooltip, picture, gender and
 * best-friend marks, a check mark and a remaining-time countdown. InitFriendData fills the row; if
 * the friend is in Managers.FriendsData.listScheduleHelped, it also disables selection and starts
 * the countdown. Update ticks the countdown down one second at a time. When the countdown runs
 * out, ResetFriend re-enables the row and removes the friend from that list. Clicks are forwarded
 * to the parent NGFriendSelect set through SetParentPanel.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class NGFriend : NGFriendSelect 
{
	public const int FRIEND_HELP_TIME = 43200;	// 12시간.
	private const float ONE_SECOND = 1.0f;

	public string	szFamilyName	= string.Empty;
	public GameObject checkObj;
	public UISprite uiBFsprite;
	public UISprite sprGender;

	/// <summary>
	/// Receives forwarded clicks; it stays null until SetParentPanel, and then a click only plays
	/// the sound.
	/// </summary>
	private NGFriendSelect ngFriendSelect;
	public GameObject disableObj;
	// 동업시간
	public UILabel uiLabelRemainTime;
	public UIButton uiButtonSelect;
	/// <summary>
	/// Remaining time; it stays zero unless SetTime runs, and Update does nothing while it is
	/// exactly zero.
	/// </summary>
	TimeSpan timeSpan;
	TimeSpan addTimeSpan;

	FriendData friendData;

	/// <summary>
	/// Accumulated frame time; the part above one second is kept so the ticks do not drift.
	/// </summary>
	float fDelta;

	public bool bChecked;

    void Awake()
    {
        // Rows start hidden; InitFriendData shows them.
        gameObject.SetActive(false);

        // Minus one second, added to timeSpan on each tick.
        addTimeSpan = new TimeSpan(0, 0, -1);

        if (uiButtonSelect)
            UIEventListener.Get(uiButtonSelect.gameObject).onClick = funcSelectFriend;
    }

	void Update()
	{
		if (timeSpan.TotalSeconds > 0)
        {
            fDelta += Time.deltaTime;
            if (fDelta > ONE_SECOND)
            {
                AddSecond();
                // Keeps the overshoot, e.g. 1.02 becomes 0.02.
                fDelta = fDelta - ONE_SECOND;
            }

			if (timeSpan.TotalSeconds <= 0)
			{
				ResetFriend();
			}
		}
		else if (timeSpan.TotalSeconds < 0)
		{
			// A span that is already negative, because the time ran out before the row was shown,
			// resets at once.
			ResetFriend();
		}
	}

	/// <summary>
	/// 시간이 끝난 후 리셋해줌.
	/// </summary>
	void ResetFriend()
	{
		if (disableObj)
			disableObj.SetActive(false);

		if (uiButtonSelect)
		{
			uiButtonSelect.enabled = true;
			UIManager.SetBtnEnable(uiButtonSelect, true, true);
		}

		for (int i = 0; i < Managers.FriendsData.listScheduleHelped.Count; ++i)
		{
			// Case-insensitive match against friendData, which SetRemainTime stored.
			if (Managers.FriendsData.listScheduleHelped[i].fname.ToLower() == friendData.szUserID.ToLower())
			{
				bool retbool = Managers.FriendsData.listScheduleHelped.Remove(Managers.FriendsData.listScheduleHelped[i]);
			}
		}

	}
	
	public void InitFriendData(FriendData data)
	{
		gameObject.SetActive(true);
		
		if(data != null)
		{
			// With null data the row becomes active but keeps its previous content.
			ActiveCheckBox(data.bAssistor);
			SetFriendData(data);
			SetRemainTime(data);
		}
	}

	public void SetParentPanel(GameObject go)
	{	
		if(go)
			ngFriendSelect = go.GetComponent<NGFriendSelect>();
	}

	public void ActiveCheckBox(bool bActive)
	{
		if(checkObj)
			checkObj.SetActive(bActive);

		bChecked = bActive;
	}
	
	public void SetFriendData(FriendData friendData)
	{
		szFamilyName = friendData.familyName;

		// Labels are found by GameObject name; only "Name" and "Tooltip" are filled.
		UILabel[] labels = gameObject.GetComponentsInChildren<UILabel>();
		for(int i=0; i<labels.Length; i++)
		{
			if(labels[i] != null)
			{
				switch(labels[i].name)
				{
					case "Name":
						labels[i].text = szFamilyName;
						break;
					case "Tooltip":
						labels[i].text = GetTooltip(friendData);
						break;
				}
			}
		}
	
		UITexture texImage = gameObject.GetComponentInChildren<UITexture>();
		// For FriendType.MINI_MOM the picture is the prefer-table icon for byPrefer, loaded
		// asynchronously, with tempImg when the table row or the load is missing.
		if(friendData.friendType == (byte)FriendData.FriendType.MINI_MOM)
		{
			// 도우미는 선호시설에 따라 선택.
			GameTableStruct.PREFER_TABLE table = null;
			if (Managers.table.m_tbl_Prefer.TryGetValue((int)friendData.byPrefer, out table))
			{
				AssetBundleManager.ObjectLoader.LoadObject(table.szIcon + "_png", delegate(object param1, object param2) {
					Texture iconTex = param1 as Texture;
					if(iconTex != null)
						texImage.mainTexture = iconTex;
					else																// 못찾을 경우 기본 텍스처.
						texImage.mainTexture = KakaoManager.Instance.tempImg;
				}, table.dwIndex);
			}
			else
				texImage.mainTexture = KakaoManager.Instance.tempImg;
		}
		else
		{
			// Other friends use the cached profile image; if the cache holds tempImg, the prefer
			// icon is tried, and tempImg stays if that load fails.
			if(KakaoManager.Instance.dicProfileImg.ContainsKey(friendData.szUserID))
			{
				texImage.mainTexture = KakaoManager.Instance.GetProfileImg(friendData.szUserID);
				if( texImage.mainTexture == KakaoManager.Instance.tempImg )
				{
					GameTableStruct.PREFER_TABLE table = null;
					if (Managers.table.m_tbl_Prefer.TryGetValue((int)friendData.byPrefer, out table))
					{
						AssetBundleManager.ObjectLoader.LoadObject(table.szIcon + "_png", delegate(object param1, object param2) {
							Texture iconTex = param1 as Texture;
							if(iconTex != null)
								texImage.mainTexture = iconTex;
						}, table.dwIndex);
					}
				}
			}
			else
			{
				// Not cached: tempImg is shown now and the profile is requested; the callback
				// replaces it, or uses the prefer icon when the fetched image is tempImg.
				texImage.mainTexture = KakaoManager.Instance.tempImg;
				KakaoManager.Instance.GetProfileImg(friendData.szUserID, delegate(string param) {
					Texture2D tex = KakaoManager.Instance.GetProfileImg(param);
					if(tex != null)
					{
						if( tex == KakaoManager.Instance.tempImg )
						{
							GameTableStruct.PREFER_TABLE table = null;
							if (Managers.table.m_tbl_Prefer.TryGetValue((int)friendData.byPrefer, out table))
							{
								AssetBundleManager.ObjectLoader.LoadObject(table.szIcon + "_png", delegate(object param1, object param2) {
									Texture iconTex = param1 as Texture;
									if(iconTex != null)
										texImage.mainTexture = iconTex;
								}, table.dwIndex);
							}
						}
						else
							texImage.mainTexture = tex;
					}
				});
			}
		}

		sprGender.spriteName = "MUI_rankfriend01";
		if (friendData.bySex == (byte)User.E_GENDER.Female)
		{
			sprGender.spriteName = "MUI_rankfriend02";
		}

		SetBestFriend(friendData);
	}

    public string GetTooltip(FriendData friendData)
    {
        string szTooltip = string.Empty;
        // StringDefine entry 1120 is used as the format string, with the success count as {0}.
        szTooltip = string.Format(StringDefine.Get(1120), GetScheduleSuccessCount(friendData.byGrade));
        return szTooltip;
    }

    public static byte GetScheduleSuccessCount(byte byGrade)
    {
        byte byTempSucceedCount = 0;
        GameTableStruct.PMO_FAMILY_TABLE table = null;
        // An unknown grade gives 0.
        if (Managers.table.m_tbl_Family.TryGetValue(byGrade, out table))
        {
            byTempSucceedCount = table.bSuccessCooperationStats;
        }
        return byTempSucceedCount;
    }

    public static byte GetScheduleFriendSuccessCount()
    {
        // Returns the first match in the dictionary's enumeration order, or 0 when no friend
        // matches.
        foreach (FriendData data in Managers.FriendsData.dicAppFriendData.Values)
        {
            if (data != null)
            {
                if (data.bAssistor || data.szUserID.ToLower() == Managers.FriendsData.curHelpFriendId.ToLower())
                {
                    return GetScheduleSuccessCount(data.byGrade);
                }
            }
        }
        return 0;
    }
	
	private void SetBestFriend(FriendData friendData)
	{
		if(uiBFsprite != null)
		{
			// Both directions show "MUI_rankfriend04" and only sent shows "MUI_rankfriend03";
			// received only hides the mark.
			if(friendData.sendBF && friendData.revBF)
			{
				uiBFsprite.gameObject.SetActive(true);
				uiBFsprite.spriteName = "MUI_rankfriend04";
			}
			else if(friendData.sendBF)
			{
				uiBFsprite.gameObject.SetActive(true);
				uiBFsprite.spriteName = "MUI_rankfriend03";
			}
			else
			{
				uiBFsprite.gameObject.SetActive(false);
			}
		}
	}

	private void SetRemainTime(FriendData data)
	{
		bool bReturn = false;
		// Stored for ResetFriend, which matches list entries by this friend's user ID.
		friendData = data;

		revPck_SchedlueFriendHelpList.FriendInfo friendInfo = null;
		for (int i = 0; i < Managers.FriendsData.listScheduleHelped.Count; ++i)
		{
			if (Managers.FriendsData.listScheduleHelped[i].fname.ToLower() == data.szUserID.ToLower())
			{
				friendInfo = Managers.FriendsData.listScheduleHelped[i];
				bReturn = true;
				break;
			}
		}

		if (disableObj)
			disableObj.SetActive(bReturn);

		if (friendInfo != null)
		{
			// The select button stays disabled while the countdown runs; ResetFriend enables it
			// again.
			SetTime(friendInfo.dwTime);

			if (uiButtonSelect)
				uiButtonSelect.enabled = false;
		}

	}

	void SetTime(int time)
	{
		// 동업시간
		if (uiLabelRemainTime != null)
		{
			// timeSpan is set only when the label exists, so without the label no countdown runs;
			// only Hours are printed, so a span of a day or more loses its days.
			timeSpan = GetTimeSpan(time);
			uiLabelRemainTime.text = string.Format("{0:00}:{1:00}:{2:00}",
				timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
		}
	}

	private TimeSpan GetTimeSpan(int t)
	{
		// dwTime is compared with whole seconds since app start; e.g. dwTime 5000 at 1400.7 s
		// gives 3600 s, shown as "01:00:00".
		TimeSpan ts = TimeSpan.FromSeconds(t - (int)Time.realtimeSinceStartup);
		return ts;
	}

	private void AddSecond()
	{
		timeSpan = timeSpan.Add(addTimeSpan);
		// 동업시간
		if (uiLabelRemainTime != null)
		{
			uiLabelRemainTime.text = string.Format("{0:00}:{1:00}:{2:00}",
				timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
		}
	}

    public void funcSelectFriend(GameObject go)
    {
        Managers.Audio.PushButtonSnd();
        if (ngFriendSelect != null)
        {
            ngFriendSelect.funcSelect(go);
        }
    }
}
