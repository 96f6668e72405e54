using UnityEngine;

// 희망 직업 도움말(HELPGUIDE)의 조건 계산: 아르바이트 횟수 조건과 "가장 높은 능력치" 조건.
// 조건 번호는 AlbaConCountType: 1 ~ 15 는 아르바이트(AlbaSubType) 횟수, ACT_ALBASTAT_STR ~ ACT_ALBASTAT_HAPPINESS 는 능력치(근력부터).
public class ConditionType
{
    private const int ALBA_COUNT_BASE = AbilityType.houseworkCount - 1;   // 아르바이트 횟수 능력치 = 30 + 조건 번호
    private const int STAT_CONDITION = 39;

    public short GetAlbaCount(int type)
    {
        if (type < (int)AlbaSubType.Housework || type > (int)AlbaSubType.Nclub)
            return 0;

        object value = Managers.FamilyData.child.ability.GetAbility(ALBA_COUNT_BASE + type);
        return value == null ? (short)0 : System.Convert.ToInt16(value);
    }

    public int GetAlbaAbilityIndex(int type)
    {
        return AbilityType.Strength + (type - (int)AlbaConCountType.ACT_ALBASTAT_STR);
    }

    // 기본 능력치(체력 ~ 감수성) 중 가장 높은 것의 번호
    public int GetMaxAlbaAbilityType()
    {
        int nMaxIdx = AbilityType.Stamina;
        int nMax = int.MinValue;
        for (int i = AbilityType.Stamina; i <= AbilityType.Sensitivity; i++)
        {
            object value = Managers.FamilyData.child.ability.GetAbility(i);
            int n = value == null ? 0 : System.Convert.ToInt32(value);
            if (n > nMax)
            {
                nMax = n;
                nMaxIdx = i;
            }
        }
        return nMaxIdx;
    }

    private bool IsStatCondition(int type)
    {
        return type == STAT_CONDITION || (type >= (int)AlbaConCountType.ACT_ALBASTAT_STR && type <= (int)AlbaConCountType.ACT_ALBASTAT_HAPPINESS);
    }

    public bool ConditionCal(int type, int nCount = 0)
    {
        if (type == (int)AlbaConCountType.ACT_NONE)
            return false;

        if (IsStatCondition(type))
            return GetAlbaAbilityIndex(type) == GetMaxAlbaAbilityType();

        return GetAlbaCount(type) >= Mathf.Max(nCount, 1);
    }
}
