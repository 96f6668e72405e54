/*
 * Builds the job-choice list shown during character creation and sends the chosen job to the
 * server. ItemSetting destroys the previous buttons and uses completed endings to decide which job
 * classes are open. It then creates one button per quest-condition row in one of four grids by job
 * class, marks jobs whose ending is complete, and lays the grids out again. The static
 * ParserEnding and ParserEnding2 decode server bitfields into completeEnding and completeList, so
 * they must run before ItemSetting for it to see them. A click stores the selected job, and the
 * pet dialog's end callback sends the create-character and purpose-type packets.
 */
using UnityEngine;
using System.Collections.Generic;

public class NGHope : MonoBehaviour {

	/// <summary>
	/// Set to true while the pet-acquire dialog runs. sendJobSelect clears it, and TutorialJobSel
	/// clears it only when quest-condition row 75 exists.
	/// </summary>
	public static bool s_bPetAcquireDialog = false;

	public GameObject hopeItem;
	public GameObject[]	grid = new GameObject[4];
	/// <summary>
	/// Keyed by display name. ClearItem destroys the objects held by the listed entries.
	/// </summary>
	Dictionary<string, HOPEITEM>	dicItem = new Dictionary<string, HOPEITEM>();
	/// <summary>
	/// Static lists shared by every instance. completeEnding holds the job class of each completed
	/// ending and completeList holds the completed ending ids.
	/// </summary>
	static List<int> completeEnding = new List<int>();
	static List<int> completeList = new List<int>();

	/// <summary>
	/// Items whose byJobClassType is below this value are clickable. GetOpenJobClass sets it to 3,
	/// 4 or 5.
	/// </summary>
	int		nOpenJobClass = 5;
	int		nObjID = 0;
	byte	byPurposeType = 0;
	/// <summary>
	/// Running ending id carried across the 32-bit words decoded by InsertCompletedEnding.
	/// </summary>
	static int	 EndingIdx = 1;

	/// <summary>
	/// Zero means nothing is selected yet, and sendJobSelect sends only when the value is positive.
	/// </summary>
	int nSelJobIndex = 0;

	public void Show(bool bShow)
	{
		this.gameObject.SetActive(bShow);
	}

	public void ItemSetting()
	{
		nObjID = 0;
		nOpenJobClass = 5;

		ClearItem();
		GetOpenJobClass();

		int nGridIndex = 0;

		// In the tutorial the nurse row is added first into grid 0 as visible. AddItem then skips
		// the loop's later item with the same name, so this version is kept.
		if (Managers.FamilyData.IsTutorial(10) == true)	// mother tutorial
		{
			GameTableStruct.QUESTCONDITION_TABLE table = null;

			if (Managers.table.m_tbl_QuestCondition.TryGetValue(75, out table) == true)		// nurse job
				AddItem(new HOPEITEM(nGridIndex, table.szName, table.byJobType, table.wEndIndex, table.byJobClassType, true));

		}

		foreach (GameTableStruct.QUESTCONDITION_TABLE table in Managers.table.m_tbl_QuestCondition.Values)
		{
			// Job classes 1–4 map to grids 0–3. Any other class returns -1 and that row is
			// skipped.
			nGridIndex = GetGridNum(table.byJobClassType, table.byJobType);
			if (nGridIndex >= 0)
				AddItem(new HOPEITEM(nGridIndex, table.szName, table.byJobType, table.wEndIndex, table.byJobClassType, (table.bActiveType == 1)?true:false));
		}

		// Runs after every item exists, because it finds items by name in dicItem.
		CheckEndingComplete();

		// Asks each UIGrid to lay out its new children. This assumes all four grid slots are
		// assigned.
		for (int i = 0; i < 4; ++i)
			grid[i].GetComponent<UIGrid>().repositionNow = true;
	}

	private void ClearItem()
	{
		foreach (HOPEITEM hi in dicItem.Values)
			Destroy(hi.obj);

		dicItem.Clear();
	}

	/// <summary>
	/// For each completed ending id, follows ending row to EGroup, then to the quest-condition row,
	/// then to its name, and shows that item's "cimg" child. A missing link at any step skips that
	/// ending.
	/// </summary>
	private void CheckEndingComplete()
	{

		foreach (int endid in completeList)
		{
			GameTableStruct.PMO_ENDING_TABLE ending = null;

			if (Managers.table.m_tbl_Ending.TryGetValue(endid, out ending) == false)
				continue;

			GameTableStruct.QUESTCONDITION_TABLE table = null;

			if (Managers.table.m_tbl_QuestCondition.TryGetValue((int)ending.EGroup, out table) == false)
				continue;

			if (dicItem.ContainsKey(table.szName) == false)
				continue;

			dicItem[table.szName].obj.transform.FindChild("cimg").gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Counts completed endings per job class 1–4. Example: classes {1,2,2} give nCount[0]=1 and
	/// nCount[1]=2, whose sum is 3, so nOpenJobClass becomes 4 and classes 1–3 are clickable. Three
	/// class-3 endings give 5, which opens classes 1–4; otherwise the result is 3.
	/// </summary>
	private void GetOpenJobClass()
	{
		int[] nCount = new int[4];

		foreach (int jobType in completeEnding)
		{
			switch( jobType )
			{
			case 1:	++nCount[0]; break;
			case 2:	++nCount[1]; break;
			case 3:	++nCount[2]; break;
			case 4:	++nCount[3]; break;
			}
		}

		if (nCount[2] >= 3)
			nOpenJobClass = 5;
		else if( nCount[1]+nCount[0] >= 3 )
			nOpenJobClass = 4;
		else
			nOpenJobClass = 3;
		

	}

	private int GetGridNum(byte jobclassType, byte jobType)
	{
		switch (jobclassType){
		case 1:		return 0;
		case 2:		return 1;
		case 3:		return 2;
		case 4:		return 3;
		default:
			return -1;
		}
	}

	private void AddItem(HOPEITEM item)
	{
		// In the tutorial a name that is already listed is skipped, so the nurse item added first
		// stays.
		if (Managers.FamilyData.IsTutorial(10) == true)	// mother tutorial
		{
			if (dicItem.ContainsKey(item.szName) == true) {
				return;
			}
				
		}

		item.obj = Instantiate (hopeItem, new Vector3 (0, 0, 0), Quaternion.identity)  as GameObject;  
		item.obj.SetActive (true);
		item.obj.transform.parent = grid [item.nGrid].gameObject.transform;
		item.obj.transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);
		item.obj.transform.localPosition = new Vector3 (0, 0, 0);
		// The counter is padded to three digits, so 7 gives "007" + name. The click handlers
		// recover the dictionary key with Substring(3), which relies on this prefix.
		item.obj.name = string.Format("{0:000}",nObjID++) + item.szName;

		UILabel[] uiLabels = item.obj.GetComponentsInChildren<UILabel>(true);
		// The first UILabel, including inactive children, receives the job name.
		uiLabels[0].text = item.szName;
		
		// An open class gives three cases. The tutorial nurse item pulses with a TweenScale and
		// gets no click handler here. A hidden nurse item is greyed and not clickable. All other
		// items call funcJobSelect.
		if( item.byJobClassType < nOpenJobClass )
		{
			if (Managers.FamilyData.IsTutorial(10) == true && item.nJobNum == 75)	// mother tutorial
			{
				TweenScale tw = item.obj.AddComponent<TweenScale>();
				tw.style = UITweener.Style.PingPong;
				tw.duration = 0.3f;
				tw.to = new Vector3(1.02f, 1.1f, 1.1f);
			}
			else if (item.bVisible == false && item.nJobNum == 75)	// mother set color
			{
				item.obj.GetComponent<UIButton>().defaultColor = new Color(0.5f, 0.5f, 0.5f);
				
				UISprite[] uiSprites = item.obj.GetComponentsInChildren<UISprite>();
				foreach (UISprite us in uiSprites){
					if (us.name == "Background")
						us.color = new Color(0.5f, 0.5f, 0.5f);
				}
			}
			else
				UIEventListener.Get (item.obj).onClick = funcJobSelect;
		}
		else
		{
			// A closed class greys both the default and hover colours. Visible items still get
			// funcInactive, which shows the prerequisite message.
			item.obj.GetComponent<UIButton>().defaultColor = new Color(0.5f, 0.5f, 0.5f);
			item.obj.GetComponent<UIButton>().hover = new Color(0.5f, 0.5f, 0.5f);
			
			UISprite[] uiSprites = item.obj.GetComponentsInChildren<UISprite>();
			foreach (UISprite us in uiSprites){
				if (us.name == "Background")
					us.color = new Color(0.5f, 0.5f, 0.5f);
			}

			if( item.bVisible == true )
				UIEventListener.Get (item.obj).onClick = funcInactive;
		}
		
		// A repeated name replaces the stored entry with the newer item.
		if (dicItem.ContainsKey(item.szName) == false)
			dicItem.Add(item.szName, item);
		else
			dicItem[item.szName] = item;
	}

	/// <summary>
	/// Recovers the key from the object name and records the job number and purpose type. Hidden
	/// items and grid-3 items open the no-guide view by name; the others open the guide by job
	/// number.
	/// </summary>
	void funcJobSelect(GameObject obj)
	{
		string szName = obj.name.Substring(3);

		if(Managers.Audio != null){
			Managers.Audio.PushButtonSnd();
		}

		nSelJobIndex = dicItem [szName].nJobNum;
		byPurposeType = dicItem[szName].byJobType;

		if (dicItem [szName].bVisible == false || dicItem [szName].nGrid == 3) {
			UIManager.Inst.ngCreateHopeGuide.OpenHopeNoGuide(dicItem[szName].szName);
		} else {
			UIManager.Inst.ngCreateHopeGuide.OpenHopeGuide(nSelJobIndex);
		}
	}

	/// <summary>
	/// Hides the panel, raises the dialog flag and copies the new child's name. It then plays
	/// dialog "PetEvent_" + horoscope, using "1" when there is no creation UI, and sends the job in
	/// sendJobSelect when the dialog ends.
	/// </summary>
	public void PetAcquireEvent()
	{
		this.gameObject.SetActive (false);
		s_bPetAcquireDialog = true;

		SetTempData();

		string szMissionName = "PetEvent_";
		
		if (UIManager.Inst.ngCreate != null) {
			szMissionName += UIManager.Inst.ngCreate.GetNewHoroscope ();
		} else {
			szMissionName += "1";
		}
		
		Managers.uiDialog.SetDialog (szMissionName);
		Managers.uiDialog.SetDialogEndFunc(sendJobSelect);
	}

	private void SetTempData()
	{
		if (UIManager.Inst.ngCreate != null) {
			Managers.FamilyData.child.name = UIManager.Inst.ngCreate.GetNewChildName();
		}
	}

	void sendJobSelect()
	{
		// Packets go out only after a job was picked, but the dialog flag is cleared in every
		// case.
		if (nSelJobIndex > 0)
		{
			UIManager.Inst.ngCreate.SendPckCreateCharacter(nSelJobIndex);
			Managers.Packet.SendHopePurposeType(byPurposeType);
		}

		s_bPetAcquireDialog = false;
	}

	/// <summary>
	/// Same flow as PetAcquireEvent, but it first advances the current dialog with NextData and
	/// ends in TutorialJobSel.
	/// </summary>
	public void TutorialJobSelect()	// mother tutorial
	{
		this.gameObject.SetActive (false);
		NGHope.s_bPetAcquireDialog = true;
		SetTempData();

		Managers.uiDialog.NextData();

		string szMissionName = "PetEvent_";
		
		if (UIManager.Inst.ngCreate != null) {
			szMissionName += UIManager.Inst.ngCreate.GetNewHoroscope ();
		} else {
			szMissionName += "1";
		}

		Managers.uiDialog.SetDialog(szMissionName);

		Managers.uiDialog.SetDialogEndFunc(this.TutorialJobSel);
	}

	/// <summary>
	/// Sends the nurse row's wEndIndex and byJobType instead of the stored selection.
	/// </summary>
	void TutorialJobSel()
	{
		GameTableStruct.QUESTCONDITION_TABLE item = null;
		if (Managers.table.m_tbl_QuestCondition.TryGetValue(75, out item ) == true)		// nurse job
		{
			UIManager.Inst.ngCreate.SendPckCreateCharacter(item.wEndIndex);
			Managers.Packet.SendHopePurposeType(item.byJobType);
			s_bPetAcquireDialog = false;
		}

	}

	void funcInactive(GameObject obj)
	{
		string szName = obj.name.Substring(3);
		
		if(Managers.Audio != null){
			Managers.Audio.PushButtonSnd();
		}
		NGMessageBox.Inst.Open(string.Empty, GetPrerequisite(dicItem[szName].byJobType, dicItem[szName].byJobClassType), NGMessageBox.eMessageBoxType.okey, null);
	}

	/// <summary>
	/// Job classes 2–4 map to their prerequisite strings; class 1 and unknown classes yield an
	/// empty message.
	/// </summary>
	string GetPrerequisite(int nJobType, int nClassType)
	{
		switch (nClassType) {
		case 2:				return StringDefine.Get(200300);
		case 3:				return StringDefine.Get(200301);
		case 4:				return StringDefine.Get(200302);
		}

		return string.Empty;
	}

	/// <summary>
	/// Resets both lists and starts at id 1. It reads ending[7] down to ending[0], with each word
	/// covering 32 ids, so ending[7] bit 0 is id 1 and ending[0] bit 31 is id 256. It needs at
	/// least eight elements.
	/// </summary>
	public static void ParserEnding( int[] ending )
	{
		completeEnding.Clear();
		completeList.Clear();	

		EndingIdx = 1;

		for (int i = 7; i >= 0; --i) {
			InsertCompletedEnding(ref EndingIdx, ending[i]);
		}

	}

	/// <summary>
	/// Appends ids 257–512 from ending[0] up to ending[7] without clearing, so it relies on
	/// ParserEnding having reset the lists first.
	/// </summary>
	public static void ParserEnding2(int[] ending)
	{
		EndingIdx =  257;
		
		for (int i = 0; i < 8; i++) {
			InsertCompletedEnding(ref EndingIdx, ending[i]);
		}
	}

	/// <summary>
	/// Bit i of the word marks id endingId, and endingId advances by one for every bit. Example:
	/// starting at 1, word 0b101 checks ids 1 and 3 and leaves endingId at 33. A zero word just
	/// skips 32 ids. An id with no ending row is ignored. An ending with no matching quest row is
	/// listed but adds no job class.
	/// </summary>
	static void InsertCompletedEnding(ref int endingId, int dwBitField)
	{
		if (dwBitField != 0)
		{
			for (int i = 0; i < 32; ++i)
			{
				if ((dwBitField & (1 << i)) != 0)
				{
					GameTableStruct.PMO_ENDING_TABLE ending = null;

					if (Managers.table.m_tbl_Ending.TryGetValue(endingId, out ending) == true)
					{
						
						GameTableStruct.QUESTCONDITION_TABLE table = null;

                        if(Managers.table.m_tbl_QuestCondition.TryGetValue((int)ending.EGroup, out table) == true){
							completeEnding.Add((int)table.byJobClassType);
						}
						
						completeList.Add(endingId);
				
					}
				}
				++endingId;
			}
		}
		else
			endingId += 32;
	}

}

/// <summary>
/// One job button's data. AddItem fills obj.
/// </summary>
public class HOPEITEM
{
	public GameObject	obj;
	public int			nGrid;
	public string		szName;
	public byte			byJobType;
	public int			nJobNum;
	public byte			byJobClassType;
	public bool			bVisible;

	public HOPEITEM( int grid, string name, byte jobtype, int jobnum, byte classtype, bool visible = true )
	{
		nGrid		= grid;
		szName		= name;
		byJobType	= jobtype;
		nJobNum		= jobnum;
		byJobClassType = classtype;
		bVisible	= visible;
	}


}
