/*
 * Shows the current quests as prefab rows stacked under this object. SetQuest either issues
 * FamilyData's main quest request, when bUpdateMainQuestReq is set, or walks QuestManager's
 * questData. For each entry, CreateQuestItem looks up the target index in the schedule table and
 * picks the schedule, rest or field prefab by row type. Each row's position comes from nItemIndex,
 * which the Add helpers advance after adding. Every row is kept in questObjList so OnDisable can
 * destroy it.
 */
using UnityEngine;
using System.Collections.Generic;

public class NGMonthlyQuest : MonoBehaviour
{
	/// <summary>
	/// Slot number for the next row; reset to 0 by SetQuest.
	/// </summary>
	private int nItemIndex = 0;
	private List<GameObject> questObjList = new List<GameObject>();


	void OnDisable ()
	{
		ClearQuestData ();
	}

	void ClearQuestData ()
	{
		if (questObjList != null) {
			for (int i = 0; i < questObjList.Count; ++i) {
				// Destroyed entries stay in the list. Unity's bool test on a destroyed object is
				// false, so later clears skip them.
				if(questObjList[i])
				{
					Destroy(questObjList[i]);
				}
			}
		}
	}





	public void SetQuest ()
	{
		nItemIndex = 0;

		// While a request is pending, this call only issues it and builds no rows.
		if (Managers.FamilyData.bUpdateMainQuestReq) {
			Managers.FamilyData.MainQuestReq ();
		}
		else
		{
			for( int n = 0; n < QuestManager.Instans.questData.Count; n++ )
			{
				if( QuestManager.Instans.questData[n] != null )
				{
					CreateQuestItem( QuestManager.Instans.questData[n].dwTargetIndex );
				}

			}
		}

	}

	public void CreateQuestItem (int index)
	{
		GameTableStruct.SCHEDULE_TABLE row = null;
		// An index missing from the table, or a type outside the three cases, produces no row and
		// does not advance nItemIndex.
		if (Managers.table.m_tbl_Schedule.TryGetValue (index, out row)) {
			switch ((TABLE_SCHEDULE)row.bytype) {
			case TABLE_SCHEDULE.AGE_ONE:
			case TABLE_SCHEDULE.AGE_GROUP:
				CreateSchedulePrefab (index);
				break;
			case TABLE_SCHEDULE.REST_COUNT:
				CreateRestPrefab (index);
				break;
			case TABLE_SCHEDULE.CHILD_FIELD:
				CreateFieldPrefab (index);
				break;
			}
		}
	}

	GameObject CreatePrefab (GameObject prefab)
	{
		GameObject questObj = Instantiate (prefab) as GameObject;
		questObj.transform.parent = this.gameObject.transform;
		// Adds an offset to the clone's position: x by 90, y by 15 - 115*slot. Slot 0 gets 15 and
		// slot 1 gets -100.
		questObj.transform.position += new Vector3 (90.0f, (float)(15 - 115 * nItemIndex), 0.0f);
		questObj.SetActive (true);
		// Hides the optional "Disable" and "Count" children when the prefab has them.
		Transform DisableTr = questObj.transform.FindChild ("Disable");
		if (DisableTr != null) {
			DisableTr.gameObject.SetActive (false);
		} 
		Transform CountTr = questObj.transform.FindChild ("Count");
		if (CountTr != null) {
			CountTr.gameObject.SetActive (false);
		}
		return questObj;
	}

	void AddScheduleItem (GameObject questObj, int index)
	{
		NGScheduleItem item = questObj.GetComponent<NGScheduleItem> ();
		if (item != null) {
			item.SetData (index);
		}
		// The row is tracked and the slot advanced even when the component is absent.
		questObjList.Add (questObj);
		nItemIndex++;
	}

	void AddFieldItem (GameObject questObj, int index)
	{
		NGFieldItem item = questObj.GetComponent<NGFieldItem> ();
		if (item != null) {
			item.SetData (index);
			item.FieldEnable (true);
		}
		questObjList.Add (questObj);
		nItemIndex++;
	}

	void CreateSchedulePrefab (int index)
	{
		if (UIManager.Inst.ngMonthlySchedule != null) {
			if (UIManager.Inst.ngMonthlySchedule.schedulePrefab) {				
				GameObject obj = CreatePrefab (UIManager.Inst.ngMonthlySchedule.schedulePrefab);
				if (obj) {
					AddScheduleItem (obj, index);
				}
			}
		}		
	}

	void CreateRestPrefab (int index)
	{
		if (UIManager.Inst.ngMonthlySchedule != null) {
			if (UIManager.Inst.ngMonthlySchedule.scheduleRestPrefab) {				
				GameObject obj = CreatePrefab (UIManager.Inst.ngMonthlySchedule.scheduleRestPrefab);
				if (obj) {
					// Rest rows use the same NGScheduleItem setup as schedule rows.
					AddScheduleItem (obj, index);
				}
			}
		}		
	}

	void CreateFieldPrefab (int index)
	{
		if (UIManager.Inst.ngMonthlySchedule != null) {
			if (UIManager.Inst.ngMonthlySchedule.scheduleFieldPrefab) {				
				GameObject obj = CreatePrefab (UIManager.Inst.ngMonthlySchedule.scheduleFieldPrefab);
				if (obj) {
					AddFieldItem (obj, index);
				}
			}
		}		
	}



	/// <summary>
	/// Maps field types 0-3 to byStage1-4, but only once byMaxArea reaches that area. Otherwise, or
	/// for any other type, the result is 0. For example, type 2 with byMaxArea 2 returns 0.
	/// </summary>
	int GetFieldGrade (byte fieldType)
	{
		int fGrade = 0;
		switch (fieldType) {
		case 0:
			if (Managers.FamilyData.byMaxArea >= 1) {
				fGrade = Managers.FamilyData.byStage1;
			}				
			break;
		case 1:
			if (Managers.FamilyData.byMaxArea >= 2) {
				fGrade = Managers.FamilyData.byStage2;
			}			
			break;
		case 2:
			if (Managers.FamilyData.byMaxArea >= 3) {
				fGrade = Managers.FamilyData.byStage3;
			}			
			break;
		case 3:
			if (Managers.FamilyData.byMaxArea >= 4) {
				fGrade = Managers.FamilyData.byStage4;
			}			
			break;
		}
		
		return fGrade;
	}
}
