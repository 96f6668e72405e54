/*
 * Builds one month of day cells under a grid from the child's current date, then paints them
 * period by period as schedules are chosen. InitCalendar must run before SetSchedule, because
 * SetSchedule paints the cells in listDay and takes the last period's length from nMonthDays. Each
 * SetSchedule call fills the next of the three periods, and the third call moves ngMonthlySchedule
 * to Confirm. ClearAllSchedule drops the choices but keeps the cells, ClearCalendar only hides the
 * cells, and ClearAllDayObjects destroys them.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

// 월간 스케줄 달력: 이번 달 날짜(NGDay)를 깔고, 한 달을 세 구간(1~10, 11~20, 21~말일)으로 나눠 스케줄을 하나씩 넣는다.
public class NGCalendar : MonoBehaviour
{
    /// <summary>
    /// One chosen schedule; listSchedule holds these in period order, so its Count is also the next
    /// period number.
    /// </summary>
    public class ScheduleData
    {
        public int nIndex;
        public string szIcon;

        public ScheduleData(int index, string icon)
        {
            nIndex = index;
            szIcon = icon;
        }
    }

    public const int SCHEDULE_COUNT = 3;
    private const int PERIOD_DAYS = 10;

    /// <summary>
    /// If this is null, InitCalendar still destroys the old cells but builds no new ones, so later
    /// SetSchedule calls paint nothing.
    /// </summary>
    [HideInInspector]
    public GameObject uiDayPrefab;
    public UIGrid uiGridDay;

    [HideInInspector]
    public bool bConfirmMode = false;

    [HideInInspector]
    public List<ScheduleData> listSchedule = new List<ScheduleData>();

    private List<NGDay> listDay = new List<NGDay>();
    private List<GameObject> listDayObj = new List<GameObject>();
    /// <summary>
    /// Stays 30 until InitCalendar reads the real month length.
    /// </summary>
    private int nMonthDays = 30;

    /// <summary>
    /// 이번 달 날짜를 새로 깐다. 1일 앞의 빈칸은 지난달 날짜로 채운다.
    /// </summary>
    public void InitCalendar()
    {
        ClearAllDayObjects();

        if (uiDayPrefab == null)
            return;

        DateTime cur = Managers.FamilyData.child.curDate;
        DateTime first = new DateTime(cur.Year, cur.Month, 1);
        nMonthDays = DateTime.DaysInMonth(cur.Year, cur.Month);

        // DayOfWeek counts from Sunday = 0, so the number of leading blanks is the weekday of the
        // 1st. Example: the 1st falls on Wednesday (3) after a 31-day month, so the blanks show
        // 29, 30 and 31.
        int nEmpty = (int)first.DayOfWeek;
        int nPrevDays = DateTime.DaysInMonth(first.AddDays(-1).Year, first.AddDays(-1).Month);
        // Blank cells go only into listDayObj and not into listDay, so listDay[i] is always day i
        // + 1 of the month.
        for (int i = 0; i < nEmpty; i++)
            CreateDay().SetEmptyDay(nPrevDays - nEmpty + 1 + i);

        for (int i = 0; i < nMonthDays; i++)
        {
            NGDay day = CreateDay();
            day.InitDay(i, first.AddDays(i));
            listDay.Add(day);
        }

        if (uiGridDay != null)
            uiGridDay.Reposition();
    }

    private NGDay CreateDay()
    {
        GameObject go = Instantiate(uiDayPrefab) as GameObject;
        go.transform.parent = (uiGridDay != null) ? uiGridDay.transform : transform;
        go.transform.localScale = Vector3.one;
        // The two-digit number counts every cell, blanks included, so Day00 is the first cell of
        // the grid.
        go.name = string.Format("Day{0:00}", listDayObj.Count);
        listDayObj.Add(go);
        return go.GetComponent<NGDay>();
    }

    /// <summary>
    /// 다음 빈 구간에 스케줄을 넣고 그 날들에 아이콘을 단다. 세 구간이 차면 확인 창으로.
    /// </summary>
    public void SetSchedule(int index, string szIcon)
    {
        if (bConfirmMode || listSchedule.Count >= SCHEDULE_COUNT)
            return;

        int nPeriod = listSchedule.Count;
        listSchedule.Add(new ScheduleData(index, szIcon));

        int nStart = nPeriod * PERIOD_DAYS;
        // Periods cover day indexes 0–9 and 10–19, and the last one runs to the month's end. In a
        // 31-day month it spans 20–30 (11 days); in a 28-day February it spans 20–27 (8 days).
        int nEnd = (nPeriod == SCHEDULE_COUNT - 1) ? nMonthDays : nStart + PERIOD_DAYS;
        for (int i = nStart; i < nEnd && i < listDay.Count; i++)
        {
            // The index's ten-thousands part selects the category; for example, 30005 gives 3.
            // Only the Field category passes the index to the day cell.
            if (index / 10000 == (int)HR.ScheduleCategory.Field)
                listDay[i].SetDayIcon(szIcon, index);
            else
                listDay[i].SetDayIcon(szIcon);
        }

        if (listSchedule.Count == SCHEDULE_COUNT && UIManager.Inst.ngMonthlySchedule != null)
            UIManager.Inst.ngMonthlySchedule.ChangeState(NGMonthlySchedule.eMenuState.Confirm);
    }

    /// <summary>
    /// 다음에 넣을 구간의 날 수.
    /// </summary>
    public int GetScheduleDays()
    {
        int nPeriod = listSchedule.Count;
        if (nPeriod >= SCHEDULE_COUNT)
            return 0;

        // This matches SetSchedule's range. After two choices a 30-day month gives 10 and a 31-day
        // month gives 11; once all three are chosen it gives 0.
        return (nPeriod == SCHEDULE_COUNT - 1) ? nMonthDays - nPeriod * PERIOD_DAYS : PERIOD_DAYS;
    }

    public void ClearAllSchedule()
    {
        // Resetting the count makes the next SetSchedule start again at period 0. bConfirmMode is
        // left as it is.
        listSchedule.Clear();

        foreach (NGDay day in listDay)
        {
            if (day != null)
                day.ClearDay();
        }
    }

    public void ClearCalendar()
    {
        // The cells stay in both lists, so a later InitCalendar still destroys them through
        // ClearAllDayObjects.
        foreach (GameObject go in listDayObj)
        {
            if (go != null)
                go.SetActive(false);
        }
    }

    public void ClearAllDayObjects()
    {
        foreach (GameObject go in listDayObj)
        {
            if (go != null)
                Destroy(go);
        }

        listDayObj.Clear();
        listDay.Clear();
    }
}
