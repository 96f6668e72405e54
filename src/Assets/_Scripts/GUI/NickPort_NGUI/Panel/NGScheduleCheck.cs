/*
 * Fills a monthly schedule panel with one entry per activity (part-time work, education, rest, or
 * field visits) and keeps the resulting schedule items for later selection and age checks.
 * CreateScheduleList picks a builder for the menu state. Each builder reuses a panel child named
 * by slot (such as "Alba3") or instantiates a prefab at a computed offset. It then turns the slot
 * into a schedule table index and calls SetScheduleData, which looks the index up and registers
 * the first NGScheduleItem found. Some constants do more than one job: MAX_EDU_COUNT also serves
 * as the tutorial argument, the disease and misdeed threshold, and the family-rank multiplier, and
 * MAX_ALBA_COUNT also sets the vertical offset of created items. DeSelectAll, BreakAgeLimit and
 * OnDestroy work only on items registered this way.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 월간 스케쥴 활동항목 목록을 생성한다
/// </summary>
public class NGScheduleCheck : MonoBehaviour
{
    //최대 알바 수
    private const int MAX_ALBA_COUNT = 15;
    //최대 교육 수
    private const int MAX_EDU_COUNT = 10;
    //최대 휴식 수
    private const int MAX_REST_COUNT = 5;
    //필드방문 최대 수
    private const int MAX_FIELD_COUNT = 4;

    // 아이템 리스트
    [HideInInspector]
    public List<NGScheduleItem> listScheduleItem = new List<NGScheduleItem>();

    /// <summary>
    /// Unity calls this when the component is destroyed, so tracked item objects are removed along
    /// with it.
    /// </summary>
    private void OnDestroy()
    {
        ClearAllScheduleItem();
    }

    private void ClearAllScheduleItem()
    {
        // Only items registered by SetScheduleData are here. Field items never are, so this leaves
        // them in place.
        if (listScheduleItem != null)
        {
            for(int i = 0; i < listScheduleItem.Count; ++i)
            {
                // Unity's overloaded null check also skips entries whose objects were already
                // destroyed elsewhere.
                if (listScheduleItem[i] != null)
                {
                    if (listScheduleItem[i].gameObject)
                    {
                        GameObject.Destroy(listScheduleItem[i].gameObject);
                    }
                }
            }
            listScheduleItem.Clear();
        }
    }

    // 프리팹에 따라 아이템(List) 생성
    // 네임드 아이템 리스트 사용
    public void CreateScheduleList(GameObject panelGO, NGMonthlySchedule.eMenuState state)
    {
        // A null panel, or a state other than the four handled, builds nothing.
        if (panelGO != null)
        {
            switch (state)
            {
                case NGMonthlySchedule.eMenuState.Alba:
                    CreateAlbaList(panelGO);
                    break;
                case NGMonthlySchedule.eMenuState.Edu:
                    CreateEduList(panelGO);
                    break;
                case NGMonthlySchedule.eMenuState.Rest:
                    CreateRestList(panelGO);
                    break;
                case NGMonthlySchedule.eMenuState.Field:
                    CreateFieldList(panelGO);
                    break;
            }
        }
    }

    /// <summary>
    /// Returns null when the prefab is missing; every caller then skips that slot.
    /// </summary>
    private GameObject CreatePrefab(GameObject prefab, GameObject rootObj, int index)
    {
        GameObject go = null;
        if (prefab)
        {
            go = Instantiate(prefab) as GameObject;
        }

        if(go)
        {
            if (rootObj)
            {
                // Setting transform.parent keeps the world position, so the offset below is added
                // in world space to the prefab's original position.
                go.transform.parent = rootObj.transform;
            }

            // The y offset is 15 - 115 * index: slot 0 gets +15, slot 1 gets -100, slot 2 gets
            // -215, so each slot sits 115 units below the previous one, all shifted 90 along x.
            go.transform.position += new Vector3(90.0f, (float)(MAX_ALBA_COUNT - 115 * index), 0.0f);
            go.SetActive(true);
        }
        return go;
    }

    //알바리스트 아이템 생성
    private void CreateAlbaList(GameObject panelGO)
    {
        // Builds nothing unless both the monthly schedule and its prefab exist. PlayerPrefs
        // returns an empty string when "LastAlba" was never saved.
        if (UIManager.Inst.ngMonthlySchedule != null)
        {                        
            if (UIManager.Inst.ngMonthlySchedule.schedulePrefab)
            {
                string lastAlba = PlayerPrefs.GetString("LastAlba");
                // The tutorial check comes first, so a saved last selection is ignored during the
                // tutorial.
                if (Managers.FamilyData.IsTutorial(MAX_EDU_COUNT))
                {
                    //튜토리얼
                    int index = 0;
                    // During the tutorial, type 3 is pinned to the top slot and the other types
                    // follow in ascending order.
                    int nAlbaType = 3;
                    GameObject albaItem;
                    Transform tr = panelGO.transform.Find("Alba1");
                    if (tr != null)
                    {
                        albaItem = tr.gameObject; 
                    }
                    else
                    {
                        albaItem = CreatePrefab(UIManager.Inst.ngMonthlySchedule.schedulePrefab, panelGO, index);
                    }

                    // index advances only when an object exists, so a failed creation hands its
                    // name and position to the next type.
                    if(albaItem)
                    {
                        albaItem.name = "Alba1";                        
                        SetAlbaInfo(albaItem, (byte)nAlbaType);
                        index++;
                    }

                    // Trace: Alba1 = 3, Alba2 = 1, Alba3 = 2, Alba4 = 4, and so on up to Alba15 =
                    // 15, giving 15 slots in total.
                    for (int n = 0; n < MAX_ALBA_COUNT; n++)
                    {
                        if (n + 1 == nAlbaType) continue;
                        string name = "Alba" + (index + 1);
                        GameObject albaItem1;
                        Transform tr1 = panelGO.transform.Find(name);
                        if (tr1 != null)
                        {
                            albaItem1 = tr1.gameObject;
                        }
                        else
                        {
                            albaItem1 = CreatePrefab(UIManager.Inst.ngMonthlySchedule.schedulePrefab, panelGO, index);
                        }

                        if(albaItem1)
                        {
                            albaItem1.name = name;                            
                            SetAlbaInfo(albaItem1, (byte)(n + 1));
                            index++;
                        }
                    }
                }
                else if (lastAlba != string.Empty)
                {
                    //스케줄 명령 탭으로 갔다 왔을 때 마지막으로 선택되었던 아이템이 최상위로 오게 한다.
                    int res = 0;
                    // A value that does not parse falls back to the plain ascending list.
                    if (int.TryParse(lastAlba, out res))
                    {
                        int index = 0;
                        // Reverses the layout built by SetAlbaInfo (10000 + subtype * 100 + type).
                        // For example, "10703" becomes 703 / 100 = 7, because integer division
                        // drops the two low digits.
                        int nAlbaType = (res - (100 * 100)) / 100;
     
                        GameObject albaItem;
                        Transform tr = panelGO.transform.Find("Alba1");
                        if (tr != null)
                        {
                            albaItem = tr.gameObject;
                        }
                        else
                        {
                            albaItem = CreatePrefab(UIManager.Inst.ngMonthlySchedule.schedulePrefab, panelGO, index);
                        }

                        if (albaItem)
                        {
                            albaItem.name = "Alba1";
                            SetAlbaInfo(albaItem, (byte)nAlbaType);
                            index++;
                        }

                        // If the parsed type is outside 1..15, no type is skipped, so the list
                        // gets 16 slots with the out-of-range type in Alba1.
                        for (int n = 0; n < MAX_ALBA_COUNT; n++)
                        {
                            if (n + 1 == nAlbaType) continue;
                            string name = "Alba" + (index + 1);
                            GameObject albaItem1;
                            Transform tr1 = panelGO.transform.Find(name);
                            if (tr1 != null)
                            {
                                albaItem1 = tr1.gameObject;
                            }
                            else
                            {
                                albaItem1 = CreatePrefab(UIManager.Inst.ngMonthlySchedule.schedulePrefab, panelGO, index);
                            }

                            if (albaItem1)
                            {
                                albaItem1.name = name;                                
                                SetAlbaInfo(albaItem1, (byte)(n + 1));
                                index++;
                            }
                        }
                    }
                    else
                    {
                        CreateNormalAlbaList(panelGO);
                    }
                }
                else
                {
                    CreateNormalAlbaList(panelGO);
                }
            }
        }
    }

    //일반 알바 생성
    private void CreateNormalAlbaList(GameObject panelGO)
    {
        // Slot n shows type n + 1 with no reordering, and positions follow n.
        if (panelGO == null) return;

        for (int n = 0; n < MAX_ALBA_COUNT; n++)
        {
            string name = "Alba" + (n + 1);
            GameObject albaItem;
            Transform tr = panelGO.transform.Find(name);
            if (tr != null)
            {
                albaItem = tr.gameObject;
            }
            else
            {
                albaItem = CreatePrefab(UIManager.Inst.ngMonthlySchedule.schedulePrefab, panelGO, n);
            }

            if(albaItem)
            {
                albaItem.name = name;
                SetAlbaInfo(albaItem, (byte)(n + 1));
            }
        }
    }

    private void SetAlbaInfo(GameObject prefab, byte bySubType)
    {
        if (prefab != null)
        {
            byte subType = 1;
            // The returned value fills the two lowest digits of the table index.
            byte type = ScheduleDialog.GetScheduleType(subType, bySubType);
            // For example, bySubType 4 with a returned value t gives 10000 + 400 + t.
            int index = (100 * 100) + (bySubType * 100) + type;

            SetScheduleData(prefab, index);
        }
    }

    //교육 리스트 아이템 생성
    private void CreateEduList(GameObject panelGO)
    {
        if (UIManager.Inst.ngMonthlySchedule != null)
        {            
            if (UIManager.Inst.ngMonthlySchedule.schedulePrefab)
            {
                string lastEdu = PlayerPrefs.GetString("LastEdu");
                // As with the part-time list, the tutorial takes priority over the saved "LastEdu"
                // selection.
                if (Managers.FamilyData.IsTutorial(MAX_EDU_COUNT))
                {
                    //튜토리얼
                    int index = 0;
                    // The pinned value 5 goes through the same conversion as the saved path and
                    // becomes display number 6. SetEduInfo turns that back into stored subtype 5.
                    int nEduType = 5;
                    if (nEduType == 6)
                    {
                        nEduType = 1;
                    }
                    else
                    {
                        if (nEduType < 7)
                            nEduType++;
                    }

                    GameObject eduItem;
                    Transform tr = panelGO.transform.Find("Edu1");
                    if (tr != null)
                    {
                        eduItem = tr.gameObject;
                    }
                    else
                    {
                        eduItem = CreatePrefab(UIManager.Inst.ngMonthlySchedule.schedulePrefab, panelGO, index);
                    }

                    if (eduItem)
                    {
                        eduItem.name = "Edu1";
                        SetEduInfo(eduItem, (byte)nEduType);
                        index++;
                    }

                    // Trace: Edu1 shows display 6, then Edu2..Edu6 show displays 1..5 and
                    // Edu7..Edu10 show 7..10, giving 10 slots.
                    for (int n = 0; n < MAX_EDU_COUNT; n++)
                    {
                        if (n + 1 == nEduType) continue;
                        string name = "Edu" + (index + 1);
                        GameObject eduItem1;
                        Transform tr1 = panelGO.transform.Find(name);
                        if (tr1 != null)
                        {
                            eduItem1 = tr1.gameObject;
                        }
                        else
                        {
                            eduItem1 = CreatePrefab(UIManager.Inst.ngMonthlySchedule.schedulePrefab, panelGO, index);
                        }

                        if (eduItem1)
                        {
                            eduItem1.name = name;
                            SetEduInfo(eduItem1, (byte)(n + 1));
                            index++;
                        }
                    }
                }
                else if (lastEdu != string.Empty)
                {
                    //스케줄 명령 탭으로 갔다 왔을 때 마지막으로 선택되었던 아이템이 최상위로 오게 한다.
                    int res = 0;
                    if (int.TryParse(lastEdu, out res))
                    {
                        int index = 0;
                        // Recovers the stored subtype from a saved index laid out as 20000 +
                        // subtype * 100 + type. For example, "20300" gives 3.
                        int nEduType = (res - (200 * 100)) / 100;
                        // Converts a stored subtype into the display numbering expected by
                        // SetEduInfo: stored 6 becomes 1, stored values below 6 go up by one, and
                        // 7 or more stay unchanged.
                        if (nEduType == 6)
                        {
                            nEduType = 1;
                        }
                        else
                        {
                            if (nEduType < 7)
                                nEduType++;
                        }

                        GameObject eduItem;
                        Transform tr = panelGO.transform.Find("Edu1");
                        if (tr != null)
                        {
                            eduItem = tr.gameObject;
                        }
                        else
                        {
                            eduItem = CreatePrefab(UIManager.Inst.ngMonthlySchedule.schedulePrefab, panelGO, index);
                        }

                        if (eduItem)
                        {
                            eduItem.name = "Edu1";
                            SetEduInfo(eduItem, (byte)nEduType);
                            index++;
                        }

                        // Same pinned-first layout as the tutorial path, with the pinned display
                        // number removed from the ascending run.
                        for (int n = 0; n < MAX_EDU_COUNT; n++)
                        {
                            if (n + 1 == nEduType) continue;
                            string name = "Edu" + (index + 1);
                            GameObject eduItem1;
                            Transform tr1 = panelGO.transform.Find(name);
                            if (tr1 != null)
                            {
                                eduItem1 = tr1.gameObject;
                            }
                            else
                            {
                                eduItem1 = CreatePrefab(UIManager.Inst.ngMonthlySchedule.schedulePrefab, panelGO, index);
                            }

                            if (eduItem1)
                            {
                                eduItem1.name = name;
                                SetEduInfo(eduItem1, (byte)(n + 1));
                                index++;
                            }
                        }
                    }
                    else
                    {
                        CreateNormalEduList(panelGO);
                    }
                }
                else
                {
                    CreateNormalEduList(panelGO);
                }
            }
        }
    }

    //일반 교육 생성
    private void CreateNormalEduList(GameObject panelGO)
    {
        // Slot n passes display number n + 1, and SetEduInfo converts it.
        if (panelGO == null) return;

        for (int n = 0; n < MAX_EDU_COUNT; n++)
        {
            string name = "Edu" + (n + 1);
            GameObject eduItem;
            Transform tr = panelGO.transform.Find(name);
            if (tr != null)
            {
                eduItem = tr.gameObject;
            }
            else
            {
                eduItem = CreatePrefab(UIManager.Inst.ngMonthlySchedule.schedulePrefab, panelGO, n);
            }

            if(eduItem)
            {
                eduItem.name = name;
                SetEduInfo(eduItem, (byte)(n + 1));
            }
        }
    }

    private void SetEduInfo(GameObject prefab, byte bySubType)
    {
        if (prefab != null)
        {
            byte type = 2;
            //호흡은 월간에서는 최상위에 있으므로 사용하지 않는다. 별도로 보여준다.

            if (bySubType == 1)
            {
                bySubType = 6;
            }
            else
            {
                if (bySubType < 7)
                    bySubType--;
            }

            byte subType = ScheduleDialog.GetScheduleType(type, bySubType);
            // Same three-part layout as the part-time index: category in the ten-thousands,
            // subtype in the hundreds, and the returned type in the low digits.
            int index = (type * 100 * 100) + (bySubType * 100) + subType;

            SetScheduleData(prefab, index);
        }
    }

    //엄마가기 항목 생성
    private void CreateRestList(GameObject panelGO)
    {
        if (panelGO == null) return;

        // Disease is checked before misdeed, so a child at 10 or more on both gets the sick list.
        if(Managers.FamilyData.child.Disease >= MAX_EDU_COUNT)
        {
            CreateSickRestList(panelGO);
        }
        else if(Managers.FamilyData.child.Misdeed >= MAX_EDU_COUNT)
        {
            CreateBadRestList(panelGO);
        }
        else
        {
            CreateNormalRestList(panelGO);
        }
    }

    private void CreateNormalRestList(GameObject panelGO)
    {
        // The normal list has four slots, sized by MAX_FIELD_COUNT, and all use state 0.
        for (int n = 0; n < MAX_FIELD_COUNT; n++)
        {
            string name = "Rest" + (n + 1);
            GameObject restItem;
            Transform tr = panelGO.transform.Find(name);
            if (tr != null)
            {
                restItem = tr.gameObject;
            }
            else
            {
                restItem = CreatePrefab(UIManager.Inst.ngMonthlySchedule.scheduleRestPrefab, panelGO, n);
            }

            if(restItem)
            {
                restItem.name = name;
                SetRestInfo(restItem, n, 0);
            }
        }

        // Removes Rest5 and Rest6 so no extra slots from a longer list built earlier stay on the
        // panel.
        for (int n = MAX_FIELD_COUNT; n < MAX_REST_COUNT + 1; n++)
        {
            string name = "Rest" + (n + 1);
            Transform tr = panelGO.transform.Find(name);
            if (tr != null)
            {
                GameObject.Destroy(tr.gameObject);
            }
        }
    }

    private void CreateSickRestList(GameObject panelGO)
    {
        // The sick list has three slots, all using state 1.
        for (int n = 0; n < 3; n++)
        {
            string name = "Rest" + (n + 1);
            GameObject restItem;
            Transform tr = panelGO.transform.Find(name);
            if (tr != null)
            {
                restItem = tr.gameObject;
            }
            else
            {
                restItem = CreatePrefab(UIManager.Inst.ngMonthlySchedule.scheduleRestPrefab, panelGO, n);
            }

            if(restItem)
            {
                restItem.name = name;
                SetRestInfo(restItem, n, 1);
            }
        }

        // Removes Rest4 through Rest6 left over from a longer list.
        for (int n = 3; n < MAX_REST_COUNT + 1; n++)
        {
            string name = "Rest" + (n + 1);
            Transform tr = panelGO.transform.Find(name);
            if (tr != null)
            {
                GameObject.Destroy(tr.gameObject);
            }
        }
    }

    private void CreateBadRestList(GameObject panelGO)
    {
        // The misdeed list has five slots with state 2 and removes nothing.
        for (int n = 0; n < MAX_REST_COUNT; n++)
        {
            string name = "Rest" + (n + 1);
            GameObject restItem;
            Transform tr = panelGO.transform.Find(name);
            if (tr != null)
            {
                restItem = tr.gameObject;
            }
            else
            {
                restItem = CreatePrefab(UIManager.Inst.ngMonthlySchedule.scheduleRestPrefab, panelGO, n);
            }

            if(restItem)
            {                
                restItem.name = name;
                SetRestInfo(restItem, n, 2);
            }
        }
    }
    
    /// <summary>
    /// Callers pass state 0 for normal, 1 for sick and 2 for misdeed, with nSubType as the slot. A
    /// slot not covered below keeps subType 0 and info 0.
    /// </summary>
    private void SetRestInfo(GameObject prefab, int nSubType, int state)
    {
        if (prefab != null)
        {
            int index = 0;
            byte type = 3;
            byte subType = 0;
            byte info = 0;

            switch (state)
            {
                case 0:
                    switch (nSubType)
                    {
                        case 0:
                            subType = 0;
                            info = 1;
                            break;
                        case 1:
                            subType = 0;
                            info = 2;
                            break;
                        case 2:
                            subType = 1;
                            // When dwEndingIndex is above zero the birthday month sets the season;
                            // otherwise the current in-game month does.
                            if (Managers.FamilyData.dwEndingIndex > 0)
                                info = GetSeason(Managers.FamilyData.child.birthday.Month);
                            else
                                info = GetSeason(Managers.FamilyData.child.curDate.Month);
                            break;
                        case 3:
                            subType = 1;
                            if (Managers.FamilyData.dwEndingIndex > 0)
                                info = (byte)(GetSeason(Managers.FamilyData.child.birthday.Month) + 4);
                            else
                                info = (byte)(GetSeason(Managers.FamilyData.child.curDate.Month) + 4);
                            break;
                    }
                    break;
                case 1:
                    switch (nSubType)
                    {
                        case 0:
                            subType = 3;
                            info = 1;
                            break;
                        case 1:
                            subType = 3;
                            info = 2;
                            break;
                        case 2:
                            subType = 4;
                            info = 1;
                            break;
                    }
                    break;
                case 2:
                    switch (nSubType)
                    {
                        case 0:
                            subType = 0;
                            info = 1;
                            break;
                        case 1:
                            subType = 0;
                            info = 2;
                            break;
                        case 2:
                            subType = 1;
                            if (Managers.FamilyData.dwEndingIndex > 0)
                                info = GetSeason(Managers.FamilyData.child.birthday.Month);
                            else
                                info = GetSeason(Managers.FamilyData.child.curDate.Month);
                            break;
                        case 3:
                            subType = 1;
                            if (Managers.FamilyData.dwEndingIndex > 0)
                                info = (byte)(GetSeason(Managers.FamilyData.child.birthday.Month) + 4);
                            else
                                info = (byte)(GetSeason(Managers.FamilyData.child.curDate.Month) + 4);
                            break;
                        case 4:
                            subType = 2;
                            info = 1;
                            break;
                    }
                    break;
            }

            // Example: state 0, slot 3, current month July gives season 2, so info is 6. With
            // FamilyRank 2 the index is 30000 + 100 + 10 + 6 = 30116.
            index = (type * 100 * 100) + (subType * 100) + ((Managers.FamilyData.FamilyRank - 1) * MAX_EDU_COUNT) + info;

            SetScheduleData(prefab, index);
        }
    }

    private void SetScheduleData(GameObject prefab, int index)
    {
        GameTableStruct.SCHEDULE_TABLE data = null;
        // If the index is not in the table, the object keeps any earlier data and is not tracked.
        if (Managers.table.m_tbl_Schedule.TryGetValue(index, out data))
        {
            // Inactive children are searched too. Only the first non-null item gets data and is
            // registered.
            NGScheduleItem[] itemTemp = prefab.GetComponentsInChildren<NGScheduleItem>(true);
            for (int i = 0; i < itemTemp.Length; ++i)
            {
                if (itemTemp[i] != null)
                {
                    itemTemp[i].SetData(index);
                    // The list is appended without checking for an existing entry, so rebuilding a
                    // panel that reuses its children adds those items again.
                    listScheduleItem.Add(itemTemp[i]);
                    break;
                }
            }
        }
    }

    private byte GetSeason(int month)
    {
        byte type = 0;

        // Months 3-5 give 1, 6-8 give 2, 9-11 give 3, and anything else (12, 1, 2 or out of range)
        // gives 4.
        if (month > 2 && month < 6)
            type = 1;
        else if (month > 5 && month < 9)
            type = 2;
        else if (month > 8 && month < 12)
            type = 3;
        else
            type = 4;

        return type;
    }

    //놀이터 항목 생성
    private void CreateFieldList(GameObject panelGO)
    {
        if (panelGO == null) return;

        // Uses the first NGFieldPanel under the field panel, including inactive objects. When none
        // is found, the field items are still created and named but get no data.
        NGFieldPanel ngPanel = null;

        if (UIManager.Inst.ngMonthlySchedule != null)
        {
            if (UIManager.Inst.ngMonthlySchedule.uiFieldPanel != null)
            {
                NGFieldPanel[] itemsTemp = UIManager.Inst.ngMonthlySchedule.uiFieldPanel.GetComponentsInChildren<NGFieldPanel>(true);
                for (int i = 0; i < itemsTemp.Length; ++i)
                {
                    if (itemsTemp[i] != null)
                    {
                        ngPanel = itemsTemp[i];
                        break;
                    }
                }
            }
        }

        // Four fixed slots, Field1 through Field4.
        for (int n = 0; n < MAX_FIELD_COUNT; n++)
        {
            string name = "Field" + (n + 1);
            GameObject fieldItem;
            Transform tr = panelGO.transform.Find(name);
            if (tr != null)
            {
                fieldItem = tr.gameObject;
            }
            else
            {
                fieldItem = CreatePrefab(UIManager.Inst.ngMonthlySchedule.scheduleFieldPrefab, panelGO, n);
            }

            if(fieldItem)
            {
                fieldItem.name = name;

                if (ngPanel)
                {
                    NGFieldItem[] itemTemp = fieldItem.GetComponentsInChildren<NGFieldItem>(true);
                    for (int i = 0; i < itemTemp.Length; ++i)
                    {
                        if (itemTemp[i] != null)
                        {
                            // Slot n gets the number 50000 + n + 1, so 50001 through 50004.
                            itemTemp[i].SetData((50000 + (n + 1)));//필드는 자유행동이므로 스케줄 인덱스와 일치하지 않는다.                        
                            // fieldItems must hold at least four entries, and slot n overwrites
                            // whatever it held before.
                            ngPanel.fieldItems[n] = itemTemp[i];
                            break;
                        }
                    }
                }
            }            
        }        

        // The selection is set to BT_EAST only after all slots are filled.
        if (ngPanel)
        {
            ngPanel.SelectChanged(NGFieldPanel.BT.BT_EAST);
        }
    }

    public void DeSelectAll()
    {
        //UIToggle가 콜백이 아닌 일괄 체크로 인해 선택 이벤트가 너무 난무한다. 혼란을 주지 말자.
        if (listScheduleItem != null)
        {
            // Only registered schedule items are cleared. Field items are not in this list.
            for (int i = 0; i < listScheduleItem.Count; ++ i )
            {
                if (listScheduleItem[i] != null)
                {
                    listScheduleItem[i].SetSelect(false);
                }
            }
        }
    }

    public void BreakAgeLimit(byte byType)
    {
        //나이제한을 어겼는지 체크
        if(listScheduleItem != null)
        {
            // Only the first item whose byAgeBreakType matches is flagged, and the search stops
            // there.
            for(int i = 0; i < listScheduleItem.Count; ++i)
            {
                if(listScheduleItem[i] != null)
                {
                    if(listScheduleItem[i].byAgeBreakType == byType)
                    {
                        listScheduleItem[i].BreakAgeLimit();
                        break;
                    }
                }
            }
        }
    }
}
