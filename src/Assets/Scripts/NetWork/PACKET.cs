using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

/// <summary>
/// Sequential layout keeps fields in declaration order. The classes in this file pair each length
/// or count field with the string or list that follows it. Moving, inserting or retyping a field
/// shifts every field after it.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public class revPck_SchedlueFriendHelpList
{               
	public int dwCount;
	/// <summary>
	/// The number of entries here is given by dwCount, an int, unlike the byte counts of several
	/// other lists.
	/// </summary>
	public List<FriendInfo> helpFriendList = new List<FriendInfo>();
        
	public class FriendInfo
	{
		/// <summary>
		/// The length comes before fname, and as a byte it caps the name at 255.
		/// </summary>
		public  byte   fnamelen;
        public string  fname;
		public  int    dwTime;       
	}
}

[StructLayout(LayoutKind.Sequential)]
public class revPck_SchedlueFriendResetHelp
{
    /// <summary>
    /// The length comes before szAccount, and as a byte it caps the account at 255.
    /// </summary>
    public byte byLen;
    public string szAccount;
}

[StructLayout(LayoutKind.Sequential)]
public class sendPck_FriendInvite
{
    public byte accountLen;
    public string strAccount;
    public byte familyNameLen;
    public string strFamilyName;    
};

[StructLayout(LayoutKind.Sequential)]
public class revPck_FriendInvite
{    
    /*
    result
        0 : 초대 성공(요청)
        1 : 게임상에 해당 계정이 존재하는지 찾을 수 없음.
        2 : 이미 나의 친구 목록에 있는 사람.
        3 : 내 친구 목록이 다 찼음.
        4 : 내가 상대방 블랙리스트에 있어서 초대 못함.
        6 : 4강 신청 회원이 아님.
    */
    public byte result;       
    public byte accountLen;
    public string strAccount;    
    /// <summary>
    /// Same role as familyNameLen in the other friend packets, only named differently.
    /// </summary>
    public byte byLenFamilyName;
    public string strFamilyName;    
};

[StructLayout(LayoutKind.Sequential)]
public class revPck_FriendInviteBroad
{    
    public byte accountLen;
    public string strAccount;      
    public byte familyNameLen;
    public string strFamilyName;      
    public byte gender;       
    public byte familyGrade;       
    public byte prefer;       
};

[StructLayout(LayoutKind.Sequential)]
public class sendPck_FriendAccept
{  
    public byte choice; //0:거절, 1:수락, 2:무시    
    public byte accountLen;
    public string strAccount;
    public byte familyNameLen;
    public string strFamilyName;
};

[StructLayout(LayoutKind.Sequential)]
public class revPck_FriendAccept
{    
    /* 
    choice
    1 : 수락
    2 : 거절 
    3 : 무시 
    - 수락일 경우(result만 본다)
       result
        0 : 성공
        1 : 게임상에 해당 계정이 존재하는지 찾을 수 없음.
        2 : 내 친구 목록이 다 찼음.
        6 : 4강 신청자가 아님
    - 거절일 경우
       result
        9 : 성공        
    */

    public byte choice;
    /// <summary>
    /// Which meaning applies depends on choice: 0, 1, 2 and 6 are read only for an accept, and 9
    /// means success only for a reject. This reply counts choice as 1 accept, 2 reject, 3 ignore,
    /// while sendPck_FriendAccept.choice uses 0 reject, 1 accept, 2 ignore. A value cannot be
    /// carried from one to the other unchanged.
    /// </summary>
    public byte result;
    public byte accountLen;
    public string strAccount;
};

[StructLayout(LayoutKind.Sequential)]
public class revPck_FriendAcceptBoard
{
    public byte choice;
    public byte accountLen;
    public string strAccount;
    public byte familyNameLen;
    public string strFamilyName; 
};

[StructLayout(LayoutKind.Sequential)]
public class sendPck_FriendDelete 
{  
    public byte accountLen;
    public string strAccount;
};

[StructLayout(LayoutKind.Sequential)]
public class revPck_FriendDelete
{   
    /*
    result 
        0 : 성공
        1 : 계정을 찾을 수 없음
    */
    public byte result;     
    public byte accountLen;
    public string strAccount;
};

[StructLayout(LayoutKind.Sequential)]
public class revPck_FriendDeleteBoard
{ 
    public byte accountLen;
    public string strAccount;    
};

[StructLayout(LayoutKind.Sequential)]
public class revPck_FriendInviteList
{
    /// <summary>
    /// A byte count, so at most 255 invitations fit in FriendInviteInfoList.
    /// </summary>
    public byte count;
    // flexArray
    public List<FriendInviteInfo> FriendInviteInfoList = new List<FriendInviteInfo>();    
    
    public class FriendInviteInfo
    {                         
        public byte accountLen;
        public string strAccount;
        public byte familyNameLen;
        public string strFamilyName;
        public byte gender;
        public byte familyGrade;
        public byte prefer;
    }
};

[StructLayout(LayoutKind.Sequential)]
public class revPck_FriendList
{       
    public int count;       
	// flexArray
	public List<FriendInfo> FriendInfoList = new List<FriendInfo>();

    public class FriendInfo
    {              
        /// <summary>
        /// A short here, while the other friend packets use a byte for the account length. This
        /// prefix therefore takes two bytes and can exceed 255.
        /// </summary>
        public  short accountLen;
        public string strAccount;     
        public int weeklyScore;
        /// <summary>
        /// Unsigned, unlike weeklyScore. Casting a large value to int wraps: 3,000,000,000 becomes
        /// -1,294,967,296.
        /// </summary>
        public uint familyScore;
        public byte gender;
        public byte familyGrade;
        
        /*
        #define _FLG_SCHEDULE 0x01
        #define _FLG_TIARA    0x02            
        #define _FLG_KAKAO	  0x20	 // 카카오톡 친구
        */
        public byte tiaraFlag;

        /*   
        #define _FRIEND_NORMAL		0
        #define _FRIEND_BFREQ_S		1 // 베프 신청
        #define _FRIEND_BFREQ_T		2 // 베프 신청 받음.
        #define _FRIEND_BF_SINGLE   3 // 서로 베프 신청 전.
        #define _FRIEND_BF			4 // 베프 관계.
        #define _FRIEND_PRE_FRIEND	5 
        #define _FRIEND_BFREQ_D		6 // 베프와 헤어지는 시간.	time_t
        */
        public byte friendType; 

        public int targetEnding;		  

        public byte familyNameLen;
        public string strFamilyName;     

        public byte amblem;
        public int dwKFGame1_Score;
        public int dwKFGame2_Score;
        public byte KFGame1DaughterLen;
        public string strKFGame1DaughterName;

        public byte KFGame2DaughterLen;
        public string strKFGame2DaughterName;

        public int dwLastPlayTime;// 마지막접속시간
        public byte byLoginState;// 로그인 상태(0-오프라인, 1-온라인)
    }
};

[StructLayout(LayoutKind.Sequential)]
public class revPck_HeartList
{ 
    /// <summary>
    /// A byte count, so heartDataList holds at most 255 entries.
    /// </summary>
    public byte byCount;
	// flexArray
    public List<HeartData> heartDataList = new List<HeartData>();
	
    public class HeartData
    {
        public int sufid;
        public byte sfnamelen;
        public string sfname;
        public byte snamelen;
        public string sname;

        public int rufid;
        public byte rfnamelen;
        public string rfname;
        public byte rnamelen;
        public string rname;

        public byte byState;
    }
};

[StructLayout(LayoutKind.Sequential)]
public class sendPck_Tiara
{
    public byte byLen;
    public string strAccount;
};

[StructLayout(LayoutKind.Sequential)]
public class revPck_Tiara
{
    /*
     byResult 
        0 : 성공
        1 : 이미 완료
    */
    public byte byLen;
    public string strAccount;
    public byte byResult;
};

[StructLayout(LayoutKind.Sequential)]
public class revPck_HelpOut
{
    /*    
        byType
            0 : 스케줄
            1 : 티아라
            4 : 선물 
        byResult
            0 : 성공
            1 : 완료
            2 : 시간 아직 안됨            
    */
    public byte byLen;
    public string strAccount;       
    public byte byType;
    public byte byResult;
    public byte byFamilyPoint;
    public byte byTiara;
};

[StructLayout(LayoutKind.Sequential)]
public class revPck_BeHelp
{
    public byte byLen;
    public string strAccount;       
    public byte byType;
    public byte byResult;
    public byte byFamilyPoint;
};

[StructLayout(LayoutKind.Sequential)]
public class sendPck_BF
{
    public byte byLen;
    public string strAccount;
};

[StructLayout(LayoutKind.Sequential)]
public class revPck_BF
{
    /*
    byResult
        0 : 베프요청 완료
        1 : 이미 베프
        2 : 상대가 없음
        3 : 이미 요청 중인 사람 
    */
    public byte byLen;
    public string strAccount;
    public byte byResult;
};

[StructLayout(LayoutKind.Sequential)]
public class sendPck_SendLetter
{
    /// <summary>
    /// Three length/string pairs in a row. Each byte length belongs to the string right after it,
    /// and none can exceed 255.
    /// </summary>
    public byte byLen;
    public string strAccount;
    public byte byTargetLen;
    public string strName;
    public byte byMsgLen;
    public string strMsg;
};

[StructLayout(LayoutKind.Sequential)]
public class revPck_SendLetter
{
    /*
    byResult
         0 : 로그 요청 중
         1 : 상대 찾을 수 없다. 11따님
         2 : 상대 동의 하지 않음. 11따님
         3 : 서버가 저장 못함 로그로 받은사람이 있을수도?? 
         4 : 서버가 저장 못함 로그로 받은사람이 있을수도 11따님
         5 : 서버가 저장 못함 로그로 받은사람이 있을수도??
         6 : 요청 중이라 못보냄 (스케줄 삭제 불가) 11따님  
    */
    public byte byResult;
};

[StructLayout(LayoutKind.Sequential)]
public class Letter
{
    public int dwID;
    public byte byAccountLen;
    public string strSenderAccount;
    public byte byNameLen;
    public string strSenderName;
    public byte byRevAccountLen;
    public string strRevAccount;
    public byte byRevNameLen;
    public string strRevName;

    public byte byMsgLen;
    public string strMsg;

    /* 
        0 : 일반 편지 
        1 : 선물 편지 
    */
    public short wType;

    public int dwMoney;
    public int dwTiara;
    public int dwRuby;
    public int dwSocial;
    public byte byNotice;
    public int dwItem1;
    public short wItem1Count;

    /*
     0 : PC, APP 편지
     1 : 웹 편지
     */
    public byte byAccountLetterFlag;			
    public byte byEmblem;
    public int dwExpireTime;
};

[StructLayout(LayoutKind.Sequential)]
public class revPck_LoadLetter
{
    public byte byType;
    /// <summary>
    /// The number of entries in LetterList. byType precedes it.
    /// </summary>
    public int dwCount;    	
    public List<Letter> LetterList = new List<Letter>();
};

[StructLayout(LayoutKind.Sequential)]
public class sendPck_DeleteLetter
{    
    public int dwID;
};

[StructLayout(LayoutKind.Sequential)]
public class revPck_DeleteLetter
{
    public int dwMoney;
    public int dwTiara;
    public int dwRuby;
    public int dwSocial;
    public int dwItem1;
    public int dwItem2;
    public int dwItem3;
};

[StructLayout(LayoutKind.Sequential)]
public class RevTiara
{   
    public byte byLen;
    public string strSenderAccount;
};

[StructLayout(LayoutKind.Sequential)]
public class revPck_RevTiaraList
{
    public int dwCount;
    public List<RevTiara> RevTiaraList = new List<RevTiara>();
};

[StructLayout(LayoutKind.Sequential)]
public class SendTiara
{   
    public byte byLen;
    public string strSenderAccount;
    public int dwTime;
};

[StructLayout(LayoutKind.Sequential)]
public class revPck_ResSendTiaraList
{
    public int dwCount;
    public List<SendTiara> SendTiaraList = new List<SendTiara>();
};

//=====================================
//	스케줄에게 도움 받은 계정 리스트 자료 구조 //11따님
//=====================================
[StructLayout(LayoutKind.Sequential)]
public class HelpAC
{     
	public  byte byLen;                  // 계정명 길이(버퍼 크기)
	public string strSenderAccount;
	public  byte byType1;			
	public  byte byType2;
	public  byte byType3;
};

[StructLayout(LayoutKind.Sequential)]
public class revPck_ResultHelpList
{                       	
	public int dwCount;                                                   // 스케줄로부터 도움 받은 리스트 인원수
	public List<HelpAC> HelpList = new List<HelpAC>();      // 스케줄로부터 도움 받은 리스트(계정)
};

//=====================================
//	스케줄에 초대한 계정 리스트 자료 구조 //11따님
//=====================================
[StructLayout(LayoutKind.Sequential)]
public class InviteAC
{     
	public  byte byLen;                  // 계정명 길이(버퍼 크기)
	public string szAccount;
};
[StructLayout(LayoutKind.Sequential)]
public class revPck_ResultInviteList
{                       	
	public int dwCount;                                                  // 스케줄에게 초대한 리스트 인원수
	public List<InviteAC> InviteList = new List<InviteAC>();      // 스케줄에게 초대한 리스트(계정)
};

//=====================================
//	베스트 프렌드 리스트 자료 구조  //11따님
//=====================================

[StructLayout(LayoutKind.Sequential)]
public class BestFriendAC
{             	
	/// <summary>
	/// Each account has its own byte length immediately before it. The sent and received names are
	/// not interchangeable in position.
	/// </summary>
	public  byte bySLen;                  // 보낸 계정명	   길이(버퍼 크기)
	public string strSAccount;		
	public  byte byRLen;                  // 받은 계정명    길이(버퍼 크기)//11따님
	public string strRAccount;	
};
[StructLayout(LayoutKind.Sequential)]
public class revPck_ResultBFList
{                       	
	public int dwCount;                                                            // 베스트 프랜드 리스트 인원수
	public List<BestFriendAC> BFList = new List<BestFriendAC>();      // 베스트 프랜드 리스트(계정)
};

[StructLayout(LayoutKind.Sequential)]
public class revPck_GetPoint
{                        	
	public int dwTiara;	// 5개씩 차감
	public int dwSocial;
	public int dwMoney;
};

[StructLayout(LayoutKind.Sequential)]
public class KakaoFriend
{             	
	public byte byLen;                  // 계정명 길이(버퍼 크기)
	public string strAccount;		
};

[StructLayout(LayoutKind.Sequential)]
public class sendPck_KakaoFriend
{                       	
	/// <summary>
	/// Keep dwCount equal to KakaoFriendList.Count. The count comes before the list and is what
	/// bounds it.
	/// </summary>
	public int dwCount;
	public List<KakaoFriend> KakaoFriendList = new List<KakaoFriend>();
};

[StructLayout(LayoutKind.Sequential)]
public class SimpleItemData
{
    public int	dwINFO;
	public int	dwItemID;                          // 인벤토리에 아이템이 비어있는지를 표시하고 활성화된 인벤토리의 아이템ID
	public byte	byValue;		                    // 필요수치 , 의상인벤토리       

    public int	dwPattColor;
	public byte	byPattUse;		                    // 사용여부
    public int	dwWallColor;

	/// <summary>
	/// Four index/value pairs in fixed order. Each byAbilIndexN goes with the dwAblityN after it.
	/// </summary>
	public byte byAbilIndex1;
	public int dwAblity1;
	public byte byAbilIndex2;
	public int dwAblity2;		
	public byte byAbilIndex3;
	public int dwAblity3;
	public byte byAbilIndex4;
	public int dwAblity4;
}

[StructLayout(LayoutKind.Sequential)]
public class revPck_FriendVisit
{
    public byte byAccountLen;   
    public string strAccount;   
    public byte byNameLen;
    public string strName;
    public byte bySex;
    public byte byFamilyRank;
	public short wEndDaughterCount;

    // C_ENDINVENSLOT_W01 			28	/* 착용중인 장착 슬롯 갯수*/
	public  SimpleItemData[] equipItem = new SimpleItemData[28];

	public byte byHairType;
	public byte byHairColor;   
	public byte byEyeColor;
    public byte bySkinColor;   
    public byte byTemp;

    public int dwHeight;        
    public int dwWeight;        
    public int dwChest;       
    public int dwWaist;        
    public int dwHip;  

    public byte byDNameLen;   
    public string szDName;

	public byte byAge;		// 나이
	public byte byDietType;		// 식습관
	public byte byBodyType;		// 체형
	public byte byDisease;		// 기타병
	public byte byMonth;		// 탄생월
	public byte byDay;		// 탄생일
	public byte byCMonth;		// 캐스팅모델 탄생월
	public byte byCDay;		// 캐스팅모델 탄생일

    public short wTitleLen;   
    public string strTitle;    
        
    public int dwTotalVisit;
    public int dwTodayVisitFriend;
    public int dwTodayVisitGuest;
    public int dwFamilyPoint;

    public int dwTotalVisitTextCount;

    public byte byPetSlot;
    /// <summary>
    /// The number of entries in listFriendPetInfo. byPetSlot is a separate value and is not the
    /// list size.
    /// </summary>
    public byte byPetCount;
    public List<FriendPetInfo> listFriendPetInfo = new List<FriendPetInfo>();

    public byte byEmblem;
    /// <summary>
    /// Allocated with 26 zeroed entries. The length is fixed here, so anything filling it by index
    /// must stay below 26.
    /// </summary>
    public  short[] wStat = new short[26];

	public int nCustomEyeShadow;
	public int nCustomEyelashes;				// 속눈썹  
	public int nCustomBrush;				// 눈썹    
	public int nCustomLib;				// 입술 	

	public byte byTatooType;				// 문신 
	public byte byMisdeed;				// 범죄
	public byte byBlood;				// 혈액형

    public short wPersonalConnection;		// 내 환경의 접속 퍼센트

    public int dwTargetEnding;				// 목표 엔딩

    public byte byhoroscope;				// 별자리   
	public int nFaceType;
    public byte byAniRepeatPlayFlag; //// 지속적인 Idle 모션 실행 Flag
	public byte byGroupDance;               // 내 아바타 첫 위치에서 그룹댄스 진행 중일때         

	public  float fPosX;
}

[StructLayout(LayoutKind.Sequential)]
public class FriendPetInfo
{        
	public byte bySlot;
    public int dwItemID;
    public byte byLevel;

	/*
		따님은 값을 0으로 보냄
		유니티에서는 참조값이 없음.
	*/

	//petpos = his or her
	public int dwPos;	
};

[StructLayout(LayoutKind.Sequential)]
public class revPck_FriendInvitation
{
	/*
		 result
		 0 : 초대 완료
		 1 : 존재하지 않는 계정
		 2 : 성장 100 이상 캐릭은 초대 불가능
		 3 : 현재 접속중이 아닌 캐릭은 초대 불가능
		 4 : online event 초대 진행중이 아님.
		 5 : online event 이미 초대 받음.
		 6 : 데이터 베이스 접속 문제.
		 7 : 자신의 계정.
	*/
	public byte byAccountLen;
    public string strAccount;
    public byte byResult;
};

[StructLayout(LayoutKind.Sequential)]
public class sendPck_GpsUpdate
{
	public byte byNameLen;
	public string szName;
	public byte byUrlLen;
	public string szUrl;
	public byte byAddrLen;
	public string szAddr;

	public float fx;
	public float fy;
}

[StructLayout(LayoutKind.Sequential)]
public class GpsFriend
{
	public byte byAccountLen;
	public string szAccount;
	public byte byNameLen;
	public string szName;
	public byte byUrlLen;
	public string szUrl;
	public byte bySex;
	public byte byEmblem;
}

[StructLayout(LayoutKind.Sequential)]
public class revPck_GpsLoad
{
	public int dwCount;
	public List<GpsFriend> GpsFriendList = new List<GpsFriend>();
}

[StructLayout(LayoutKind.Sequential)]
public class revPck_BuyItemPay
{
	public int dwIndex;
	public  byte byResult;
}

[StructLayout(LayoutKind.Sequential)]
public class revPck_MsgBroadcasting
{
	public byte byAccountLen;
	public string strAccount;
	public byte byType;
	public int dwValue;
	public byte byLen;
	public string szInfo;
}

[StructLayout(LayoutKind.Sequential)]
public class GachaItem
{
	public int dwItemID;
}

[StructLayout(LayoutKind.Sequential)]
public class revPck_ItemGacha
{
	public short	wSlot;			// 가챠 버튼에 존재하는 1~10개의 행운의 랜덤 아이템 
	/// <summary>
	/// The number of entries in gachaItemList. Being a byte, it caps the list at 255.
	/// </summary>
	public byte   byCount;
	
	//byCount
	public List<GachaItem> gachaItemList = new List<GachaItem>();
};

[StructLayout(LayoutKind.Sequential)]
public class revPck_ItemChestUp
{
	public short	     wSlot;
	public int       dwItem;
	
	public byte      byResult;			
	public int       dwPreBrest;
	public int       dwBrest;
	public byte      byInvenType;
}

// 408
[StructLayout(LayoutKind.Sequential)]
public class revPck_ItemUse
{
    public short sSlot;
    public int nItemID;
    public byte byResult;
    public byte byInvenType;
};

[StructLayout(LayoutKind.Sequential)]
public class revPck_ItemEgg
{
	// pet을 72시간 방치시 레벨1, 경험치0
	public byte   byLevel;
	public int dwExp;
};

[StructLayout(LayoutKind.Sequential)]
public class revPck_ItemPetUpgrade
{

	public byte byResult;		// 1 자리에 펫 없음
	public byte bySuccess;	// 실패 했을 경우 0 이외 모두 성공
};

[StructLayout(LayoutKind.Sequential)]
public class revPck_ItemPetCompose
{
	public byte byResult;		// 1 자리에 펫 없음
};

// 420
[StructLayout(LayoutKind.Sequential)]
public class revPck_ItemPetAcquirement
{
	public  int dwItemID;
};

[StructLayout(LayoutKind.Sequential)]
public class revPck_ItemPetPosition
{
	public byte byResult;		// 1 자리에 펫 없음		
};

[StructLayout(LayoutKind.Sequential)]
public class revPck_ItemAddMaxPetSlot
{
	public byte byResult;
	public byte byPetSlotCount;
};

[StructLayout(LayoutKind.Sequential)]
public class revPck_ItemPetSummon
{
	public int dwItem;
	public byte bySlot;
	public byte byResult;
};

[StructLayout(LayoutKind.Sequential)]
public class RankScore
{
	public short sAccountLen;
	public string szAccount;
	public int dwWeeklyScore;
	/// <summary>
	/// An int here, but dwAccrueScore is a uint in revPck_RankMyScore and TotalRank. Values above
	/// 2,147,483,647 fit only the unsigned form.
	/// </summary>
	public int dwAccrueScore;
	public  byte	bySex;		// 0:남자, 1:여자
	public  byte	byGrade;	// 바비 성장도

	public  byte byTiaraFlag;
		
}

[StructLayout(LayoutKind.Sequential)]
public class revPck_RankScore
{	
	public int dwCount;
	public List<RankScore> RankScoreList = new List<RankScore>();
};

[StructLayout(LayoutKind.Sequential)]
public class revPck_RankMyScore
{
	public int dwWeeklyScore;
	public uint dwAccrueScore;
	public  byte	byGrade;
	public  byte byRankRefreshRemainDay;
};


// 441 	QUEST_CURR_CS_PORT = 0x01B9,
[StructLayout(LayoutKind.Sequential)]
public class revPck_CurrQuest
{			
	public byte byType;
	public  int dwQuestIdx;
	public byte byState;
	public int dwValue1;
	public int dwValue2;
	public int dwValue3;
	public int dwValue4;
	public int dwValue5;

	public byte byState1;
	public byte byState2;
	public byte byState3;
	public byte byState4;
	public byte byState5;	
};

[StructLayout(LayoutKind.Sequential)]
public class QuestInfo
{
	public int dwBitField;
};

[StructLayout(LayoutKind.Sequential)]
public class revPck_CompletedQuest
{
	/// <summary>
	/// Neither list in this packet is created here, unlike the lists in most other packets. Both
	/// stay null until assigned. byCnt gives the size of completedQuestList and byEndingCnt that of
	/// completedEndingList. Each byte count caps its list at 255 entries.
	/// </summary>
	public byte byCnt;
	// flexArray
	public List<QuestInfo> completedQuestList;
	public byte byEndingCnt;	// 엔딩 이벤트 완료 사이즈
	// flexArray
	public List<QuestInfo> completedEndingList;
};

//_GS_REQ_MAIN_QUEST: 	udp98 boolen 설정				
[StructLayout(LayoutKind.Sequential)]
public class revPck_MainQuestInfo
{
	/*
	bySlot
	0 ~ 2 사이 : 진행 중인 메인 퀘스트	
	3 : 신규 자료. 아주 옛날 데이터 	
	4 : 저장 요청 전송 받은 직후
	5 : insert 하기 직전
	6 : IDX_INSERT 통하여 자료 복사 성공하여 return 직전
	99: _MAIN_QUEST_NORMAL 정상 작동값임
	*/
	public byte bySlot;
	public byte byState;

	/*
	#define _MAIN_QUEST_GET_RUBY		1   // 획득 루비 개수	     
	#define _MAIN_QUEST_BUY_FUNI		2   // 가구 구입	     
	#define _MAIN_QUEST_GET_TIARA		3   // 획득 티아라 개수	     
	#define _MAIN_QUEST_OPEN_ITEM		4   // 아이템 류 (상자, 보석, 장기) 개방 개수	     
	#define _MAIN_QUEST_BUY_FAMILY		5   // 구입한 가족 수	     
	#define _MAIN_QUEST_GET_ITEM		6   // 획득 착용 아이템 개수	     
	#define _MAIN_QUEST_MAX_GRADE		7   // 바비의 누적 성장도	     
	*/
	public byte byType;			

	public int dwCurCnt;
	public int dwTargetCnt;

	public  int dwTargetIndex;

	/*
		#define _YUT_REWORD_RUBY			0
		#define _YUT_REWORD_GACHA           1
		#define _YUT_REWORD_CLOCK			2
		#define _YUT_REWORD_TIARA			3
		#define _YUT_REWORD_PET_EGG			4
		#define _YUT_REWORD_AVATAR			5
		#define _YUT_REWORD_BOX			    6
		#define _YUT_REWORD_ITEM			7
	*/
	public byte byRewordType;   
	public  int dwRewordIndx;
	public  int dwRewordCnt;

	public byte byCompleteQuestCont;				// 완료처리된 퀘스트 reword 체크1
};

// 179
[StructLayout(LayoutKind.Sequential)]
public class SystemEventInfo
{
	public int dwIndex;	// 숨긴 시스템 이벤트 (본 게임에는 당분간 사용 계획 없음)
};

// 980
[StructLayout(LayoutKind.Sequential)]
public class SystemEventInfoDate
{
	/// <summary>
	/// Start and end are split into separate fields. Building a DateTime from them, e.g. new
	/// DateTime(startYear, startMonth, startDay, startHour, startMinute, 0), throws
	/// ArgumentOutOfRangeException for a zero month or day.
	/// </summary>
	public int dwIndex;
	public short startYear;
	public  byte startMonth;
	public  byte startDay;
	public  byte startHour;
	public  byte startMinute;
	public short endYear;
	public byte endMonth;
	public byte endDay;
	public byte endHour;
	public byte endMinute;
};

[StructLayout(LayoutKind.Sequential)]
public class revPck_SystemEventList
{
 	/// <summary>
 	/// systemEventInfoDate is not created here and stays null until assigned. The byte count caps
 	/// it at 255 entries.
 	/// </summary>
 	public byte byCnt;
	// flexArray
	public List<SystemEventInfoDate> systemEventInfoDate;
};

[StructLayout(LayoutKind.Sequential)]
public class revPck_SystemEventNew
{	
	public int dwIndex;
};

[StructLayout(LayoutKind.Sequential)]
public class revPck_SystemEventEnd
{	
	public int dwIndex;
};

[StructLayout(LayoutKind.Sequential)]
public class revPck_SystemEventLoadComplete
{
	/// <summary>
	/// systemEventList is not created here and stays null until assigned.
	/// </summary>
	public int dwCnt;
	// flexArray
	public List<SystemEventInfo> systemEventList;
};	

[StructLayout(LayoutKind.Sequential)]
public class revPck_SystemEventComplete
{
	public int dwIndex;
};

// 528
[StructLayout(LayoutKind.Sequential)]
public class revPck_UseRuby1
{	
	public int dwRuby1;
};

[StructLayout(LayoutKind.Sequential)]
public class revPck_UseRuby2
{	
	public int dwRuby2;
};

[StructLayout(LayoutKind.Sequential)]
public class revPck_UseTiara1
{	
	public int dwTiara1;
};

[StructLayout(LayoutKind.Sequential)]
public class revPck_UseTiara2
{	
	public int dwTiara2;
};

[StructLayout(LayoutKind.Sequential)]
public class revPck_Sociality
{	
	public int dwEventSociality;
};

[StructLayout(LayoutKind.Sequential)]
public class revPck_BlockAccount
{
	public byte byResult;
};

[StructLayout(LayoutKind.Sequential)]
public class revPck_OpenAccount
{
	public byte byResult;
};

// 464
[StructLayout(LayoutKind.Sequential)]
public class revPck_UrlInfo
{	
	public byte byLen;
	public string szAccount;
	public byte byUrlLen;
	public string szURL;
}

// 176
[StructLayout(LayoutKind.Sequential)]
public class revPck_TgReward
{
	public int     dwMoney;            // 지급된 골드
	public int     dwItemID;           // 지급된 아이템 ID	
	public byte byAbility1;          // 지급된 아이템 옵션 default = _ITEM_NONE_PRICE
	public  int    nValue1;
	public byte byAbility2;          // 지급된 아이템 옵션 default = _ITEM_NONE_PRICE
	public  int     nValue2;
	public byte byAbility3;          // 지급된 아이템 옵션 default = _ITEM_NONE_PRICE
    public  int    nValue3;
};

[StructLayout(LayoutKind.Sequential)]
public class Pester
{             	
	public  byte byLen;                  // 계정명	   길이(버퍼 크기)
	public string szAccount;		
	public  byte byType;          // 회원구분 0:성인, 1:청소년
};

[StructLayout(LayoutKind.Sequential)]
public class revPck_PesterList
{		                       	
	public int dwCount;                           // 훼방자 리스트 인원수
	/// <summary>
	/// Not created here. It stays null until assigned, even when dwCount is 0.
	/// </summary>
	public List<Pester> PesterList;	// 훼방자 정보
};

[StructLayout(LayoutKind.Sequential)]
public class revPck_EventAttendInfo
{    
	public int UCID;

	// 어린이 출석부
	//출석일수
	public short attendCount;

	//보상여부
	public short isReward;
	public short todayAttend;
};

// 499
[StructLayout(LayoutKind.Sequential)]
public class revPck_EventAttendReword
{
	public int UCID;           //	uid
	public int tableIndex;		//	10주년 이벤트 아이템 인덱스
	public short attendCount;		//	출석 카운트
	public short type;			//	보상 타입 0 : item , 1 : ruby, 2 : gold, 3 : tiara, 4 : energy
	public int itemID;			//	보상 아이템 인덱스
	public int itemCount;			//	보상 0 이 티아라 요, 1 이 루비, 2 가 골드 요, 4 가 에너지예요. 5 는 아이템 요 숫자는 갯수 요
};

[StructLayout(LayoutKind.Sequential)]
public class sendPck_PurchaseData
{
	public int dwIndex;

	/// googleplay에서 Inapp 목록에 있는 productID String
	public byte byProductIDLength;
	public string szProductID;

	/* 0 : initialize(Unique ID만 전달), 1 : Inventory(RestoreTransactions), 2 : Purchase(lineItem 전달) */
	public byte byActionType;

	// 31글자 (일련번호를 포함해서 17자, .(1자리) + 30자 = 총 48자)
	public byte byAccountLength;
	public string szAccount;

	/* 0 : Amazon, 1 : AppStore, 2 : GooglePlay 현재는 GooglePlay만 ACTION_PURCHASE을 처리 */
	public byte byDeviceType;

	// 주문번호
	public short wOrderIDLength;
	/// <summary>
	/// From szOrderID on, every length prefix is a short, holding up to 32,767. The earlier
	/// prefixes are bytes, capped at 255, so the receipt, key, signature and JSON strings have more
	/// room.
	/// </summary>
	public string szOrderID;

	// 구매시간
	public int dwPurchaseTime;

	/// googleplay에서 IAB Helper로 계산한 Signature
	public short wBase64EncodedReceiptLength;
	public string szBase64EncodedReceipt;
	/// 구글에서 받은 RESULT_OK(OpenIAB.BILLING_RESPONSE_RESULT_OK) == 0 에 대해서 검증
	public short wPublickeyLength;
	public string szPublickey;
	public short wSignatureLength;
	public string szSignature;
	public short wOriginalJsonLength;
	public string szOriginalJson;
}

[StructLayout(LayoutKind.Sequential)]
public class LastPoint
{
	/// <summary>
	/// Two bytes wide despite the dw prefix. Making it an int would shift szAccount and dwPoint.
	/// </summary>
	public short dwLen;
	public string szAccount;
	public int dwPoint;
};

[StructLayout(LayoutKind.Sequential)]
public class revPck_LastWeekPoint
{
	public int dwCount;      //  저번주(1~ 7일) 계정의 수
	/// <summary>
	/// Not created here. It stays null until assigned, even when dwCount is 0.
	/// </summary>
	public List<LastPoint> LastPointList;      
};

[StructLayout(LayoutKind.Sequential)]
public class revPck_TotalRankMyinfo
{
	// 자신의 점수 순위

	public int dwOrder;
	/// <summary>
	/// dwRank and dwKFRank carry the same note, but they are separate fields in fixed order.
	/// </summary>
	public int dwRank;              // 총점 순위
	public int dwKFOrder;              // 4강 순위
	public int dwKFRank;               // 총점 순위

	public int dwKFGame1_Score;
	public int dwKFGame2_Score;
	public byte KFGame1DaughterLen;
	public string strKFGame1DaughterName;
	public byte KFGame2DaughterLen;
	public string strKFGame2DaughterName;

	public int dwKFTotalRank;          // 2강 트리 게임 순위
	public int dwKFLastRankIndex;      // 2강 트리 게임 마지막 순위
	public int dwKFLastRank;           // 2강 트리 게임 마지막 순위
}

[StructLayout(LayoutKind.Sequential)]
public class TotalRank
{		
	public int dwOrder;
	public int dwRank;
	public byte byAccountlen;
	public string szAccount;
	public int dwScore;
	public byte bySex;
	public byte byGrade;
	public byte byUrllen;
	public string szUrl;
	public byte byFNamelen;
	public string szFName;
	public byte byPrefer;
	public uint dwAccrueScore;		
};			

[StructLayout(LayoutKind.Sequential)]
public class revPck_TotalRankUserInfo
{          
    /// <summary>
    /// TotalRankList is not created here and stays null until assigned.
    /// </summary>
    public int dwCount;      
    // flexArray
    public List<TotalRank> TotalRankList;	
};

// 905
[StructLayout(LayoutKind.Sequential)]
public class revPck_RewardList
{
	// type
	/*
	0 : item
	1 : ruby
	2 : gold
	3 : tiara
	4 : energy
	*/
	public byte byType1;
	/// <summary>
	/// dwIndex1 and dwAmlunt1 belong to byType1. The second and third groups follow the same
	/// pattern, each with its own type byte.
	/// </summary>
	public int dwIndex1;		            // dwIndex	    상품 코드
	public int dwAmlunt1;		            // dwAmlunt	상품 개수

	public byte byType2;
	public int dwIndex2;		            // dwIndex	상품 코드
	public int dwAmlunt2;		            // dwAmlunt	상품 개수

	public byte byType3;
	public int dwIndex3;		            // dwIndex	상품 코드
	public int dwAmlunt3;		            // dwAmlunt	상품 개수
};
