using System.Collections.Generic;

public class QuestData
{
    public string name;
    public string szStat;
    public string nameShort;

    public int dwCurCnt;
    public int dwTargetCnt;

    public byte byRewordType;
    public int dwRewordIdx;
    public int dwRewordCnt;

    public int dwTargetIndex;

    public bool bSendReword;
    public bool bNew;

    public int dwQuestID;

    public int dwRuby;

    public byte byQuestType = 0;
    
    public bool bNormalEvent = false;

    // 서브
    public List<QuestSubData> questSubData = new List<QuestSubData>();

    public class RewardData
    {
        public byte byDropType;
        public int dwDropValue;
        public int wDropQuantity;

        public RewardData(byte byDropType, int dwDropValue, int wDropQuantity)
        {
            this.byDropType = byDropType;
            this.dwDropValue = dwDropValue;
            this.wDropQuantity = wDropQuantity;
        }
    }

    public bool bShowNotice = true;

    public bool bMainQuest = false;

    public List<RewardData> rewardData = new List<RewardData>();

    public string ToCount()
    {
        int completCount = 0;

        foreach (QuestSubData subItem in questSubData)
        {
            completCount = subItem.Complete ? completCount + 1 : completCount;
        }

        return string.Format("{0}/{1}", completCount, questSubData.Count);
    }

    public class QuestSubData
    {
        public string name;
        public string szExplainPurpose;
        public byte byShortcut;
        public bool Complete;
        public bool bImmediateComplete;

        public int MaxValue;
        public int currValue;

        public byte questType = 0;

        public byte byAttainType;
        public int dwAttainTypeValue;

        public int dwEventIndex;
        public bool bNormalEvent = false;

        public int dwEventType1;
        public int dwEventType2;


        public string ToCount()
        {
            if (bNormalEvent == true)
            {
                if (dwEventIndex == 1001)   // 일일
                {
                    return "0/1";
                }
                else if (dwEventIndex == 1002)  // 연속
                {
                    return "0/1";
                }
                else if (dwEventIndex == 1003)  // 주휘
                {
                    return "0/1";
                }
                else if (dwEventIndex == 1004)  // 전설
                {
                    return "0/1";
                }
                else if (dwEventIndex == 2001)  // 우정 교환
                {
                    return "0/1";
                }
                else if (dwEventIndex == 2002)  // 우정 증정
                {
                    return "0/1";
                }
                else if (dwEventIndex == 3001)  // 궁합
                {
                    return string.Format("{0}/{1}", Managers.FamilyData.dwUseTiara1, MaxValue);
                }
                else if (dwEventIndex == 3002)  // 기념일
                {
                    return string.Format("{0}/{1}", Managers.FamilyData.dwUseTiara2, MaxValue);
                }
                else if (dwEventIndex == 3003)  // 아로와나
                {
                    return string.Format("{0}/{1}", Managers.FamilyData.dwUseRuby1, MaxValue);
                }
                else if (dwEventIndex == 3004)  // NPC
                {
                    return string.Format("{0}/{1}", Managers.FamilyData.dwUseRuby2, MaxValue);
                }
                else if (dwEventIndex == 4001)  // 사교
                {
                    return string.Format("{0}/{1}", Managers.FamilyData.dwEventSociality, MaxValue);
                }
            }
            else
            {
                if (Complete == true)
                    return StringDefine.Get(13);

                if (questType == 3)
                    return string.Format("{0}/{1}", 0, 1);
                else
                    return string.Format("{0}/{1}", currValue, MaxValue);
            }

            return string.Format("{0}/{1}", 0, 1);
        }
    }
}
