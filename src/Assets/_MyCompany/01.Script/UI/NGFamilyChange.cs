/*
 * Guides the player through changing the family name, birthday and emblem with an item, sends the
 * change to the server and applies the reply. Show asks for confirmation, and on OK it stores the
 * item's slot, inventory type and id and opens the emblem step through UIManager's ngPrefer.
 * SetState switches between the name, birthday and info panels. Month and day are kept as
 * zero-based snap indices of two circular grids and sent as one-based values. OnClickInfoNext
 * sends the packet, and ParserFamilyChange shows the outcome, updates FamilyData and uses the item
 * on success, and closes every panel in all cases.
 */
using UnityEngine;

public class NGFamilyChange : MonoBehaviour
{
	public enum eCreateType
	{
		FamilyName = 0,
		Birth,
		FamilyInfo,
		Prefer
	}

	/// <summary>
	/// Indexed by the first three eCreateType values; Prefer has no panel in this array.
	/// </summary>
	public UIPanel[] Createpanel = new UIPanel[3];
	private int currentType = 0;
	public GameObject objBG;
	private string FamilyName = string.Empty;
	/// <summary>
	/// Wired in Awake: 0 and 1 confirm the name, 2 and 3 confirm the birthday, 4 and 5 edit name
	/// and birthday from the info panel, and 6 sends the change.
	/// </summary>
	public GameObject[] button = new GameObject[7];
	public UILabel[] label = new UILabel[2];
	public UIGridCircle[] GridDays = new UIGridCircle[2];
	/// <summary>
	/// Days per zero-based month; February is fixed at 28, so day 29 cannot be chosen for it.
	/// </summary>
	private int[] lastDay = new int[12] { 31,28,31,30,31,30,31,31,30,31,30,31};
	public GameObject[] DayDrag = new GameObject[2];
	public GameObject[] BirthDayBtn = new GameObject[4];
	/// <summary>
	/// Zero-based indices, so 0 means January or day 1.
	/// </summary>
	private int FMon = 0;
	private int FDay = 0;
	public UILabel inlabel;

	public GameObject DaysItem;

	#region 아이템으로 역할스왑
	/// <summary>
	/// Filled by Show, copied into the change packet and read back from the server reply for
	/// sendItemUse.
	/// </summary>
	byte bySlot = 0;
	byte byInvenType = 0;
	int dwItemID = 0;
	#endregion

	void Awake()
	{
		#region 버튼이벤트
		UIEventListener.Get( button[0] ).onClick = OnClickfamilyNext;
		UIEventListener.Get( button[1] ).onClick = OnClickfamilyModify;
		UIEventListener.Get( button[2] ).onClick = OnClickbirthNext;
		UIEventListener.Get( button[3] ).onClick = OnClickbirthModify;
		UIEventListener.Get( button[4] ).onClick = OnClickinfoNameModify;
		UIEventListener.Get( button[5] ).onClick = OnClickinfoBirthModify;
		UIEventListener.Get( button[6] ).onClick = OnClickInfoNext;

		for( int i = 0; i < DayDrag.Length; i++ )
		{
			UIEventListener.Get( DayDrag[i] ).onPress = OnPressSnap;
		}

		for( int i = 0; i < BirthDayBtn.Length; i++ )
		{
			UIEventListener.Get( BirthDayBtn[i] ).onClick = OnClickBirthDayBtn;
			UIEventListener.Get( BirthDayBtn[i] ).onDoubleClick = OnClickBirthDayBtn;
		}
		#endregion
	}

	#region Show 위치변경
	public void Show( bool bShow, byte slot = 0, int itemid = 0, byte inventype = 0 )
	{
		inlabel.text = string.Empty;

		// The window opens only in the OK callback; cancelling leaves it hidden and the item
		// fields unchanged.
		NGMessageBox.Inst.Open( StringDefine.Get( 3500 )/*"가문시스템"*/, StringDefine.Get( 286 )/*가문시스템 안내*/, NGMessageBox.eMessageBoxType.okeycancel, delegate(NGMessageBox.eMessageBoxType param)
		{
			if( param == NGMessageBox.eMessageBoxType.okey )
			{
				gameObject.SetActive( true );

				this.bySlot = slot;
				this.byInvenType = inventype;
				this.dwItemID = itemid;

				SetState( eCreateType.Prefer );
			}
		} );
	}
	#endregion

	#region 날짜 상하 버튼들
	private void OnClickBirthDayBtn( GameObject obj )
	{
		if( Managers.Audio!=null )
		Managers.Audio.PushButtonSnd();

		// Up buttons pass false and lower the index by one, and Down buttons raise it; MonthDown
		// with FMon 2 asks the grid to snap to 3.
		switch( obj.name )
		{
		case "MonthUp":
			DaysUpDown( 0, false );
			break;
		case "MonthDown":
			DaysUpDown( 0, true );
			break;
		case "DayUp":
			DaysUpDown( 1, false );
			break;
		case "DayDown":
			DaysUpDown( 1, true );
			break;
		}
	}

	private void DaysUpDown( int nType, bool Increase )
	{
		switch( nType )
		{
		case 0:
			// The snapped index returned by the grid is what gets stored, and a month change then
			// refreshes how many days are visible.
			FMon = GridDays[nType].SetSnap( FMon + ( Increase ? 1 : -1 ) );
			SetDays( FMon );
			break;
		case 1:
			FDay = GridDays[nType].SetSnap( FDay + ( Increase ? 1 : -1 ) );
			break;
		}
	}

	private void OnPressSnap( GameObject obj, bool state )
	{
		// Acts only on release, reading the index the grid settles on after a drag.
		if( state ) return;
		switch( obj.name )
		{
		case "SpriteMon":
			FMon = GridDays[0].SetSnap();
			SetDays( FMon );
			break;
		case "SpriteDay":
			FDay = GridDays[1].SetSnap();
			break;
		}
	}
	#endregion


	#region 이름, 성별 정하기 화면 
	private void OnClickfamilyNext( GameObject obj )
	{
		//여기서 이름체크 해서 이상하면 넘어가지 마라
		if( Managers.Audio!=null )
		Managers.Audio.PushButtonSnd();

		// The name is re-read from the input label on every confirm, so edits made after going
		// back are picked up.
		FamilyName = inlabel.text; 
		if( NameDupCheck() )
			SetState( eCreateType.Birth );
	}

	private void OnClickfamilyModify( GameObject obj )
	{
		//여기서 이름체크 해서 이상하면 넘어가지 마라
		if( Managers.Audio!=null )
		Managers.Audio.PushButtonSnd();

		FamilyName = inlabel.text;
		if( NameDupCheck() )
			SetState( eCreateType.FamilyInfo );
	}
	#endregion
	#region 생년월일 화면
	private void OnClickbirthNext( GameObject obj )
	{
		if( Managers.Audio!=null )
			Managers.Audio.PushButtonSnd();

		SetState( eCreateType.FamilyInfo );
	}
	private void OnClickbirthModify( GameObject obj )
	{
		//가문정보 보는 화면으로 넘어가라
		if( Managers.Audio!=null )
		Managers.Audio.PushButtonSnd();

		SetState( eCreateType.FamilyInfo );
	}
	#endregion

	#region 가문 정보 
	private void OnClickinfoNameModify( GameObject obj )
	{
		// Editing from the info panel is blocked while bSkipCharacterCreate is set.
		if( Managers.FamilyData.bSkipCharacterCreate )
			return;

		if( Managers.Audio!=null )
			Managers.Audio.PushButtonSnd();

		SetState( eCreateType.FamilyName );
		// Swapping button 0 for button 1 makes confirming the name go straight back to the info
		// panel instead of on to the birthday screen.
		button[0].SetActive( false );
		button[1].SetActive( true );
	}

	private void OnClickinfoBirthModify( GameObject obj )
	{
		if( Managers.FamilyData.bSkipCharacterCreate )
			return;

		if( Managers.Audio!=null )
		Managers.Audio.PushButtonSnd();

		SetState( eCreateType.Birth );
		// Same swap for the birthday screen: button 3 returns to the info panel.
		button[2].SetActive( false );
		button[3].SetActive( true );
	}

	private void OnClickInfoNext( GameObject obj )
	{
		if( Managers.Audio!=null )
		Managers.Audio.PushButtonSnd();

		sendPck_FamilyChange packet = new sendPck_FamilyChange();
		packet.byInvenType = byInvenType;
		packet.bySlot = bySlot;
		packet.dwItemID = dwItemID;
		packet.byEmblem = Managers.FamilyData.Prefer;
		// Converts the zero-based indices to calendar values, e.g. FMon 0 and FDay 4 are sent as
		// January 5.
		packet.byMonth = (byte)( FMon + 1 );
		packet.byDay = (byte)( FDay + 1 );
		packet.byLen = (byte)Managers.StrLength( FamilyName );
		packet.szName = FamilyName;
		packet.bySex = Managers.FamilyData.Sex;
		Managers.Packet.SendFamilyChange( packet );
	}
	#endregion

	public void SetState( eCreateType type )
	{
		int newType = (int)type;
		// Prefer is 3 and has no panel here, so only indices 0 to 2 swap panels and move
		// currentType.
		if( newType < 3 )
		{
			Createpanel[currentType].gameObject.SetActive( false );
			Createpanel[newType].gameObject.SetActive( true );
			currentType = newType;
			objBG.SetActive( true );
		}

		switch( type )
		{
		case eCreateType.Prefer:
			UIManager.Inst.ngPrefer.Init();
			UIManager.Inst.ngPrefer.gameObject.SetActive( true );
			break;
		case eCreateType.FamilyName:
			break;
		case eCreateType.Birth:
			// Builds the month and day lists the first time the birthday screen opens.
			InitDays( 0 );
			break;
		case eCreateType.FamilyInfo:
			label[0].text = FamilyName;
			// Shows the chosen date one-based, matching what the packet will carry.
			label[1].text = string.Format( StringDefine.Get( 26 )/*0월 0일*/, FMon + 1, FDay + 1 );
			break;
		}
	}

	#region 가문 정보 체크
	public bool NameDupCheck()
	{
		// Names shorter than 2 characters show a message and return false; any other name returns
		// true.
		if( FamilyName.Length < 2 )
		{
			NGMessageBox.Inst.Open( string.Empty, StringDefine.Get( 11000 )/*2자 이상 입력해 주세요.*/, NGMessageBox.eMessageBoxType.okey, null );
		}
		else if( FamilyName != string.Empty )
			return true;
		else
		{
			NGMessageBox.Inst.Open( string.Empty, StringDefine.Get( 11006 )/*가문 이름이 비어있습니다.*/, NGMessageBox.eMessageBoxType.okey, null );
		}
		return false;
	}
	#endregion

	#region 날짜 리스트 만들기
	private void InitDays( int nSIndex )
	{
		// More than 10 children means the 12 month items already exist, so reopening the birthday
		// screen creates no duplicates.
		if( GridDays[nSIndex].transform.childCount > 10 ) return;
		for( int i = 1; i <= 12; i++ )
		{
			GameObject Days = (GameObject)Instantiate( DaysItem );
			Days.SetActive( true );
			// Items are named by their number, which is how SetDays later finds "29", "30" and
			// "31".
			Days.name = i.ToString();
			Days.GetComponent<UILabel>().text = i.ToString();
			Days.transform.parent = GridDays[nSIndex].transform;
		}
		Vector3 pos = GridDays[nSIndex].Reposition();
		GridDays[nSIndex].transform.localPosition = new Vector3( 0f, 0f, -GridDays[nSIndex].startPosition.z );

		// Day items go into the next grid, so with nSIndex 0 the months fill GridDays[0] and the
		// days fill GridDays[1].
		for( int i = 1; i <= 31; i++ )
		{
			GameObject Days = (GameObject)Instantiate( DaysItem );
			Days.SetActive( true );
			Days.name = i.ToString();
			Days.GetComponent<UILabel>().text = i.ToString();
			Days.transform.parent = GridDays[nSIndex + 1].transform;
		}
		Vector3 pos2 = GridDays[nSIndex + 1].Reposition();
		GridDays[nSIndex + 1].transform.localPosition = new Vector3( 0f, 0f, -GridDays[nSIndex + 1].startPosition.z );
	}
	#endregion

	int nPreM = 0;
	private void SetDays( int nMon )
	{
		// nPreM starts at 0 and changes only here, so a call for the month already shown returns
		// early.
		if( nPreM == nMon ) return;
		nPreM = nMon;
		// For February (index 1, 28 days) items 29, 30 and 31 hide; for April (index 3, 30 days)
		// only 31 hides.
		GridDays[1].transform.FindChild( "31" ).gameObject.SetActive( lastDay[nMon] > 30 );
		GridDays[1].transform.FindChild( "30" ).gameObject.SetActive( lastDay[nMon] > 29 );
		GridDays[1].transform.FindChild( "29" ).gameObject.SetActive( lastDay[nMon] > 28 );
		Vector3 pos2 = GridDays[1].Reposition();
		GridDays[1].transform.localPosition = new Vector3( 0f, 0f, -GridDays[1].startPosition.z );

		// A day past the new month's end, such as index 30 (the 31st) after choosing February,
		// resets to the first day.
		if( FDay >= lastDay[nMon] )
		{
			FDay = 0;
		}
		int newPos = GridDays[1].SetSnap( FDay );
	}

	public void ParserFamilyChange( revPck_FamilyChange data )
	{
		// Results 2, 3 and 4 are errors with their own messages; any other value takes the success
		// path.
		if( data.byResult == 2 )
		{
			NGMessageBox.Inst.Open( StringDefine.Get( 3500 )/*"가문시스템"*/, StringDefine.Get( 11002 )/*"중복된 가문 이름입니다."*/, NGMessageBox.eMessageBoxType.okey, null );
		}
		else if( data.byResult == 3 )
		{
			NGMessageBox.Inst.Open( StringDefine.Get( 3500 )/*"가문시스템"*/, StringDefine.Get( 3049 )/*토리/코코코 캐쉬 아이템수량이 없습니다.*/, NGMessageBox.eMessageBoxType.okey, null );
		}
		else if( data.byResult == 4 )
		{
			NGMessageBox.Inst.Open( StringDefine.Get( 3500 )/*"가문시스템"*/, StringDefine.Get( 292 )/*"상점에서 가문 선택권 구매 가능합니다."*/, NGMessageBox.eMessageBoxType.okey, null );
		}
		else
		{
			// 이름, 생년월일, 휘장 변경 
			Managers.FamilyData.FamilyName = data.szName;

			// Only month and day come from the reply; the year is 1200 plus the parent's age.
			Managers.FamilyData.parent.birthday = new System.DateTime( 1200 + Managers.FamilyData.parent.age, data.byMonth, data.byDay );
			Managers.FamilyData.Prefer = data.byEmblem;

			// The item is used only after a success reply, with the slot, id and inventory type
			// the server echoed back.
			Managers.Packet.sendItemUse( data.bySlot, data.dwItemID, data.byInvenType );

			NGMessageBox.Inst.Open( StringDefine.Get( 3500 )/*"가문시스템"*/, StringDefine.Get( 287 )/*"가문 정보를 변경하였습니다."*/, NGMessageBox.eMessageBoxType.okey, null );

			string sysMsg = string.Format( StringDefine.Get( 295 ), Managers.FamilyData.FamilyName );

			sysMsg = UICore.Postposition( sysMsg );

			UIManager.Inst.ngChatting.SysMessage( sysMsg );
			UIManager.Inst.ngChatting.SysMessage( string.Format( StringDefine.Get( 296 ), Managers.FamilyData.parent.birthday.Month, Managers.FamilyData.parent.birthday.Day ) );

		}

		// Runs for every result, so the whole window closes even after an error.
		for( int i = 0; i < Createpanel.Length; i++ )
		{
			Createpanel[i].gameObject.SetActive( false );
		}

		objBG.SetActive( false );
		this.gameObject.SetActive( false );
	}
}
