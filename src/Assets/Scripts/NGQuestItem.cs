/*
 * Represents one row of the quest list. SetData copies a QuestData into the title, sub-info and
 * reward widgets and stores the quest id, type and target index in public fields. When the row's
 * toggle turns on, the row becomes the quest panel's curSelectItem and sets that panel's shortcut
 * and immediate-completion buttons for its type. The panel's button handlers then read bMainQuest,
 * dwIndex, byType and dwTargetIndex from the selected row, so those fields hold zero or false
 * until SetData has run.
 */
using UnityEngine;

public class NGQuestItem : MonoBehaviour
{
    /// <summary>
    /// Copied from QuestData in SetData; the quest panel reads these from the selected row to pick
    /// the shortcut target and the id sent for immediate completion.
    /// </summary>
    public bool bMainQuest;
    public int dwIndex;
    public byte byType;
    public int dwTargetIndex;   // 이걸로, 겟미에서 목표 컨텐츠로 이동시킴

    public UILabel labelTitle;
    public UILabel labelRewardItem;
    public UILabel labelSubinfo;
    public UIToggle toggleSelect;
    public UISprite textureItem;
    public UIEventListener listenerClick;

    public GameObject goRewardFamily;
    public GameObject goRewardItem;
    public GameObject goRewardGold;
    public GameObject goRewardRuby;
    public GameObject goRewardTiara;

    public GameObject goMainSprite;
    public GameObject goEventSprite;

    public void Awake()
    {
        // onChange fires on both turning on and off; OnToggleChange acts only when the value
        // becomes true.
        toggleSelect.onChange.Add(new EventDelegate(OnToggleChange));
    }

    void OnToggleChange()
    {
        if (toggleSelect.value)
        {
            if (Managers.Audio != null)
            {
                Managers.Audio.PushButtonSnd();
            }

            // Selecting this row replaces the panel's previous selection.
            UIManager.Inst.ngQuest.curSelectItem = this;

            // 메인 퀘스트일때 버튼 스테이지 조절
            if (bMainQuest == true)
            {
                // Only main quests of type 1, 2 or 3 enable immediate completion; other main types
                // disable it. The shortcut is enabled in every case, though the panel's shortcut
                // handler returns early for type 5.
                bool bEnableQuestCompleted = false;
                if(bMainQuest == true)
                {
                    if(byType == 1 || byType == 2 || byType == 3)
                    {
                        bEnableQuestCompleted = true;
                    }
                }
                else
                {
                    bEnableQuestCompleted = false;
                }

                UIManager.SetBtnEnable(UIManager.Inst.ngQuest.btnShortCut, true);
                UIManager.SetBtnEnable(UIManager.Inst.ngQuest.btnImmediateCompleted, bEnableQuestCompleted);
            }
            else
            {
                UIManager.SetBtnEnable(UIManager.Inst.ngQuest.btnShortCut, true);
                UIManager.SetBtnEnable(UIManager.Inst.ngQuest.btnImmediateCompleted, false);
            }
        }
    }

    public void Update()
    {
    }

    public void SetData(QuestData _data)
    {
        bMainQuest = _data.bMainQuest;

        if (bMainQuest == true)
        {
            goMainSprite.SetActive(true);
            goEventSprite.SetActive(false);

            // Main quests show progress in the title, e.g. a quest with 2 of 5 done reads "Name
            // (2/5)".
            labelTitle.text = string.Format("{0} ({1}/{2})", _data.name, _data.dwCurCnt, _data.dwTargetCnt);
            labelSubinfo.text = _data.szStat;
            // The count label defaults to dwRewordCnt; reward types 5 and 3 overwrite it below.
            labelRewardItem.text = _data.dwRewordCnt.ToString();
            SetReweadType(_data.byRewordType);
            // For item rewards, the icon and count text come from the item table entry
            // dwRewordIdx; without textureItem the plain count stays.
            if (_data.byRewordType == 5 && textureItem != null)    // 아이템
            {
                string szCount;
                string szIconKey;
                TableHelper.GetItemSimpleIconInfo(_data.dwRewordIdx, out szCount, out szIconKey);
                textureItem.spriteName = szIconKey;
                labelRewardItem.text = szCount;
            }
            else if (_data.byRewordType == 3)
            {
                // SetReweadType shows no icon for type 3, so the label alone carries the ability
                // name and amount.
                labelRewardItem.text = Ability.GetAbilityString(_data.dwRewordIdx) + " " + _data.dwRewordCnt;
            }
        }
        else
        {
            goMainSprite.SetActive(false);
            goEventSprite.SetActive(true);

            // Non-main quests need at least one questSubData entry, since index 0 is read
            // unconditionally.
            labelSubinfo.text = _data.questSubData[0].name;
            labelTitle.text = string.Format("{0} ({1})", _data.name, _data.questSubData[0].ToCount());

            if (_data.rewardData.Count != 0)
            {
                // The icon follows the first reward's drop type, while the item and ability
                // overrides below test the quest's own byRewordType; for items, the lookup uses
                // the first reward's dwDropValue.
                SetReweadType(_data.rewardData[0].byDropType);
                labelRewardItem.text = _data.rewardData[0].wDropQuantity.ToString();

                if (_data.byRewordType == 5)
                {
                    if (textureItem != null)    // 아이템
                    {
                        string szCount;
                        string szIconKey;
                        TableHelper.GetItemSimpleIconInfo(_data.rewardData[0].dwDropValue, out szCount, out szIconKey);
                        textureItem.spriteName = szIconKey;
                        labelRewardItem.text = szCount;
                    }
                }
                else if (_data.byRewordType == 3)
                {
                    labelRewardItem.text = Ability.GetAbilityString(_data.dwRewordIdx) + " " + _data.dwRewordCnt;
                }
            }
            else
            {
                // With no reward data every reward icon is hidden, since 0 matches none of the
                // cases, and the count is blank.
                SetReweadType(0);
                labelRewardItem.text = string.Empty;
            }
        }

        // Set last for both quest kinds; the panel uses dwIndex for the completion packet and
        // byType with dwTargetIndex for the shortcut.
        dwIndex = _data.dwQuestID;
        byType = _data.byQuestType;
        dwTargetIndex = _data.dwTargetIndex;
    }

    public void SetReweadType(byte type)
    {
        // All five icons are hidden first so a reused row never keeps the previous quest's icon;
        // at most one is shown after that, and types other than 1, 2, 4, 5 and 6 leave none
        // visible.
        goRewardFamily.SetActive(false);
        goRewardItem.SetActive(false);
        goRewardGold.SetActive(false);
        goRewardRuby.SetActive(false);
        goRewardTiara.SetActive(false);

        if (type == (byte)Define.eQCondition.TIARA)   // 1
        {
            goRewardTiara.SetActive(true);
        }
        else if (type == (byte)Define.eQCondition.GOLD)   // 2
        {
            goRewardGold.SetActive(true);
        }
        else if (type == (byte)Define.eQCondition.FAMILY_EXPERIENCE)  // 4
        {
            goRewardFamily.SetActive(true);
        }
        else if (type == (byte)Define.eQCondition.ITEM)   // 5
        {
            goRewardItem.SetActive(true);
        }
        else if (type == (byte)Define.eQCondition.RUBY)   // 6
        {
            goRewardRuby.SetActive(true);
        }
    }
}
