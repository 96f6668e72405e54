/*
 * Keeps the client-side quest state for a Unity game: active quests and their sub-goals,
 * main-quest slots, normal (system) events, completed quest and ending ids, and queues of rewards
 * and tutorial dialogs waiting to be shown. Static Parser* methods take server packets, build or
 * update QuestData entries from the quest and normal-event tables, and push completions into the
 * reward queues. Update, called from outside, empties those queues into the reward panel and
 * tutorial dialogs only when the room or field state allows it, and expires pending activation
 * requests. CheckQuestList and CheckBattleTranningQuestList scan the quest table, run the numbered
 * Check methods by reflection as start conditions, and ask the server to activate quests that
 * qualify.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

public class QuestManager
{

	/// <summary>
	/// Set by CheckTutorialQuest when a tutorial quest is seen; while true,
	/// CheckAndShowResultMessageBox may hold back the reward for quest 6 until the player is in the
	/// ROOM_DORITORY zone.
	/// </summary>
	public bool IsTutorial = false;
	/// <summary>
	/// When true, CheckQuestList returns at once; this file only reads it.
	/// </summary>
	public bool IsEnding = false;

	//튜토리얼
	string szTutorial;

	/// <summary>
	/// Active quests, main-quest slots and normal events share this list and are told apart by
	/// bMainQuest and bNormalEvent. The same dwQuestID can appear once as a normal event and once
	/// otherwise, which is why most lookups also match on bNormalEvent.
	/// </summary>
	public List<QuestData> questData = new List<QuestData>();

	/// <summary>
	/// Ids of finished quests, rebuilt from bit fields by ParserCompletedQuest and extended by
	/// CompleteQuest; CheckQuestList skips any table row whose key is here, and Check1 tests
	/// membership.
	/// </summary>
	public HashSet<int> completedQuest = new HashSet<int>();

	/// <summary>
	/// Ending ids decoded by InsertCompletedEnding, kept without duplicates, and read by Check4.
	/// </summary>
	public List<int> completedEnding = new List<int>();

	/// <summary>
	/// These static accessors reach the instance held at Managers.eventMgr.m_QusetMgr, so code that
	/// mixes them with instance fields assumes this object is that registered instance.
	/// </summary>
	public static List<QuestData> questDataList
	{
		get { return Managers.eventMgr.m_QusetMgr.questData; }
	}

	public static List<QuestDelayInfo> questDelayDataList
	{
		get { return Managers.eventMgr.m_QusetMgr.questDelayList; }
	}

	public static HashSet<int> completedQuestDataList
	{
		get { return Managers.eventMgr.m_QusetMgr.completedQuest; }
	}

	public static QuestManager Instans
	{
		get { return Managers.eventMgr.m_QusetMgr; }
	}

	/// <summary>
	/// One pending reward: idx is the quest or normal-event index, dwQuestType is filled from the
	/// quest table by CompleteQuest, and bShow records that the completion notice was already
	/// posted so a later pass can open the reward panel.
	/// </summary>
	public class QuestRewardInfo
	{
		public int idx;

		public int dwQuestType;

		public bool bShow;

		public QuestRewardInfo(int idx)
		{
			this.idx = idx;
			bShow = false;
		}
	}

	/// <summary>
	/// questRewardQueue holds non-battle completions and battleQuestRewardQueue holds quests whose
	/// table type is 5; CheckAndShowResultMessageBox drains them according to the current game
	/// state.
	/// </summary>
	public Queue<QuestRewardInfo> questRewardQueue = new Queue<QuestRewardInfo>();
	public Queue<QuestRewardInfo> battleQuestRewardQueue = new Queue<QuestRewardInfo>();

	/// <summary>
	/// Rewards of finished normal events, queued by ParserEventComplete and shown only in the game
	/// room.
	/// </summary>
	public Queue<QuestRewardInfo> normalQuestRewardQueue = new Queue<QuestRewardInfo>();

	/// <summary>
	/// Tutorial dialog keys of the form Tutorial_&lt;questIndex&gt;, held without duplicates and
	/// played one per call by PlucshTutorialEventDialog.
	/// </summary>
	public Queue<string> tutorialQuestQueue = new Queue<string>();

	//진행중인 액티브 이벤트 컨테이너
	public class QuestDelayInfo
	{
		public int dwIndex;
		public float fTime;

		/// <summary>
		/// Stamps creation with Time.time so UpdateQuestDelayList can drop the entry once more than
		/// 5 seconds have passed.
		/// </summary>
		public QuestDelayInfo(int dwIndex)
		{
			this.dwIndex = dwIndex;
			fTime = Time.time;
		}
	}

	/// <summary>
	/// Quest indexes already sent for activation; CheckQuestList will not send the same index again
	/// while it is listed here.
	/// </summary>
	public List<QuestDelayInfo> questDelayList = new List<QuestDelayInfo>();

	#region 퀘스트 조건 체크 함수


	/**
	 * qValue1: Value1 Index or Type
	 * qValue2: Value2 Index or Type
	 */

	public bool Check1(int value1, int value2)
	{
		//qValue1: QuestIndex
		//qValue2: CompleteType

		if (completedQuestDataList.Contains(value2))
			return true;

		// Check1 reads only value2 and is true when that id is in completedQuest.
		return false;
	}

	/// <summary>
	/// True only when the family's endingDaughterCount equals value2 exactly; value1 is ignored.
	/// </summary>
	public bool Check2(int value1, int value2)
	{
		//qValue1: X
		//qValue2: DaughterCount

		if (Managers.FamilyData.endingDaughterCount == value2)
			return true;

		return false;
	}

	public bool Check3(int value1, int value2)
	{
		//qValue1: X
		//qValue2: EndingType
		//End Grop Type1~4
		byte i = TableHelper.GetEndingGrop(Managers.FamilyData.child.endingid);

		// An ending group of 0 never matches, so value2 of 0 always yields false. Example: group 3
		// with value2 3 returns true.
		if (0 != i)
			if (i == value2)
				return true;

		return false;
	}

	/// <summary>
	/// True as soon as any recorded ending has a grade type at or below value2; with no completed
	/// endings it returns false. Example: grades 4 then 2 with value2 3: 4 is skipped and 2 returns
	/// true.
	/// </summary>
	public bool Check4(int value1, int value2)
	{
		//qValue1: X
		//qValue2: EndingType
		//엔딩 등급 중복달성 체크

		foreach (int dwEndingId in completedEnding)
		{
			byte endingType = TableHelper.GetEndingGradeType(dwEndingId);

			if (endingType > value2)
				continue;
			else
				return true;
		}

		return false;
	}

	/// <summary>
	/// True when the child's age is at least value2.
	/// </summary>
	public bool Check5(int value1, int value2)
	{
		//qValue1: X
		//qValue2: EndHappenAge
		// 게임 시작시에 체크
		if (Managers.FamilyData.child.age >= value2)
			return true;

		return false;
	}

	public bool Check6(int value1, int value2)
	{
		//qValue1: AbilityIndex
		//qValue2: Minimum

		object data = Managers.FamilyData.child.ability.GetAbility(value1);

		if (null != data)
			if ((short)data == value2)
				return true;
			else
				return false;

		return false;
	}

	/// <summary>
	/// Same test as Check6: the ability must equal value2.
	/// </summary>
	public bool Check7(int value1, int value2)
	{
		//qValue1: AbilityIndex
		//qValue2: Minimum

		object data = Managers.FamilyData.child.ability.GetAbility(value1);

		if (null != data)
			if ((short)data == value2)
				return true;
			else
				return false;

		return false;
	}

	/// <summary>
	/// True when the ability at index value1 is at least value2.
	/// </summary>
	public bool Check8(int value1, int value2)
	{
		//qValue1: AbilityIndex
		//qValue2: Minimum

		object data = Managers.FamilyData.child.ability.GetAbility(value1);

		if (null != data)
			if ((short)data >= value2)
				return true;
			else
				return false;

		return false;
	}

	/// <summary>
	/// True when the ability at index value1 is at most value2.
	/// </summary>
	public bool Check9(int value1, int value2)
	{
		//qValue1: AbilityIndex
		//qValue2: Maximum

		object data = Managers.FamilyData.child.ability.GetAbility(value1);

		if (null != data)
			if ((short)data <= value2)
				return true;
			else
				return false;

		return false;
	}

	/// <summary>
	/// The zone checks split sCurZoneID into its thousands part (zone / 1000) and hundreds digit
	/// (zone / 100 % 10) and ignore both arguments. Check10 to Check21 cover thousands part 0 to 3
	/// with hundreds digit 0, then 1, then 2. Example: zone 1205 gives 1 and 2, so only Check19 is
	/// true.
	/// </summary>
	public bool Check10(int value1, int value2)
	{
		//qValue1: 1st function house 1st room
		//qValue2: X
		int z_Type1 = Managers.Procedure.sCurZoneID / 1000;
		int z_Type2 = Managers.Procedure.sCurZoneID / 100 % 10;

		if (0 == z_Type1)
		if (0 == z_Type2)
			return true;

		return false;
	}

	public bool Check11(int value1, int value2)
	{
		//qValue1: 2nd function house 1st room
		//qValue2: X
		int z_Type1 = Managers.Procedure.sCurZoneID / 1000;
		int z_Type2 = Managers.Procedure.sCurZoneID / 100 % 10;

		if (1 == z_Type1)
		if (0 == z_Type2)
			return true;

		return false;
	}

	public bool Check12(int value1, int value2)
	{
		//qValue1: 3rd facility house 1st room
		//qValue2: X
		int z_Type1 = Managers.Procedure.sCurZoneID / 1000;
		int z_Type2 = Managers.Procedure.sCurZoneID / 100 % 10;

		if (2 == z_Type1)
		if (0 == z_Type2)
			return true;

		return false;
	}

	public bool Check13(int value1, int value2)
	{
		//qValue1: 4th facility house 1st room
		//qValue2: X
		int z_Type1 = Managers.Procedure.sCurZoneID / 1000;
		int z_Type2 = Managers.Procedure.sCurZoneID / 100 % 10;

		if (3 == z_Type1)
		if (0 == z_Type2)
			return true;

		return false;
	}

	public bool Check14(int value1, int value2)
	{
		//qValue1: 1st function house 2nd room
		//qValue2: X
		int z_Type1 = Managers.Procedure.sCurZoneID / 1000;
		int z_Type2 = Managers.Procedure.sCurZoneID / 100 % 10;

		if (0 == z_Type1)
		if (1 == z_Type2)
			return true;

		return false;
	}

	public bool Check15(int value1, int value2)
	{
		//qValue1: 2nd function house 2nd room
		//qValue2: X
		int z_Type1 = Managers.Procedure.sCurZoneID / 1000;
		int z_Type2 = Managers.Procedure.sCurZoneID / 100 % 10;

		if (1 == z_Type1)
		if (1 == z_Type2)
			return true;

		return false;
	}

	public bool Check16(int value1, int value2)
	{
		//qValue1: 3rd function house 2nd room
		//qValue2: X
		int z_Type1 = Managers.Procedure.sCurZoneID / 1000;
		int z_Type2 = Managers.Procedure.sCurZoneID / 100 % 10;

		if (2 == z_Type1)
		if (1 == z_Type2)
			return true;

		return false;
	}

	public bool Check17(int value1, int value2)
	{
		//qValue1: 4th function house 2nd room
		//qValue2: X
		int z_Type1 = Managers.Procedure.sCurZoneID / 1000;
		int z_Type2 = Managers.Procedure.sCurZoneID / 100 % 10;

		if (3 == z_Type1)
		if (1 == z_Type2)
			return true;

		return false;
	}

	public bool Check18(int value1, int value2)
	{
		//qValue1: 1st function house 3rd room
		//qValue2: X
		int z_Type1 = Managers.Procedure.sCurZoneID / 1000;
		int z_Type2 = Managers.Procedure.sCurZoneID / 100 % 10;

		if (0 == z_Type1)
		if (2 == z_Type2)
			return true;

		return false;
	}

	public bool Check19(int value1, int value2)
	{
		//qValue1: 2nd function house 3rd room
		//qValue2: X
		int z_Type1 = Managers.Procedure.sCurZoneID / 1000;
		int z_Type2 = Managers.Procedure.sCurZoneID / 100 % 10;

		if (1 == z_Type1)
		if (2 == z_Type2)
			return true;

		return false;
	}

	public bool Check20(int value1, int value2)
	{
		//qValue1: 3rd function house 3rd room
		//qValue2: X
		int z_Type1 = Managers.Procedure.sCurZoneID / 1000;
		int z_Type2 = Managers.Procedure.sCurZoneID / 100 % 10;

		if (2 == z_Type1)
		if (2 == z_Type2)
			return true;

		return false;
	}

	public bool Check21(int value1, int value2)
	{
		//qValue1: 4th function house 3rd room
		//qValue2: X
		int z_Type1 = Managers.Procedure.sCurZoneID / 1000;
		int z_Type2 = Managers.Procedure.sCurZoneID / 100 % 10;

		if (3 == z_Type1)
		if (2 == z_Type2)
			return true;

		return false;
	}

	/// <summary>
	/// True when FamilyRank is at least value2.
	/// </summary>
	public bool Check22(int value1, int value2)
	{
		//qValue1: X
		//qValue2: FamilyRank
		if (Managers.FamilyData.FamilyRank >= value2)
			return true;

		return false;
	}

	/// <summary>
	/// Always false, so a quest listing start type 23 can never qualify in CheckQuestList or
	/// CheckBattleTranningQuestList.
	/// </summary>
	public bool Check23(int value1, int value2)
	{
		return false;
	}

	#endregion

	#region call when game goes inGame

	/// <summary>
	/// Adds a normal event only when no normal-event entry with this index exists, so repeated
	/// packets are ignored. New entries go to the front of questData, and nothing is added when
	/// NormalEventReadTable returns false.
	/// </summary>
	public void AddNewNormalEvent(int idx, DateTime startDate, DateTime endDate)
	{
		QuestData qd = questData.Find(_qd => _qd.dwQuestID == idx && _qd.bNormalEvent == true);

		if (qd == null)
		{
			qd = new QuestData();

			qd.dwQuestID = idx;

			qd.bNormalEvent = true;

			//NormalEventReadTable에서 셋팅한 값이라면 false;
			if (NormalEventReadTable(idx, ref qd, startDate, endDate) == true)
				questData.Insert(0, qd);
		}
	}

	/// <summary>
	/// When no entry matches, Find yields null and Remove leaves the list unchanged.
	/// </summary>
	public void RemoveNormalEvent(int idx)
	{
		QuestData qd = questData.Find(_qd => _qd.dwQuestID == idx && _qd.bNormalEvent == true);

		bool bRemove = questData.Remove(qd);
	}

	/// <summary>
	/// Event types 10 and 11 only call MEventSalesPromotion.SetEvent or MEventEnding.SetEvent and
	/// return false, so no quest entry is created for them. Other types get up to three rewards,
	/// skipping type 0, and a single sub-goal whose target count comes from bEventCount2. A missing
	/// table row is logged and returns false.
	/// </summary>
	bool NormalEventReadTable(int idx, ref QuestData qd, DateTime startDate, DateTime endDate)
	{
		GameTableStruct.NORMALEVENT_TABLE data;

		if (Managers.table.m_tbl_NormalEvent.TryGetValue(idx, out data))
		{

			if (data.bEventType1 == 10 || data.bEventType1 == 11)
			{
				//bEventType1 == 10 세일 프로모션
				//bEventType2 == 할인업적 달성 타입
				//bEventType3 == 할인업적 달성 값
				if (data.bEventType1 == 10)
				{
					MEventSalesPromotion.SetEvent( startDate , endDate , data );
				}

				//bEventType1 == 11 패밀리 단체 엔딩
				if (data.bEventType1 == 11)
				{
					MEventEnding.SetEvent();
				}

				//테이블에서 읽은 리워드 데이터 넣지 않아도 될 사항만 있다면 FALSE 리턴;
				return false;
			}
			else
			{
				//리워드 넣어준다.
				if (data.dERType1 != 0)
					qd.rewardData.Add(new QuestData.RewardData((byte)data.dERType1, (int)data.dEReword1, (int)data.dERCount1));

				if (data.dERType2 != 0)
					qd.rewardData.Add(new QuestData.RewardData((byte)data.dERType2, (int)data.dEReword2, (int)data.dERCount2));

				if (data.dERType3 != 0)
					qd.rewardData.Add(new QuestData.RewardData((byte)data.dERType3, (int)data.dEReword3, (int)data.dERCount3));
			}

			qd.name = data.szEventName;
			qd.bNew = true;
			qd.dwRuby = 0;
			qd.byQuestType = 0;

			//세부 내용
			QuestData.QuestSubData qsd = new QuestData.QuestSubData();
			// The name is cut by ConvertName: a 20-character text keeps its first 15 characters
			// plus "...".
			qsd.name = "1. " + data.szEventName;
			qsd.name = ConvertName(qsd.name, 14);
			qsd.dwEventIndex = idx;
			qsd.bNormalEvent = true;
			qsd.szExplainPurpose = data.szEInfo;
			qsd.dwEventType1 = data.bEventType1;
			qsd.dwEventType2 = data.bEventType2;

			qsd.bImmediateComplete = false;
			qsd.MaxValue = data.bEventCount2;
			qd.questSubData.Add(qsd);

			return true;
		}

		Managers.DebugLog(idx + " Quest is  not exist");

		return false;
	}

	/// <summary>
	/// A year of 0 leaves the date at DateTime's default value. UpdateQuest(0) runs after each
	/// event rather than once at the end.
	/// </summary>
	public static void ParserEventList(revPck_SystemEventList pck)
	{
		foreach (SystemEventInfoDate eventInfo in pck.systemEventInfoDate)
		{
			DateTime startDate = new DateTime();
			DateTime endDate = new DateTime();

			if( eventInfo.startYear != 0 )
				startDate = new DateTime(eventInfo.startYear, eventInfo.startMonth, eventInfo.startDay);

			if( eventInfo.endYear != 0)
				endDate = new DateTime(eventInfo.endYear, eventInfo.endMonth, eventInfo.endDay);
			
			Instans.AddNewNormalEvent(eventInfo.dwIndex, startDate, endDate);

			UIManager.Inst.ngQuest.UpdateQuest(0);
		}
	}
	/// <summary>
	/// Events announced singly carry no dates, so both are DateTime defaults.
	/// </summary>
	public static void ParserSystemEventNew(revPck_SystemEventNew pck)
	{
		Instans.AddNewNormalEvent(pck.dwIndex, new DateTime(), new DateTime());
	}

	public static void ParserSystemEventEnd(revPck_SystemEventEnd pck)
	{
		Instans.RemoveNormalEvent(pck.dwIndex);
	}

	/// <summary>
	/// Removes every event listed in the packet from questData.
	/// </summary>
	public static void ParserEventLoadComplete(revPck_SystemEventLoadComplete pck)
	{
		foreach (SystemEventInfo info in pck.systemEventList)
		{
			Instans.RemoveNormalEvent(info.dwIndex);
		}
	}

	/// <summary>
	/// The reward is queued before the entry is removed; its display later reads the normal-event
	/// table, not questData.
	/// </summary>
	public static void ParserEventComplete(revPck_SystemEventComplete pck)
	{
		QuestRewardInfo questInfo = new QuestRewardInfo(pck.dwIndex);
		Instans.normalQuestRewardQueue.Enqueue(questInfo);

		Instans.RemoveNormalEvent(pck.dwIndex);
	}

	/// <summary>
	/// byType 0 only tells the quest panel to delete the slot's item and returns without touching
	/// questData. Types 1 to 5 set the display name and stat text from string templates and the
	/// schedule table; any other type keeps the earlier name. Each call clears bSendReword, so
	/// PlushMainQuestReward can show this slot's reward again once its count reaches the target.
	/// </summary>
	public void AddNewMainQuest(revPck_MainQuestInfo data)
	{
		if( data.byType == 0 )// 제거
		{
			UIManager.Inst.ngQuest.AddMQDeleteItem(data.bySlot);
			return;
		}

		QuestData qd = questData.Find(x => (x.dwQuestID == data.bySlot && x.bNormalEvent == false));

		if (qd == null)
		{
			qd = new QuestData();
			qd.dwQuestID = data.bySlot;
			qd.bMainQuest = true;
			questData.Add(qd);
		}

		qd.bSendReword = false;

		if( data.byType == 2 )
		{
			MainQuestSheduleInfo scheduleNameEXTable = TableHelper.GetScheduleNameEX( data.dwTargetIndex );

			qd.name = String.Format(StringDefine.Get(StringKey.ScheduleQuestMother), scheduleNameEXTable.szName );
			qd.szStat = scheduleNameEXTable.szStat;
		}
		else if( data.byType == 1 )
		{
			MainQuestSheduleInfo scheduleNameEXTable = TableHelper.GetScheduleNameEX( data.dwTargetIndex );		

			qd.name = String.Format(StringDefine.Get(StringKey.ScheduleQuestChild), scheduleNameEXTable.szName);
			qd.szStat = scheduleNameEXTable.szStat;
		}
		else if( data.byType == 3 ) //Title To Acquire(Not concerned about child, mother)
		{
			MainQuestSheduleInfo scheduleNameEXTable = TableHelper.GetScheduleNameEX( data.dwTargetIndex );

			qd.name = String.Format(StringDefine.Get(StringKey.ScheduleTargetTitle), scheduleNameEXTable.szName);
			qd.szStat = String.Format( StringDefine.Get(StringKey.ScheduleTargetTitle), scheduleNameEXTable.szName);
		}
		else if( data.byType == 4 )
		{
			MainQuestSheduleInfo scheduleNameEXTable = TableHelper.GetScheduleNameEX( data.dwTargetIndex );

			qd.name = String.Format(StringDefine.Get(StringKey.ScheduleTargetManners), scheduleNameEXTable.szName);
			qd.szStat = String.Format(StringDefine.Get(StringKey.ScheduleTargetManners), scheduleNameEXTable.szName);
		}
		else if( data.byType == 5 )
		{
			MainQuestSheduleInfo scheduleNameEXTable = TableHelper.GetScheduleNameEX( data.dwTargetIndex );

			// Type 5 names the quest after the ability at dwTargetIndex and takes its stat text
			// from GetScheduleValueUp.
			qd.name = string.Format(StringDefine.Get( StringKey.ScheduleTargetValue), Ability.GetAbilityString(data.dwTargetIndex));
			qd.szStat = TableHelper.GetScheduleValueUp( data.dwTargetIndex );
		}

		// Counts and reward data are copied for every non-zero type.
		qd.dwCurCnt = data.dwCurCnt;
		qd.dwTargetCnt = data.dwTargetCnt;
		qd.byQuestType = data.byType;

		qd.byRewordType = data.byRewordType;
		qd.dwRewordIdx = data.dwRewordIndx;
		qd.dwRewordCnt = data.dwRewordCnt;

		// 증감속도 증가속도 때문에 사용
		qd.dwTargetIndex = data.dwTargetIndex;
	}

	//Insert quest index with information files contains quest data.
	//tbl_quest is a table contains all information of quest.
	public void AddNewQuest(int idx)
	{
		// An existing non-event entry with this id is left as it is; a new one is appended only
		// when the quest table has the row.
		QuestData qd = questData.Find(_qd => _qd.dwQuestID == idx && _qd.bNormalEvent == false);

		if (qd == null)
		{
			qd = new QuestData();

			qd.dwQuestID = idx;

			if (ReadTable(idx, ref qd) == true)
				questData.Add(qd);
		}
	}

	/// <summary>
	/// Sets the starting value of a newly inserted sub-goal. Attain type 1 uses the child's age
	/// unless it is 0; types 12 and 13 use the current value of ability dwAttainTypeValue when
	/// present; all others take dwDefalut from the packet. Example: type 1 with age 7 starts at 7
	/// whatever the packet says.
	/// </summary>
	void InsertQuestInit(QuestData.QuestSubData data, int dwDefalut)
	{
		if (data.byAttainType == 1)
		{
			if (Managers.FamilyData.child.age == 0)
			{
				data.currValue = dwDefalut;
			}
			else
			{
				data.currValue = Managers.FamilyData.child.age;
			}
		}
		else if (data.byAttainType == 12 || data.byAttainType == 13)
		{
			object value = Managers.FamilyData.child.ability.GetAbility(data.dwAttainTypeValue);

			if (null == value)
			{
				data.currValue = dwDefalut;
			}
			else
			{
				data.currValue = (short)value;
			}
		}
		else
		{
			data.currValue = dwDefalut;
		}
	}
	//This function maitain quest states if(user plays game or finished queszt previously).
	public void MotifyCompleteQuest(revPck_CurrQuest pck)
	{
		// Copies the server's state into an entry being completed: byState 1 marks it new; a
		// sub-state of 3 marks that sub-goal complete and other non-zero states mark it
		// incomplete, while a sub-state of 0 or a missing sub-goal leaves it untouched. Only the
		// first five sub-goals can be set, and unknown quest ids are ignored.
		QuestData qd = questDataList.Find(_qd => _qd.dwQuestID == pck.dwQuestIdx && _qd.bNormalEvent == false);

		if (qd != null)
		{
			int compCnt = 0;

			qd.bNew = pck.byState == 1 ? true : false;

			if (!qd.bNew)
			{
				qd.bShowNotice = false;
			}

			if (pck.byState1 != 0)
			{
				if (qd.questSubData.Count > 0)
				{
					qd.questSubData[0].Complete = pck.byState1 == 3 ? true : false;

					if (qd.questSubData[0].Complete)
						compCnt++;

					qd.questSubData[0].currValue = pck.dwValue1;
				}
			}

			if (pck.byState2 != 0)
			{
				if (qd.questSubData.Count > 1)
				{
					qd.questSubData[1].Complete = pck.byState2 == 3 ? true : false;

					if (qd.questSubData[1].Complete)
						compCnt++;

					qd.questSubData[1].currValue = pck.dwValue2;
				}
			}

			if (pck.byState3 != 0)
			{
				if (qd.questSubData.Count > 2)
				{
					qd.questSubData[2].Complete = pck.byState3 == 3 ? true : false;

					if (qd.questSubData[2].Complete)
						compCnt++;

					qd.questSubData[2].currValue = pck.dwValue3;
				}
			}

			if (pck.byState4 != 0)
			{
				if (qd.questSubData.Count > 3)
				{
					qd.questSubData[3].Complete = pck.byState4 == 3 ? true : false;

					if (qd.questSubData[3].Complete)
						compCnt++;

					qd.questSubData[3].currValue = pck.dwValue4;
				}
			}
			if (pck.byState5 != 0)
			{
				if (qd.questSubData.Count > 4)
				{
					qd.questSubData[4].Complete = pck.byState5 == 3 ? true : false;

					if (qd.questSubData[4].Complete)
						compCnt++;

					qd.questSubData[4].currValue = pck.dwValue5;
				}
			}

			// When not every sub-goal is complete and the overall state is not 3, a tutorial quest
			// gets its dialog queued and its notice hidden.
			if (compCnt != qd.questSubData.Count && pck.byState != 3)
			{
                if(Instans.CheckTutorialQuest(pck))
                {
                    qd.bShowNotice = false;
                }           
			}
		}

	}

	//Dynamic insert state of quest(if user already have quest index-send by packet-, call this function)
	public void MotifyQuest(revPck_CurrQuest pck, bool bInsert)
	{
		// Same state copying as MotifyCompleteQuest, but with bInsert true each sub-goal's value
		// comes from InsertQuestInit instead of straight from the packet.
		QuestData qd = questDataList.Find(_qd => _qd.dwQuestID == pck.dwQuestIdx && _qd.bNormalEvent == false);

		if (qd != null)
		{
			int compCnt = 0;

			qd.bNew = pck.byState == 1 ? true : false;

			if (!qd.bNew)
			{
				qd.bShowNotice = false;
			}

			if (pck.byState1 != 0 && qd.questSubData.Count > 0)
			{
				qd.questSubData[0].Complete = pck.byState1 == 3 ? true : false;

				if (qd.questSubData[0].Complete)
					compCnt++;

				if (bInsert)
				{
					InsertQuestInit(qd.questSubData[0], pck.dwValue1);
				}
				else
				{
					qd.questSubData[0].currValue = pck.dwValue1;
				}
			}

			if (pck.byState2 != 0)
			{
				if (qd.questSubData.Count > 1)
				{
					qd.questSubData[1].Complete = pck.byState2 == 3 ? true : false;

					if (qd.questSubData[1].Complete)
						compCnt++;

					if (bInsert)
					{
						InsertQuestInit(qd.questSubData[1], pck.dwValue2);
					}
					else
					{
						qd.questSubData[1].currValue = pck.dwValue2;
					}
				}
			}

			if (pck.byState3 != 0)
			{
				if (qd.questSubData.Count > 2)
				{
					qd.questSubData[2].Complete = pck.byState3 == 3 ? true : false;

					if (qd.questSubData[2].Complete)
						compCnt++;

					if (bInsert)
					{
						InsertQuestInit(qd.questSubData[2], pck.dwValue3);
					}
					else
					{
						qd.questSubData[2].currValue = pck.dwValue3;
					}
				}
			}

			if (pck.byState4 != 0)
			{
				if (qd.questSubData.Count > 3)
				{
					qd.questSubData[3].Complete = pck.byState4 == 3 ? true : false;

					if (qd.questSubData[3].Complete)
						compCnt++;

					if (bInsert)
					{
						InsertQuestInit(qd.questSubData[3], pck.dwValue4);
					}
					else
					{
						qd.questSubData[3].currValue = pck.dwValue4;
					}
				}
			}

			if (pck.byState5 != 0)
			{
				if (qd.questSubData.Count > 4)
				{
					qd.questSubData[4].Complete = pck.byState5 == 3 ? true : false;

					if (qd.questSubData[4].Complete)
						compCnt++;

					if (bInsert)
					{
						InsertQuestInit(qd.questSubData[4], pck.dwValue5);
					}
					else
					{
						qd.questSubData[4].currValue = pck.dwValue5;
					}
				}
			}

			// Completion fires when the number of complete sub-goals equals the sub-goal count or
			// the overall state is 3; an entry with no sub-goals therefore completes at once
			// because 0 equals 0. Tutorial quests that stay open queue their dialog instead.
			if (compCnt == qd.questSubData.Count || pck.byState == 3)
			{
				CompleteQuest(qd.dwQuestID);
			}
            else if (Instans.CheckTutorialQuest(pck))
            {
                qd.bShowNotice = false;
            }
		}
	}

	/// <summary>
	/// Records the id and queues its reward: quest table type 5 goes to battleQuestRewardQueue and
	/// other types to questRewardQueue. Calling it twice for one id queues two rewards.
	/// </summary>
	public void CompleteQuest(int idx)
	{
		Managers.DebugLog("CompleteQuest : " + idx);

		if( !completedQuest.Contains(idx) )
			completedQuest.Add(idx);

		QuestRewardInfo questInfo = new QuestRewardInfo(idx);

		GameTableStruct.QUEST_TABLE data;

		if (Managers.table.m_tbl_Quest.TryGetValue(idx, out data))
		{
			questInfo.dwQuestType = data.bQuestType;
		}

		if (data.bQuestType == 5)
		{
			battleQuestRewardQueue.Enqueue(questInfo);
		}
		else
		{
			questRewardQueue.Enqueue(questInfo);
		}
	}

	#endregion

	/// <summary>
	/// Reward display runs first; the tutorial step then waits while questRewardQueue or
	/// normalQuestRewardQueue still holds entries, and the activation-request expiry runs last.
	/// </summary>
	public void Update()
	{
		CheckAndShowResultMessageBox();
		PlucshTutorialEventDialog();
		UpdateQuestDelayList();
	}

	/// <summary>
	/// Removes at most one expired entry per call; the break is needed because removing from the
	/// list and then continuing the foreach would make the enumerator throw. Once removed,
	/// CheckQuestList may send the same activation again.
	/// </summary>
	void UpdateQuestDelayList()
	{
		foreach (QuestDelayInfo qdelay in questDelayDataList)
		{
			if (Time.time - qdelay.fTime > 5.0f)
			{
				bool remove = questDelayDataList.Remove(qdelay);
				break;
			}
		}
	}

	/// <summary>
	/// True only for quests of tutorial type in the quest table; queues the key
	/// Tutorial_&lt;index&gt; once and sets IsTutorial.
	/// </summary>
	public bool CheckTutorialQuest(revPck_CurrQuest data)
	{
		GameTableStruct.QUEST_TABLE questData;

		if (Managers.table.m_tbl_Quest.TryGetValue(data.dwQuestIdx, out questData))
		{
			if (questData.bQuestType == (byte)Define.QuestType.Tutorial)
			{
				//dialog에 해당 퀘스트 호출.
				string szTutorial = string.Format("Tutorial_{0}", data.dwQuestIdx);

				if (!tutorialQuestQueue.Contains(szTutorial))
				{
					tutorialQuestQueue.Enqueue(szTutorial);
				}

				IsTutorial = true;
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Plays one queued tutorial dialog per call, only in GameRoom, with no event state flag set,
	/// the reward panel closed and both questRewardQueue and normalQuestRewardQueue empty, so
	/// pending room rewards come before tutorials.
	/// </summary>
	void PlucshTutorialEventDialog()
	{
        if (Managers.Procedure.CurrentStateType == typeof(GameRoom))
        {
        }
        else return;

		if (Managers.eventMgr.m_Excuter.dwEventStateFlag != 0)
			return;

		if (tutorialQuestQueue.Count == 0)
			return;

		Component comp = Managers.Procedure.CurrentComponent;

		if (null != comp)
		{
			switch (Managers.Procedure.CurrentState.name)
			{
				case "GameRoom":
					{
						if (UIManager.Inst.ngReward.gameObject.activeSelf == true)
							return;

						break;
					}
			}
		}

		if (questRewardQueue.Count != 0)
			return;

		if (normalQuestRewardQueue.Count != 0)
			return;

		szTutorial = tutorialQuestQueue.Dequeue();

		Managers.uiDialog.SetDialog(szTutorial, DialogExcuteType.AddExcute);
	}
	//120904.Check Battle Tranning EventEnd. Rest.
	void funcBattleReward()
	{
		// Passed to the reward panel as its callback in the field: re-enables player action when
		// the state is GameField, then looks for a new battle-training quest.
		Component comp = Managers.Procedure.CurrentComponent;

		if (null != comp)
		{
			switch (Managers.Procedure.CurrentState.name)
			{
				case "GameField":
					{
						((GameField)comp).funcEnablePlayerAction();

						break;
					}
			}
		}

		CheckBattleTranningQuestList();
	}

	//퀘스트 보상 상자가 나왔을 때 처리
	void CheckAndShowResultMessageBox()
	{
		// Handles at most one reward step per call, and nothing while the reward panel is open.
		if (UIManager.Inst == null || UIManager.Inst.ngReward == null)
			return;

		Component comp = Managers.Procedure.CurrentComponent;

		if (UIManager.Inst.ngReward.gameObject.activeSelf)
			return;

		//교류타임 완료
		if (questRewardQueue.Count != 0 || battleQuestRewardQueue.Count != 0)
		{
			// In tutorial mode, when quest 6's reward is next and the player is outside
			// ROOM_DORITORY, the reward stays queued, bForeceReturnHome is set and the
			// battle-training end and day index packets are sent, so the reward is handled on a
			// later call.
			if (IsTutorial && questRewardQueue.Count != 0)
			{
				QuestRewardInfo info = questRewardQueue.Peek();

				if (info.idx == 6) //교류 타임
				{
					if (Managers.Procedure.sCurZoneID != (int)zone_name.ROOM_DORITORY)
					{
						Managers.evnMgr.bForeceReturnHome = true;
						sendPck_BattleTrainingEnd pck = new sendPck_BattleTrainingEnd();
						Managers.Packet.sendScheduleBattleTrainingEnd(pck);
						sendPck_DayIndex pck2 = new sendPck_DayIndex();
						Managers.Packet.sendDayIndex(pck2);

						return;
					}
				}

			}

			// The game room takes questRewardQueue first and then the battle queue; the field only
			// takes the battle queue.
			if (Managers.Procedure.CurrentStateType == typeof(GameRoom) || Managers.Procedure.CurrentStateType == typeof(GameField))
			{
				QuestRewardInfo info = null;

				if (Managers.Procedure.CurrentStateType == typeof(GameRoom))
				{
					if (questRewardQueue.Count != 0)
					{
						info = questRewardQueue.Peek();
					}
					else
					{
						if (battleQuestRewardQueue.Count != 0)
							info = battleQuestRewardQueue.Peek();
					}
				}
				else
				{
					if (battleQuestRewardQueue.Count != 0)
						info = battleQuestRewardQueue.Peek();
				}

				// The first pass over an entry only hides the quest panel, posts the completion
				// chat notice and sets bShow; the entry stays queued and the panel opens on a
				// later call.
				if (info != null)
				{
					if (!info.bShow)
					{
						UIManager.Inst.ngQuest.Show(false);
						info.bShow = true;
						UIManager.Inst.ngChatting.SysMessage(StringDefine.Get(StringKey.DebugQuestCompleteNotice));
						return;
					}
				}
				else
				{
					return;
				}

				// The dequeue repeats the choice made by the peek, so the entry removed is the one
				// just checked.
				if (Managers.Procedure.CurrentStateType == typeof(GameRoom) && questRewardQueue.Count != 0)
				{
					info = questRewardQueue.Dequeue();
				}
				else
				{
					info = battleQuestRewardQueue.Dequeue();
				}


				GameTableStruct.QUEST_TABLE data;

				// If the quest has no table row the entry is dropped without display and flow
				// continues to the normal-event queue.
				if (Managers.table.m_tbl_Quest.TryGetValue(info.idx, out data))
				{


					if (UIManager.Inst.ngReward != null)
					{
						if (data.bDropType01 != 0)
						{
							AddReward(data.bDropType01, data.dDropValue01, data.nRate1);
						}

						if (data.bDropType02 != 0)
						{
							AddReward(data.bDropType02, data.dDropValue02, data.nRate2);
						}

						if (data.bDropType03 != 0)
						{
							AddReward(data.bDropType03, data.dDropValue03, data.nRate3);
						}

						// In the room the panel opens with no callback; in the field the event
						// dialog starts, player action state is set to 0 and funcBattleReward is
						// passed as the callback.
						if (Managers.Procedure.CurrentStateType == typeof(GameRoom))
						{
							UIManager.Inst.ngReward.ShowReward(StringDefine.Get(StringKey.UICommonUT), null);
						}
						else
						{
							if (null != comp)
							{
								switch (Managers.Procedure.CurrentState.name)
								{
									case "GameField":
										{
											EventScript.DialogStart();
											GameField.EnableActionState(0);

											break;
										}
								}
							}

							UIManager.Inst.ngReward.ShowReward(StringDefine.Get(StringKey.UICommonUT), funcBattleReward);
						}

					}

					AudioManager.Instance.Play("UI_Quest_end_1");

					// Tells the server the reward for this quest index was shown.
					Managers.Packet.sendQuestComfirmReward(info.idx);

					return;
				}

			}
		}

		// Normal-event rewards are only taken in the game room; an index missing from the table
		// drops the entry and continues to main-quest rewards.
		if (normalQuestRewardQueue.Count != 0)
		{
			if (Managers.Procedure.CurrentStateType == typeof(GameRoom))
			{
				QuestRewardInfo info = normalQuestRewardQueue.Dequeue();

				GameTableStruct.NORMALEVENT_TABLE data;

				if (Managers.table.m_tbl_NormalEvent.TryGetValue(info.idx, out data))
				{
					if (UIManager.Inst.ngReward != null)
					{
						if (data.dERType1 != 0)
						{
							AddReward((byte)data.dERType1, data.dEReword1, (ushort)data.dERCount1);
						}

						if (data.dERType2 != 0)
						{
							AddReward((byte)data.dERType2, data.dEReword2, (ushort)data.dERCount2);
						}

						if (data.dERType3 != 0)
						{
							AddReward((byte)data.dERType3, data.dEReword3, (ushort)data.dERCount3);
						}

						UIManager.Inst.ngReward.ShowReward(StringDefine.Get(StringKey.UICommonUT), null);
					}

					UIManager.Inst.ngQuest.Show(false);

					AudioManager.Instance.Play("UI_Quest_end_1");
					return;
				}
			}
		}

		// Reached only when no quest or normal-event reward was shown on this call.
		PlushMainQuestReward();
	}

	/// <summary>
	/// Maps reward types 1 to 7 onto the panel's add methods; dwValue1 is the ability or item index
	/// and wValeu2 the amount. Any other type adds nothing.
	/// </summary>
	private void AddReward(byte idx, UInt32 dwValue1, ushort wValeu2)
	{
		if (idx == 1)
		{
			UIManager.Inst.ngReward.AddTiara(wValeu2);
		}
		else if (idx == 2)
		{
			UIManager.Inst.ngReward.AddGold(wValeu2);
		}
		else if (idx == 3)
		{
			UIManager.Inst.ngReward.AddAbility((int)dwValue1, wValeu2);
		}
		else if (idx == 4)
		{
			UIManager.Inst.ngReward.AddSociality(wValeu2);
		}
		else if (idx == 5)
		{
			UIManager.Inst.ngReward.AddItem((int)dwValue1);
		}
		else if (idx == 6)
		{
			UIManager.Inst.ngReward.AddRuby(wValeu2);
		}
		else if (idx == 7)
		{
			UIManager.Inst.ngReward.AddRouletteCoin(wValeu2);
		}
	}

	/// <summary>
	/// Runs only in the game room with all three schedule slots empty. Collects the reward of every
	/// main quest whose count reached its target and that is not yet rewarded, marks it with
	/// bSendReword so later calls skip it, and opens the panel once if anything was added. Reward
	/// types here run from 1 to 6.
	/// </summary>
	public void PlushMainQuestReward()
	{
		if (Managers.Procedure.CurrentStateType == typeof(GameRoom))
		{
			if (Managers.FamilyData.dwSchedule1 == 0 && Managers.FamilyData.dwSchedule2 == 0 && Managers.FamilyData.dwSchedule3 == 0)
			{
				bool isMainQuestRewordShow = false;

				foreach (QuestData data in questData)
				{
					if (data.bMainQuest == true)
					{
						if (!data.bSendReword)
						{
							if (data.dwCurCnt >= data.dwTargetCnt)
							{
								isMainQuestRewordShow = true;
								if (data.byRewordType == 1)
								{
									UIManager.Inst.ngReward.AddTiara(data.dwRewordCnt);
								}
								else if (data.byRewordType == 2)
								{
									UIManager.Inst.ngReward.AddGold(data.dwRewordCnt);
								}
								else if (data.byRewordType == 3)
								{
									UIManager.Inst.ngReward.AddAbility(data.dwRewordIdx, data.dwRewordCnt);
								}
								else if (data.byRewordType == 4)
								{
									UIManager.Inst.ngReward.AddSociality(data.dwRewordCnt);
								}
								else if (data.byRewordType == 5)
								{
									UIManager.Inst.ngReward.AddItem(data.dwRewordIdx);
								}
								else if (data.byRewordType == 6)
								{
									UIManager.Inst.ngReward.AddRuby(data.dwRewordCnt);
								}
								data.bSendReword = true;
							}
						}
					}
				}

				if (isMainQuestRewordShow)
				{
					UIManager.Inst.ngReward.ShowReward(StringDefine.Get(StringKey.UICommonUT), null);
				}
			}
		}
	}

	/// <summary>
	/// Removes the non-event entry, drops its pending rewards from questRewardQueue while keeping
	/// type 5 entries and the order of the rest, then rescans the table so follow-up quests can
	/// activate.
	/// </summary>
	public void RemoveQuest(int idx)
	{
		Managers.DebugLog("++++++++++++++++++++++++++++++RemoveQuest : " + idx);

		QuestData qd = questDataList.Find(_qd => _qd.dwQuestID == idx && _qd.bNormalEvent == false);

		if (qd != null)
		{
			bool bRemove = questData.Remove(qd);
		}

		if (Instans.questRewardQueue.Count != 0)
		{
			// Queue has no remove-by-value, so it is copied, cleared and refilled.
			QuestRewardInfo[] qReward = Instans.questRewardQueue.ToArray();

			Instans.questRewardQueue.Clear();

			foreach (QuestRewardInfo info in qReward)
			{
				if (info.idx != idx || info.dwQuestType == 5) // 배틀 트레이닝은 그대로 유지 시킴
				{
					Instans.questRewardQueue.Enqueue(info);
				}
			}
		}

		CheckQuestList();
	}

	// 문자열 잘라서 보여주기
	public static string ConvertName(string szSrc, GUIStyle style, int length)
	{
		// Returns the first prefix whose rendered width in style exceeds length, followed by
		// "..."; text that fits, and null, come back unchanged.
		if (szSrc != null)
		{
			for (int i = 0; i < szSrc.Length; i++)
			{
				if (style.CalcSize(new GUIContent(szSrc.Substring(0, i))).x > length)
				{
					return szSrc.Substring(0, i) + "...";
				}
			}
		}
		
		return szSrc;
	}

	public static string ConvertNameInfo(string szSrc, GUISkin skin, int length)
	{
		// Wraps text for the "sub" style: each time the current line's width exceeds length, that
		// line, including the character that overflowed, is closed with a newline and a new line
		// starts. szSrc must not be null.
		string szDest = string.Empty;
		int nStart = 0;
		int nEnd = 0;
		for (int i = 0 ; i < szSrc.Length ; i++)
		{
			nEnd++;

			if (skin.GetStyle("sub").CalcSize(new GUIContent(szSrc.Substring(nStart, nEnd))).x > length)
			{
				szDest += szSrc.Substring(nStart, nEnd) + "\n";
				nStart += nEnd;
				nEnd = 0;
			}
		}

		// 나머지 글씨는 다 출력
		szDest += szSrc.Substring(nStart);

		return szDest;
	}

	public static string ConvertName(string szSrc, int length)
	{
		// Truncates by character count: text longer than length keeps its first length + 1
		// characters plus "...". Example: "abcdef" with length 3 becomes "abcd...". Shorter text
		// is returned as is, and null throws.
		if (szSrc.Length > length)
		{
			string szDest = string.Empty;
			for (int i = 0; i < szSrc.Length; i++)
			{
				if (i > length)
				{
					szDest += "...";
					return szDest;
				}
				szDest += szSrc[i];
			}
			return szDest;
		}
		
		return szSrc;
	}

	/// <summary>
	/// Its body matches ReadTable.
	/// </summary>
	bool ReadMainQuestTable(int idx, ref QuestData qd)
	{
		GameTableStruct.QUEST_TABLE data;

		if (Managers.table.m_tbl_Quest.TryGetValue(idx, out data))
		{
			qd.name = data.szName;
			qd.bNew = true;
			qd.dwRuby = data.bCompletion;
			qd.byQuestType = data.bQuestType;

			if (data.bDropType01 != 0)
				qd.rewardData.Add(new QuestData.RewardData(data.bDropType01, (int)data.dDropValue01, data.nRate1));

			if (data.bDropType02 != 0)
				qd.rewardData.Add(new QuestData.RewardData(data.bDropType02, (int)data.dDropValue02, data.nRate2));

			if (data.bDropType03 != 0)
				qd.rewardData.Add(new QuestData.RewardData(data.bDropType03, (int)data.dDropValue03, data.nRate3));

			AddSubQuestData(qd, data.sAttainName01, data.sExplainPurpose01, data.bAttainType01Value02, data.bAttainType01, (int)data.bAttainType01Value01, data.bQuestShortcut01, data);
			AddSubQuestData(qd, data.sAttainName02, data.sExplainPurpose02, data.bAttainType02Value02, data.bAttainType02, (int)data.bAttainType02Value01, data.bQuestShortcut02, data);
			AddSubQuestData(qd, data.sAttainName03, data.sExplainPurpose03, data.bAttainType03Value02, data.bAttainType03, (int)data.bAttainType03Value01, data.bQuestShortcut03, data);
			AddSubQuestData(qd, data.sAttainName04, data.sExplainPurpose04, data.bAttainType04Value02, data.bAttainType04, (int)data.bAttainType04Value01, data.bQuestShortcut04, data);
			AddSubQuestData(qd, data.sAttainName05, data.sExplainPurpose05, data.bAttainType05Value02, data.bAttainType05, (int)data.bAttainType05Value01, data.bQuestShortcut05, data);

			return true;
		}

		Managers.DebugLog(idx + " Quest is  not exist");

		return false;
	}

	/// <summary>
	/// Fills qd from the quest table row: name, new flag, bCompletion as dwRuby, type, up to three
	/// rewards skipping type 0, and up to five sub-goals. byQuestType is set before AddSubQuestData
	/// because each sub-goal copies it. A missing row is logged and returns false.
	/// </summary>
	bool ReadTable(int idx, ref QuestData qd)
	{
		GameTableStruct.QUEST_TABLE data;

		if (Managers.table.m_tbl_Quest.TryGetValue(idx, out data))
		{
			qd.name = data.szName;
			qd.bNew = true;
			qd.dwRuby = data.bCompletion;
			qd.byQuestType = data.bQuestType;

			if (data.bDropType01 != 0)
				qd.rewardData.Add(new QuestData.RewardData(data.bDropType01, (int)data.dDropValue01, data.nRate1));

			if (data.bDropType02 != 0)
				qd.rewardData.Add(new QuestData.RewardData(data.bDropType02, (int)data.dDropValue02, data.nRate2));

			if (data.bDropType03 != 0)
				qd.rewardData.Add(new QuestData.RewardData(data.bDropType03, (int)data.dDropValue03, data.nRate3));

			AddSubQuestData(qd, data.sAttainName01, data.sExplainPurpose01, data.bAttainType01Value02, data.bAttainType01, (int)data.bAttainType01Value01, data.bQuestShortcut01, data);
			AddSubQuestData(qd, data.sAttainName02, data.sExplainPurpose02, data.bAttainType02Value02, data.bAttainType02, (int)data.bAttainType02Value01, data.bQuestShortcut02, data);
			AddSubQuestData(qd, data.sAttainName03, data.sExplainPurpose03, data.bAttainType03Value02, data.bAttainType03, (int)data.bAttainType03Value01, data.bQuestShortcut03, data);
			AddSubQuestData(qd, data.sAttainName04, data.sExplainPurpose04, data.bAttainType04Value02, data.bAttainType04, (int)data.bAttainType04Value01, data.bQuestShortcut04, data);
			AddSubQuestData(qd, data.sAttainName05, data.sExplainPurpose05, data.bAttainType05Value02, data.bAttainType05, (int)data.bAttainType05Value01, data.bQuestShortcut05, data);

			return true;
		}

		Managers.DebugLog(idx + " Quest is  not exist");

		return false;
	}

	void AddSubQuestData(QuestData qd, string szAttainName, string szExplainPurpose, ushort MaxValue, byte byAttainType, int dwAttainValue, byte byShortcut, GameTableStruct.QUEST_TABLE _data)
	{
		// A slot whose attain name is the string "0" adds no sub-goal. Every sub-goal of a quest
		// whose bCompletion is non-zero is marked for immediate completion.
		if (szAttainName != "0")
		{
			QuestData.QuestSubData data = new QuestData.QuestSubData();
			data.name = szAttainName;
			data.szExplainPurpose = szExplainPurpose;
			data.byShortcut = byShortcut;

			if (_data.bCompletion != 0)
			{
				data.bImmediateComplete = true;
			}
			else
			{
				data.bImmediateComplete = false;
			}

			data.questType = qd.byQuestType;
			data.MaxValue = MaxValue;
			data.byAttainType = byAttainType;
			data.dwAttainTypeValue = dwAttainValue;

			qd.questSubData.Add(data);
		}
	}

	/// <summary>
	/// State 0 is ignored. State 3 marks the slot's goal reached by setting its count to the target
	/// and clearing bSendReword; if NGPanelQuest.bImmediateCompleted is set the reward is shown at
	/// once. After day 20 of the child's date it also sets bMainQuestIC, clears the monthly stats
	/// and runs the after-schedule notice. Other states add or update the slot and create its
	/// monthly-schedule item when that panel exists.
	/// </summary>
	public static void ParserMainQuest(revPck_MainQuestInfo data)
	{
		if (data.byState == 0)
		{
			return;
		}

		if (data.byState == 3)
		{
			//최대값을 달성했음
			if (!Managers.FamilyData.IsTutorial(10))
			{
				MonthData.CurrentMonthData(ref Managers.FamilyData.child.monthData);
			}

			// The slot is matched on dwQuestID only; the return skips the label update at the end,
			// which is already done inside.
			for (int i = 0; i < Instans.questData.Count; i++)
			{
				if (Instans.questData[i].dwQuestID == data.bySlot)
				{
					Instans.questData[i].dwCurCnt = data.dwTargetCnt;
					Instans.questData[i].bSendReword = false;

					if (NGPanelQuest.bImmediateCompleted)
					{
						NGPanelQuest.bImmediateCompleted = false;
						Instans.PlushMainQuestReward();
					}

					UIManager.Inst.ngQuest.SetlabelQuestReword(data.byCompleteQuestCont);

					if (Managers.FamilyData.child.curDate.Day > 20)
					{
						Managers.FamilyData.bMainQuestIC = true;
						Managers.FamilyData.child.monthlyStatContainer.Clear();
						//Last Day's MainQuest Clear!

						UIManager.Inst.ngQuest.Show(false);
						EventMgr.ExcuteAfterScheduleNoticeDialog();
					}
					return;
				}
			}
		}
		else
		{
			Instans.AddNewMainQuest(data);
			UIManager.Inst.ngQuest.UpdateMainQuest();

			//Add Routine to Check data into MonthlyMenu.
			if (UIManager.Inst.ngMonthlySchedule)
			{
				if (UIManager.Inst.ngMonthlySchedule.uiQuestPanel)
				{
					NGMonthlyQuest tempQuest = UIManager.Inst.ngMonthlySchedule.uiQuestPanel.GetComponentInChildren<NGMonthlyQuest>();

					if (tempQuest)
					{
						tempQuest.CreateQuestItem(data.dwTargetIndex);
					}

				}
			}
		}

		UIManager.Inst.ngQuest.SetlabelQuestReword(data.byCompleteQuestCont);
	}

	/// <summary>
	/// Quest index 1 is ignored. Type 1 inserts and initialises, 2 updates, 3 copies the final
	/// state and then completes, 4 deletes from the panel and from questData; the quest panel is
	/// refreshed with the type in every case, unknown types included.
	/// </summary>
	public static void ParserCurrQuest(revPck_CurrQuest data)
	{
		if (data.dwQuestIdx == 1)
		{
			return;
		}

		if (data.byType == 1)
		{
			Instans.AddNewQuest(data.dwQuestIdx);
			Instans.MotifyQuest(data, true);
		}
		else if (data.byType == 2)
		{
			Instans.MotifyQuest(data, false);
		}
		else if (data.byType == 3)
		{
			Instans.MotifyCompleteQuest(data);
			Instans.CompleteQuest(data.dwQuestIdx);
		}
		else if (data.byType == 4)
		{
			UIManager.Inst.ngQuest.AddDeleteItem(data.dwQuestIdx);
			Instans.RemoveQuest(data.dwQuestIdx);
		}
		UIManager.Inst.ngQuest.UpdateQuest(data.byType);
	}

	/// <summary>
	/// Both sets are rebuilt from scratch. Bit fields are read from the last element back to the
	/// first, 32 ids each, starting at id 1.
	/// </summary>
	public static void ParserCompletedQuest(revPck_CompletedQuest data)
	{
		Instans.completedQuest.Clear();

		int questId = 1;
		for (int i = data.completedQuestList.Count - 1; i >= 0; --i)
		{
			Instans.InsertCompletedQuest(ref questId, data.completedQuestList[i].dwBitField);
		}

		Instans.completedEnding.Clear();

		int endingId = 1;
		for (int i = data.completedEndingList.Count - 1; i >= 0; --i)
		{
			Instans.InsertCompletedEnding(ref endingId, data.completedEndingList[i].dwBitField);
		}
	}

	/// <summary>
	/// Bit i marks id questId + i; questId advances by 32 for every field, zero or not. Example:
	/// starting at 1, field 0b101 adds ids 1 and 3 and leaves questId at 33.
	/// </summary>
	public void InsertCompletedQuest(ref int questId, int dwBitField)
	{
		if (dwBitField != 0)
		{
			for (int i = 0; i < 32; i++)
			{
				if ((dwBitField & (1 << i)) != 0)
				{
					if (!completedQuest.Contains(questId))
						completedQuest.Add(questId);
				}
				++questId;
			}
		}
		else
		{
			questId += 32;
		}
	}

	/// <summary>
	/// Same decoding as InsertCompletedQuest. Find returns 0 when nothing matches, which works as
	/// "not found" because ids start at 1.
	/// </summary>
	public void InsertCompletedEnding(ref int endingId, int dwBitField)
	{
		if (dwBitField != 0)
		{
			for (int i = 0; i < 32; i++)
			{
				if ((dwBitField & (1 << i)) != 0)
				{
					int ending = endingId;
					int find = completedEnding.Find(
											delegate(int dwEndingId)
											{
												return (dwEndingId == ending);
											}
					);

					if (find == 0)
						completedEnding.Add(endingId);
				}
				++endingId;
			}
		}
		else
		{
			endingId += 32;
		}
	}

	/// <summary>
	/// Scans every quest table row that is not completed and not battle training, running up to
	/// three start conditions as Check&lt;type&gt;(value1, value2) by reflection. A type with no
	/// matching method makes GetMethod return null and the call throw.
	/// </summary>
	public static void CheckQuestList()
	{
		//Add for efficiency
		if (Instans.IsEnding)
			return;

		System.Type reflectionType = typeof(QuestManager);

		//Start Enumerator Block
		foreach (KeyValuePair<int, GameTableStruct.QUEST_TABLE> _info in Managers.table.m_tbl_Quest)
		{
			//If user have same data - already completed -, we cannot reactive it
			int bResult = 0;
			int bConditionTypeC = 0;

			//Get Function Name && Arguments and Execute Reflection function!(Filter and Reject)
			if (completedQuestDataList.Contains(_info.Key) == false)
			{
				if (_info.Value.bQuestType == (byte)Define.QuestType.Battle_Trainning)
				{
					continue;
				}

				if (_info.Value.bQuestStartType01 != 0)
				{
					string methodName = "Check" + _info.Value.bQuestStartType01.ToString();
					// Example: start type 8 with ability 3 and value 50 calls Check8(3, 50).
					if ((bool)reflectionType.GetMethod(methodName).Invoke(Instans, new object[] { (int)_info.Value.dValueability01, (int)_info.Value.wQuestValue01 }))
					{
						++bResult;
					}

					++bConditionTypeC;
				}

				if (_info.Value.bQuestStartType02 != 0)
				{
					string methodName = "Check" + _info.Value.bQuestStartType02.ToString();
					if ((bool)reflectionType.GetMethod(methodName).Invoke(Instans, new object[] { (int)_info.Value.dValueability02, (int)_info.Value.wQuestValue02 }))
					{
						++bResult;
					}

					++bConditionTypeC;
				}

				if (_info.Value.bQuestStartType03 != 0)
				{
					string methodName = "Check" + _info.Value.bQuestStartType03.ToString();
					if ((bool)reflectionType.GetMethod(methodName).Invoke(Instans, new object[] { (int)_info.Value.dValueability03, (int)_info.Value.wQuestValue03 }))
					{
						++bResult;
					}

					++bConditionTypeC;
				}

				//The quest is activated only when every start condition holds
				if (bResult != 0 && bResult == bConditionTypeC)
				{
					///Check Current contains state to avoid duplication
					QuestData qd = questDataList.Find(_qd => _qd.dwQuestID == _info.Value.dServerIndex && _qd.bNormalEvent == false);

					// A quest qualifies only when it has at least one condition and all pass. It
					// is requested only if no non-event entry with its dServerIndex is in
					// questData and no request for it is pending; the request is recorded in
					// questDelayList so scans within the next 5 seconds do not resend it.
					if (qd == null)
					{
						QuestDelayInfo qInfo = Instans.questDelayList.Find(
																		_qdInfo => _qdInfo.dwIndex == _info.Value.dServerIndex
														);

						if (qInfo == null)
						{
							Managers.Packet.sendQuestActive((int)_info.Value.dServerIndex);
							QuestDelayInfo questDelayInfo = new QuestDelayInfo((int)_info.Value.dServerIndex);
							Instans.questDelayList.Add(questDelayInfo);
						}
					}
				}
			}
		}
		//End Enumrator Block
	}

	/// <summary>
	/// Does nothing while questData holds any battle-training or tutorial quest. Otherwise gathers
	/// every uncompleted battle-training row whose start conditions all pass and asks the server to
	/// activate one of them at random.
	/// </summary>
	public static void CheckBattleTranningQuestList()
	{
		QuestData NotCompleteBTQuest = questDataList.Find(_qd => (_qd.byQuestType == (byte)Define.QuestType.Battle_Trainning || _qd.byQuestType == (byte)Define.QuestType.Tutorial));

		if (NotCompleteBTQuest != null)
			return;

		System.Type reflectionType = typeof(QuestManager);

		//Used for event DB ( When condition applies two or more, its end)
		List<int> listOccuredBTQ = new List<int>();

		//Start Enumerator Block
		foreach (KeyValuePair<int, GameTableStruct.QUEST_TABLE> _info in Managers.table.m_tbl_Quest)
		{
			if (_info.Value.bQuestType == (byte)Define.QuestType.Battle_Trainning)
			{
				if (completedQuestDataList.Contains(_info.Key))
				{
					continue;
				}
				else
				{
					int bResult = 0;
					int bConditionTypeC = 0;

					//Get Function Name && Arguments and Execute Reflection function!(Filter and Reject)
					if (_info.Value.bQuestStartType01 != 0)
					{
						string methodName = "Check" + _info.Value.bQuestStartType01.ToString();
						if ((bool)reflectionType.GetMethod(methodName).Invoke(Instans, new object[] { (int)_info.Value.dValueability01, (int)_info.Value.wQuestValue01 }))
						{
							++bResult;
						}

						++bConditionTypeC;
					}

					if (_info.Value.bQuestStartType02 != 0)
					{
						string methodName = "Check" + _info.Value.bQuestStartType02.ToString();
						if ((bool)reflectionType.GetMethod(methodName).Invoke(Instans, new object[] { (int)_info.Value.dValueability02, (int)_info.Value.wQuestValue02 }))
						{
							++bResult;
						}

						++bConditionTypeC;
					}

					if (_info.Value.bQuestStartType03 != 0)
					{
						string methodName = "Check" + _info.Value.bQuestStartType03.ToString();
						if ((bool)reflectionType.GetMethod(methodName).Invoke(Instans, new object[] { (int)_info.Value.dValueability03, (int)_info.Value.wQuestValue03 }))
						{
							++bResult;
						}

						++bConditionTypeC;
					}

					//The quest is a candidate only when every start condition holds
					if (bResult != 0 && bResult == bConditionTypeC)
					{
						listOccuredBTQ.Add((int)_info.Value.dServerIndex);
					}
				}

			}
		}
		//End Enumrator Block


		if (listOccuredBTQ.Count != 0)
		{
			//Generate Random between list's count - 1
			int randomIndex = UnityEngine.Random.Range(0, listOccuredBTQ.Count);

			// Random.Range with int bounds excludes the upper bound, so the index runs from 0 to
			// Count - 1.
			Managers.Packet.sendQuestActive(listOccuredBTQ[randomIndex]);
		}
	}
}
