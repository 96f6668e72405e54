/*
 * Drives a Unity status HUD: calendar, currencies, acting power and a column of seven reusable
 * stat rows whose contents depend on the current procedure state name. SetState runs on each state
 * change and picks which panels are visible. Update rewrites the calendar labels every frame and,
 * each time the fUpdateTime countdown runs out, calls UpdateMyStats. UpdateMyStats fills rows in
 * order through AddOtherData, which shares a running row index, and then hides every row after the
 * last one used. Schedule and rest code hand in UIAbility lists. StartRestEvent and
 * DailyAccureRest replay one rest day per timed Invoke until restDay reaches zero.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NGStatus : MonoBehaviour {
	/// <summary>
	/// Each value is an index into uiLabel, and Max gives the array size, so a new label has to be
	/// added before Max and wired in the inspector.
	/// </summary>
	public enum Label : int {
		CalendarAge = 0,
		CalendarMonthNum = 1,
		CalendarDay = 2,
		CalendarWeek = 3,
		StatusRank_name = 4,
		StatusRank_userName = 5,
		StatusStar_name = 6,
		StatusGold_text = 7,
		StatusRuby_text = 8,
		StatusTiarra_count = 9,
		OtherBodyText = 10,
		OtherBodyTypeLabel = 11,
		OtherBodyTypeText = 12,
		FieldName = 13,
		FieldZone = 14,
		CalendarMonth = 15,
		CalendarAgeMonth = 16,
		Max = 17,
	}
	/// <summary>
	/// Sized from Label.Max (17) and always read through a (int)Label cast, so every slot is
	/// expected to be assigned in the inspector.
	/// </summary>
	public UILabel[] uiLabel = new UILabel[(int)NGStatus.Label.Max];

	/// <summary>
	/// Seven reusable stat rows. UpdateMyStats hides rows up to a literal 7, and the battle layout
	/// uses exactly seven rows: three player rows, a blank spacer, then three monster rows.
	/// </summary>
	public OtherData[] otherData = new OtherData[7];

	public UILabel labelTiarraTime;

	public UISprite uiGrade;

	public UISprite spriteSeason;

	public GameObject goRoomInfo;

	public GameObject goStatus2;

	public GameObject goOther2;

	public GameObject goFieldInfo;

	public TweenScale dayScale;

	public GameObject goMail;

	public UILabel labelMailCount;

	public GameObject goBack;

	public GameObject goLeftButtons;

	public PanelConversation conversationBubble;

	/// <summary>
	/// Templates only. Awake clones them into copyReqAbility and hides these originals, so the rest
	/// of the class works on the copies.
	/// </summary>
	public StatusSliderInfo[] reqAbility = new StatusSliderInfo[2];

	/// <summary>
	/// Runtime clones made in Awake. SetState, SetReqability and the GameSchedule pass index both
	/// entries directly.
	/// </summary>
	[HideInInspector]
	public StatusSliderInfo[] copyReqAbility = new StatusSliderInfo[2];

	public GameObject goStatusFriend;

	public GameObject goStatusMy;

	/// <summary>
	/// Abilities currently shown. The list is assigned by reference from SetScheduleData or
	/// StartRestEvent, so it is the same list object as the caller's.
	/// </summary>
	private List<UIAbility> listAbility = new List<UIAbility>();

	/// <summary>
	/// Days left in a running rest replay. While it is non-zero, the GameRoom pass lists
	/// listAbility instead of the normal rows, and the calendar button does nothing.
	/// </summary>
	private int restDay;

	/// <summary>
	/// Rest length stored by SetRestData. It becomes active only when StartRestEvent copies it into
	/// restDay.
	/// </summary>
	private int savedRestDay;

	private List<UIAbility> savedListAbility = new List<UIAbility>();

	/// <summary>
	/// Gold accrual for the current schedule. DailyAccrue adds its per-day delta to the family
	/// gold.
	/// </summary>
	private UIAbility Gold;

	public const int MaxSec = 300;

	public GameObject CalendarObj;

	public GameObject InfinityObj;

	public GameObject EndingButtonObj;

	/// <summary>
	/// Set by AddOtherData whenever a row's numeric value changes, and cleared after each
	/// GameSchedule pass. A maxed row shows "Max" only while this is set.
	/// </summary>
	private bool bStatModify;


	// VIP
	public GameObject goVIP;
	public GameObject goVIPFx;

	/// <summary>
	/// Last level accepted by SetVIP. OnVIPInfo passes it to the VIP message box.
	/// </summary>
	private int nVIPLevel = 0;

	public int nRubyConsume;
	public int nRubyPayment;

	/// <summary>
	/// Cap used by UpdateActingPower: at or above it the timer label reads "MAX".
	/// </summary>
	public static short MaxActingPower;

	public static float RemainSec;


	/// <summary>
	/// Gate for showing deltas. It is cleared when new ability data is handed in and set at the end
	/// of each full UpdateMyStats pass, so the first pass after a data swap writes values without
	/// the +/- popups.
	/// </summary>
	public static bool s_bInitStatus;
	/// <summary>
	/// Set by SetRestData. In GameRoom with no rest replay running, UpdateMyStats returns early
	/// while this is set, and the back button stays hidden.
	/// </summary>
	public static bool s_bRestMode;

	/// <summary>
	/// Countdown in seconds until the next stats refresh. Update subtracts frame time and
	/// UpdateStats reloads it.
	/// </summary>
	private float fUpdateTime = 1f;

	/// <summary>
	/// Chooses the shorter 0.3 s refresh and rest-step interval instead of 0.5 s, both divided by
	/// Time.timeScale.
	/// </summary>
	private bool bFastUpdateStat;

	/// <summary>
	/// Set by SetCalendar when an ending index is present. The age labels are then left empty.
	/// </summary>
	public bool bEndingChar;

	/// <summary>
	/// Vertical offset of this HUD from y = 360, recomputed on each SetState. For example, a local
	/// y of 400 gives 40.
	/// </summary>
	public static float heightGap = 0f;
	/// <summary>
	/// Indexed by (int)DayOfWeek, which starts at Sunday = 0, so the order must stay Sunday first.
	/// </summary>
	public static string[] strDayOfWeek = new string[]{ "Sun", "Mon", "Tue", "Wed", "Thu", "Fri", "Sat" };
	/// <summary>
	/// Indexed by Month - 1, so January (1) maps to index 0.
	/// </summary>
	public static string[] strMonthEng = new string[] { "Jan", "Feb", "Mar", "Apr", "May", "Jun", "Jul", "Aug", "Sep", "Oct", "Nov", "Dec" };

	/// <summary>
	/// Prefix for the VIP button sprite. SetVIP appends the level, so level 3 gives
	/// "MUI_vipIcon03".
	/// </summary>
	public static string strVIPLevel = "MUI_vipIcon0";

	void Awake()
	{
		// Each template that exists is cloned under the same parent at the same local position,
		// and the original is then hidden.
		if( reqAbility[0] )
		{		
			copyReqAbility[0] = Instantiate( reqAbility[0] ) as StatusSliderInfo;	
			copyReqAbility[0].transform.parent = reqAbility[0].transform.parent;
			copyReqAbility[0].transform.localPosition = reqAbility[0].transform.localPosition;

			reqAbility[0].gameObject.SetActive( false );
		}
		
		if( reqAbility[1] )
		{
			copyReqAbility[1] = Instantiate( reqAbility[1] ) as StatusSliderInfo;
			copyReqAbility[1].transform.parent = reqAbility[1].transform.parent;
			copyReqAbility[1].transform.localPosition = reqAbility[1].transform.localPosition;

			reqAbility[1].gameObject.SetActive( false );
		} 

		// 화면이 모두 꺼질 경우 2초면 다시 켜진다.
		InvokeRepeating("InvokeActiveFullMode", 5f, 2f);
	}

	public void SetState( System.Type newState )
	{
		// The HUD is shown only for these seven states. Any other state hides it and skips all the
		// setup below.
		if ( newState == typeof(GameRoom) || newState == typeof(GameBattle) || newState == typeof(GameFestival) || newState == typeof(GameField) || newState == typeof(GameFieldBattle) || newState == typeof(GameHouse) || newState == typeof(GameSchedule) )
		{
			this.gameObject.SetActive( true );
		}
		else
		{
			this.gameObject.SetActive( false );
			return;
		}

		// Reset to the default layout first; the state-specific branches below then turn on only
		// what they need.
		goRoomInfo.SetActive( false );
		goFieldInfo.SetActive( false );

		goStatusFriend.gameObject.SetActive( false );
		goStatusMy.gameObject.SetActive( true );

		copyReqAbility[0].gameObject.SetActive( false );
		copyReqAbility[1].gameObject.SetActive( false );
		
		if ( newState == typeof(GameRoom) )
		{
			goRoomInfo.SetActive( true );
		}
		else if ( newState == typeof(GameField) )
		{
			goFieldInfo.SetActive( true );
		}

		// In the room, the mail icon is only turned on here when mail exists. UpdateMyStats later
		// hides it again when the count drops to zero.
		if ( newState == typeof(GameRoom) )
		{
			if (UIManager.Inst.ngMail != null)
			{
				if (UIManager.Inst.ngMail.mailCount > 0 )
				{
					goMail.SetActive( true );
				}
			}
			
			conversationBubble.Show( true );

			if( UIManager.Inst.ngHelpOut )
			{			
				UIManager.Inst.ngHelpOut.gameObject.SetActive( true );
				UIManager.Inst.ngHelpOut.SetFriendRoom( false );
			}
		}
		else
		{
			goMail.SetActive( false );
			conversationBubble.Show( false );
			
			if( UIManager.Inst.ngHelpOut )
			{
				UIManager.Inst.ngHelpOut.gameObject.SetActive( false );
			}
		}

		// The buff panel switches to armor display in battle and field states, and Refresh redraws
		// it with that flag.
		if( newState == typeof( GameBattle ) || newState == typeof(GameField) || newState == typeof(GameFieldBattle) )
			UIManager.Inst.ngBuff.bIsArmor = true;
		else
			UIManager.Inst.ngBuff.bIsArmor = false;

		UIManager.Inst.ngBuff.Refresh();
		
		// Outside the room the back button is hidden. Inside the room it is left alone here, and
		// UpdateMyStats decides it from rest mode and the ending index.
		if ( newState != typeof(GameRoom) )
		{	
			goBack.SetActive( false );
		}

		// The SwitchActive component is added only once, so repeated SetState calls do not stack
		// components on the back button.
		if ( goBack.GetComponent<SwitchActive>() == null )
		{
			SwitchActive switchActive = goBack.AddComponent<SwitchActive>();
			switchActive.goDeactivate = UIManager.Inst.ngRoomMenu.menuQuest.go;
		}

		if( UIManager.Inst.ngChatting ) UIManager.Inst.ngChatting.SetState( newState );
		
		// Emptying every row name makes AddOtherData take its label-changed path on the next pass.
		// That writes values directly, so no stale delta popup appears after a state switch.
		foreach( OtherData o in otherData )
		{
			o.label.text = string.Empty;
		}

		SetScheduleClear();
		SetCalendar();

		UIEventListener.Get( CalendarObj ).onClick = CalendarButton;

		heightGap = UIManager.Inst.ngStatus.gameObject.transform.localPosition.y - 360f;
	}

	/// <summary>
	/// Refreshes the shared header (rank icon, names, gold, ruby, acting power) and then fills the
	/// stat rows for the current state. Rows are filled in order through deactiveLabel, and rows
	/// past the last one used are hidden at the end. The GameRoom rest-mode early return skips that
	/// hiding and the s_bInitStatus update.
	/// </summary>
	public void UpdateMyStats()
	{
		// 아이콘 변경.
		string s = "MUI_markfamily0" + (int)Managers.FamilyData.FamilyRank;
		
		// The sprite is only written when the name differs. For example, rank 3 gives
		// "MUI_markfamily03".
		if( uiGrade != null ) {
			if(uiGrade.spriteName != s) uiGrade.spriteName = s;
		}

		uiLabel[(int)Label.StatusRank_name].text = Managers.FriendsData.GetStringGrade( Managers.FamilyData.FamilyRank );
		uiLabel[(int)Label.StatusRank_userName].text = Managers.FamilyData.child.name;
		uiLabel[(int)Label.StatusStar_name].text = Managers.FamilyData.child.HoroscopeName();

		// Groups thousands with commas and keeps at least one digit: 1234567 becomes "1,234,567"
		// and 0 becomes "0". A change triggers a scale pulse.
		string s_gold = string.Format("{0:###,###,##0}", Managers.FamilyData.gold);
		
		if( uiLabel[(int)Label.StatusGold_text].text != s_gold )
		{
			uiLabel[(int)Label.StatusGold_text].text = s_gold;
			PlayScale( uiLabel[(int)Label.StatusGold_text].gameObject );
		}
		
		string s_ruby = string.Format("{0:###,###,##0}", Managers.FamilyData.ruby);
		if( uiLabel[(int)Label.StatusRuby_text].text != s_ruby )
		{
			uiLabel[(int)Label.StatusRuby_text].text = s_ruby;
			PlayScale( uiLabel[(int)Label.StatusRuby_text].gameObject );
		}
		
		UpdateActingPower( uiLabel[(int)Label.StatusTiarra_count], labelTiarraTime );
		
		int deactiveLabel= 0;

		switch ( Managers.Procedure.CurrentState.name )
		{
		case "GameRoom":
		{
			if( UIManager.Inst.ngMail )
			{
				int nCntRead = UIManager.Inst.ngMail.mailCount;
				
				if( nCntRead != 0 )
				{
					if( goMail.activeSelf == false )
					{
						goMail.SetActive( true );
					}
					
					if( labelMailCount.text != nCntRead.ToString() )
					{
						labelMailCount.text = nCntRead.ToString();						
					}			
				}
				else
				{
					goMail.SetActive( false );
				}
			}

			// The back button shows only outside rest mode and when an ending index is set.
			if( s_bRestMode == false )
				goBack.SetActive( Managers.FamilyData.dwEndingIndex > 0 );
			else
				goBack.SetActive( false );

			// Raw abilities are scaled before truncation: ability 73 = 15230 gives 152.3 and shows
			// "152Cm"; ability 74 = 45210 gives 45.21 and shows "45Kg".
			float height = (int)(Managers.FamilyData.child.ability.GetAbility(73) ?? 0)	* 0.01f;
			float weight = (int)(Managers.FamilyData.child.ability.GetAbility(74) ?? 0) * 0.001f;
			uiLabel[(int)Label.OtherBodyText].text = (int)height + "Cm " ;
			uiLabel[(int)Label.OtherBodyText].text += (int)weight + "Kg";

			string s_bodyType = Managers.FamilyData.child.BodyType();
			// Colour and tween are restyled only when the body type text changes. Type 213 turns
			// yellow, type 215 turns red with a looping pulse, and anything else is white with a
			// single pulse.
			if( uiLabel[(int)Label.OtherBodyTypeLabel].text != s_bodyType )
			{
				uiLabel[(int)Label.OtherBodyTypeLabel].text = s_bodyType;
				
				if( s_bodyType == StringDefine.Get( 213 ) )
					uiLabel[(int)Label.OtherBodyTypeLabel].color = UICommon.Color( 255, 247, 0, 255 );
				else if( s_bodyType == StringDefine.Get( 215 ) )
					uiLabel[(int)Label.OtherBodyTypeLabel].color = UICommon.Color( 255, 0, 0, 255 );
				else
					uiLabel[(int)Label.OtherBodyTypeLabel].color = Color.white;

				TweenerStyle( uiLabel[(int)Label.OtherBodyTypeLabel].gameObject, s_bodyType == StringDefine.Get( 215 ) ? UITweener.Style.Loop : UITweener.Style.Once );
				PlayScale( uiLabel[(int)Label.OtherBodyTypeLabel].gameObject );
			}

			uiLabel[(int)Label.OtherBodyTypeText].text = Managers.FamilyData.child.GetDietType();

			// A rest replay is running. Each ability in listAbility gets a row, but ability 74 is
			// re-read live with its delta zeroed so the weight row follows the real value.
			if( restDay != 0)
			{
				if( restDay <= 0 ) break;

				foreach( UIAbility iel in listAbility )
				{
					if( iel.byAbilityType == 74 )
					{
						iel.value = ((int)(Managers.FamilyData.child.ability.GetAbility( 74 ) ?? 0)) * 0.001f;
						iel.delta = 0;
					}

					AddOtherAbilityData( ref deactiveLabel, iel.name, (int)(iel.value + iel.delta), iel.byAbilityType, UICommon.Color( 218, 67, 72, 255 ));
				}
			}
			else
			{
				// Rest data is waiting but the replay has not started, so the whole method returns
				// before rows are drawn or hidden.
				if( s_bRestMode )
					return;

				int nTmp;

				// The bar fill is the raw value × 0.001, so 500 fills half the bar. Abilities 75
				// and 28 are only listed on the first day of a month.
				if( Managers.FamilyData.child.ability.GetAbility( 10 ) != null )
				{
					nTmp = (short)(Managers.FamilyData.child.ability.GetAbility(10) ?? 0);
					AddOtherAbilityData( ref deactiveLabel, StringDefine.Get(10010), nTmp , 10, UICommon.Color( 255, 139, 82, 255 ));

					nTmp = (short)(Managers.FamilyData.child.ability.GetAbility(1) ?? 0);
					AddOtherData(ref deactiveLabel, StringDefine.Get(10001), nTmp, nTmp * 0.001f, UICommon.Color( 255, 139, 82, 255 ));

					if( Managers.FamilyData.child.curDate.Day == 1 )
					{
						nTmp = (short)(Managers.FamilyData.child.ability.GetAbility(75) ?? 0);
						AddOtherData(ref deactiveLabel, StringDefine.Get(233), nTmp, nTmp * 0.001f, UICommon.Color( 255, 139, 82, 255 ));

						nTmp = (short)(Managers.FamilyData.child.ability.GetAbility(28) ?? 0);
						AddOtherData(ref deactiveLabel, StringDefine.Get(219), nTmp, nTmp * 0.001f, UICommon.Color( 255, 139, 82, 255 ));
					}

				}

				// Disease, misdeed and love rows appear only when their values are non-zero. In
				// GameRoom, AddOtherData caps the rows at five, and the rest are dropped.
				nTmp = Managers.FamilyData.child.Disease;
				if( nTmp != 0 )
				{
					AddOtherData(ref deactiveLabel, StringDefine.Get(216), nTmp, nTmp * 0.001f, UICommon.Color( 255, 139, 82, 255 ));
				}
				nTmp = Managers.FamilyData.child.Misdeed;
				if( nTmp != 0 )
				{
					AddOtherData(ref deactiveLabel, StringDefine.Get(217), nTmp, nTmp * 0.001f, UICommon.Color( 255, 139, 82, 255 ));
				}
				nTmp = Managers.FamilyData.child.Love;
				if( nTmp != 0 )
				{
					AddOtherData(ref deactiveLabel, StringDefine.Get(221), nTmp, nTmp * 0.001f, UICommon.Color( 255, 139, 82, 255 ));
				}
			}
			break;
		}
		case "GameField":
		{
			GameTableStruct.ZONE_TABLE stZone;

			// The zone text is only updated when the current zone ID is found in the zone table;
			// otherwise the previous names stay.
			if( Managers.table.m_tbl_Zone.TryGetValue((int)Managers.Procedure.sCurZoneID, out stZone) )
			{
				uiLabel[(int)Label.FieldName].text = stZone.szMapMini;
				uiLabel[(int)Label.FieldZone].text = stZone.szLoadingImage;
			}
			
			// The fill ratio is max(0, hp) / max(maxHP, hp), so it stays within 0..1 when HP
			// exceeds max. For example, 30 of 120 gives 0.25, and 150 of 120 gives 1.
			AddOtherData	( ref deactiveLabel, "HP"
			                , Managers.FamilyData.child.dwHP
			                , Mathf.Max(0f, Managers.FamilyData.child.dwHP) / Mathf.Max( (float)Managers.FamilyData.child.dwMaxHP, Managers.FamilyData.child.dwHP ), UICommon.Color( 218, 67, 72, 255 ));
			
			AddOtherData	( ref deactiveLabel, "MP"
			                , Managers.FamilyData.child.dwMP
			                , Mathf.Max(0f, Managers.FamilyData.child.dwMP) / Mathf.Max( (float)Managers.FamilyData.child.dwMaxMP, Managers.FamilyData.child.dwMP ), UICommon.Color( 38, 137, 193, 255 ));

			// 퀘스트 몇 일 남았습니다.
			AddOtherData	( ref deactiveLabel
			                , string.Format( StringDefine.Get(142), Managers.evnMgr.RemainDate ), string.Empty
			                , Managers.evnMgr._curRemainTime / Managers.evnMgr.MxaTime , UICommon.Color( 255, 139, 82, 255 ), false );

			if( Managers.FamilyData.child.ability.GetAbility( 8 ) != null )
			{
				int nTmp = (short)(Managers.FamilyData.child.ability.GetAbility(8) ?? 0);
				AddOtherData(ref deactiveLabel, StringDefine.Get(10008), nTmp, nTmp * 0.001f, UICommon.Color( 255, 139, 82, 255 ));
			}
			break;
		}
		case "GameBattle":
		case "GameFieldBattle":
		{	
			// DrawBattleHP_MP restarts the row index at 0 and may leave it there if battle data is
			// missing, in which case the hiding loop below clears all rows.
			DrawBattleHP_MP(ref deactiveLabel);
			
			break;
		}
		case "GameSchedule":
		{
			// Each slider is flagged when a matching ability updates it. Any slider left unflagged
			// falls back to UpdataAbility.
			copyReqAbility[0].bUpdata = false;
			copyReqAbility[1].bUpdata = false;
			
			foreach( UIAbility iel in listAbility )
			{
				AddOtherAbilityData( ref deactiveLabel, iel.name, (int)(iel.value + iel.delta), iel.byAbilityType, UICommon.Color( 218, 67, 72, 255 ));
				
				if( copyReqAbility[0].nAbilityType == iel.byAbilityType )
				{
					copyReqAbility[0].UpdataValue( (int)(iel.value + iel.delta) );
					copyReqAbility[0].bUpdata = true;
				}
				
				if( copyReqAbility[1].nAbilityType == iel.byAbilityType )
				{
					copyReqAbility[1].UpdataValue( (int)(iel.value + iel.delta) );
					copyReqAbility[1].bUpdata = true;
				}
			}

			// Cleared after the schedule pass, so a "Max" marker needs a value change in a later
			// pass before it can show again.
			bStatModify = false;

			if( !copyReqAbility[0].bUpdata ) copyReqAbility[0].UpdataAbility();
			if( !copyReqAbility[1].bUpdata ) copyReqAbility[1].UpdataAbility();
			break;
		}
		case "GameFestival":
		{	
			// Festival states show battle rows only while a GameObject named "GameBattle" exists
			// in the scene.
			if( GameObject.Find( "GameBattle" ) != null )
			{
				DrawBattleHP_MP( ref deactiveLabel );
			}

			break;
		}
		}

		// Once set, the next pass can show +/- deltas for values that change.
		s_bInitStatus = true;
		
		// Hides every row not filled in this pass, from the current index up to the seventh row.
		for( int i=deactiveLabel; i < 7; i++)
		{
			otherData[i].go.SetActive( false );
		}
	}

	/// <summary>
	/// Lays out the seven rows as player HP, MP, FP, a blank spacer, then monster HP, MP, FP. It
	/// returns without touching i when either side's data is null, or when the player's shown HP
	/// and max HP are both zero. Ratios are computed as in the field rows. For FP the divisor is
	/// the value itself, so a positive FP always draws a full bar.
	/// </summary>
	private void DrawBattleHP_MP( ref int i )
	{
		if ( NGBattle.Inst.userData[NGBattle.PLAYER] == null 
		     || NGBattle.Inst.userData[NGBattle.MONSTER] == null )
		{
			return;
		}

		if( NGBattle.Inst.userData[NGBattle.PLAYER].viewHP == 0 &&
		   NGBattle.Inst.userData[NGBattle.PLAYER].maxHP == 0 )
		{
			return;
		}
		
		i = 0;
		AddOtherData(ref i, "HP"
		             , NGBattle.Inst.userData[NGBattle.PLAYER].viewHP
		             , Mathf.Max(0f,NGBattle.Inst.userData[NGBattle.PLAYER].viewHP)/ Mathf.Max( (float)NGBattle.Inst.userData[NGBattle.PLAYER].maxHP, NGBattle.Inst.userData[NGBattle.PLAYER].viewHP ), UICommon.Color( 218, 67, 72, 255 ));
		AddOtherData(ref i, "MP"
		             , NGBattle.Inst.userData[NGBattle.PLAYER].viewMP
		             , Mathf.Max(0f,NGBattle.Inst.userData[NGBattle.PLAYER].viewMP)/ Mathf.Max( (float)NGBattle.Inst.userData[NGBattle.PLAYER].maxMP, NGBattle.Inst.userData[NGBattle.PLAYER].viewMP ), UICommon.Color( 38, 137, 193, 255 ));
		AddOtherData(ref i, "FP"
		             , NGBattle.Inst.userData[NGBattle.PLAYER].viewFighting
		             , Mathf.Max(0f,NGBattle.Inst.userData[NGBattle.PLAYER].viewFighting)/ Mathf.Max( (float)NGBattle.Inst.userData[NGBattle.PLAYER].viewFighting, NGBattle.Inst.userData[NGBattle.PLAYER].viewFighting ), UICommon.Color( 255, 139, 82, 255 ));
		
		// An empty name hides this row and only advances the index, which leaves a visual gap
		// between the two fighters.
		AddOtherData(ref i, string.Empty, 0, 0, Color.white);
		
		AddOtherData(ref i, "HP"
		             , NGBattle.Inst.userData[NGBattle.MONSTER].viewHP
		             , Mathf.Max(0f,NGBattle.Inst.userData[NGBattle.MONSTER].viewHP) / Mathf.Max( (float)NGBattle.Inst.userData[NGBattle.MONSTER].maxHP, NGBattle.Inst.userData[NGBattle.MONSTER].viewHP ), UICommon.Color( 218, 67, 72, 255 ));
		AddOtherData(ref i, "MP"
		             , NGBattle.Inst.userData[NGBattle.MONSTER].viewMP
		             , Mathf.Max(0f,NGBattle.Inst.userData[NGBattle.MONSTER].viewMP) / Mathf.Max( (float)NGBattle.Inst.userData[NGBattle.MONSTER].maxMP, NGBattle.Inst.userData[NGBattle.MONSTER].viewMP ), UICommon.Color( 38, 137, 193, 255 ));
		AddOtherData(ref i, "FP"
		             , NGBattle.Inst.userData[NGBattle.MONSTER].viewFighting
		             , Mathf.Max(0f, NGBattle.Inst.userData[NGBattle.MONSTER].viewFighting) / Mathf.Max( (float)NGBattle.Inst.userData[NGBattle.MONSTER].viewFighting, NGBattle.Inst.userData[NGBattle.MONSTER].viewFighting ), UICommon.Color( 255, 139, 82, 255 ));
	}

	/// <summary>
	/// Only ability types 11–26 can be maxed. The base (not current) value is compared with the
	/// family rank's ability cap plus the per-ability limit. If the rank is missing from the family
	/// table, the result is false.
	/// </summary>
	private bool IsMaxStat( int abilityType )
	{
		if( abilityType >= 11 && abilityType <= 26 )
		{
			GameTableStruct.PMO_FAMILY_TABLE family;

			if( Managers.table.m_tbl_Family.TryGetValue( (int)Managers.FamilyData.FamilyRank, out family ) )
			{
				short shAbilityValue = (short)Managers.FamilyData.child.abilityBase.GetAbility( abilityType );

				if( shAbilityValue >= ( family.wFamilyAbilityMax + Ability.GetAbilityLimit( abilityType ) ) )
					return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Fills a row whose bar fill is value divided by the estimated maximum. For example, 250 of
	/// 500 gives 0.5. The row is flagged as maxed when IsMaxStat says so.
	/// </summary>
	private void AddOtherAbilityData(ref int i, string label, int nValue, int abilityType, Color clrBar )
	{
		int nMax, nDelta;

		NGEstimate.AbilityMax( abilityType , out nMax, out nDelta );

		if( IsMaxStat( abilityType ) )
		{
			AddOtherData(ref i, label, nValue.ToString(), (float)nValue / (float)nMax, clrBar, true );
		}
		else
		{
			AddOtherData(ref i, label, nValue.ToString(), (float)nValue / (float)nMax, clrBar, false );
		}
	}

	private void AddOtherData(ref int i, string label, int nValue, float value, Color clrBar)
	{
		AddOtherData(ref i, label, nValue.ToString(), value, clrBar, false);
	}

	/// <summary>
	/// Writes one row at index i and advances i, except in two cases. Past the array end nothing
	/// happens. In GameRoom, rows after index 4 are skipped without advancing, so the hiding loop
	/// removes the rest.
	/// </summary>
	private void AddOtherData(ref int i, string label, string strValue, float value, Color clrBar, bool bMaxStat )
	{
		if (i >= otherData.Length) 
		{
			return;
		}

		if( i > 4 )
		{
			if( Managers.Procedure.CurrentState.name == "GameRoom" )
				return;
		}
		
		// An empty label hides this row but still advances the index.
		if (string.IsNullOrEmpty(label))
		{
			otherData[i].go.SetActive(false);
			i++;

			return;
		}
		
		if (otherData[i].go.activeSelf == false)
		{
			otherData[i].go.SetActive(true);
		}

		// On a new row name the value is written directly, so the delta check below sees no
		// change, and no popup appears for a row that just changed meaning.
		if (otherData[i].label.text != label )
		{
			otherData[i].label.text = label;
			otherData[i].value.text = strValue;

			// Names longer than three characters get tighter letter spacing (-5 instead of -2).
			if( label.Length > 3 )
				otherData[i].label.spacingX = -5;
			else
				otherData[i].label.spacingX = -2;
		}

		// A maxed stat shows "Max" in the delta label instead of a numeric difference, but only
		// while bStatModify is set.
		if (bMaxStat && bStatModify )
		{
			otherData[i].value.text = strValue;
			otherData[i].delta.text = "Max";
			otherData[i].delta.fontSize = 32;

			PlayPosition( otherData[i].delta.gameObject );
		}
		else
		{ 
			// Deltas appear only after the first full pass (s_bInitStatus). Both the old and the
			// new text must parse as integers, so formatted or empty values just pulse.
			if( otherData[i].value.text != strValue && NGStatus.s_bInitStatus )
			{
				// 델타를 계산해서 보여준다.
				int nCur;

				if( int.TryParse( strValue, out nCur ) )
				{
					int nOld;

					if( int.TryParse( otherData[i].value.text , out nOld ) )
					{
						otherData[i].delta.fontSize = 35;
						// The sign is always shown: 12 gives "+12", -3 gives "-3", and 0 gives "
						// 0".
						otherData[i].delta.text = string.Format( "{0:+0;-0; 0}", (nCur - nOld) );
						PlayPosition( otherData[i].delta.gameObject );
					}
				}

				otherData[i].value.text = strValue;
				PlayScale(otherData[i].value.gameObject);

				bStatModify = true;
			}
			else
			{
				otherData[i].value.text = strValue;
			}
		}

		// The bar fill and the colour of the bar's foreground sprite are set on every call,
		// whether or not the text changed.
		otherData[i].bar.value = value;
		otherData[i].bar.foregroundWidget.gameObject.GetComponent<UISprite>().color = clrBar;

		i++;
	}
	
	void TweenerStyle( GameObject go, UITweener.Style style )
	{
		UITweener tw = go.GetComponent<UITweener>();
		
		if( tw != null ) tw.style = style;
	}

	/// <summary>
	/// Restarts the object's TweenScale from its start, producing a pulse. Objects without one are
	/// ignored.
	/// </summary>
	public static void PlayScale( GameObject go )
	{
		PlayScale( go, true );
	}

	/// <summary>
	/// With bPlay false the tween is disabled and the scale is snapped back to one, so a looping
	/// pulse stops at normal size.
	/// </summary>
	public static void PlayScale( GameObject go, bool bPlay )
	{
		TweenScale ts = go.GetComponent<TweenScale>();
		
		if( ts != null )
		{		
			if( bPlay )
			{
				ts.ResetToBeginning();
				ts.PlayForward();
			}
			else
			{
				ts.enabled = false;
				go.transform.localScale = Vector3.one;
			}
		}
	}
	
	void PlayPosition( GameObject go )
	{
		PlayPosition( go, true );
	}

	/// <summary>
	/// The object is activated first because delta labels are hidden in Start and again by
	/// FinishedPosition. A TweenPosition, if present, is then restarted or disabled.
	/// </summary>
	void PlayPosition( GameObject go, bool bPlay )
	{
		go.SetActive( true );

		TweenPosition tp = go.GetComponent<TweenPosition>();

		if( tp != null )
		{
			if( bPlay )
			{
				tp.ResetToBeginning();
				tp.PlayForward();
			}
			else
			{
				tp.enabled = false;
			}
		}
	}

	/// <summary>
	/// When called from a tween's finish callback, this hides the object of the tweener currently
	/// reporting, so a delta popup disappears after its slide.
	/// </summary>
	public void FinishedPosition()
	{
		UITweener.current.gameObject.SetActive( false );
	}

	/// <summary>
	/// Proxies the acting power stored on the family's child, so writes go straight to that data.
	/// </summary>
	public static short ActingPower {
		get { return Managers.FamilyData.child.actingPower; }
		set { Managers.FamilyData.child.actingPower = value; }
	}


	/// <summary>
	/// Stores the cap and the remaining seconds in statics read by UpdateActingPower. The short
	/// remaining time is widened to float.
	/// </summary>
	public static void SetActingPower(short _actingpower, short _maxpower, short _remainsec)
	{
		MaxActingPower = _maxpower;
		RemainSec = _remainsec;
		ActingPower = _actingpower;
	}

	/// <summary>
	/// Static so other screens can draw acting power with their own labels. Either label may be
	/// null. For example, 125 seconds shows "02:05". Below the cap with no time left, the timer
	/// label keeps its previous text.
	/// </summary>
	public static void UpdateActingPower(UILabel labelCount, UILabel labelTime)
	{
		if ( labelCount != null )
		{
			string s_count = "x" + ActingPower.ToString();

			if ( labelCount.text != s_count )
			{
				labelCount.text = s_count;
				PlayScale( labelCount.gameObject );
			}
		}

		if ( labelTime != null )
		{
			if ( ActingPower < MaxActingPower )
			{
				//Get Timer
				if (NGStatus.RemainSec > 0)
				{
					labelTime.text = string.Format("{0:0#}:{1:0#}", (int)RemainSec / 60, (int)RemainSec % 60);
				}
			}
			else
			{
				labelTime.text = "MAX";
			}
		}
	}

	/// <summary>
	/// Adapter with the GameObject parameter expected by UIEventListener.onClick, which SetState
	/// assigns.
	/// </summary>
	public void CalendarButton(GameObject obj)
	{
		CalendarButton ();
	}
	/// <summary>
	/// Opens the monthly schedule only in the room and only while no rest replay is running. Ending
	/// mode shows a message instead, and a pending festival dialog takes the click.
	/// </summary>
	public void CalendarButton()
	{
		if (UIManager.Inst.ngRoomInput.bInputPressed)
			return;
		
		if ( Managers.Procedure.CurrentState.name != "GameRoom" )
		{
			return;
		}
		
		if( restDay != 0)
			return;
		
		if( Managers.FamilyData.bEndingMode )
		{
			NGMessageBox.Inst.Open(string.Empty, StringDefine.Get(1404), NGMessageBox.eMessageBoxType.okey, null);
			return;
		}
		
		if( Managers.Audio != null )
		{
			Managers.Audio.PushButtonSnd();
		}

		if( Managers.FamilyData.SetFestivalDialog() )
			return;
		
		// achievement event check
		NGAchievement.EventButtonClick( AchievementUIType.Calendar );
		UIManager.Inst.ngMonthlySchedule.Init();
	}

	public void ChatButton()
	{
		if (Managers.FamilyData.IsTutorial (10))
			return;
		
		if ( Managers.Audio != null )
		{
			Managers.Audio.PushButtonSnd();
		}

		// achievement event check
		NGAchievement.EventButtonClick( AchievementUIType.Chatting );
		
		UIManager.Inst.ngChatting.SetVisibleChat( true );
	}

	public void MailButton()
	{
		if (UIManager.Inst.ngRoomInput.bInputPressed)
			return;
		
		if ( Managers.Procedure.CurrentState.name == "GameRoom" )
		{
			if ( Managers.Audio != null )
			{
				Managers.Audio.PushButtonSnd();
			}
			
			// achievement event check
			NGAchievement.EventButtonClick( AchievementUIType.Mail );
			
			UIManager.Inst.ngMail.Show( true );
		}
	}

	public void SystemButton()
	{
		if (Managers.FamilyData.IsTutorial (10))
			return;
		
		if (UIManager.Inst.ngRoomInput.bInputPressed)
			return;
		
		if ( Managers.Procedure.CurrentState.name == "GameRoom" || Managers.Procedure.CurrentState.name == "GameHouse" )
		{
			if ( Managers.Audio != null )
			{
				Managers.Audio.PushButtonSnd();
			}
			
			UIManager.Inst.ngOption.Show( true );
		}
	}

	public void BackButton()
	{
		if (UIManager.Inst.ngRoomInput.bInputPressed)
			return;
		
		// A pending monthly reward box takes priority and runs the post-schedule notice instead of
		// leaving the room.
		if( Managers.FamilyData.MonthlyRewardBox )
		{
			EventMgr.ExcuteAfterScheduleNoticeDialog();
			
			return;
		}

		if ( Managers.Procedure.CurrentState.name == "GameRoom" )
		{
			if ( Managers.Audio != null )
			{
				Managers.Audio.PushButtonSnd();
			}

			Managers.Packet.SendSwapGrowing();
			UIManager.Inst.ngAlbum.GameAlbum();

			// Invoke looks the method up by its string name, so renaming InvokesendLoadLetter
			// silently stops the letter request sent one second later.
			Invoke("InvokesendLoadLetter", 1.0f);
		}
	}

	public void InvokesendLoadLetter()
	{
		Managers.Packet.sendLoadLetter();
	}

	public void TiarraButton()
	{
		if (UIManager.Inst.ngRoomInput.bInputPressed)
			return;
		
		if (Managers.FamilyData.IsTutorial (10))
			return;
		
		if ( Managers.Procedure.CurrentState.name == "GameField" || Managers.Procedure.CurrentState.name == "GameRoom" || Managers.Procedure.CurrentState.name == "GameHouse" )
		{
			if ( Managers.Audio != null )
			{
				Managers.Audio.PushButtonSnd();
			}

			UIManager.Inst.ngShop.Show( NGShop.eShopTab.Tiara );
		}
	}

	public void RubyButton()
	{
		if (UIManager.Inst.ngRoomInput.bInputPressed)
			return;
		
		if (Managers.FamilyData.IsTutorial (10))
			return;
		
		if ( Managers.Procedure.CurrentState.name == "GameField" || Managers.Procedure.CurrentState.name == "GameRoom" || Managers.Procedure.CurrentState.name == "GameHouse" )
		{
			if ( Managers.Audio != null )
			{
				Managers.Audio.PushButtonSnd();
			}
			
			UIManager.Inst.ngShop.Show( NGShop.eShopTab.Ruby );
		}
	}

	public void GoldButton()
	{
		if (UIManager.Inst.ngRoomInput.bInputPressed)
			return;
		
		if (Managers.FamilyData.IsTutorial (10))
			return;
		
		if ( Managers.Procedure.CurrentState.name == "GameField" || Managers.Procedure.CurrentState.name == "GameRoom" || Managers.Procedure.CurrentState.name == "GameHouse" )
		{
			if ( Managers.Audio != null )
			{
				Managers.Audio.PushButtonSnd();
			}
			
			UIManager.Inst.ngShop.Show( NGShop.eShopTab.Gold );
		}
	}

	public void FamilyButton()
	{
		if (UIManager.Inst.ngRoomInput.bInputPressed)
			return;
		
		if (Managers.FamilyData.IsTutorial (10))
			return;

		if( Managers.FamilyData.bEndingMode )
		{
			NGMessageBox.Inst.Open(string.Empty, StringDefine.Get(1404), NGMessageBox.eMessageBoxType.okey, null);
			return;
		}
		
		if ( Managers.Procedure.CurrentState.name == "GameField" || Managers.Procedure.CurrentState.name == "GameRoom" )
		{
			if ( Managers.Audio != null )
			{
				Managers.Audio.PushButtonSnd();
			}
			
			// achievement event check
			NGAchievement.EventButtonClick( AchievementUIType.FamilyIInfo );
			UIManager.Inst.LoadFamilyInfo( true );
		}
	}

	public void DetailButton()
	{
		if (UIManager.Inst.ngRoomInput.bInputPressed)
			return;
		
		if (Managers.FamilyData.IsTutorial (10))
			return;
		
		if ( Managers.Procedure.CurrentState.name == "GameField" || Managers.Procedure.CurrentState.name == "GameRoom" )
		{
			if ( Managers.Audio != null )
			{
				Managers.Audio.PushButtonSnd();
			}
			
			// achievement event check
			NGAchievement.EventButtonClick( AchievementUIType.StatusDetail );

			UIManager.Inst.LoadStatusDetail(true);
		}
	}

	public void BodyTypeButton()
	{
		if (Managers.FamilyData.IsTutorial (10))
			return;
		
		// The dialog is blocked while another dialog is active. On any day but the first of the
		// month the error dialog opens instead of the diet one.
		if ( !UIManager.Inst.ngRoomInput.bInputPressed && Managers.Procedure.CurrentState.name == "GameRoom" )
		{
			if( Managers.uiDialog.active ) return;

			if ( Managers.Audio != null )
			{
				Managers.Audio.PushButtonSnd();
			}

			Managers.uiDialog.SetDialogEndFunc( null );

			if( Managers.FamilyData.child.curDate.Day != 1 )
			{
				Managers.uiDialog.SetDialog( "CuveDiet_error" );
			}
			else
			{
				Managers.uiDialog.SetDialog( "CuveSubject_diet" );
			}
		}
	}

	public void OtherBar1Button()
	{
		OtherBarButton( 0 );
	}

	public void OtherBar2Button()
	{
		OtherBarButton( 1 );
	}

	public void OtherBar3Button()
	{
		OtherBarButton( 2 );
	}

	public void OtherBar4Button()
	{
		OtherBarButton( 3 );
	}

	public void OtherBar5Button()
	{
		OtherBarButton( 4 );
	}

	public void OtherBar6Button()
	{
		OtherBarButton( 5 );
	}
	
	void OtherBarButton( int nBtn )
	{
	}

	public void FieldMapButton()
	{
		if (UIManager.Inst.ngRoomInput.bInputPressed)
			return;
		
		if (Managers.FamilyData.IsTutorial (10))
			return;
		
		if (Managers.eventMgr.IsEventMode ())
			return;

		if( Managers.Audio != null )
		{
			Managers.Audio.PushButtonSnd();
		}

		// Input is cleared before the minimap opens.
		EntityMgr.Instance.ClearInput();

		if( UIManager.Inst.ngMinimap == null )
		{
			// The minimap loads only for zones whose ID divided by 1000 is 10 or 11. For example,
			// 10025 gives 10. NGMinimap.isLoading prevents a second load request while the first
			// is pending.
			int nZoneId = Managers.Procedure.sCurZoneID / 1000;
			
			if( nZoneId == 10 || nZoneId == 11 )
			{
				if( !NGMinimap.isLoading )
				{
					NGMinimap.isLoading = true;
					UIManager.Inst.LoadFromPreLoad( "Minimap" );
				}
			}
		}
		else
		{
			UIManager.Inst.ngMinimap.Show( true );
		}
	}

	/// <summary>
	/// Advances every ability by one day and adds the gold accrual's daily delta to family gold,
	/// truncated to int.
	/// </summary>
	public void DailyAccrue()
	{
		foreach( UIAbility iel in listAbility )
		{
			if( iel != null ) iel.OneStep();
		}

		if( Gold != null )
		{
			Gold.OneStep();
			Managers.FamilyData.gold += (int)Gold.curDailyDelta;
		}
	}

	/// <summary>
	/// Clearing s_bInitStatus keeps the next pass from showing the swap as a jump in every row.
	/// </summary>
	public void SetScheduleData( List<UIAbility> listAbil, UIAbility gold )
	{
		s_bInitStatus = false;
		listAbility = listAbil;
		Gold = gold;
	}

	/// <summary>
	/// Resets the daily values of the current abilities and gold. SetState calls it on each state
	/// change.
	/// </summary>
	public void SetScheduleClear()
	{
		foreach( UIAbility iel in listAbility )
		{
			if( iel != null ) iel.ClearDailyValue();
		}

		if( Gold != null )
			Gold.ClearDailyValue();
	}

	public void SetReqability( int byreqability1, int wreqvalue1, int byreqability2, int wreqvalue2 )
	{
		copyReqAbility[0].SetAbility( byreqability1, wreqvalue1, UICommon.Color( 10, 190, 10, 255 ) );
		copyReqAbility[1].SetAbility( byreqability2, wreqvalue2, UICommon.Color( 10, 190, 10, 255 ) );
	}

	/// <summary>
	/// Only stores the data and enters rest mode. restDay stays as it is until StartRestEvent
	/// copies these values in.
	/// </summary>
	public void SetRestData( int restDay, List<UIAbility> AbilList )
	{
		s_bRestMode = true;
		
		savedRestDay = restDay;
		
		savedListAbility = AbilList;
	}

	/// <summary>
	/// The lists are cleared in place. After StartRestEvent, listAbility and savedListAbility are
	/// the same object, so any caller holding that list sees it emptied too.
	/// </summary>
	public void ClearRestData()
	{
		restDay = 0;

		listAbility.Clear();

		savedListAbility.Clear();
	}

	// 연속된 휴일 스케쥴에 개별 스케쥴 처럼 스탯창 연출
	public void StartRestEvent()
	{
		// Starts the replay only when a rest length was stored. The first step runs after 0.3 s or
		// 0.5 s divided by Time.timeScale; for example, 0.5 / 2 gives 0.25.
		if( savedRestDay != 0 )
		{
			s_bInitStatus = false;
			
			restDay = savedRestDay;
			listAbility = savedListAbility;
			
			const string func = "DailyAccureRest";
			
			float fSec;
			
			if( bFastUpdateStat )
				fSec = 0.3f / Time.timeScale;
			else
				fSec = 0.5f / Time.timeScale;
			
			Invoke( func, fSec );
		}

		if( Managers.FamilyData.nTutorialStep == 6 )
		{
			UIManager.Inst.ngTutorial.ScheduleRestStart();
		}
	}

	/// <summary>
	/// One rest day per call: the date advances and each ability steps once. The call reschedules
	/// itself by name until restDay reaches zero, then releases the paused dialog, ends the
	/// schedule notice and drops the fast flag.
	/// </summary>
	void DailyAccureRest()
	{
		Managers.FamilyData.child.AddDate();

		foreach( UIAbility uiel in listAbility )
			uiel.OneStep();

		restDay--;

		if( restDay > 0 )
		{
			const string func = "DailyAccureRest";
			
			float fSec;
			
			if( bFastUpdateStat )
				fSec = 0.3f / Time.timeScale;
			else
				fSec = 0.5f / Time.timeScale;
			
			Invoke( func, fSec );
		}
		else
		{
			restDay = 0;
			
			UIManager.Inst.ngDialog.SetTexImage( null );
			
			Managers.uiDialog.dialogPause = false;
			Managers.uiDialog.NextData();
			
			bFastUpdateStat = false;

			if( UIManager.Inst.ngScheduleNotice != null )
				UIManager.Inst.ngScheduleNotice.EndNotice();

			if( Managers.FamilyData.nTutorialStep == 6 )
			{
				UIManager.Inst.ngTutorial.ScheduleRestEnd();
			}
		}
	}

	// Use this for initialization
	void Start ()
	{
		// Delta labels start hidden; PlayPosition shows them when a delta is displayed.
		foreach( OtherData o in otherData )
		{
			o.delta.gameObject.SetActive( false );
		}

		SetVIP(0);
	}

	public void SetFastUpdateStat( bool bFast )
	{
		bFastUpdateStat = bFast;
	}

	/// <summary>
	/// Reloads the countdown first, so refreshes happen about every 0.5 s (or 0.3 s fast) scaled by
	/// Time.timeScale. In the room it also makes sure the extra panels are shown, and resumes the
	/// conversation bubble when no dialog is active and the bubble is hidden.
	/// </summary>
	private void UpdateStats()
	{
		if ( Managers.Procedure.CurrentState == null )
			return;

		fUpdateTime = bFastUpdateStat ? 0.3f / Time.timeScale : 0.5f / Time.timeScale;

		if ( Managers.Procedure.CurrentState.name == "GameRoom" )
		{
			if( goStatus2.activeSelf == false )
			{
				goStatus2.SetActive( true );
			}
			
			if( goOther2.activeSelf == false )
			{
				goOther2.SetActive( true );
			}

			if( Managers.uiDialog != null )
			{
				if( !Managers.uiDialog.active && !conversationBubble.gameObject.activeSelf )
				{
					conversationBubble.Continue();
				}
			}
			
			UpdateMyStats();
		}
		else
		{
			UpdateMyStats();
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Nothing is drawn until UIManager reports its UI resources as loaded.
		if( UIManager.Inst.bUIResourceLoaded == false )
			return;

		fUpdateTime -= Time.deltaTime;
		
		if(fUpdateTime < 0) {
			UpdateStats();
		}

		// Every label is written only when its text differs, so the change-triggered work below
		// (season, bubble reset, day pulse) runs once per change.
		string s_age = ( bEndingChar ? string.Empty : (Managers.FamilyData.child.age + StringDefine.Get( 16 )) );
		
		if( uiLabel[(int)Label.CalendarAge].text != s_age ) {
			uiLabel[(int)Label.CalendarAge].text = s_age;
		}

		string s_MonthNum = Managers.FamilyData.child.curDate.Month + StringDefine.Get( 3 );

		if (uiLabel[(int)Label.CalendarMonthNum].text != s_MonthNum)
		{
			uiLabel[(int)Label.CalendarMonthNum].text = s_MonthNum;
			uiLabel[(int)Label.CalendarMonth].text = strMonthEng[Managers.FamilyData.child.curDate.Month - 1];

			UpdateAgeMonth();

			// Months 3–5, 6–8, 9–11 and 12–2 map to Season1–Season4 in that order.
			switch(Managers.FamilyData.child.curDate.Month)
			{
			case 3:
			case 4:
			case 5: //"봄";//
				spriteSeason.spriteName = "Season1";
				break;
			case 6:
			case 7:
			case 8: //"여름";//
				spriteSeason.spriteName = "Season2";
				break;
			case 9:
			case 10:
			case 11: //"가을";//
				spriteSeason.spriteName = "Season3";
				break;
			case 1:
			case 2:
			case 12: //"겨울" ;//
				spriteSeason.spriteName = "Season4";
				break;
			}

			if ( Managers.Procedure.CurrentState.name != "GameField" && Managers.Procedure.CurrentState.name != "GameFieldBattle" )
				conversationBubble.Reset();
		}
		
		// 요일
		string s_day = Managers.FamilyData.child.curDate.Day.ToString();
		if ( uiLabel[(int)Label.CalendarDay].text != s_day )
		{
			uiLabel[(int)Label.CalendarDay].text = s_day;
			uiLabel[(int)Label.CalendarWeek].text = strDayOfWeek[(int)Managers.FamilyData.child.curDate.DayOfWeek];

			UpdateAgeMonth();

			// Sundays are drawn in red with a dark red outline; other days are near-black with a
			// grey outline.
			if (Managers.FamilyData.child.curDate.DayOfWeek == System.DayOfWeek.Sunday)
			{
				uiLabel[(int)Label.CalendarDay].color = uiLabel[(int)Label.CalendarWeek].color = new Color( 1f, 0f, 0f, 1f );
				uiLabel[(int)Label.CalendarDay].effectColor = new Color( 0.5f, 0f, 0f, 1f );
			}
			else
			{
				uiLabel[(int)Label.CalendarDay].color = uiLabel[(int)Label.CalendarWeek].color = new Color( 0.1f, 0.1f, 0.1f, 1f );
				uiLabel[(int)Label.CalendarDay].effectColor = new Color( 0.25f, 0.25f, 0.25f, 1f );
			}

			dayScale.ResetToBeginning();
			dayScale.PlayForward();
		}
	}
	
	/// <summary>
	/// With an ending index, the month labels are hidden, the day is centred, the friend calendar
	/// frame is used and the ending's name is shown. Otherwise the normal layout is restored.
	/// bEndingChar records which layout is in use.
	/// </summary>
	private void SetCalendar()
	{
		if( Managers.FamilyData.dwEndingIndex > 0 )
		{
			GameTableStruct.PMO_ENDING_TABLE endingEntry;
			
			Managers.table.m_tbl_Ending.TryGetValue(Managers.FamilyData.dwEndingIndex, out endingEntry);

			InfinityObj.SetActive( true );
			uiLabel[(int)Label.CalendarAge].text = string.Empty;
			uiLabel[(int)Label.CalendarMonthNum].text = string.Empty;
			
			uiLabel[(int)Label.CalendarMonth].gameObject.SetActive( false );
			uiLabel[(int)Label.CalendarMonthNum].gameObject.SetActive( false );
			uiLabel[(int)Label.CalendarDay].transform.localPosition = new Vector3( 0f, 2.25f, 0f );
			
			CalendarObj.GetComponent<UISprite>().spriteName = "MUI_Calendar01_Frnd";
			InfinityObj.GetComponent<UILabel>().text = endingEntry.szName;

			bEndingChar = true;
		}
		else
		{
			uiLabel[(int)Label.CalendarMonth].gameObject.SetActive( true );
			uiLabel[(int)Label.CalendarMonthNum].gameObject.SetActive( true );
			uiLabel[(int)Label.CalendarDay].transform.localPosition = new Vector3( 25.5f, 2.25f, 0f );

			CalendarObj.GetComponent<UISprite>().spriteName = "MUI_Calendar01";
			InfinityObj.SetActive( false );

			bEndingChar = false;
		}

		UpdateAgeMonth();
	}

	/// <summary>
	/// The age gap in ticks is turned into a DateTime counted from 1 January of year 1, and its
	/// month is shown. For example, a 46-day gap lands on 16 February and shows "2". A gap of zero
	/// or less shows nothing.
	/// </summary>
	private void UpdateAgeMonth()
	{
		if( bEndingChar )
		{
			uiLabel[(int)Label.CalendarAgeMonth].text = string.Empty;
		}
		else
		{
			long lAgeMonth = Managers.FamilyData.child.curDate.Ticks - Managers.FamilyData.child.birthday.Ticks;
			
			if( lAgeMonth > 0 )
			{
				DateTime dt = new DateTime( lAgeMonth );
				uiLabel[(int)Label.CalendarAgeMonth].text = dt.Month.ToString();
			}
			else
			{
				uiLabel[(int)Label.CalendarAgeMonth].text = string.Empty;
			}
		}
	}

	public void SetLeftButtonsDown( bool bDown )
	{
		if( goLeftButtons )
		{
			// Moves the left button group down 140 units, or back to 0.
			goLeftButtons.transform.localPosition = new Vector3( 0f, bDown ? -140 : 0 , 0f );
		}
	}

	/// <summary>
	/// In a friend's room the friend status panel replaces your own, and the body type pulse is
	/// stopped at normal scale. Returning restores your panel and re-applies the body type styling
	/// used by UpdateMyStats. Either way, the help-out panel receives the same flag.
	/// </summary>
	public void SetFriendRoom( bool bFrienRoom )
	{
		if( bFrienRoom )
		{
			goStatusFriend.gameObject.SetActive( true );
			goStatusMy.gameObject.SetActive( false );
			PlayScale( uiLabel[(int)Label.OtherBodyTypeLabel].gameObject, false );
			uiLabel[(int)Label.OtherBodyTypeLabel].transform.localScale = Vector3.one;
		}
		else
		{
			goStatusFriend.gameObject.SetActive( false );
			goStatusMy.gameObject.SetActive( true );

			string s_bodyType = Managers.FamilyData.child.BodyType();
			
			if( uiLabel[(int)Label.OtherBodyTypeLabel].text != s_bodyType )
			{
				uiLabel[(int)Label.OtherBodyTypeLabel].text = s_bodyType;
				
				if( s_bodyType == StringDefine.Get( 213 ) )
					uiLabel[(int)Label.OtherBodyTypeLabel].color = UICommon.Color( 255, 247, 0, 255 );
				else if( s_bodyType == StringDefine.Get( 215 ) )
					uiLabel[(int)Label.OtherBodyTypeLabel].color = UICommon.Color( 255, 0, 0, 255 );
				else
					uiLabel[(int)Label.OtherBodyTypeLabel].color = Color.white;
				
				TweenerStyle( uiLabel[(int)Label.OtherBodyTypeLabel].gameObject, s_bodyType == StringDefine.Get( 215 ) ? UITweener.Style.Loop : UITweener.Style.Once );
				PlayScale( uiLabel[(int)Label.OtherBodyTypeLabel].gameObject );
			}
		}

		if( UIManager.Inst.ngHelpOut )
			UIManager.Inst.ngHelpOut.SetFriendRoom( bFrienRoom );
	}

	// 씬 진입시 캘린더 날짜 표시 초기화.
	public void InitDays()
	{
		// Emptying these labels makes Update's change checks fire again, so the date is redrawn
		// and pulsed.
		uiLabel[(int)Label.CalendarMonthNum].text = string.Empty;
		uiLabel[(int)Label.CalendarDay].text = string.Empty;
	}

	// 2초마다 풀스크린 모드 체크
	private void InvokeActiveFullMode()
	{
		// Only acts while this HUD is hidden; an active HUD is left untouched.
		if(gameObject.activeSelf) return;

		if(Managers.Procedure.CurrentStateType == typeof(GameRoom) || 
		   Managers.Procedure.CurrentStateType == typeof(GameBattle) ||
		   Managers.Procedure.CurrentStateType == typeof(GameFestival) ||
		   Managers.Procedure.CurrentStateType == typeof(GameField) ||
		   Managers.Procedure.CurrentStateType == typeof(GameFieldBattle) ||
		   Managers.Procedure.CurrentStateType == typeof(GameHouse) ||
		   Managers.Procedure.CurrentStateType == typeof(GameSchedule))
		{
			// The HUD stays hidden while any of these windows is open, or while UIManager marks
			// full mode as deactivating the status HUD.
			if(UIManager.Inst.ngEmotion.gameObject.activeSelf) return;
			if(UIManager.Inst.ngChangingAppearance.ChangeWnd.activeSelf) return;
			if(UIManager.Inst.ngChangingAppearance.FurnitureInfo.activeSelf) return;
			if(UIManager.Inst.ngSendButton.gameObject.activeSelf) return;
			if(UIManager.Inst.ngPetSNGMenu.gameObject.activeSelf) return;
			if(UIManager.Inst.ngAlbum.gameObject.activeSelf) return;
			if(UIManager.Inst.isFullModeDeactive(UIManager.NGType.Status) == true) return;

			gameObject.SetActive(true);
		}
	}

	public void SetVIP( int level )
	{
		// Levels above 8 are ignored and keep the previous level and sprite.
		if( level > 8 )
			return;

		nVIPLevel = level;

		UIButton btn = goVIP.GetComponent<UIButton>();

		if( btn != null )
		{
			btn.normalSprite = strVIPLevel + nVIPLevel;
		}
	}
	
	public void OnVIPInfo()
	{
		UIManager.Inst.ngMessageBoxVIP.Open( NGMessageBoxVIP.eVIPMessageType.info, nVIPLevel );
	}

	[Serializable]
	public class OtherData
	{
		public GameObject go;
		public UISlider bar;
		public UISlider mark;
		public UILabel delta;
		public UILabel label;
		public UILabel value;
	}
}
