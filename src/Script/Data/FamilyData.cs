/*
 * Holds the client-side account, family, child-slot, currency and option state as plain public
 * fields, with small helpers that act on that state. Option saves its settings as XML under the
 * PlayerPrefs key "PMMOption" and applies them to audio, frame rate and a camera FSAA component.
 * FamilyData creates its five child slots and loads the options in its constructor. Several
 * FamilyData properties copy each new value into Managers.FriendsData.myData. The schedule methods
 * read and update dwSchedule1..3 and bNextSchedule, and ScheduleEndCheck must clear bNextSchedule
 * before DoNextSchedule will send another request.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.Net.Security;
using System.Collections.Generic;

/// <summary>
/// Login identifiers for the account, kept as plain strings with no validation here.
/// </summary>
public class AccountData
{
    public string id;
    public string otp;
    public string webotp;
    public string cotp;
}

/// <summary>
/// Parent profile. age starts at 20 unless it is assigned.
/// </summary>
public class ParentData
{
    public string name;
    public DateTime birthday;
    public byte age = 20;
    public byte byIsFamily;
}

/// <summary>
/// Appearance and profile values for character re-creation, stored as raw bytes with no range
/// checks here.
/// </summary>
public class ReCreateData
{
    public string CharacterName;
    public byte blood;
    public byte bMon;
    public byte bDay;
    public byte hairType;
    public byte hairColor;
    public byte skinColor;
    public byte faceType;
    public byte eyeColor;
}

/// <summary>
/// One child slot. Elsewhere, a nonzero ucid counts as an occupied slot and a nonzero state counts
/// as an open slot.
/// </summary>
public class ChildSoltData
{
    public int ucid;
    public byte state;
    public short zoneid;
    public short roomid;
    public string name = string.Empty;

    public byte age;

    public int endingIndex;
    public byte deathState;

    /// <summary>
    /// Returns every field to its default (zeros and an empty name), so a cleared slot counts as
    /// neither occupied nor open.
    /// </summary>
    public void Clear()
    {
        ucid = 0;
        state = 0;
        zoneid = 0;
        roomid = 0;
        name = string.Empty;
        age = 0;
        endingIndex = 0;
        deathState = 0;
    }
}

/// <summary>
/// A pair made of an ability type and a signed value, set only through the constructor.
/// </summary>
public class MonthlyStat
{
    public byte byAbilType;
    public short sAbilValue;

    public MonthlyStat(byte abilType, short value)
    {
        byAbilType = abilType;
        sAbilValue = value;
    }
}

public class ItemData
{
    public short slot;
    public int itemID;
}

/// <summary>
/// Client settings. XmlSerializer writes every public field into PlayerPrefs, so a new public field
/// changes the saved XML. Older saved XML that lacks the field deserializes with the type default.
/// A new field also has to be added to Copy, Init and both comparison operators.
/// </summary>
public class Option
{
    public bool texQuality;
    public float musicVolume;
    public float effectVolume;

    public bool privateProfile;
    public bool chatmsg;
    public bool haloEffect;

    /// <summary>
    /// Assigns each field from tar one at a time. Load uses it because the deserialized object is a
    /// separate instance from this one.
    /// </summary>
    public void Copy(Option tar)
    {
        texQuality = tar.texQuality;
        musicVolume = tar.musicVolume;
        effectVolume = tar.effectVolume;
        privateProfile = tar.privateProfile;
        chatmsg = tar.chatmsg;
        haloEffect = tar.haloEffect;
    }

    /// <summary>
    /// Defaults used when nothing is saved yet: high texture quality, music at half volume, effects
    /// at full, private profile and chat on, and halo off.
    /// </summary>
    public void Init()
    {
        texQuality = true;
        musicVolume = 0.5f;
        effectVolume = 1.0f;
        privateProfile = true;
        chatmsg = true;
        haloEffect = false;
    }

    /// <summary>
    /// If the key "PMMOption" holds a non-empty string, the XML is deserialized and copied in.
    /// Otherwise the defaults are set and saved at once, so the next call finds a stored value.
    /// Either way Accept runs afterwards so the loaded values take effect.
    /// </summary>
    public void Load()
    {
        String str = PlayerPrefs.GetString("PMMOption", string.Empty);

        if (str != string.Empty)
        {
            XmlSerializer sr = new XmlSerializer(typeof(Option));

            using (StringReader srFile = new StringReader(str))
            {
                // Malformed saved XML makes Deserialize throw, and nothing here catches it.
                object obj = sr.Deserialize(srFile);
                Copy((Option)obj);
            }
        }
        else
        {
            Init();
            Save();
        }
        Accept();
    }

    /// <summary>
    /// Serializes this instance to a string and stores it under the same key Load reads.
    /// PlayerPrefs.Save writes it to disk right away.
    /// </summary>
    public void Save()
    {
        XmlSerializer xs = new XmlSerializer(typeof(Option));
        StringBuilder sb = new StringBuilder();

        using (XmlTextWriter writer = new XmlTextWriter(new StringWriter(sb)))
        {
            xs.Serialize(writer, this);
            PlayerPrefs.SetString("PMMOption", sb.ToString());
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Pushes only the two volumes to the audio manager. The effect volume is also used for voice,
    /// and a playing background source gets the music volume immediately.
    /// </summary>
    public void SoundSet()
    {
        if (Managers.Audio != null)
        {
            Managers.Audio._BGVolume = this.musicVolume;
            if (Managers.Audio._curBgAudioSrc)
                Managers.Audio._curBgAudioSrc.volume = this.musicVolume;
            Managers.Audio._effectVolume = this.effectVolume;
            Managers.Audio.mVoiceVolume = this.effectVolume;
        }
    }

    /// <summary>
    /// Applies every setting that has a runtime effect. It sets the audio the same way SoundSet
    /// does, a frame rate of 30 when texQuality is true and 24 when it is false, and the FSAA flag
    /// from haloEffect. Each step is skipped if the audio manager, the main camera or the component
    /// is absent.
    /// </summary>
    public void Accept()
    {
        if (Managers.Audio != null)
        {
            Managers.Audio._BGVolume = this.musicVolume;
            if (Managers.Audio._curBgAudioSrc)
                Managers.Audio._curBgAudioSrc.volume = this.musicVolume;
            Managers.Audio._effectVolume = this.effectVolume;
            Managers.Audio.mVoiceVolume = this.effectVolume;
        }

        if (texQuality)
            Application.targetFrameRate = 30;
        else
            Application.targetFrameRate = 24;

        if (Camera.main)
        {
            FSAA fxaa = Camera.main.gameObject.GetComponent<FSAA>();
            if (fxaa)
                fxaa.bUse = haloEffect;
        }
    }

    public override bool Equals(object o)
    {
        return true;
    }

    public override int GetHashCode()
    {
        return 0;
    }

    /// <summary>
    /// Compares all six settings field by field, with the volumes compared by exact float equality.
    /// Changing one volume from 0.5 to 0.51 makes == return false.
    /// </summary>
    public static bool operator ==(Option c1, Option c2)
    {
        if (c1.texQuality == c2.texQuality &&
            c1.musicVolume == c2.musicVolume && c1.effectVolume == c2.effectVolume &&
            c1.privateProfile == c2.privateProfile && c1.chatmsg == c2.chatmsg
            && c1.haloEffect == c2.haloEffect)
             return true;
        return false;
    }

    /// <summary>
    /// Uses the same six comparisons with the results inverted, so it must be kept in step with
    /// operator ==.
    /// </summary>
    public static bool operator !=(Option c1, Option c2)
    {
        if (c1.texQuality == c2.texQuality &&
            c1.musicVolume == c2.musicVolume && c1.effectVolume == c2.effectVolume &&
            c1.privateProfile == c2.privateProfile && c1.chatmsg == c2.chatmsg
            && c1.haloEffect == c2.haloEffect)
            return false;
        return true;
    }
}

/// <summary>
/// State for the logged-in family. The constructor allocates the five child slots and immediately
/// loads and applies the saved Option, which touches PlayerPrefs, audio and the camera.
/// </summary>
public class FamilyData
{
    public AccountData Account = new AccountData();
    public ParentData parent = new ParentData();
    public ReCreateData recreateData = new ReCreateData();

    /// <summary>
    /// Fixed at five entries, all filled by the constructor. ChildCount and OpenSlotCount read
    /// every slot without null checks.
    /// </summary>
    public ChildSoltData[] childSolt = new ChildSoltData[5];
    public ChildData child = new ChildData();
    public Option option = new Option();
    public ChildData Endchild = new ChildData();

    public byte byRoomidx;

    //자산 정보
    public int gold;
    public int ruby;
    public int gambleCoin;
    public int rulletCoin;
    public int MAX_INVEN_SLOT_COUNT = 179; //0 ~ 179 180개
    public int PET_SLOT_START_INDEX = 182; //182 ~ 182+ 30 사용자 가 획득할 수 있는 펫 슬롯 수
    public int MAX_PET_SLOT_COUNT = 211; //182 ~ 182+ 30
    public int MAX_ENDING_SLOT_COUNT = 50;

    public byte neckRate2;
    public byte neckRate3;
    public byte neckRate4;

    public float familyPoint;

    //배수저장
    public byte ringRate2;
    public byte ringRate3;
    public byte ringRate4;

    /// <summary>
    /// Starts at 10 unless it is assigned.
    /// </summary>
    public byte byRemainDelCount = 10;
    //sociality 1~5
    public float sociality;

    //패밀리랭크 1~5
    byte familyRank;
    /// <summary>
    /// 일반 알바 랭크
    ///		선택된 과외 과목의 등급
    ///     씨티알바
    /// </summary>
    public byte albaRank;
    public byte eduRank;

    /// <summary>
    /// //현재 계정의 유일키.. 0인경우 sotre_son에 없는 가족입니다.
    /// </summary>
    public int ufid;
    //캐릭터가 자식을 해고버튼 클릭. 
    public bool bCharacterLeave;
    public bool bEndingMode;

    //임시
    public bool bFamilyRankUp;
    /// <summary>
    /// The backing field for Sex, which is mirrored into the friend data like the other backed
    /// properties.
    /// </summary>
    byte bySex;

    public string szName = string.Empty;
    public bool privateProfile = true;

    /// <summary>
    /// 계정의 총 엔딩 보드를 보유하고 있는 고유 번호.
    /// </summary>
    public short sEndingSlotCount;
    public short endingDaughterCount;
    public int maxInvenSlot;

    public byte maxPetInvenSlot;
    //======= 사용 루비 필드
    public int dwUseRuby1;
    public int dwUseRuby2;
    public int dwUseTiara1;
    public int dwUseTiara2;
    //====================
    public int dwEventSociality;

    //===== 리스트 체크 정보 사용...
    byte byGpsFlag;
    byte byTiaraFlag;

    public int dwMailCount;
    public bool bPresentblockmsg;
    public int salary; //업데이트 패킷(월급상승?)을 설정하면서 필드 추가 protocol.dll에서 복사

    //==============================================================
    //ZinSore 관련 정보
    //==============================================================
    int dwWeeklyScore;
    uint dwAccrueScore;
    public int dwLastWeekRank;
    //==============================================================

    //==============================================================
    //방문지수 관련 정보 
    //==============================================================
    public int dwTotalVisitCount;
    public int dwTodayVisitFriendCount;
    public int dwTodayVisitGuestCount;
    public int dwTotalVisitTextCount;
    //==============================================================

    public bool bPresentPay;
    public bool bPresentTiaraPay;

    //==============================================================
    //유산 관련 정보 
    //==============================================================

    public int dwBonusStat;		// 가족 보너스 총합
    public short wCountS, wCountA, wCountB, wCountC, wCountD;	// S~D 방문지수 이벤트에서 뽑는 산출 기준
    //==============================================================

    //==============================================================
    //1~3월 하이스트 엔딩 정보
    //==============================================================
    public byte highistEndingGrade;
    public int highistEndingIndex;
    public int highistEndingScore;
    //==============================================================

    //==============================================================
    //기타 스케쥴 정보
    //==============================================================
    public bool bFestivalEvent;
    public int dwSchedule1;		// 1주 (1주) 가족 or 스케줄이나 미니게임, 이벤트
    public int dwSchedule2;		// 1주 (1달) 가족 or 스케줄이나 미니게임, 이벤트
    public int dwSchedule3;		// 1주 (영구) 가족 or 스케줄이나 미니게임, 이벤트
    public int dwCurSchedule;	// 서버에서 들고 있는 스케줄 종류
    public bool bNextSchedule;	// 서버에서 들고 있는스케줄을 했는지 안 했는지 구분
    public int dwBreakAgeFlag;	//연령제한 플래그
    //==============================================================

    //==============================================================
    //추가 변수
    //==============================================================
    public byte byScheduleDoingFlag; //스케줄을 일하는 상태이고, 이때 빠져나가면, 해고 되다.. 체크를 위한 구분 값 :: 0 일반상태, 1 일하는 상태, 2 휴식중

    public int nChannel; //설정된 채널.

    // 혹시 정보 없을지 알아서 하시라고 항상 보냅니다.
    public bool bFirstGameConnect;
    public byte byStage1;
    public byte byStage2;
    public byte byStage3;
    public byte byStage4;
    public byte byStage5;
    public byte byMaxArea;

    //권한 정보
    public byte byAdmin;
    public bool bGStar;

    //추천스타
    byte byPrefer;
    //==============================================================
    //패키지 구매 관련 정보 
    //==============================================================
    public int dwTotalCache;				// 총 캐쉬(2013년 11월 1일이후 총 결제금액)
    public int dwMonthlyTotalCache;		// 월 결제 캐쉬(한달 단위)
    /// <summary>
    /// Declared as int, although SetCacheInfo takes this value and byFirstPurchase as bytes.
    /// </summary>
    public int byPackageFlag;	// 모든 패키지 구매 유저 플래그(AG);
    public int byFirstPurchase;	// 잭팟에 따른 모든 패키지 구매 유저 플래그(A~G)
    //==============================================================

    public string szPresentAccount = string.Empty;
    public string szPresentUserName = string.Empty;

    public int dwEndingIndex; //엔딩 완료 인덱스 번호 1~9999
    public bool bCreateChild; //임신 체크 검증.

    public int Festivalgold;

    public byte byEndingCheck; //엔딩 이벤트 타입 체크용 기획 플래그.
    public bool bIsEndDirect; //엔딩 씬 체크용 플래크

    public bool bIsTempEnding;
    //==============================================================
    //엔딩 앨범 저장 관련 정보
    //==============================================================
    public bool AlbumSlotCheck; //도감 슬롯 초기화 체크용
    public int nAlbumItemCount; //도감 아이템 총갯수
    public string szGuestBookNotice = string.Empty;
    public Dictionary<int, PckGuestBookText> dicGuestBookTextData = new Dictionary<int, PckGuestBookText>();

    //엔딩 씬 캐릭 스왑 검증
    public bool bSwapChar;
    public bool bReqInviteEndingchar;
    public bool bLoadAlbumChar;
    //전투맵에철가방을이용했냐.
    public bool IsTutorialBattle;

    public bool bKakaoMsgBlock; //관리자 차단 받은 유저 체크
    public bool bMemberLeave;

    //Special 상품 진행 체크
    public byte bySpecialPurchaseStep = 0;
    public bool MonthlyRewardBox;

    //상위 레벨 Boss 전투에 참여 했는가
    public bool bBossClear;

    public EntityPlayer tutoPlayer;
    public bool bCommonTutorial;
    public bool bCommonTutorialTest;
    public bool bSkipCharacterCreate;
    public bool bMainQuestIC;

    //==============================================================
    //구매 관련
    //==============================================================
    public int nBuyItemPay = 1; //0 캐쉬, 1 루비, 2 티아라
    
    public string szDeviceID = string.Empty;
    /// <summary>
    /// 스케쥴 문자열
    /// </summary>
    public string szLastSchedule = string.Empty;

    //첫 로그인 타자!
    public bool bFirstLogin = true; //캐릭 로딩 할때까지는 접속 따로 보내지 말고 있자
    public bool bFirstCharLoad = true;

    public byte byEquipPetSlot = 100;

    public ConditionType ConditionFunc = new ConditionType();

    /// <summary>
    /// Starts at 11, so IsTutorial() with its default limit of 10 returns false until the step is
    /// set lower.
    /// </summary>
    public int nTutorialStep = 11;

    public short sLastAddItemInvenSlot = -1;

    public int nFestivalBattleReturnHome = -1;

    public float fMiniMapZoom = 1.0f;

    /// <summary>
    /// Counts the slots whose ucid is nonzero. For example, ucids {5, 0, 9, 0, 0} give 2.
    /// </summary>
    public int ChildCount
    {
        get
        {
            int nCount = 0;
            for (int i = 0; i < childSolt.Length; ++i)
            {
                if (childSolt[i].ucid != 0)
                    ++nCount;
            }
            return nCount;
        }
    }

    /// <summary>
    /// Starts counting at 1 and adds each slot whose state is nonzero. If two slots have a nonzero
    /// state, the result is 3. With all states zero it is still 1.
    /// </summary>
    public int OpenSlotCount
    {
        get
        {
            int nCount = 1;
            for (int i = 0; i < childSolt.Length; ++i)
            {
                if (childSolt[i].state != 0)
                    ++nCount;
            }
            return nCount;
        }
    }

    /// <summary>
    /// Like the other wrapped properties below, it stores the value and also copies it into
    /// Managers.FriendsData.myData. That manager and its myData must exist before any setter runs.
    /// </summary>
    public byte FamilyRank
    {
        get { return familyRank; }
        set
        {
            familyRank = value;
            Managers.FriendsData.myData.byGrade = value;
        }
    }

    public byte Sex
    {
        get { return bySex; }
        set
        {
            bySex = value;
            Managers.FriendsData.myData.bySex = value;
        }
    }

    public byte GpsFlag
    {
        get { return byGpsFlag; }
        set
        {
            byGpsFlag = value;
            Managers.FriendsData.myData.byGpsFlag = value;
            // Besides syncing, it updates the recommend-friend GPS toggle when that panel exists.
            // The toggle is on only when the flag is 0.
            if (UIManager.Inst.ngFriendInfo != null)
                UIManager.Inst.ngFriendInfo.panelRecommendFriend.toggleGPS.value = (value == 0) ? true : false;
        }
    }

    public byte TiaraFlag
    {
        get { return byTiaraFlag; }
        set
        {
            byTiaraFlag = value;
            Managers.FriendsData.myData.byTiaraFlag = value;
        }
    }

    string szFamilyName = string.Empty;
    public string FamilyName
    {
        get { return szFamilyName; }
        set
        {
            szFamilyName = value;
            Managers.FriendsData.myData.familyName = value;
        }
    }

    string szUserid = string.Empty;
    public string Userid
    {
        get { return szUserid; }
        set
        {
            szUserid = value;
            Managers.FriendsData.myData.szUserID = value;
        }
    }

    string szUrl = string.Empty;
    public string Url
    {
        get { return szUrl; }
        set
        {
            szUrl = value;
            Managers.FriendsData.myData.szImgUrl = value;
        }
    }

    public int WeeklyScore
    {
        get { return dwWeeklyScore; }
        set
        {
            dwWeeklyScore = value;
            Managers.FriendsData.myData.dwWeeklyScore = value;
        }
    }

    public uint AccrueScore
    {
        get { return dwAccrueScore; }
        set
        {
            dwAccrueScore = value;
            Managers.FriendsData.myData.dwAccrueScore = value;
        }
    }

    public byte Prefer
    {
        get { return byPrefer; }
        set
        {
            byPrefer = value;
            Managers.FriendsData.myData.byPrefer = value;
        }
    }

    /// <summary>
    /// Wall heights indexed by rank minus one, used by GetWallPos.
    /// </summary>
    public int[] wallpos = { 30, 28, 26, 24, 22, 20, 18 };

    /// <summary>
    /// True while nTutorialStep is below nCount. With the default limit of 10, steps 0 through 9
    /// count as tutorial.
    /// </summary>
    public bool IsTutorial( int nCount = 10) { return nTutorialStep < nCount; }

    public int nColdWave = 0;
    public int nHeatWave = 0;

    public revPck_BattleNewState defaultBattleNewState = null;

    public bool bFestivalMonth = false;
    public revPck_TgReward pckSimuationReward = null;
    public bool bSimuationReward = false;
    public bool bFestivalLastMonth = false;
    public int nRemainSalary = 0;

    public bool bfuncMeetMob = false;
    public int nSalarygold = 0;

    public bool bMenuStartFestival = false;

    public bool bIsMigrateProcess = false;

    public bool bIsGoogleLogin = false;
    public bool bIsGoogleMigrate = false;

    /// <summary>
    /// Each slot has to be allocated here, because the array starts full of nulls.
    /// </summary>
    public FamilyData()
    {
        for (int i = 0; i < childSolt.Length; ++i)
            childSolt[i] = new ChildSoltData();

        option.Load();
    }

    /// <summary>
    /// Clears only gold and the two salary fields. All other state is kept.
    /// </summary>
    public void Reset()
    {
        gold = 0;
        nSalarygold = 0;
        nRemainSalary = 0;
    }

    /// <summary>
    /// Does nothing unless bFestivalMonth is set. With no ending index, a child age above 10 on
    /// Managers.FamilyData.child opens the "Festival" dialog and returns true. At age 10 or below
    /// the flag is cleared so the check does not repeat. A nonzero dwEndingIndex returns false and
    /// leaves the flag set.
    /// </summary>
    public bool SetFestivalDialog()
    {
        if (bFestivalMonth == false)
            return false;

        if( dwEndingIndex == 0 )
        {
            if( Managers.FamilyData.child.age > 10 )
            {
                Managers.uiDialog.LoadSpeech(0);
                Managers.uiDialog.SetDialog("Festival", DialogExcuteType.AddExcute);
                return true;
            }
            else
            {
                bFestivalMonth = false;
            }
        }

        return false;

    }

    public bool bUpdateMainQuestReq = true;
    /// <summary>
    /// Sends the main-quest reward request only while bUpdateMainQuestReq is true, then clears the
    /// flag. Later calls do nothing until the flag is set to true again.
    /// </summary>
    public void MainQuestReq()
    {
        if (bUpdateMainQuestReq) 
        {
            Managers.Packet.sendMainQuestCompleteReward();
        }
        bUpdateMainQuestReq = false;
    }

    public string tempString = string.Empty;
    /// <summary>
    /// Maps grade to a value in reverse: 1 gives 5, 2 gives 4 and so on down to 5, which gives 1.
    /// Any other grade gives 0. The value is formatted into string 20032, so grade 2 fills the
    /// placeholder with 4.
    /// </summary>
    public string GetFamilyBuff(int grade)
    {
        string str = string.Empty;
        int nValue = 0;
        switch(grade)
        {
            case 1:
            nValue = 5;
            break;
            case 2:
            nValue = 4;
            break;
            case 3:
            nValue = 3;
            break;
            case 4:
            nValue = 2;
            break;
            case 5:
            nValue = 1;
            break;
        }

        str = string.Format(StringDefine.Get(20032), nValue);


        return str;
    }

    /// <summary>
    /// Uses the same format string as GetFamilyBuff, filled with the stored dwBonusStat total.
    /// </summary>
    public string GetTotalFamilyBuff()
    {
        return string.Format(StringDefine.Get(20032), dwBonusStat);

    }

    /// <summary>
    /// True when any of the three schedule values is nonzero.
    /// </summary>
    public bool IsNextSchedule()
    {
        bool bNextSechedule = false;

        if (dwSchedule1 != 0 || dwSchedule2 != 0 || dwSchedule3 != 0)
            bNextSechedule = true;

        return bNextSechedule;
    }

    /// <summary>
    /// True when any nonzero schedule value is below 30000 or strictly between 60000 and 70000. For
    /// example, 65000 or 12000 gives true, while 30000, 60000 and 70000 give false.
    /// </summary>
    public bool IsNextGameSchedule()
    {
        bool bNextSechedule = false;

        if (dwSchedule1 != 0)
        {
            if (dwSchedule1 < 30000 || (dwSchedule1 > 60000 && dwSchedule1 < 70000))
                bNextSechedule = true;
        }

        if ((dwSchedule2 != 0 && dwSchedule2 < 30000) || (dwSchedule2 != 0 && dwSchedule2 > 60000 && dwSchedule2 < 70000) ||
            (dwSchedule1 != 0 && dwSchedule1 < 30000) || (dwSchedule1 != 0 && dwSchedule1 > 60000 && dwSchedule1 < 70000) ||
            (dwSchedule3 != 0 && dwSchedule3 < 30000) || (dwSchedule3 != 0 && dwSchedule3 > 60000 && dwSchedule3 < 70000))
            bNextSechedule = true;

        return bNextSechedule;
    }

    /// <summary>
    /// Sends at most one next-schedule request until ScheduleEndCheck clears bNextSchedule. The
    /// flag is set even when the packet manager is null, which still blocks later calls.
    /// </summary>
    public void DoNextSchedule()
    {
        if (bNextSchedule == true)
            return;

        if (IsNextSchedule() == true)
        {
            if (Managers.Packet != null)
                Managers.Packet.sendDoNextSchedule();

            bNextSchedule = true;
        }
    }

    /// <summary>
    /// The second schedule is checked only when the first is 0. The third is checked only when the
    /// first branch is not taken and the second is 0. A value from 30000 to 39999 forces the
    /// return: 35000 is below 40000 and 35000 / 30000 is 1, but 25000 / 30000 is 0. RemainDate is
    /// reset in every case.
    /// </summary>
    public void ReturnHome()
    {
        if (dwSchedule1 == 0 && dwSchedule2 != 0)
        {
            //unitType : 3 = 가족
            if (dwSchedule2 < 40000 && ((dwSchedule2 / 30000) == 1))
                ForceReturnHome();
        }
        else if (dwSchedule2 == 0 && dwSchedule3 != 0)
        {
            //unitType : 3 = 가족
            if (dwSchedule3 < 40000 && ((dwSchedule3 / 30000) == 1))
                ForceReturnHome();
        }
        
        Managers.evnMgr.RemainDate = 0;
    }

    /// <summary>
    /// Sends a warp request with type 0, and does nothing when there is no packet manager.
    /// </summary>
    public void ForceReturnHome()
    {
        if (Managers.Packet != null)
        {
            sendPck_warpRequest packet = new sendPck_warpRequest();
            packet.type = 0;
            Managers.Packet.sendWarpRequest(packet);
        }
    }

    /// <summary>
    /// Sends the schedule-end, day-index and item-money requests and leaves rest mode.
    /// bNextSchedule is cleared even without a packet manager, so DoNextSchedule can send again.
    /// </summary>
    public void ScheduleEndCheck()
    {
        if (Managers.Packet != null)
        {
            sendPck_ScheduleEnd sender = new sendPck_ScheduleEnd();
            Managers.Packet.sendScheduleEnd(sender);

            sendPck_DayIndex dayIndexSender = new sendPck_DayIndex();
            Managers.Packet.sendDayIndex(dayIndexSender);

            Managers.Packet.sendItemMoney();
            NGStatus.s_bRestMode = false;
        }

        bNextSchedule = false;
    }

    /// <summary>
    /// Turns off the player's gravity, clears the current zone and scene, and loads the "Intro"
    /// scene. It then hides the UI camera and switches the procedure state to the mini game.
    /// </summary>
    public void GoMiniGame()
    {
        EntityMyself myself = EntityMgr.Instance.GetEntityMySelf();
        if (myself != null)
            myself.entityGO.GetComponent<Rigidbody>().useGravity = false;

        Managers.Procedure.sCurZoneID = 0;
        AssetBundleManager.Instance.curScene = string.Empty;
        Application.LoadLevel("Intro");

        UIManager.Inst.uiCamera.gameObject.SetActive(false);

        Managers.Procedure.SetState(typeof(GameMiniGame));
    }

    /// <summary>
    /// Leaves tutorial battle training. The order matters: events are cleared and the forced-return
    /// flag is set before the training-end packet is sent. ScheduleEndCheck runs before ReturnHome
    /// and DoNextSchedule so that its reset of bNextSchedule lets DoNextSchedule send.
    /// </summary>
    public void TutoReturnHome()
    {
        PlayerPrefs.SetString("TutorialField", "false");
        PlayerPrefs.Save();

        Managers.eventMgr.ClearAll();
        Managers.evnMgr.bForeceReturnHome = true;

        sendPck_BattleTrainingEnd sender = new sendPck_BattleTrainingEnd();
        // Type 1 is the exit type named in the comment beside it.
        sender.byType = 1; //나가기
        Managers.Packet.sendScheduleBattleTrainingEnd(sender);

        GameField.bGameBattleSceneChange = false;
        GameFieldBattle.bGameBattleCameraMove = true;

        if (EntityMyself.bAutoSchedule)
        {
            // Assumes the player entity exists whenever auto scheduling is on, because it is not
            // null-checked here.
            EntityMyself myself = EntityMgr.Instance.GetEntityMySelf();
            myself.AutoScheduleEnd();
        }

        ScheduleEndCheck();

        ReturnHome();
        DoNextSchedule();
    }

    /// <summary>
    /// Rank 1, rank 0 and below, and ranks past the array all use 30. Rank 2 gives wallpos[1] = 28,
    /// and rank 7 gives wallpos[6] = 18.
    /// </summary>
    public int GetWallPos(int rank)
    {
        int nWallHeight = 30;
        //1등은 디폴트 값 사용(0).
        if (rank - 1 > 0 && rank - 1 < this.wallpos.Length)
            nWallHeight = this.wallpos[rank - 1];

        return nWallHeight;
    }

    /// <summary>
    /// Stores the cache totals and purchase flags. The byte arguments widen into the int fields.
    /// </summary>
    public void SetCacheInfo(int dwTotalCache, int dwMonthlyTotalCache, byte byPackageFlag, byte byFirstPurchase)
    {
        this.dwTotalCache = dwTotalCache;
        this.dwMonthlyTotalCache = dwMonthlyTotalCache;
        this.byPackageFlag = byPackageFlag;
        this.byFirstPurchase = byFirstPurchase;
    }

    /// <summary>
    /// Builds "_{family}_{child}" from FamilyName and the current child's name. Family "A" with
    /// child "B" gives "_A_B", and a null child gives "_A_".
    /// </summary>
    public string GetFamilyKey()
    {
        const string keyformat = "_{0}_{1}";
        string familyName = this.FamilyName;
        string GirlName = child != null ? child.name : string.Empty;
        return string.Format(keyformat, familyName, GirlName);
    }
}
