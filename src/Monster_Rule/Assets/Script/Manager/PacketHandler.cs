/*
 * Sends the schedule requests and parses the schedule replies. Send methods pass a log label, a
 * command pair and an optional payload to SendPacket. Parser methods mostly fill a revPck_ object
 * with makeClass. They then either write into Managers.FamilyData or hand the object to the
 * current procedure component, but only when the current state's name matches the screen that
 * handles it; otherwise the parsed packet is dropped. A few parsers read raw fields with
 * ReadDWORD/ReadBYTE, so their read order must follow the wire layout. The meet-monster request
 * and reply share the funcMeetMonster callback and the bfuncMeetMob flag, which the send sets and
 * the reply clears.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ICSharpCode.SharpZipLib.Zip;


public partial class PacketHandler : MonoBehaviour
{
    ////

    public void sendScheduleProgressCheck(sendPck_ScheduleProgressCheck data)
    {
        // Passes a label for the log, the command pair and the payload. The schedule requests here
        // share 0x1d as the first value and differ in the second.
        SendPacket("sendScheduleProgressCheck",
            0x1d,
            0x20,
            data);
    }

    public void sendScheduleEnd(sendPck_ScheduleEnd data)
    {
        SendPacket("sendScheduleEnd",
            0x1d,
            0x2a,
            data);
    }

    /// <summary>
    /// Takes no payload, so only the command pair 0x08/0x04 goes out.
    /// </summary>
    public void sendMyInfoStateReq()
    {
        SendPacket("sendMyInfoStateReq",
            0x08,
            0x04);
    }

    /// <summary>
    /// Builds the packet by hand rather than through SendPacket. It logs first, wraps the index in
    /// sendPck_ScheduleWarp, serializes it with makeSendPacket and passes the raw bytes to SendPck.
    /// </summary>
    public void sendScheduleWarp(int dwIndex)
    {
        Managers.DebugLog("sendScheduleWarp", 1);

        sendPck_ScheduleWarp pck = new sendPck_ScheduleWarp();

        pck.dwIndex = dwIndex;

        sendPacket st_Packet = new sendPacket(0x1d, 0x30);
        st_Packet.makeSendPacket(pck);
        SendPck(st_Packet.Data);
    }

    // 배틀트레이닝
    public void ParserScheduleBattleTrainingStart(revPacket packet)
    {
        revPck_BattleTrainingStart revpck = new revPck_BattleTrainingStart();
        packet.makeClass(revpck);

        // Forwarded to Managers.evnMgr with no state check, so it is handled whatever screen is
        // open.
        Managers.evnMgr.ParserScheduleBattleTrainingStart(revpck);    
    }

    public void ParserScheduleBattleTrainingMenu(revPacket packet)
    {
        revPck_BattleTrainingMenu revpck = new revPck_BattleTrainingMenu();
        packet.makeClass(revpck);

        // This battle-training reply goes to Managers.eventMgr, while the start and state replies
        // go to evnMgr.
        Managers.eventMgr.ParserBattleTranningMenu(revpck);
    }

    public void ParserScheduleBattleTrainingReady(revPacket packet)
    {
        revPck_BattleTrainingReady revpck = new revPck_BattleTrainingReady();
        packet.makeClass(revpck);

        // The ready reply is handed to EventScript directly rather than through a manager.
        EventScript.ParserScheduleBattleTrainingReady(revpck);
    }

    public void ParserScheduleBattleTrainingState(revPacket packet)
    {
        revPck_BattleTrainingState revpck = new revPck_BattleTrainingState();
        packet.makeClass(revpck);

        Managers.evnMgr.parseBattleTrainingState(revpck);
    }

    // 일반 제어 이벤트 스케쥴
    public void ParserScheduleFirstTalk(revPacket packet)
    {
        revPck_First_Talk revpck = new revPck_First_Talk();
        packet.makeClass(revpck);

        // The first-talk reply also skips the state check and always reaches evnMgr.
        Managers.evnMgr.parseFirstTalk(revpck);
    }

    public void ParserScheduleBodyUp(revPacket packet)
    {
        revPck_ScheduleBodyUp revpck = new revPck_ScheduleBodyUp();
        packet.makeClass(revpck);

        // Body-up results go to the EntityMgr singleton, not to the current screen.
        EntityMgr.Instance.parserEntityBodyUp(revpck);
    }
    
    public void ParserScheduleSpeedUp(revPacket packet)
    {
        revPck_ScheduleSpeedUp revpck = new revPck_ScheduleSpeedUp();
        packet.makeClass(revpck);

        // Routed only when a component exists and the state name is exactly "GameSchedule"; in any
        // other state the parsed object is discarded. The cast relies on the state name to tell
        // the component's type.
        var com = Managers.Procedure.CurrentComponent;
        if (com != null)
            switch (Managers.Procedure.CurrentState.name)
            {
                case "GameSchedule":
                    (com as GameSchedule).parserScheduleSpeedUp(revpck);
                    break;
            }
    }
    public void ParserScheduleResultMiniGame(revPacket packet)
    {
        revPck_ScheduleResultMiniGame revpck = new revPck_ScheduleResultMiniGame();
        packet.makeClass(revpck);

        var com = Managers.Procedure.CurrentComponent;
        if (com != null)
            switch(Managers.Procedure.CurrentState.name)
            {
                case "GameSchedule":
                    (com as GameSchedule).parserScheduleResultMiniGame(revpck);
                    break;
            }
    }

    public void ParserScheduleTent(revPacket packet)
    {
        revPck_Tent revpck = new revPck_Tent();
        packet.makeClass(revpck);

        var com = Managers.Procedure.CurrentComponent;
        if (com != null)
            switch (Managers.Procedure.CurrentState.name)
            {
                // The tent reply is the only one in this set routed to the "GameField" state.
                case "GameField":
                    (com as GameField).ParserScheduleTent(revpck);
                    break;
            }
    }

    public void ParserScheduleEnterManConnection(revPacket packet)
    {
        revPck_EnterManConnection revpck = new revPck_EnterManConnection();
        packet.makeClass(revpck);

        var com = Managers.Procedure.CurrentComponent;
        if (com != null)
            switch (Managers.Procedure.CurrentState.name)
            {
                // This reply and the other room replies below reach the screen only while the
                // state is "GameRoom"; arriving in another state they are parsed and then dropped.
                case "GameRoom":
                    (com as GameRoom).parserEnterManConnection(revpck);
                    break;
            }
    }

    public void ParserScheduleTalkManConnection(revPacket packet)
    {
        revPck_TalkManConnection revpck = new revPck_TalkManConnection();
        packet.makeClass(revpck);

        var com = Managers.Procedure.CurrentComponent;
        if (com != null)
            switch (Managers.Procedure.CurrentState.name)
            {
                case "GameRoom":
                    (com as GameRoom).parserTalkManConnection(revpck);
                    break;
            }
    }

    public void ParserScheduleCure(revPacket packet)
    {
        revPck_Cure revpck = new revPck_Cure();
        packet.makeClass(revpck);

        var com = Managers.Procedure.CurrentComponent;
        if (com != null)
            switch (Managers.Procedure.CurrentState.name)
            {
                case "GameRoom":
                    (com as GameRoom).parserCure(revpck);
                    break;
            }
    }

    public void ParserScheduleDiet(revPacket packet)
    {
        revPck_Diet revpck = new revPck_Diet();
        packet.makeClass(revpck);
        
        // The diet type is saved into FamilyData before the state check, so it is kept even when
        // the room screen is not open.
        Managers.FamilyData.child.byDietType = revpck.byDietType;

        var com = Managers.Procedure.CurrentComponent;
        if (com != null)
            switch (Managers.Procedure.CurrentState.name)
            {
                case "GameRoom":
                    (com as GameRoom).parserDiet(revpck);
                    break;
            }
    }

    public void ParserSchedulePocketMoney(revPacket packet)
    {
        revPck_PocketMoney revpck = new revPck_PocketMoney();
        packet.makeClass(revpck);

        var com = Managers.Procedure.CurrentComponent;
        if (com != null)
            switch (Managers.Procedure.CurrentState.name)
            {
                case "GameRoom":
                    (com as GameRoom).parserPocketMoney(revpck);
                    break;
            }
    }

    public void ParserSchedulePreaching(revPacket packet)
    {
        revPck_Preaching revpck = new revPck_Preaching();
        packet.makeClass(revpck);

        var com = Managers.Procedure.CurrentComponent;
        if (com != null)
            switch (Managers.Procedure.CurrentState.name)
            {
                case "GameRoom":
                    (com as GameRoom).parserPreaching(revpck);
                    break;
            }
    }

    public void ParserScheduleTalk(revPacket packet)
    {
        revPck_Talk revpck = new revPck_Talk();
        packet.makeClass(revpck);

        var com = Managers.Procedure.CurrentComponent;
        if (com != null)
            switch (Managers.Procedure.CurrentState.name)
            {
                case "GameRoom":
                    (com as GameRoom).parserTalk(revpck);
                    break;
            }
    }

    public void ParserMonsterKillCount(revPacket packet)
    {
        revPck_MonsterKillCount revpck = new revPck_MonsterKillCount();
        packet.makeClass(revpck);

        Managers.DebugLog("Monster Kill Count : " + revpck.dwCount);
        // The count is cast to short before it is written to the MonsterKillCount stat; no screen
        // is notified here.
        Managers.FamilyData.child.ability.SetAbility((int)Stat.MonsterKillCount, (short)revpck.dwCount);
    }

    public void ParserScheduleLove(revPacket packet)
    {
        revPck_Love revpck = new revPck_Love();
        packet.makeClass(revpck);

        var com = Managers.Procedure.CurrentComponent;
        if (com != null)
            switch (Managers.Procedure.CurrentState.name)
            {
                case "GameRoom":
                    (com as GameRoom).parserLove(revpck);
                    break;
            }
    }

    // [서버] 강제 월간스케쥴
    // (연말엔딩에 이어, 엔딩도 늦어짐) (PC, Mobile)
    public void ParserScheduleForcedDayIndex(revPacket packet)
    {
        // Once an ending index is set above zero, the day change is ignored and the packet is not
        // read at all.
        if (Managers.FamilyData.dwEndingIndex > 0)
            return;

        revPck_DayIndex revpck = new revPck_DayIndex();
        packet.makeClass(revpck);

        DateTime checkPreCurDate = Managers.FamilyData.child.curDate;

        // curDate 세팅

        GameTableStruct.CALENDAR_TABLE value = null;

        // If the day index has no calendar row, curDate keeps its old value, but the four flags
        // below are still recomputed against it.
        if(Managers.table.m_tbl_Calendar.TryGetValue(revpck.dwDayIndex, out value))
        {
            Managers.FamilyData.child.curDate = new DateTime(value.wYear, value.byMonth, value.byDay);
        }


        // 이자, 용돈, 가르침, 연애
        DateTime checkDate;

        // A flag is false once curDate has reached the month after its stored date, or any later
        // year, and true otherwise. Example: communicationDate 2020-03-15 and curDate 2020-04-01
        // give checkDate April 2020; the years match and 4 <= 4, so false. With curDate
        // 2020-03-20, 4 <= 3 fails, so true. December 2019 against January 2020 is false through
        // the year test.
        checkDate = Managers.FamilyData.child.communicationDate.AddMonths(1);
        Managers.FamilyData.child.bCommunication = (Managers.FamilyData.child.communicationDate.Year < Managers.FamilyData.child.curDate.Year || (checkDate.Year == Managers.FamilyData.child.curDate.Year && checkDate.Month <= Managers.FamilyData.child.curDate.Month)) ? false : true;

        // The same month rule is applied to pocket money, preaching and man connection, each
        // against its own stored date.
        checkDate = Managers.FamilyData.child.moneyDate.AddMonths(1);
        Managers.FamilyData.child.bPocketMoney = (Managers.FamilyData.child.moneyDate.Year < Managers.FamilyData.child.curDate.Year || (checkDate.Year == Managers.FamilyData.child.curDate.Year && checkDate.Month <= Managers.FamilyData.child.curDate.Month)) ? false : true;

        checkDate = Managers.FamilyData.child.preachingDate.AddMonths(1);
        Managers.FamilyData.child.bPreaching = (Managers.FamilyData.child.preachingDate.Year < Managers.FamilyData.child.curDate.Year || (checkDate.Year == Managers.FamilyData.child.curDate.Year && checkDate.Month <= Managers.FamilyData.child.curDate.Month)) ? false : true;

        checkDate = Managers.FamilyData.child.manConnectionDate.AddMonths(1);
        Managers.FamilyData.child.bManConnection = (Managers.FamilyData.child.manConnectionDate.Year < Managers.FamilyData.child.curDate.Year || (checkDate.Year == Managers.FamilyData.child.curDate.Year && checkDate.Month <= Managers.FamilyData.child.curDate.Month)) ? false : true;

        // 명절 월 체크
        if (Managers.FamilyData.child.curDate.Month == 10)
        {
            // bFestivalMonth is raised only on October 1st when age is above 10; this method never
            // clears it.
            if (Managers.FamilyData.child.curDate.Day == 1)
            {
                if (Managers.FamilyData.child.age > 10)
                {
                    Managers.FamilyData.bFestivalMonth = true;
                }
            }
        }

        // AgeCheck is called last, after curDate and the four flags are set.
        AgeCheck();
    }

    public void ParserScheduleRestMenu(revPacket packet)
    {
        revPck_RestMenu revpck = new revPck_RestMenu();
        packet.makeClass(revpck);

        var com = Managers.Procedure.CurrentComponent;
        if (com != null)
            switch (Managers.Procedure.CurrentState.name)
            {
                case "GameRoom":
                    (com as GameRoom).parserScheduleRest(revpck);
                    break;
            }
    }

    // 피에로 맥스 카운트
    public void ParserPierroCount(revPacket packet)
    {
        Managers.DebugLog("ParserPierroCount");

        revPck_PierroCount revpck = new revPck_PierroCount();
        packet.makeClass(revpck);

        Managers.FamilyData.child.pierroCount = (int)revpck.sPierroCount;
    }

    public void ParserScheduleState(revPacket packet)
    {
        Managers.DebugLog("ParserScheduleState");
        // While the festival UI is active the packet is returned unread, so its sick, bad and love
        // states are not applied.
        if (UIManager.Inst.ngFestival.gameObject.activeSelf == true)
        {
            return;
        }

        revPck_ScheduleState revpck = new revPck_ScheduleState();
        packet.makeClass(revpck);

        // The three states are stored before the entity lookup, so FamilyData changes even when no
        // own entity exists.
        Managers.FamilyData.child.Disease = revpck.bySickState;
        Managers.FamilyData.child.Misdeed = revpck.byBadState;
        Managers.FamilyData.child.Love = revpck.byLoveState;

        EntityMyself ngMyself = EntityMgr.Instance.GetEntityMySelf();

        if (null != ngMyself)
        {
            // The character's state is refreshed only when bSaveStatusUpdate is false; otherwise
            // only the stored values change.
            if(ngMyself.bSaveStatusUpdate == false)
            {
                ngMyself.SetCharacterState();
                ngMyself.OnCharacterStateChanged();
            }            
        }
    }
    // 피에로 체크 & 보상
    public void ParserSchedulePrince(revPacket packet)
    {
        Managers.DebugLog("ParserSchedulePrince");

        revPck_Prince revpck = new revPck_Prince();
        packet.makeClass(revpck);

        Component ngCurrentComp = Managers.Procedure.CurrentComponent;

        if (ngCurrentComp != null)
        {
            // Same GameRoom-only routing as the other room replies, written with a named local.
            switch (Managers.Procedure.CurrentState.name)
            {
                case "GameRoom":
                    GameRoom ngGameRoom = ngCurrentComp as GameRoom;
                    ngGameRoom.parserPrince(revpck);
                    break;
            }
        }
    }

    // 급료 고정 임금
    public void ParserScheduleSalary(revPacket packet)
    {
        Managers.DebugLog("ParserScheduleSalary");

        revPck_Salary revpck = new revPck_Salary();
        packet.makeClass(revpck);

        Component ngCurrentComp = Managers.Procedure.CurrentComponent;

        if(ngCurrentComp != null)
        {
            switch(Managers.Procedure.CurrentState.name)
            {
                case "GameRoom":
                    GameRoom ngGameRoom = ngCurrentComp as GameRoom;
                    ngGameRoom.parserSalary(revpck);
                    break;
            }
        }
    }

    // 공헌도 리스트
    public void ParserScheduleContribution(revPacket packet)
    {
        Managers.DebugLog("ParserScheduleContribution");

        revPck_ScheduleContribution revpck = new revPck_ScheduleContribution();
        packet.makeClass(revpck);

        var com = Managers.Procedure.CurrentComponent;
        if (com != null)
            switch (Managers.Procedure.CurrentState.name)
            {
                case "GameRoom":
                    (com as GameRoom).parserContribution(revpck);
                    break;
            }
    }

    public void ParserScheduleFamilyRank(revPacket packet)
    {
        Managers.DebugLog("ParserScheduleFamilyRank");
        revPck_ScheduleFamilyRank revpck = new revPck_ScheduleFamilyRank();
        packet.makeClass(revpck);

        Managers.DebugLog("현재 가문랭킹 : " + revpck.byRank);

        // A new rank is stored only if the family table has a row for it, and the job and
        // education grades come from that row. bFamilyRankUp is set on any change, even if the
        // lookup fails and FamilyRank stays the same. Example: stored 3, packet 4 with a row gives
        // rank 4 and sets the flag; packet 3 changes nothing.
        if (Managers.FamilyData.FamilyRank != revpck.byRank)
        {
            GameTableStruct.PMO_FAMILY_TABLE value = null;
            if (Managers.table.m_tbl_Family.TryGetValue(revpck.byRank, out value))
            {
                Managers.FamilyData.FamilyRank = revpck.byRank;
                Managers.FamilyData.albaRank = value.bJobGrade;
                Managers.FamilyData.eduRank = value.bEduGrade;
            }

            Managers.FamilyData.bFamilyRankUp = true;
        }
    }

    public void ParserScheduleMonthlyStamina(revPacket packet)
    {
        Managers.DebugLog("ParserScheduleMonthlyStamina");
        revPck_ScheduleMonthlyStamina revpck = new revPck_ScheduleMonthlyStamina();
        packet.makeClass(revpck);

        Managers.DebugLog("월간 체력변화량 : " + revpck.nValue);

        if (revpck.nValue != 0)      // nValue가 0이면 들어가지 않음. 이전의 값이 사용됨.
        {
            // The Stamina entry is replaced by a fresh one-item list under the Cons category, not
            // appended to, so only the latest monthly change is kept.
            List<MonthlyStat> tmpList = new List<MonthlyStat>();
            tmpList.Add(new MonthlyStat((int)MonthlyStatCategory.Cons, (short)revpck.nValue));

            if (Managers.FamilyData.child.monthlyStatContainer.ContainsKey(MonthlyStatType.Stamina) == false)
                Managers.FamilyData.child.monthlyStatContainer.Add(MonthlyStatType.Stamina, tmpList);
            else
                Managers.FamilyData.child.monthlyStatContainer[MonthlyStatType.Stamina] = tmpList;
        }
    }

    public void ParserScheduleAuto(revPacket packet)
    {
        // Only logs; the packet body is not read. ParserScheduleAutoLoad below does the same.
        Managers.DebugLog("ParserScheduleAuto");
    }

    public void ParserScheduleAutoLoad(revPacket packet)
    {
        Managers.DebugLog("ParserScheduleAutoLoad");
    }

    public void ParserScheduleLoveResult(revPacket packet)
    {
        Managers.DebugLog("ParserScheduleLoveResult");

        revPck_ScheduleLoveResult revpck = new revPck_ScheduleLoveResult();
        packet.makeClass(revpck);

        // Only the result byte is passed to the room, not the whole packet object.
        var com = Managers.Procedure.CurrentComponent;
        if (com != null)
            switch (Managers.Procedure.CurrentState.name)
            {
                case "GameRoom":
                    (com as GameRoom).parserLoveResult(revpck.byResult);
                    break;
            }
    }

    public void ParserScheduleEndingGradeCount(revPacket packet)
    {
        Managers.DebugLog("ParserScheduleEndingGradeCount");

        revPck_ScheduleEndingGradeCount revpck = new revPck_ScheduleEndingGradeCount();
        packet.makeClass(revpck);

        // Copies the bonus stat, the S to D grade counts and the best ending's grade, index and
        // score into FamilyData; no screen is notified.
        Managers.FamilyData.dwBonusStat = revpck.dwBounsStat;
        Managers.FamilyData.wCountS = revpck.wCountS;
        Managers.FamilyData.wCountA = revpck.wCountA;
        Managers.FamilyData.wCountB = revpck.wCountB;
        Managers.FamilyData.wCountC = revpck.wCountC;
        Managers.FamilyData.wCountD = revpck.wCountD;
        Managers.FamilyData.highistEndingGrade = revpck.byEndingGrade;
        Managers.FamilyData.highistEndingIndex = revpck.dwEndingIndex;
        Managers.FamilyData.highistEndingScore = revpck.dwScore;
    }

    public void ParserScheduleObject(revPacket packet)
    {
        // Fields are read raw in wire order: handle, table ID, then status. Reordering these reads
        // misreads every field after the change.
        int npcHandle = packet.ReadDWORD();
        int tableID = packet.ReadDWORD();
        byte status = packet.ReadBYTE();

        // If the entity already exists, its status is applied now, and only when it is an
        // EntityNpc. Otherwise the handle, table ID and status are queued in readyNpcList instead.
        if (EntityMgr.Instance.ObjectMgr.ContainsKey(npcHandle) == true)
        {
            EntityNpc entityNpc = EntityMgr.Instance.ObjectMgr[npcHandle] as EntityNpc;
            if (entityNpc != null)
                entityNpc.SetNpcObjStatus(status);
        }
        else
        {
            EntityMgr.Instance.readyNpcList.Add(new EntityMgr.ObjectNpcInfo(npcHandle, tableID, status));
        }
    }

    public void ParserScheduleMeetMonster(revPacket packet)
    {
        // 레벨 0이면 어떤 타입이든 다화면 닫음?
        byte dwLv = packet.ReadBYTE();

        // Level 0 ends the current dialog and the stored callback is not run. Any other level runs
        // the callback if one was registered.
        if(dwLv == 0)
        {
            EventScript.DialogEnd();
        }
        else
        {
            if (funcMeetMonster != null)
                funcMeetMonster.Invoke();
        }

        // The callback and the flag are cleared on every reply, so each registered callback runs
        // at most once.
        funcMeetMonster = null;
        Managers.FamilyData.bfuncMeetMob = false;
    }

    public void sendScheduleMeetMonster(int dwTableID, FunctionMeetMonster funcMeetMob = null)
    {
        // During the first-status tutorial battle the request is skipped, and neither the callback
        // nor the flag is stored.
        if (Managers.FamilyData.IsTutorial(TutorialStep.Tutorial_FirstStatus))
        {
            if (Managers.FamilyData.IsTutorialBattle)
                return;
        }

        sendPacket packet = new sendPacket(0x1d, 0x3d);
        
        packet.InsertDWORD(dwTableID);

        SendPck(packet.Data);

        // The callback is stored after the send and replaces any earlier one still waiting; a null
        // argument leaves none.
        funcMeetMonster = funcMeetMob;
        Managers.FamilyData.bfuncMeetMob = true;
    }

    public void ParserMonthlySchedule(revPacket packet)
    {
        Managers.DebugLog("ParserMonthlySchedule");

        revPck_MonthlySchedule revpck = new revPck_MonthlySchedule();
        packet.makeClass(revpck);

        // The three monthly slots are overwritten as received; dwCurSchedule is not touched here.
        Managers.FamilyData.dwSchedule1 = revpck.dwSchedule1;
        Managers.FamilyData.dwSchedule2 = revpck.dwSchedule2;
        Managers.FamilyData.dwSchedule3 = revpck.dwSchedule3;

        Managers.DebugLog("dwSchedule 1 : " + revpck.dwSchedule1);
        Managers.DebugLog("dwSchedule 2 : " + revpck.dwSchedule2);
        Managers.DebugLog("dwSchedule 3 : " + revpck.dwSchedule3);
    }

    public void ParserDoNextSchedule(revPacket packet)
    {
        Managers.DebugLog("ParserDoNextSchedule");

        revPck_DoNextSchedule revpck = new revPck_DoNextSchedule();
        packet.makeClass(revpck);


        // byIndex picks which of the three slots takes the new schedule, which also becomes
        // dwCurSchedule. Any value other than 1, 2 or 3 changes no slot, but the fade below still
        // starts.
        switch (revpck.byIndex)
        {
            case 1:
                Managers.FamilyData.dwSchedule1 = revpck.dwScheduleAfter;
                Managers.FamilyData.dwCurSchedule = revpck.dwScheduleAfter;
                Managers.DebugLog("dwSchedule 1 (Before) : " + revpck.dwScheduleBefore);
                Managers.DebugLog("dwSchedule 1 (After) : " + revpck.dwScheduleAfter);
                break;
            case 2:
                Managers.FamilyData.dwSchedule2 = revpck.dwScheduleAfter;
                Managers.FamilyData.dwCurSchedule = revpck.dwScheduleAfter;
                Managers.DebugLog("dwSchedule 2 (Before) : " + revpck.dwScheduleBefore);
                Managers.DebugLog("dwSchedule 2 (After) : " + revpck.dwScheduleAfter);
                break;
            case 3:
                Managers.FamilyData.dwSchedule3 = revpck.dwScheduleAfter;
                Managers.FamilyData.dwCurSchedule = revpck.dwScheduleAfter;
                Managers.DebugLog("dwSchedule 3 (Before) : " + revpck.dwScheduleBefore);
                Managers.DebugLog("dwSchedule 3 (After) : " + revpck.dwScheduleAfter);
                break;
        }

        UIManager.Inst.ngEventFade.SceneInfoStart();

        // Both bounds are exclusive. Example: 25000 and 65000 turn the schedule scene info on,
        // while 10000, 30000 and 60000 do not.
        if (true == (revpck.dwScheduleAfter > 10000 && revpck.dwScheduleAfter < 30000)
            || true == (revpck.dwScheduleAfter > 60000 && revpck.dwScheduleAfter < 70000))
        {
            UIManager.Inst.ngEventFade.SetScheduleSceneInfo(true);
        }
    }
    public void ParserMonthlyScheduleResult(revPacket packet)
    {
        Managers.DebugLog("ParserMonthlyScheduleResult");

        revPck_MonthlyScheduleResult revpck = new revPck_MonthlyScheduleResult();
        packet.makeClass(revpck);

        Managers.DebugLog("pck.byResult(월간스케쥴) : " + revpck.byResult);

        // On byResult 1 the next schedule is requested first, then monthData is refreshed through
        // the ref argument. Any other value only logs an error.
        if (revpck.byResult == 1)
        {
            sendDoNextSchedule();
            MonthData.CurrentMonthData(ref Managers.FamilyData.child.monthData);
        }
        else
        {
            Managers.DebugLogError("Monyhly Schedule Error");
        }
    }

    public void ParserBattleTrainingFlag(revPacket packet)
    {
        // Six bytes in fixed wire order: five stage values, then the max area.
        Managers.FamilyData.byStage1 = packet.ReadBYTE();
        Managers.FamilyData.byStage2 = packet.ReadBYTE();
        Managers.FamilyData.byStage3 = packet.ReadBYTE();
        Managers.FamilyData.byStage4 = packet.ReadBYTE();
        Managers.FamilyData.byStage5 = packet.ReadBYTE();
        Managers.FamilyData.byMaxArea = packet.ReadBYTE();
    }

    ////

    public void sendScheduleEnterManConnection(sendPck_EnterManConnection data)
    {
        SendPacket("sendScheduleEnterManConnection",
            0x1d,
            0x0d,
            data);
    }

    public void sendScheduleTalkManConnection(sendPck_TalkManConnection data)
    {
        SendPacket("sendScheduleTalkManConnection",
            0x1d,
            0x10,
            data);
    }

    public void sendScheduleCure()
    {
        // No payload; only the command pair 0x1d/0x11 is sent.
        SendPacket("sendScheduleCure",
            0x1d,
            0x11);
    }

    public void sendScheduleContribution()
    {
        SendPacket("sendScheduleContribution",
            0x1d,
            0x31);
    }
    public void sendScheduleDiet(sendPck_Diet data)
    {
        // The diet type is added to the log label only; the payload carries the data.
        SendPacket("sendScheduleDiet: Diet Type : " + data.byDietType,
            0x1d,
            0x12,
            data);
    }

    public void sendSchedulePocketMoney(sendPck_PocketMoney data)
    {
        SendPacket("sendSchedulePocketMoney",
            0x1d,
            0x13,
            data);
    }

    public void sendSchedulePreaching(sendPck_Preaching data)
    {
        SendPacket("sendSchedulePreaching",
            0x1d,
            0x14,
            data);
    }

    public void sendScheduleTalk(sendPck_Talk data)
    {
        SendPacket("sendScheduleTalk",
            0x1d,
            0x15,
            data);
    }

    public void sendScheduleLove(sendPck_Love data)
    {
        SendPacket("sendScheduleLove",
            0x1d,
            0x1c,
            data);
    }

    public void sendScheduleRestMenu(sendPck_ScheduleRestMenu data)
    {
        SendPacket("sendScheduleRestMenu",
            0x1d,
            0x24,
            data);
    }

    public void sendSchedulePrince(sendPck_SchedulePrince data)
    {
        SendPacket("sendSchedulePrince",
            0x1d,
            0x27,
            data);
    }

    public void sendScheduleSalary(sendPck_ScheduleSalary data)
    {
        SendPacket("sendScheduleSalary",
            0x1d,
            0x28,
            data);
    }

    public void sendScheduleDataLoad()
    {
        // The data load and data get requests are bare command pairs, 0x36 and 0x37, with no
        // payload.
        SendPacket("sendScheduleDataLoad",
            0x1d,
            0x36);
    }

    public void sendScheduleDataGet()
    {
        SendPacket("sendScheduleDataGet",
            0x1d,
            0x37);
    }

    public void sendItemImAutoSchedule()
    {
        // The two item auto-schedule requests use 0x59 as the first value instead of 0x1d.
        SendPacket("sendItemImAutoSchedule",
            0x59,
            0x31);
    }

    public void sendItemAutoScheduleRollBack()
    {
        SendPacket("sendItemAutoScheduleRollBack",
            0x59,
            0x32);
    }

    public void sendScheduleBodyUp()
    {
        SendPacket("sendScheduleBodyUp",
            0x1d,
            0x29);
    }

    public void sendScheduleBattleTrainingState(sendPck_BattleTrainingState data)
    {
        // The battle state is added to the log label only.
        SendPacket("sendScheduleBattleTrainingState: " + data.byBattleState,
            0x1d,
            0x17,
            data);
    }

    public void sendScheduleFirstTalk(sendPck_FirstTalk data)
    {
        SendPacket("sendScheduleFirstTalk",
            0x1d,
            0x19,
            data);
    }

    public void sendScheduleTent(sendPck_Tent data)
    {
        SendPacket("ParserScheduleTent",
            0x1d,
            0x1a,
            data);
    }

    public void sendScheduleTentReturn(short sSlot)
    {
        // Wraps the slot in sendPck_TentReturn so callers pass just the slot number.
        sendPck_TentReturn pck = new sendPck_TentReturn();

        pck.sSlot = sSlot;

        SendPacket("sendScheduleTentReturn",
            0x1d,
            0x1b,
            pck);
    }

    public void sendScheduleBattleTrainingStart(sendPck_BattleTrainingStart data)
    {
        SendPacket("sendScheduleBattleTrainingStart",
            0x1d,
            0x1d,
            data);
    }
}
