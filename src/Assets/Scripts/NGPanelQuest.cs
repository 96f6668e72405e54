/*
 * Drives the quest list panel. It shows or hides the panel through UIManager, keeps one row object
 * for each entry of QuestManager.questDataList, and handles the close, shortcut and
 * immediate-completion buttons. Other code only marks the list dirty or queues quest ids for
 * removal. Update applies both, but only while questUI is active, so changes made while the panel
 * is hidden wait until it is shown. Rows are found by their object name, "MQ_" or "Q_" followed by
 * the quest id, so creation, lookup and deletion must all use that same naming. NGQuestItem
 * reports the selected row through curSelectItem, and the button handlers read it.
 */
using UnityEngine;
using System.Collections.Generic;

public class NGPanelQuest : MonoBehaviour
{
    public GameObject questUI;

    [System.NonSerialized]
    public NGQuestItem curSelectItem;
    public UIGrid gridQuest;

    public UIEventListener listenerClose;
    public UIEventListener listenerShortCut;
    public UIEventListener listenerImmediateCompleted;

    public UIButton btnShortCut;
    public UIButton btnImmediateCompleted;

    public GameObject quest_ItemObj;

    public UILabel labelQuestReword;
    [HideInInspector]
    public string szQuestReward = string.Empty;

    /// <summary>
    /// Quest ids queued by AddDeleteItem and AddMQDeleteItem; Update destroys the matching "Q_" and
    /// "MQ_" rows and then clears both lists.
    /// </summary>
    private List<int> deleteItem = new List<int>();
    private List<int> deleteMainItem = new List<int>();

    /// <summary>
    /// Set by UpdateQuest and UpdateMainQuest; Update rebuilds every row once and resets it, so
    /// several updates in one frame cost a single rebuild.
    /// </summary>
    private bool bDirty;
    private bool bEmotionPlay = false;

    /// <summary>
    /// Row objects currently under gridQuest, each named by prefix and quest id.
    /// </summary>
    List<GameObject> listItem = new List<GameObject>();

    /// <summary>
    /// Static, so other code can see that an immediate-completion request was sent; this class sets
    /// it to true and never resets it.
    /// </summary>
    public static bool bImmediateCompleted = false;

    void Start()
    {
        // The panel starts hidden; OnClikQuestText or Show(true) opens it.
        questUI.SetActive(false);
        InitQuest();

        if (listenerImmediateCompleted != null)
        {
            Transform trans = listenerImmediateCompleted.transform.FindChild("Label");
            if (trans != null)
            {
                // The cost shown on the button comes from the same table entry that
                // OnclickImmediateCompleted checks against the player's ruby, e.g. a cost of 30
                // shows as "x30".
                int useRuby = TableHelper.GetUseRuby(9);
                trans.GetComponent<UILabel>().text = "x" + useRuby;
            }            
        }
    }

     public void EscClose()
    {
        Show(false);
    }

    public void Show(bool bActive)
    {
        // The panel object and UIManager's record of open panels change together, and EscClose is
        // registered as the escape handler only while the panel is open.
        questUI.SetActive(bActive);

        UIManager.Inst.ShowUI(UIManager.NGType.Quest, bActive);
        UIManager.Inst.SetEscClose(UIManager.NGType.Quest, bActive, EscClose);
    }

    public void ngEmotion(bool bActive)
    {
        bEmotionPlay = bActive;
    }

    public void InitQuest()
    {
        // Binds the three button listeners; Start calls this right after hiding the panel.
        listenerClose.onClick = OnClickBtnClose;
        listenerShortCut.onClick = OnclickShortCut;
        listenerImmediateCompleted.onClick = OnclickImmediateCompleted;
    }

    void funcBtnDisable()
    {
        // Turns off the completion button's collider so it ignores clicks, then re-enables it one
        // second later; Invoke finds funcBtnEnable by its name string, so renaming that method
        // stops the re-enable without a compile error.
        BoxCollider box;

        box = btnImmediateCompleted.GetComponent<BoxCollider>();
        box.enabled = false;
        Invoke("funcBtnEnable", 1.0f);
    }

    void funcBtnEnable()
    {
        BoxCollider box = btnImmediateCompleted.GetComponent<BoxCollider>();
        box.enabled = true;
    }

    public void AddDeleteItem(int idx)
    {
        deleteItem.Add(idx);
    }

    public void AddMQDeleteItem(int idx)
    {
        deleteMainItem.Add(idx);
    }

    public void DeleteQuestItemAll()
    {
        // Destroys every row and also empties QuestManager.questDataList, so a later rebuild has
        // no data to recreate rows from.
        foreach (GameObject item in listItem)
        {
            Destroy(item);
        }

        listItem.Clear();
        gridQuest.Reposition();
        QuestManager.questDataList.Clear();
    }

    public void DeleteMainQuestItemAll()
    {
        // Both loops run over copies because removing from a list while foreach enumerates it
        // throws; the copy allows rows and entries to be removed mid-loop.
        foreach(GameObject item in new List<GameObject>(listItem))
        {
            // Main quest rows carry the "MQ_" prefix given in UpdateQuestItemAll, so this name
            // test selects them.
            if (item.name.Contains("MQ"))
            {
                Destroy(item);
                listItem.Remove(item);
            }
       }

       gridQuest.Reposition();

       foreach (QuestData questItem in new List<QuestData>(QuestManager.questDataList))
       {
           // Data entries are removed when bNormalEvent is false, not by testing bMainQuest.
           if (questItem.bNormalEvent == false)
               QuestManager.questDataList.Remove(questItem);
       }
    }

    public void UpdateQuest(byte byType )
    {
        // byType is not read; the call only sets bDirty so the next Update while the panel is open
        // rebuilds all rows.
        bDirty = true;
    }

    public void UpdateMainQuest()
    {
        // Builds a summary from main quests in list order: types 1 to 4 add the schedule name for
        // dwTargetIndex, and type 5 adds the ability name and "+count", e.g. "Q NameA,Ability +3".
        string strMQ = "Q ";
        // bBar is false only until the first main quest is handled, so a comma goes before each
        // later name.
        bool bBar = false;
        foreach (QuestData item in QuestManager.questDataList)
        {
            if (item.bMainQuest == true)
            {
                // 메인
                if (item.byQuestType == 2)
                {
                    MainQuestSheduleInfo info = TableHelper.GetScheduleNameEX(item.dwTargetIndex);
                    if(bBar)
                        strMQ += string.Format(",{0}", info.szName);
                    else
                        strMQ += string.Format("{0}", info.szName);
                }
                else if (item.byQuestType == 1)
                {
                    MainQuestSheduleInfo info = TableHelper.GetScheduleNameEX(item.dwTargetIndex);
                    if (bBar)
                        strMQ += string.Format(",{0}", info.szName);
                    else
                        strMQ += string.Format("{0}", info.szName);
                }
                else if (item.byQuestType == 3)
                {
                    MainQuestSheduleInfo info = TableHelper.GetScheduleNameEX(item.dwTargetIndex);
                    if (bBar)
                        strMQ += string.Format(",{0}", info.szName);
                    else
                        strMQ += string.Format("{0}", info.szName);
                }
                else if (item.byQuestType == 4)
                {
                    MainQuestSheduleInfo info = TableHelper.GetScheduleNameEX(item.dwTargetIndex);
                    if (bBar)
                        strMQ += string.Format(",{0}", info.szName);
                    else
                        strMQ += string.Format("{0}", info.szName);
                }
                else if (item.byQuestType == 5)
                {
                    if (bBar)
                        strMQ += string.Format(",{0} +{1}", Ability.GetAbilityString(item.dwTargetIndex), item.dwTargetCnt);
                    else
                        strMQ += string.Format("{0} +{1}", Ability.GetAbilityString(item.dwTargetIndex), item.dwTargetCnt);
                }

                // Set for every main quest, even one whose type matched no branch, so the next
                // added name still gets a comma.
                bBar = true;
            }
        }

        bDirty = true;
    }

    void UpdateQuestItemAll()
    {

        // Sorts in place with non-main quests first and main quests last; List.Sort is not stable,
        // so order inside each group may change between rebuilds.
        QuestManager.questDataList.Sort(delegate(QuestData x1, QuestData x2) // 퀘스트 정렬
        {
            int meet = x1.bMainQuest ? 1 : 0;
            int qubmeet = x2.bMainQuest ? 1 : 0;

            if (meet > qubmeet) return 1;
            else if (meet == qubmeet) return 0;
            return -1;
        }
        );

        foreach (QuestData _data in QuestManager.questDataList)
        {
            string preFix;
            if (_data.bMainQuest == true)
                preFix = "MQ_";
            else
                preFix = "Q_";

            // Reusing a row with the same name lets repeated rebuilds refresh rows in place
            // instead of duplicating them; rows for quests no longer in the list stay until the
            // delete queues or delete-all methods remove them.
            GameObject item = listItem.Find(o => o.name == preFix + _data.dwQuestID.ToString());

            if (item == null)
            {
                item = Instantiate(quest_ItemObj) as GameObject;
                item.name = preFix + _data.dwQuestID.ToString();
                item.transform.parent = gridQuest.transform;
                item.SetActive(true);
                listItem.Add(item);
            }

            NGQuestItem questItem = item.GetComponent<NGQuestItem>();
            questItem.SetData(_data);
        }

        // Re-lays the grid after rows were added or refreshed.
        gridQuest.Reposition();
    }

    void Test()
    {
        for (int i = 0; i < 3; i++)
        {
            GameObject item = Instantiate(quest_ItemObj) as GameObject;
            item.transform.parent = gridQuest.transform;

            NGQuestItem questItem = item.GetComponent<NGQuestItem>();
            item.SetActive(true);
        }

        gridQuest.Reposition();
    }

    void Update()
    {
        // All work waits for frames where the panel is visible; the dirty flag and delete queues
        // persist while it is hidden.
        if (questUI.activeSelf == true)
        {
            // 업데이트
            if (bDirty)
            {
                UpdateQuestItemAll();
                bDirty = false;
            }

            // 삭제
            if (deleteItem.Count != 0)
            {
                deleteItem.ForEach(x =>
                {
                    // Each queued id is looked up as "Q_" plus the id; ids with no row skip the
                    // deactivate and list removal.
                    GameObject item = listItem.Find(o => o.name == "Q_" + x.ToString());

                    if (item != null)
                    {
                        // Deactivating and removing the row before Destroy hides it at once and
                        // keeps it out of the Reposition below, since Unity destroys objects only
                        // after the current update.
                        item.SetActive(false);
                        listItem.Remove(item);
                    }

                    Destroy(item);
                });

                deleteItem.Clear();
                gridQuest.Reposition();
            }

            if (deleteMainItem.Count != 0)
            {
                deleteMainItem.ForEach(x =>
                {
                    // Same handling as above for main quest ids under the "MQ_" prefix.
                    GameObject item = listItem.Find(o => o.name == "MQ_" + x.ToString());

                    if (item != null)
                    {
                        item.SetActive(false);
                        listItem.Remove(item);
                    }

                    Destroy(item);
                });

                deleteMainItem.Clear();
                gridQuest.Reposition();
            }
        }
    }

    public bool IsNew()
    {
        // Reads QuestManager.Instans.questData, not the static questDataList the rows come from;
        // returns true at the first entry flagged bNew and false for an empty list.
        foreach (QuestData item in QuestManager.Instans.questData)
        {
            if (item.bNew)
                return true;
        }

        return false;
    }

    public void OnClikQuestText(GameObject ob)
    {

        // An empty quest list keeps the panel closed.
        if (QuestManager.questDataList.Count == 0)
            return;

        Show(true);
    }


    public void SetlabelQuestReword( int nCount)
    {
        // The format string comes from StringDefine entry 228 and receives nCount as its first
        // argument.
        labelQuestReword.text = string.Format(StringDefine.Get(228), nCount);
        szQuestReward = labelQuestReword.text;
    }

    private void OnClickBtnClose(GameObject o)
    {
        if (Managers.Audio != null)
        {
            Managers.Audio.PushButtonSnd();
        }

        if (curSelectItem)
        {
            UIToggle toggle = curSelectItem.GetComponentInChildren<UIToggle>();
            if (toggle)
            {
                // optionCanBeNone is set first so the toggle can be switched off even when its
                // group would otherwise keep one option selected; curSelectItem itself still
                // points at the row afterwards.
                toggle.optionCanBeNone = true;
                toggle.value = false;
            }
        }
        Show(false);
    }

    private void OnclickShortCut(GameObject o)
    {
        if (Managers.Audio != null)
        {
            Managers.Audio.PushButtonSnd();
        }

        if (curSelectItem != null)
        {
            // 메인 퀘스트일때 매핑 틀림
            if (curSelectItem.byType == 5)     // 명성
                return;

            // Type 5 selections return before this line, leaving the panel open.
            Show(false);

            // Main quests pass dwTargetIndex modulo 200 when it is above 200 and modulo 100
            // otherwise, e.g. 205 gives 5, 150 gives 50 and 200 gives 0; other quests always pass
            // 4.
            int src = 0;
            if(curSelectItem.bMainQuest)
            {
                if (curSelectItem.dwTargetIndex > 200)
                    src = curSelectItem.dwTargetIndex % 200;
                else
                    src = curSelectItem.dwTargetIndex % 100;
            }
            else
            {
                src = 4;
            }
            UIManager.Inst.ngMonthlySchedule.ShortCut(curSelectItem.byType, src);
        }
    }

    private void OnclickImmediateCompleted(GameObject o)
    {
        if (Managers.Audio != null)
        {
            Managers.Audio.PushButtonSnd();
        }

        // The cost is read on every click from the same entry Start shows on the button.
        int useRuby = TableHelper.GetUseRuby(9);

        // Nothing happens without a selected row; with one, the button is locked for a second
        // after either outcome.
        if (curSelectItem != null)
        {
            // The request is sent only when ruby covers the cost; otherwise a message box opens
            // instead.
            if (Managers.FamilyData.ruby >= useRuby)
            {
                bImmediateCompleted = true;
                // The id is cast to byte, so only its low eight bits are sent, e.g. id 260 goes
                // out as 4.
                Managers.Packet.sendMainQuestImmediateComplete((byte)curSelectItem.dwIndex);
                NGAchievement.EventButtonClick(AchievementUIType.Quest_Complete);
            }
            else
                UIManager.Inst.ngMessageBox.Open(StringDefine.Get(1066), StringDefine.Get(15020), NGMessageBox.eMessageBoxType.okey);
            
            // 가끔 버튼 핸들이 날라가 버렸다.
            funcBtnDisable();
        }
    }
}
