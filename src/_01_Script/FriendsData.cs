/*
 * Keeps friend records keyed by account. dicFriendData and listFriendData form the master set and
 * are grown together by GetOrAddFriend. The same FriendData object is shared by the other
 * dictionaries and lists, so packet parsers that update one record update it everywhere. After
 * most changes, SetRankData renumbers the weekly order and refreshes any open friend grid.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

// 친구 정보: 친구 목록, 랭킹, 초대, 베스트 프랜드, 티아라, 스케줄 도우미, 지난주 점수
public class FriendsData
{
	public static class emFriendsType
	{
		public const byte Kakao = FriendData.Kakao;
		public const byte Friend = FriendData.Game;
	}

	/// <summary>
	/// Bit in a friend's tiara flag that marks a Kakao friend; for example, 0x21 &amp; 0x20 is
	/// non-zero, so the friend becomes FriendData.Kakao.
	/// </summary>
	const byte FLG_KAKAO = 0x20;
	const byte FRIEND_BFREQ_S = 1;	// 베프 신청함
	const byte FRIEND_BFREQ_T = 2;	// 베프 신청 받음
	const byte FRIEND_BF = 4;		// 베프

	public FriendData myData = new FriendData();

	public Dictionary<string, FriendData> dicFriendData = new Dictionary<string, FriendData>();			// 모든 친구
	public Dictionary<string, FriendData> dicAppFriendData = new Dictionary<string, FriendData>();		// 게임을 하는 친구 (나는 myData)
	public Dictionary<string, FriendData> dicUnInstallFriendData = new Dictionary<string, FriendData>();	// 게임을 하지 않는 친구
	public Dictionary<string, FriendData> dicGpsUserData = new Dictionary<string, FriendData>();		// 주변 사용자 (추천 친구)
	public Dictionary<string, FriendData> dicLastWeekScoreData = new Dictionary<string, FriendData>();
	public Dictionary<string, revPck_FriendInviteList.FriendInviteInfo> dicInviteData = new Dictionary<string, revPck_FriendInviteList.FriendInviteInfo>();	// 나에게 온 친구 신청
	public List<FriendData> listFriendData = new List<FriendData>();
	public List<FriendData> listScheduleHelp = new List<FriendData>();			// 도우미를 부를 수 있는 친구
	public List<revPck_SchedlueFriendHelpList.FriendInfo> listScheduleHelped = new List<revPck_SchedlueFriendHelpList.FriendInfo>();	// 이미 부른 친구

	public FriendData curHelpFriend;
	public string curHelpFriendId = string.Empty;

	public int nMyTotalOrder;
	public int nMyTotalRank;
	public byte rankRefreshRemainDay;
	public int countInviteByMe;		// 마지막으로 본 친구 신청 수
	/// <summary>
	/// Invite count as set through SetInviteCount; it can exceed the number of invites held
	/// locally.
	/// </summary>
	int nInviteCount;

	// 보지 않은 새 친구 신청이 있다.
	public bool IsNewInviteByMe
	{
		// Uses the larger of the set count and the local invite count. With counts of 3 and 5 and
		// a seen count of 4, this is true.
		get { return Math.Max(nInviteCount, dicInviteData.Count) > countInviteByMe; }
	}

	public void ClearFriendData()
	{
		dicFriendData.Clear();
		dicAppFriendData.Clear();
		dicUnInstallFriendData.Clear();
		dicGpsUserData.Clear();
		dicLastWeekScoreData.Clear();
		dicInviteData.Clear();
		listFriendData.Clear();
		listScheduleHelp.Clear();
		listScheduleHelped.Clear();
		curHelpFriend = null;
		curHelpFriendId = string.Empty;
	}

	/// <summary>
	/// The only place that creates master records, so the dictionary and the list stay in step; a
	/// new record has only its user ID set.
	/// </summary>
	FriendData GetOrAddFriend(string szAccount)
	{
		FriendData data;
		if (!dicFriendData.TryGetValue(szAccount, out data))
		{
			data = new FriendData();
			data.szUserID = szAccount;
			dicFriendData[szAccount] = data;
			listFriendData.Add(data);
		}
		return data;
	}

	/// <summary>
	/// Merges the packet into the existing records. Accounts missing from the packet are not
	/// removed. Listed accounts move from the uninstalled set to the app set.
	/// </summary>
	public void ParserFriendList(revPck_FriendList rv)
	{
		foreach (revPck_FriendList.FriendInfo info in rv.FriendInfoList)
		{
			FriendData data = GetOrAddFriend(info.strAccount);
			data.familyName = info.strFamilyName;
			data.dwWeeklyScore = info.weeklyScore;
			data.dwAccrueScore = info.familyScore;
			data.bySex = info.gender;
			data.byGrade = info.familyGrade;
			data.szGrade = GetStringGrade(info.familyGrade);
			data.byTiaraFlag = info.tiaraFlag;
			data.friendType = (info.tiaraFlag & FLG_KAKAO) != 0 ? FriendData.Kakao : FriendData.Game;
			// The relationship code maps to two flags: 1 sets sendBF, 2 sets revBF, and 4 (mutual)
			// sets both.
			data.sendBF = info.friendType == FRIEND_BFREQ_S || info.friendType == FRIEND_BF;
			data.revBF = info.friendType == FRIEND_BFREQ_T || info.friendType == FRIEND_BF;
			data.dwEndingScore = info.targetEnding;
			data.byPrefer = info.amblem;
			data.dwKF_Score[1] = info.dwKFGame1_Score;
			data.dwKF_Score[2] = info.dwKFGame2_Score;
			data.strKF_BestGirlName[1] = info.strKFGame1DaughterName;
			data.strKF_BestGirlName[2] = info.strKFGame2DaughterName;
			data.dwLastPlayTime = info.dwLastPlayTime;
			data.byLoginState = info.byLoginState;
			data.uninstall = false;
			data.userKey = info.strAccount;

			dicAppFriendData[info.strAccount] = data;
			dicUnInstallFriendData.Remove(info.strAccount);
		}

		// The helper list is rebuilt from app friends, leaving out myData and anyone whose account
		// appears as fname in the helped list.
		listScheduleHelp.Clear();
		foreach (FriendData data in dicAppFriendData.Values)
		{
			if (data != myData && listScheduleHelped.Find(r => r.fname == data.szUserID) == null)
				listScheduleHelp.Add(data);
		}
		SetRankData();
	}

	public void ParserFriendDelete(string szAccount)
	{
		FriendData data;
		if (dicFriendData.TryGetValue(szAccount, out data))
		{
			// The lists are cleared only when the master record exists, but all three dictionaries
			// drop the account in any case.
			listFriendData.Remove(data);
			listScheduleHelp.Remove(data);
		}
		dicFriendData.Remove(szAccount);
		dicAppFriendData.Remove(szAccount);
		dicUnInstallFriendData.Remove(szAccount);
		SetRankData();
	}

	public void ParserInviteList(revPck_FriendInviteList rv)
	{
		// Replaces the whole invite set; an account listed twice keeps its last entry.
		dicInviteData.Clear();
		foreach (revPck_FriendInviteList.FriendInviteInfo info in rv.FriendInviteInfoList)
			dicInviteData[info.strAccount] = info;
	}

	// 새 친구 신청이 왔다.
	public void ParserInviteBoard(revPck_FriendInviteBroad rv)
	{
		revPck_FriendInviteList.FriendInviteInfo info = new revPck_FriendInviteList.FriendInviteInfo();
		info.accountLen = rv.accountLen;
		info.strAccount = rv.strAccount;
		info.familyNameLen = rv.familyNameLen;
		info.strFamilyName = rv.strFamilyName;
		info.gender = rv.gender;
		info.familyGrade = rv.familyGrade;
		info.prefer = rv.prefer;
		// While the friend UI exists, the invite goes to its panel instead of this dictionary.
		if (UIManager.Inst.ngFriendInfo != null)
			UIManager.Inst.ngFriendInfo.panelRecommendFriend.InviteAdd(info);
		else
			dicInviteData[rv.strAccount] = info;
	}

	public void SetInviteCount(short nCount)
	{
		nInviteCount = nCount;
	}

	// 게임을 설치하지 않은 친구 목록을 다시 만든다 (초대 메시지 상태는 패킷으로 다시 받는다).
	public void SetNoAppData()
	{
		// Only resets each uninstalled friend's bInviteMsg flag; the set itself is not rebuilt
		// here.
		foreach (FriendData data in dicUnInstallFriendData.Values)
			data.bInviteMsg = false;
	}

	// 베스트 프랜드 목록
	public void RevBFList(revPck_ResultBFList revPck)
	{
		// All flags are cleared first, so only the pairs in this packet survive.
		foreach (FriendData data in dicFriendData.Values)
		{
			data.sendBF = false;
			data.revBF = false;
		}

		foreach (BestFriendAC bf in revPck.BFList)
		{
			FriendData data;
			if (bf.strSAccount == myData.szUserID && dicFriendData.TryGetValue(bf.strRAccount, out data))
				data.sendBF = true;
			else if (bf.strRAccount == myData.szUserID && dicFriendData.TryGetValue(bf.strSAccount, out data))
				data.revBF = true;
		}
	}

	// 내가 베프로 추가/삭제했다.
	public void sendAddDelBF(string szAccount, bool bAdd)
	{
		FriendData data;
		if (dicFriendData.TryGetValue(szAccount, out data))
			data.sendBF = bAdd;
		// Runs even when the account is unknown, so any open friend grid still refreshes.
		SetRankData();
	}

	// 상대가 나를 베프로 추가(10)/삭제(11)했다.
	public void revAddDelBF(string szAccount, byte byType)
	{
		FriendData data;
		if (dicFriendData.TryGetValue(szAccount, out data))
			data.revBF = byType == 10;
	}

	public void setTiaraFlag(string szAccount, byte byFlag)
	{
		FriendData data;
		// The flag is overwritten in full, but friendType is not recomputed from its Kakao bit.
		if (dicFriendData.TryGetValue(szAccount, out data))
			data.byTiaraFlag = byFlag;
	}

	public void revTiaraFlag(string szAccount, byte byFlag)
	{
		FriendData data;
		if (dicFriendData.TryGetValue(szAccount, out data))
			data.byTiaraFlag = byFlag;
	}

	// 이미 훼방한 친구는 다시 훼방할 수 없다.
	public void ParserReqPesterList(revPck_PesterList rv)
	{
		// Every friend is first marked as pesterable, and then each listed account is cleared. A
		// null list leaves everyone pesterable.
		foreach (FriendData data in dicFriendData.Values)
		{
			data.bPesterTiara = true;
			data.bPesterRuby = true;
		}
		if (rv.PesterList == null)
			return;

		foreach (Pester pester in rv.PesterList)
		{
			FriendData data;
			if (dicFriendData.TryGetValue(pester.szAccount, out data))
			{
				data.bPesterTiara = false;
				data.bPesterRuby = false;
			}
		}
	}

	// 스케줄 도우미를 다시 부를 수 있게 되었다.
	public void ParserFriendResetHelp(revPck_SchedlueFriendResetHelp rv)
	{
		listScheduleHelped.RemoveAll(r => r.fname == rv.szAccount);
		FriendData data;
		// The friend is added back only if they are an app friend and not already in the list, so
		// no duplicates build up.
		if (dicAppFriendData.TryGetValue(rv.szAccount, out data) && !listScheduleHelp.Contains(data))
			listScheduleHelp.Add(data);
	}

	public void ParserFriendAwakeList(revPck_FriendAwakeList pck)
	{
		foreach (FriendData data in dicFriendData.Values)
			data.dwWakeupTime = 0;
	}

	// 친구 랭킹: 나와 게임 친구를 주간 점수 순으로 줄 세운다.
	public void SetRankData()
	{
		// myData joins the ranking through a list built fresh on each call. Friends are sorted by
		// weekly score, highest first. Scores of 500 and 300 for friends and 400 for me give order
		// 1, 3 and 2, with me at 2. List.Sort is not stable, so the order of ties is not fixed.
		myData.szUserID = Managers.FamilyData.Userid;

		List<FriendData> list = new List<FriendData>(dicAppFriendData.Values);
		list.Add(myData);
		list.Sort((a, b) => b.dwWeeklyScore.CompareTo(a.dwWeeklyScore));
		for (int i = 0; i < list.Count; ++i)
			list[i].nTotalOrder = i + 1;

		// 친구 창이 열려 있으면 목록을 새로 한다.
		NGFriendInfo info = UIManager.Inst != null ? UIManager.Inst.ngFriendInfo : null;
		// The UI refresh is skipped unless the friend window is shown, and each grid is rebuilt
		// only while its panel is active.
		if (info == null || !info.IsShow())
			return;
		if (info.panelMyFriendGame.gameObject.activeInHierarchy)
			info.panelMyFriendGame.InitFriendGrid();
		if (info.panelMyFriendKakao.gameObject.activeInHierarchy)
			info.panelMyFriendKakao.InitFriendGrid();
	}

	public void ParserRankScore(revPck_RankScore revPck)
	{
		foreach (RankScore score in revPck.RankScoreList)
		{
			// Unknown accounts are added to the master set but not to dicAppFriendData, so
			// SetRankData does not rank them.
			FriendData data = score.szAccount == myData.szUserID ? myData : GetOrAddFriend(score.szAccount);
			data.dwWeeklyScore = score.dwWeeklyScore;
			// The accumulated score is cast to uint before it is stored.
			data.dwAccrueScore = (uint)score.dwAccrueScore;
			data.bySex = score.bySex;
			data.byGrade = score.byGrade;
			data.szGrade = GetStringGrade(score.byGrade);
			data.byTiaraFlag = score.byTiaraFlag;
		}
		SetRankData();
	}

	public void UpdateMyPoint()
	{
		myData.dwWeeklyScore = Managers.FamilyData.WeeklyScore;
		myData.dwAccrueScore = Managers.FamilyData.AccrueScore;
		myData.byGrade = Managers.FamilyData.FamilyRank;
		myData.szGrade = GetStringGrade(myData.byGrade);
		SetRankData();
	}

	// 지난주 점수: 계정별 점수로 순위를 정하고, 내 순위를 가족 데이터에 둔다.
	public void ParserLastWeekPoint(revPck_LastWeekPoint revPck)
	{
		// The set is rebuilt from scratch. With a null list it stays empty and dwLastWeekRank
		// keeps its old value.
		dicLastWeekScoreData.Clear();
		if (revPck.LastPointList == null)
			return;

		foreach (LastPoint point in revPck.LastPointList)
		{
			FriendData data = new FriendData();
			data.szUserID = point.szAccount;
			data.dwWeeklyScore = point.dwPoint;
			dicLastWeekScoreData[point.szAccount] = data;
		}

		List<FriendData> list = new List<FriendData>(dicLastWeekScoreData.Values);
		list.Sort((a, b) => b.dwWeeklyScore.CompareTo(a.dwWeeklyScore));
		for (int i = 0; i < list.Count; ++i)
		{
			list[i].nTotalOrder = i + 1;
			// My rank is my 1-based position after sorting; if my account is absent,
			// dwLastWeekRank is left unchanged.
			if (list[i].szUserID == Managers.FamilyData.Userid)
				Managers.FamilyData.dwLastWeekRank = i + 1;
		}
	}

	public void sendLastWeekReword()
	{
		// Sends my rank together with the number of entries ranked last week.
		Managers.Packet.sendLastWeekReword(Managers.FamilyData.dwLastWeekRank, dicLastWeekScoreData.Count);
	}

	public void ReqMyTotalRank()
	{
		Managers.Packet.SendReqTotalMyinfo();
	}

	// 전체 랭킹 목록을 랭킹 창에 보인다.
	public void ParserUserTotalRank(revPck_TotalRankUserInfo pck)
	{
		// These are temporary records that are not stored in any collection here; they go to the
		// ranking panel only when the list is non-empty and the panel exists.
		List<FriendData> list = new List<FriendData>();
		if (pck.TotalRankList != null)
		{
			foreach (TotalRank rank in pck.TotalRankList)
			{
				FriendData data = new FriendData();
				data.nTotalOrder = rank.dwOrder;
				data.nTotalRank = rank.dwRank;
				data.szUserID = rank.szAccount;
				data.dwWeeklyScore = rank.dwScore;
				data.bySex = rank.bySex;
				data.byGrade = rank.byGrade;
				data.szGrade = GetStringGrade(rank.byGrade);
				data.szImgUrl = rank.szUrl;
				data.familyName = rank.szFName;
				data.byPrefer = rank.byPrefer;
				data.dwAccrueScore = rank.dwAccrueScore;
				list.Add(data);
			}
		}

		if (list.Count > 0 && UIManager.Inst.ngFamilyIInfo != null && UIManager.Inst.ngFamilyIInfo.panelRanking != null)
			UIManager.Inst.ngFamilyIInfo.panelRanking.InitRankingAllGrid(list);
	}

	// 주변 사용자 (추천 친구)
	public void ParserGpsLoad(revPck_GpsLoad revPck)
	{
		dicGpsUserData.Clear();
		foreach (GpsFriend gps in revPck.GpsFriendList)
		{
			// My own account and accounts already in the master set are left out of the
			// recommendations.
			if (gps.szAccount == myData.szUserID || dicFriendData.ContainsKey(gps.szAccount))
				continue;

			FriendData data = new FriendData();
			data.szUserID = gps.szAccount;
			data.familyName = gps.szName;
			data.szImgUrl = gps.szUrl;
			data.bySex = gps.bySex;
			data.byPrefer = gps.byEmblem;
			dicGpsUserData[gps.szAccount] = data;
		}
	}

	public string GetFriendName(string szAccount)
	{
		FriendData data;
		// Falls back to the account string itself, including null or empty, when no family name is
		// known.
		if (!string.IsNullOrEmpty(szAccount) && dicFriendData.TryGetValue(szAccount, out data) && !string.IsNullOrEmpty(data.familyName))
			return data.familyName;
		return szAccount;
	}

	// 가문 등급 이름
	public string GetStringGrade(byte byGrade)
	{
		GameTableStruct.PMO_FAMILY_TABLE tbl;
		// Looks the grade up in the family table; an unknown grade gives an empty string.
		if (Managers.table.m_tbl_Family.TryGetValue(byGrade, out tbl))
			return tbl.szFamilyName;
		return string.Empty;
	}
}
