/*
 * Renders one ability row of the status detail screen: a title, a value label with colour codes,
 * and two sliders for the total value and the base value. Optional markers show the family-rank
 * level and reaching the limit. Set(int) picks which child to read, works out the row's maximum
 * from the ability range and the tables, then assigns TotalValue and BaseValue. The property
 * setters move the sliders, so the maximums must be computed before them. Abilities 17 to 20 are
 * combat rows whose base is the sum of three base abilities. Set(string, int, int) fills a plain
 * row from given numbers.
 */
using UnityEngine;

// [체력, 지능, 예술, 인성][솜씨, 사교력, 표현력][달리기, 다이빙, 리듬감] 커맨드 아이템
public class StatusDetailItem : MonoBehaviour
{
    public UISprite sprTitle;
    private UISprite sprSliderTotal;
    private UISprite sprSliderBase;
    public UILabel labelTitle;
    public UILabel labelValue;
    public UISlider sliderTotal;
    public UISlider sliderBase;
	
    public UIEventListener listenerTitle;

    public UISprite sprFamilyRankMark;
    public UISprite sprMax;

    private string titleSprName;

    /// <summary>
    /// Read by the BaseValue setter to choose how the base bar is capped. It is only assigned by
    /// Set(int).
    /// </summary>
    private int _abilityType;
    private int maxTotalValue;
    /// <summary>
    /// Assigned only in the family-table branch of Set(int). Rows of other types keep whatever an
    /// earlier call left here.
    /// </summary>
    private int maxFamilyValue;
    private int totalValue;
    private int baseValue;

    public int TotalValue
    {
        get
        {
            return totalValue;
        }
        set
        {
            totalValue = value;

            if (sliderTotal != null)
            {
                if (maxTotalValue != 0)
                {
                    // Fill is value over maximum, capped at 1: 150 of 300 gives 0.5. A maximum of
                    // 0 means no limit, so the bar shows full.
                    sliderTotal.value = Mathf.Min((float)totalValue / maxTotalValue, 1f);
                }
                else
                {
                    sliderTotal.value = 1;
                }
            }
        }
    }

    public int BaseValue
    {
        get
        {
            return baseValue;
        }
        set
        {
            baseValue = value;

            if (sliderBase != null)
            {
                if (maxTotalValue != 0)
                {
                    if (_abilityType < 10)
                    {
                        sliderBase.value = Mathf.Min((float)baseValue / maxTotalValue, 1f); // 베이스분모 만족
                    }
                    else
                    {
                        // For types of 10 and above, the base bar also stops at the family-rank
                        // level. With maximum 300, family level 150 and base 200, min(0.667, 0.5)
                        // gives 0.5.
                        sliderBase.value = Mathf.Min((float)baseValue / maxTotalValue, Mathf.Min((float)maxFamilyValue / maxTotalValue, 1f));
                    }
                }
                else
                {
                    sliderBase.value = 1;
                }
            }
        }
    }

    private void Awake()
    {
        if (sprTitle != null)
        {
            titleSprName = sprTitle.spriteName;
        }
        listenerTitle.onHover = OnHoverTitle;

        if (sliderBase != null)
        {

            // The foreground sprites are cached here so Set can swap the bar artwork between the
            // two progress styles.
            sprSliderBase = sliderBase.foregroundWidget.GetComponent<UISprite>();
        }
        if (sliderTotal != null)
        {
            sprSliderTotal = sliderTotal.foregroundWidget.GetComponent<UISprite>();

        }
    }

    private void OnHoverTitle(GameObject go, bool state)
    {
    }

    ChildData child = null;
    public void Set(int abilityType)
    {
        _abilityType = abilityType;

        // The finished child is shown while the album is visible. Otherwise the friend's child is
        // shown in a friend's room, and the player's own child elsewhere.
        if (UIManager.Inst.ngAlbum != null)
        {
            if (UIManager.Inst.ngAlbum.IsVisible())
            {
                child = Managers.FamilyData.Endchild;
            }
            else
            {
                if (Managers.FriendRoomData.bIsFrienRoom)
                    child = Managers.FriendRoomData.friendChildData;
                else
                    child = Managers.FamilyData.child;
            }
        }
        else
        {
            if (Managers.FriendRoomData.bIsFrienRoom)
                child = Managers.FriendRoomData.friendChildData;
            else
                child = Managers.FamilyData.child;
        }

        bool bIsCombat = false;
        // 메인 제목
        string subColor = "[FFFFFF]";
        labelTitle.text = StringDefine.Get(10000 + abilityType);

        // 수치 정보
        ushort maxLimit = 0;
        // maxLimit receives the ability's upper limit. The returned kind is 0 for no limit and 2
        // when the limit should be shown in red.
        byte byAbilityType = UIManager.Inst.ngStatusDetail.GetAbilityInfo((int)abilityType, out maxLimit);
        bool bIsLegacy = UIManager.Inst.ngStatusDetail.CheckValidAbility(abilityType);

        short total = (short)child.ability.GetAbility(abilityType);
        // Types 1 to 9 have a limit only when CheckValidAbility accepts them. Type 0 falls through
        // to the family-table branch below.
        if (abilityType > 0 && abilityType < 10)
        {
            if (bIsLegacy)
            {
                maxTotalValue = maxLimit;

                if (byAbilityType == 2) // limit check
                    subColor = "[FF5555]";
            }
            else
            {
                maxTotalValue = 0;
            }
        }
        else if (abilityType == 10)    // Character
        {
            // The character row takes its maximum from another ability value instead of a table.
            maxTotalValue = (short)child.ability.GetAbility(Const.ABILITY_CHARACTERMAX);
        }
        else
        {
            GameTableStruct.PMO_FAMILY_TABLE table_PMO_FAMILY = null;
            if (Managers.table.m_tbl_Family.TryGetValue((int)Managers.FamilyData.FamilyRank, out table_PMO_FAMILY))
            {
                switch (abilityType)
                {
                    case 17: // PMO_STATUS_15
                        bIsCombat = true;
                        // Each combat row sums three abilities, so its family level is three times
                        // the per-ability family maximum.
                        maxFamilyValue = table_PMO_FAMILY.wFamilyAbilityMax * 3;
                        break;
                    case 18: // PMO_STATUS_16
                        bIsCombat = true;
                        maxFamilyValue = table_PMO_FAMILY.wFamilyAbilityMax * 3;
                        break;
                    case 19: // PMO_STATUS_17
                        bIsCombat = true;
                        maxFamilyValue = table_PMO_FAMILY.wFamilyAbilityMax * 3;
                        break;
                    case 20: // PMO_STATUS_18
                        bIsCombat = true;
                        maxFamilyValue = table_PMO_FAMILY.wFamilyAbilityMax * 3;
                        break;
                    default:
                        maxFamilyValue = table_PMO_FAMILY.wFamilyAbilityMax;
                        break;
                }
            }
            else
            {
                maxTotalValue = 0;
            }

            // maxTotalValue is decided here for every row in this branch, so the assignment in the
            // table-miss case above is always replaced.
            if (byAbilityType != (byte)0)
            {
                maxTotalValue = maxLimit;
                if (byAbilityType == (byte)2) // limit check
                    subColor = "[FF5555]";
            }
            else
            {
                maxTotalValue = 0;
            }
        }

        // Total goes before base, and both after the maximums, because the setters read
        // maxTotalValue, maxFamilyValue and _abilityType.
        TotalValue = (int)total;

        if (bIsCombat)
        {
            // For combat rows the base is rebuilt from the three component base abilities, not
            // read as its own value.
            BaseValue = GetSumEstimateBase(abilityType);
        }
        else
        {
            BaseValue = (short)child.abilityBase.GetAbility(abilityType);
        }

        // A difference between total and base means a buff or penalty is active. The second bar
        // then shows and the label gains a bracketed difference.
        if (totalValue != baseValue)
        {
            sliderTotal.gameObject.SetActive(true);
            if (bIsLegacy)
            {
                if (sprSliderBase != null)
                {
                    sprSliderBase.spriteName = "MUI_statusprogress01";
                }
            }
            else
            {
                if (sprSliderBase != null)
                {
                    sprSliderBase.spriteName = "MUI_statusprogress03";
                }
            }

            // 전투력일때.
            if (bIsCombat)
            {
                if (totalValue != baseValue)
                {
                    // Only positive differences get an explicit "+". A negative number already
                    // carries its own sign.
                    string bg = (totalValue - baseValue > 0) ? "+" : string.Empty;     // 버프수치.

                    if (maxTotalValue == 0)
                        labelValue.text = string.Format("[FFFFFF]{0}([10FFDB]{1}{2}[FFFFFF])", totalValue, bg, totalValue - baseValue);
                    else
                        labelValue.text = string.Format("[FFFFFF]{0}([10FFDB]{1}{2}[FFFFFF])/{3}{4}", totalValue, bg, totalValue - baseValue, subColor, maxTotalValue);
                }
                else
                {
                    if (maxTotalValue == 0)
                        labelValue.text = string.Format("[FFFFFF]{0}", totalValue);
                    else
                        labelValue.text = string.Format("[FFFFFF]{0}/{1}{2}", totalValue, subColor, maxTotalValue);
                }
            }
            else
            {
                string bg = (totalValue - baseValue > 0) ? "+" : string.Empty;     // 버프수치.

                string afterLimit = "[FFFFFF]";
                if (abilityType == (int)ABILITY.ABILITY_CHARACTERMAX)
                {
                    // The character row's limit turns red once the total goes past it, independent
                    // of subColor.
                    afterLimit = (TotalValue > maxTotalValue) ? "[FF5555]" : "[FFFFFF]";
                    labelValue.text = string.Format("[FFFFFF]{0}([10FFDB]{1}{2}[FFFFFF])/{3}{4}", totalValue, bg, totalValue - baseValue, afterLimit, maxTotalValue);
                }
                else if (maxTotalValue == 0)
                    labelValue.text = string.Format("[FFFFFF]{0}([10FFDB]{1}{2}[FFFFFF])", totalValue, bg, totalValue - baseValue);
                else
                    labelValue.text = string.Format("[FFFFFF]{0}([10FFDB]{1}{2}[FFFFFF])/{3}{4}", totalValue, bg, totalValue - baseValue, subColor, maxTotalValue);
            }
        }
        else
        {
            // 전투력일때.
            if (bIsCombat)
            {
                // With no difference, the second bar would duplicate the base bar, so it is
                // hidden. The character row is the exception.
                sliderTotal.gameObject.SetActive(false);
            }
            else
            {
                // 성격샘플.
                if (abilityType == (int)ABILITY.ABILITY_CHARACTERMAX)
                {
                    sliderTotal.gameObject.SetActive(true);
                }
                else
                {
                    sliderTotal.gameObject.SetActive(false);
                }
            }

            if (bIsLegacy)
            {
                if (sprSliderBase != null)
                {
                    sprSliderBase.spriteName = "MUI_statusprogress01";
                }
                if (maxTotalValue == 0)
                {
                    labelValue.text = string.Format("[FFFFFF]{0}", (int)TotalValue);
                }
                else
                {
                    string afterLimit = "[FFFFFF]";
                    if (abilityType == (int)ABILITY.ABILITY_CHARACTERMAX)
                    {
                        afterLimit = (TotalValue > maxTotalValue) ? "[FF5555]" : "[FFFFFF]";
                        labelValue.text = string.Format("[FFFFFF]{0}/{1}{2}", (int)TotalValue, afterLimit, maxTotalValue);
                    }
                    else
                        labelValue.text = string.Format("[FFFFFF]{0}/{1}{2}", (int)TotalValue, subColor, maxTotalValue);
                }
            }
            else
            {
                if (sprSliderBase != null)
                {
                    sprSliderBase.spriteName = "MUI_statusprogress03";
                }
                labelValue.text = TotalValue.ToString();
            }
        }

        if (sprFamilyRankMark != null)
        {
            // The mark sits at the family level's share of the bar width: width 200 and a share of
            // 0.5 give x = 100. With maxTotalValue 0 and a positive family level, the float
            // division gives infinity, which is capped to 1, so the mark sits at the right end.
            float slider = Mathf.Min((float)maxFamilyValue / maxTotalValue, 1f);
            Vector3 pos = new Vector3(sliderBase.foregroundWidget.localSize.x * slider, sprFamilyRankMark.transform.localPosition.y, 0f);
            sprFamilyRankMark.transform.localPosition = pos;
        }

        if (sprMax != null && bIsCombat == false)
        {
            // 9999 is the cap for rows up to the character row. Later rows use the family level
            // plus the ability's own limit from Ability.GetAbilityLimit.
            int LimitMax = 9999;
            if (abilityType > (int)ABILITY.ABILITY_CHARACTERMAX)
                LimitMax = maxFamilyValue + Ability.GetAbilityLimit(abilityType);
            // The MAX marker goes by the base value, so buffs alone never light it. Combat rows
            // never show it.
            if (BaseValue >= LimitMax)
            {
                sprMax.gameObject.SetActive(true);
            }
            else
            {
                sprMax.gameObject.SetActive(false);
            }
        }
    }

    private int GetSumEstimateBase(int abilityType)
    {
        int buff = 0;

        // Any type outside 17 to 20 sums nothing and returns 0.
        switch (abilityType)
        {
            case 17:
                buff += (short)child.abilityBase.GetAbility((int)ABILITY.ABILITY_RUN);
                buff += (short)child.abilityBase.GetAbility((int)ABILITY.ABILITY_JAMP);
                buff += (short)child.abilityBase.GetAbility((int)ABILITY.ABILITY_BALLANCE);
                break;
            case 18:
                buff += (short)child.abilityBase.GetAbility((int)ABILITY.ABILITY_SKILL);
                buff += (short)child.abilityBase.GetAbility((int)ABILITY.ABILITY_SOCIALIZE);
                buff += (short)child.abilityBase.GetAbility((int)ABILITY.ABILITY_EXPRESS);
                break;
            case 19:
                buff += (short)child.abilityBase.GetAbility((int)ABILITY.ABILITY_RHYTHM);
                buff += (short)child.abilityBase.GetAbility((int)ABILITY.ABILITY_HEARING);
                buff += (short)child.abilityBase.GetAbility((int)ABILITY.ABILITY_SPEED);
                break;
            case 20:
                buff += (short)child.abilityBase.GetAbility((int)ABILITY.ABILITY_MEMORY);
                buff += (short)child.abilityBase.GetAbility((int)ABILITY.ABILITY_CONCENTRATION);
                buff += (short)child.abilityBase.GetAbility((int)ABILITY.ABILITY_JUDGEMENT);
                break;
        }

        return buff;
    }

    public void Set(string title, int total, int maxTotal)
    {
        labelTitle.text = title;
        if (labelValue != null)
        {
            labelValue.text = total.ToString();
        }
        // The base bar then shows total over maxTotal. Its capping rule still follows _abilityType
        // from any earlier Set(int) call; on a fresh item that is 0, giving the plain capped
        // ratio.
        maxTotalValue = maxTotal;
        BaseValue = total;
    }
}
