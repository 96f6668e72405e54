/*
 * Extends the base profile with one friend's display, gift, ranking and per-game score fields. The
 * constructor sizes the three per-game arrays that GetKFScore and GetKFBestGirl index by
 * eKFGameType. Set copies only the identity fields from another profile.
 */
using UnityEngine;

public class FriendData : KakaoProfile
{
	public const byte Kakao = 1;
	public const byte Game = 2;
	
	public Texture2D image;
	
	public byte friendType;
	public float fTiaraTime;
	public string szGrade = string.Empty;
	
	public int nTotalOrder;
	public int nTotalRank;
	public bool bAssistor;
	public bool bInviteMsg;

	public bool sendBF;
	public bool revBF;
	
	public bool bSendTiara;
	
	public byte  bySex;
	public byte  byGpsFlag;
	public int	 dwWeeklyScore;
	public uint  dwAccrueScore;
	public byte  byGrade;
	public byte  byTiaraFlag;
	public int	 dwSendTiaraTime;
	public bool 	bPesterTiara;
	public bool 	bPesterRuby;
	
	public byte  byPrefer;
	public int	 dwEndingScore;
	public int	 dwWakeupTime;
	public int 	 dwLastPlayTime;
	public byte	 byLoginState;		// 접속 0:x,1:1,2:2,3:3
	
	public int dwKF_DBTotalOrder;
	public int dwKF_DBTotalRank;
	public int[] dwKF_Score;
	public string[] strKF_BestGirlName;
	public int[] dwKF_FriendRank;

	/// <summary>
	/// Starts at -1 rather than the default 0 that the neighbouring rank fields get.
	/// </summary>
	public int dwKF_TotalRank = -1;

	public int dwKF_LastTotalRankIndex;
	public int dwKF_LastTotalRank;

	public FriendData() : base(string.Empty, string.Empty, string.Empty, false, true)
	{
		// All three arrays have length 3, so any eKFGameType used directly as an index must have a
		// value from 0 to 2.
		dwKF_Score = new int[3];
		strKF_BestGirlName = new string[3];
		dwKF_FriendRank = new int[3];

		bPesterTiara = true;
		bPesterRuby = true;
	}
	
	public int GetKFScore(eKFGameType type)
	{
		// KF_GAMEALL sums the two per-game entries; for example, 120 and 80 give 200. Any other
		// type reads its own entry.
		if(type == eKFGameType.KF_GAMEALL)
			return dwKF_Score[(int)eKFGameType.KF_MORPHINGDRESS_GAME]
				+ dwKF_Score[(int)eKFGameType.KF_QUIZ_GAME];
		else
			return dwKF_Score[(int)type];
	}
	
	public string GetKFBestGirl(eKFGameType type)
	{
		if(type == eKFGameType.KF_GAMEALL )
		{
			// A tie goes to the morphing-dress entry: scores of 50 and 50 return that game's name.
			if(dwKF_Score[(int)eKFGameType.KF_MORPHINGDRESS_GAME]
				>= dwKF_Score[(int)eKFGameType.KF_QUIZ_GAME])
				return strKF_BestGirlName[(int)eKFGameType.KF_MORPHINGDRESS_GAME];
			else
				return strKF_BestGirlName[(int)eKFGameType.KF_QUIZ_GAME];
		}
		else
			return strKF_BestGirlName[(int)type];
	}
	
	/// <summary>
	/// Only these four identity fields are copied; scores, flags and the image keep their current
	/// values.
	/// </summary>
	public void Set(KakaoProfile kp)
	{
		this.szUserID = kp.szUserID;
		this.szKakaoProfileName = kp.szKakaoProfileName;
		this.familyName = kp.familyName;
		this.bBlockMsg = kp.bBlockMsg;
	}
}
