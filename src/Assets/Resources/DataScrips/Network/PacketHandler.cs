/*
 * Builds outgoing requests and handles incoming packets for schedule training, events, NPCs,
 * battles, festivals, the ending album and friend extras. Requests go out in one of two ways:
 * SendPacket takes a log label, a command group, a sub-command and an optional payload object,
 * while other methods fill a sendPacket field by field and pass its Data to SendPck. Incoming
 * handlers fill a revPck_ class with makeClass or read fields in wire order. They then route the
 * result by the current procedure state's name to GameBattle, GameFieldBattle, GameFestival, UI
 * panels or the Managers data stores. Battle handlers share middle-start fields on evnMgr, so a
 * festival battle whose scene is not yet loaded can be rebuilt later.
 */
using UnityEngine;

public partial class PacketHandler : MonoBehaviour
{
	// --------------------------------------------------------------------------------------------
	// Event
	// --------------------------------------------------------------------------------------------
	public void sendScheduleBattleTrainingEnd( sendPck_BattleTrainingEnd data )
	{
		// The training-end payload is sent first, and evnMgr.RemainDate is cleared only after
		// that, so code that reads RemainDate after this call sees 0.
		SendPacket( "sendScheduleBattleTrainingEnd", NetCmd.BAG_BATTLE, (byte)BattleCmd.BAG_BATTLE_TRAINING_END, data );

		// 에피소드 날짜 적용을 위해 추가.
		sendPck_ScheduleEnd schedule = new sendPck_ScheduleEnd();
		Managers.evnMgr.RemainDate = 0;
	}

	public void sendScheduleBattleTrainingMenu( sendPck_BattleTrainingMenu data )
	{
		SendPacket( "sendScheduleBattleTrainingMenu", NetCmd.BAG_BATTLE, (byte)BattleCmd.BAG_BATTLE_TRAINING_MENU, data );
	}
	public void sendScheduleBattleTrainingReady( sendPck_BattleTrainingReady data )
	{
		SendPacket( "sendScheduleBattleTrainingReady", NetCmd.BAG_BATTLE, (byte)BattleCmd.BAG_BATTLE_TRAINING_READY, data );
	}
	public void sendScheduleSpeedUp( sendPck_ScheduleSpeedUp data )
	{
		SendPacket( "sendScheduleSpeedUp", NetCmd.BAG_BATTLE, (byte)BattleCmd.BAG_BATTLE_TRAINING_SPEEDUP, data );
	}
	public void sendScheduleMiniGameResult( sendPck_ScheduleResultMiniGame data )
	{
		SendPacket( "sendScheduleMiniGameResult", NetCmd.BAG_BATTLE, (byte)BattleCmd.BAG_BATTLE_TRAINING_MINIGAME_RESULT, data );
	}
	public void sendScheduleLoveResult(byte bySelect)
	{
		// Wraps the single choice byte in a packet object so it can go through the same SendPacket
		// path as the other schedule requests.
		sendPck_ScheduleLoveResult schedule = new sendPck_ScheduleLoveResult();
		schedule.bySelect = bySelect;
		SendPacket("sendScheduleLoveResult", NetCmd.BAG_BATTLE, (byte)BattleCmd.BAG_BATTLE_TRAINING_LOVE_RESULT, schedule);
	}

	public void sendMonthlySchedule( sendPck_MonthlySchedule data )
	{
		SendPacket( "sendMonthlySchedule", NetCmd.BAG_BATTLE, (byte)BattleCmd.BAG_BATTLE_MONTHLY_SCHEDULE , data );
	}
	public void sendDoNextSchedule()
	{
		// Sends only the command pair with no payload body.
		SendPacket( "sendDoNextSchedule", NetCmd.BAG_BATTLE, (byte)BattleCmd.BAG_BATTLE_MONTHLY_NEXT_TIME );
	}

	// --------------------------------------------------------------------------------------------
	// FamilyChannel
	// --------------------------------------------------------------------------------------------
	public void ParserEventStart( revPacket packet )
	{
		// The checks inside this block apply only while the EVENT_ANIM tutorial flag is set.
		// During that tutorial, an event start is dropped in the tutorial battle, when
		// auto-schedule is off, or while the tent is active. Outside that tutorial none of these
		// three checks run.
		if (Managers.FamilyData.IsTutorial(TutoFlag.EVENT_ANIM))
		{
			if (Managers.FamilyData.IsTutorialBattle)
				return;

			if (!EntityMyself.bAutoSchedule)
				return;

			if (GameField.IsTentActive)
				return;
		}

		// A running object event on the field blocks any new event start, whether or not a
		// tutorial is active.
		if ( GameField.bObjEvent )
			return;

		// The minimap is hidden before the event data is decoded and handed to the event manager.
		if (UIManager.Inst.ngMinimap != null)
			UIManager.Inst.ngMinimap.Show( false );

		revPck_EventStart pck = new revPck_EventStart();
		packet.makeClass( pck );

		Managers.eventMgr.ParserEventStart( pck );
	}
	public void ParserEventChoice( revPacket packet )
	{
		revPck_EventChoice pck = new revPck_EventChoice();
		packet.makeClass( pck );

		Managers.eventMgr.ParserEventChoice( pck );

		// After the choice is applied locally, a state-info request follows so the client's values
		// can be refreshed from the server.
		Managers.Packet.sendMyInfoStateReq();
	}
	public void ParserEventEnd( revPacket packet )
	{
		revPck_EventEnd pck = new revPck_EventEnd();
		packet.makeClass( pck );
	}
	public void ParserEventFirstLogin( revPacket packet )
	{
		revPck_EventFirstLogin pck = new revPck_EventFirstLogin();
		packet.makeClass( pck );

		Managers.eventMgr.ParserEventFirstLogin( pck );
	}

	public void ParserEventPicture(revPacket packet)
	{
		revPck_EventPicture pck = new revPck_EventPicture();
		packet.makeClass(pck);

		// The picture value is always stored. The room picture is redrawn at once only when the
		// current zone is the family zone.
		Managers.evnMgr.byRoomPictureValue = pck.byValue;

		if (Managers.Procedure.sCurZoneID == (short)ZoneType.FAMILY)
		{
			EnvHouseCommon.SettingRoomPicture();
		}
	}

	public void ParserEventReview(revPacket packet)
	{
		// Two DWORDs are read in wire order: the show count first, then the login time as a
		// seconds count.
		int nShowCount = packet.ReadDWORD();
		int nLoginDate = packet.ReadDWORD();

		// user가 서버 동기화 후 로긴한 유저일경우 
		if (nShowCount == 0)
		{
			// The login value is added as seconds to this fixed base, and only year, month and day
			// are kept. For example, 86400 gives a date one day after the base. The login
			// therefore compares by calendar day against today's local date, and any nonzero show
			// count skips this entirely.
			System.DateTime dtTest = System.DateTime.Parse("1970-01-01 09:00:00");
			System.DateTime dt = dtTest.AddSeconds(nLoginDate);

			// user가 최초로그인 + 2일 이후 로긴 했는지 비교
			MEventReview.SetEvent(new System.DateTime(dt.Year, dt.Month, dt.Day), new System.DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day));
		}
	}

	public void sendEventButtonClick(int nIndex)
	{
		Managers.DebugLog("sendEventButtonClick " + nIndex, 1);

		// The button index goes out as one byte, so only its low 8 bits are kept; an index of 260
		// is sent as 4.
		sendPacket sendpck = new sendPacket( NetCmd.EVENT, (byte)ZoneCmd.EVENT_BUTTON_CLICK );
		sendpck.InsertBYTE( (byte)nIndex );

		SendPck( sendpck.Data );
	}

	public void sendEventReview()
	{
		Managers.DebugLog("sendEventReview", 1);

		sendPacket sendpck = new sendPacket( NetCmd.EVENT, (byte)ZoneCmd.EVENT_REVIEW );

		SendPck( sendpck.Data );
	}

	public void sendEventOpenReview()
	{
		Managers.DebugLog("sendEventOpenReview", 1);

		sendPacket sendpck = new sendPacket( NetCmd.EVENT, (byte)ZoneCmd.EVENT_OPEN_REVIEW );

		SendPck( sendpck.Data );
	}

	public void ParserEventAttendInfo( revPacket packet )
	{
		revPck_EventAttendInfo pck = new revPck_EventAttendInfo();
		packet.makeClass(pck);

		// SetEvent runs when no reward is pending or the user attended today. The attend count
		// becomes the day of a placeholder January date, so it must be 1 to 31 or the DateTime
		// constructor throws ArgumentOutOfRangeException. The reward argument is fixed at 0 here.
		if (pck.isReward == 0 || pck.todayAttend == 1)
		{
			MEventAttendance.SetEvent(new System.DateTime(1, 1, (int)pck.attendCount), new System.DateTime(1, 1, 1), 0);
		}
	}
	public void ParserEventAttendReword( revPacket packet )
	{
		revPck_EventAttendReword pck = new revPck_EventAttendReword();
		packet.makeClass( pck );
	}
	public void ParserEventAttendInfoNew(revPacket packet)
	{
		// Reads today's attendance byte, then the reward byte. Unlike ParserEventAttendInfo, it
		// always calls SetEvent and passes the reward flag through, with the same 1 to 31 day
		// range.
		byte todayAtten = packet.ReadBYTE();
		byte isReward = packet.ReadBYTE();
		MEventAttendance.SetEvent(new System.DateTime(1, 1, (int)todayAtten), new System.DateTime(1, 1, 1), (byte)isReward);
	}
	public void sendEventAttendReword()
	{
		Managers.DebugLog("sendEventAttendReword", 1);

		// This request uses the SYSTEM command group with a ZoneCmd sub-command rather than the
		// EVENT group.
		sendPacket sendpck = new sendPacket( NetCmd.SYSTEM, (byte)ZoneCmd.EVENT_ATTEND_REWARD );
		SendPck( sendpck.Data );
	}

	public void sendEventStart( sendPck_EventStart data )
	{
		SendPacket( "sendEventStart", NetCmd.EVENT, (byte)ZoneCmd.EVENT_OUTBOUNDARY_MEET, data );
	}
	public void sendEventEnd( sendPck_EventEnd data )
	{
		SendPacket( "sendEventEnd", NetCmd.EVENT, (byte)ZoneCmd.EVENT_MEET_END, data );
	}
	public void sendEventChoice( sendPck_EventChoice data )
	{
		SendPacket( "sendEventChoice", NetCmd.EVENT, (byte)ZoneCmd.EVENT_OUTBOUNDARY_CHOICE, data );
	}
	public void sendTutorialEventBattleStart()
	{
		SendPacket( "sendTutorialEventBattleStart", NetCmd.EVENT, (byte)ZoneCmd.EVENT_TUTORIAL_BATTLE_START );
	}
	
	// --------------------------------------------------------------------------------------------
	// FamilyObejct
	// --------------------------------------------------------------------------------------------
	public void ParserObejctStatusChange( revPacket packet )
	{
	}
	
	// --------------------------------------------------------------------------------------------
	// FamilyNPC
	// --------------------------------------------------------------------------------------------
	public void sendBoxNpcClick(sendPck_ClickBoxNpc data)
	{
		// The local player's movement is stopped before the click is sent. With no player entity,
		// the request is still sent. The log label carries the box SID and NPC ID.
		if( EntityMgr.Instance.GetEntityMySelf() != null )
			EntityMgr.Instance.GetEntityMySelf().StopMove();

		SendPacket( "[ItemBox] sendBoxNpcClick : "+data.dwSID+" npcid :"+data.dwNPCID , NetCmd.NPC , (byte)ZoneCmd.EVENT_SYSTEM_NPC_CLICK, data );
	}

	// 필요 없는 처리 일까... 서버에서 Out을 받음.
	public void ParserNpcIn(revPacket packet)
	{
	}

	/// <summary>
	/// Scans every entity linearly and returns the first whose position-table ID matches, or null
	/// when none do. Cost grows with the number of entities.
	/// </summary>
	private Entity FindNPC(int dwPosID)
	{
		foreach (Entity ent in EntityMgr.Instance.Mgr.Values)
		{
			if( ent.m_dwPosTblID == dwPosID )
				return ent;
		}

		return null;
	}

	public void ParserNpcOut(revPacket packet)
	{
		revPck_NpcOut pck = new revPck_NpcOut();
		packet.makeClass( pck );
		// The NPC's SID is cast to int because the entity manager's delete is keyed by int.
		EntityMgr.Instance.DeleteEntity( (int)pck.dwSid );

		Managers.DebugLog("ParserNpcOut sid: " + pck.dwSid, 1);
	}

	// --------------------------------------------------------------------------------------------
	// System
	// --------------------------------------------------------------------------------------------
	public void sendBattleStartReq(byte battletype)
	{
		Managers.DebugLog("sendBattleStartReq", 1);

		sendPacket sendpck = new sendPacket( NetCmd.BATTLE, (byte)BattleCmd.BATTLE_START_REQ );
		// The payload is a leading zero byte followed by the battle type byte.
		sendpck.InsertBYTE( 0 );
		sendpck.InsertBYTE( battletype );

		SendPck( sendpck.Data );
	}

	public void ParserBattleStart(revPacket packet)
	{
		Managers.DebugLog("ParserBattleStart", 1);

		revPck_BattleStart pck = new revPck_BattleStart();
		packet.makeClass(pck);

		// A packet is handled only when a current component exists and the state name matches one
		// of the cases; any other state ignores it.
		Component comp = Managers.Procedure.CurrentComponent;

		if (comp != null)
		{
			switch (Managers.Procedure.CurrentState.name)
			{
				// In the festival state the battle runs on a separate GameObject named GameBattle,
				// found by name. That battle is reset before the start data is applied, while the
				// GameBattle and GameFieldBattle states get the packet directly.
				case ("GameFestival"):
					GameBattle fBattle = (GameBattle) GameObject.Find("GameBattle").GetComponent(typeof(GameBattle));
					fBattle.ResetBattle();
					fBattle.ParserBattleStart(pck);
					break;
				case ("GameBattle"):
					((GameBattle) comp).ParserBattleStart(pck);
					break;
				case ("GameFieldBattle"):
					((GameFieldBattle) comp).ParserBattleStart(pck);
					break;
			}
		}
	}

	public void ParserBattleEnd(revPacket packet)
	{
		Managers.DebugLog("ParserBattleEnd", 1);

		revPck_BattleEnd pck = new revPck_BattleEnd();
		packet.makeClass(pck);

		Component comp = Managers.Procedure.CurrentComponent;

		if (comp != null)
		{
			switch (Managers.Procedure.CurrentState.name)
			{
				// A festival battle end goes to the GameBattle object and, when the festival panel
				// exists, also to that panel with the same result byte.
				case ("GameFestival"):
					GameBattle festivalGame = (GameBattle) GameObject.Find("GameBattle").GetComponent(typeof(GameBattle));
					festivalGame.ParserBattleEnd(pck.byResult);
					if (UIManager.Inst.ngFestival)
					{
						UIManager.Inst.ngFestival.ParserFestivalBattleEnd(pck.byResult);
					}
					break;
				case ("GameBattle"):
					((GameBattle) comp).ParserBattleEnd(pck.byResult);
					break;
				case ("GameFieldBattle"):
					((GameFieldBattle) comp).ParserBattleEnd(pck.byResult);
					break;
			}
		}
	}

	public void ParserBattleItemUse(revPacket packet)
	{
		Managers.DebugLog("ParserBattleItemUse", 1);
		revPck_BattleItemUse pck = new revPck_BattleItemUse();
		packet.makeClass(pck);

		Component comp = Managers.Procedure.CurrentComponent;
		if (comp != null)
		{
			switch (Managers.Procedure.CurrentState.name)
			{
				// The plain field has no battle scene, so the first battle entry's current HP and
				// MP are copied straight into the child data and nothing else is updated.
				case ("GameField"):
					{
						Managers.FamilyData.child.dwHP = pck.battleArr[0].dwCurHP;
						Managers.FamilyData.child.dwMP = pck.battleArr[0].dwCurMP;

						return;
					}
				case ("GameBattle"):
					((GameBattle) Managers.Procedure.CurrentComponent).ParserBattleItemUse(pck);
					break;
				case ("GameFieldBattle"):
					((GameFieldBattle) Managers.Procedure.CurrentComponent).ParserBattleItemUse(pck);
					break;
				case ("GameFestival"):
					GameBattle festivalGame = (GameBattle) GameObject.Find("GameBattle").GetComponent(typeof(GameBattle));
					festivalGame.ParserBattleItemUse(pck);
					break;
			}
		}
	}

	/// <summary>
	/// The attack type comes from the caller, not from the packet, and is passed through unchanged
	/// to whichever battle component handles it.
	/// </summary>
	public void ParserBattleAction(revPacket packet, byte AttackType)
	{
		Managers.DebugLog("ParserBattleAction", 1);
		revPck_BattleAction pck = new revPck_BattleAction();
		packet.makeClass(pck);
 
		Component comp = Managers.Procedure.CurrentComponent;
		if (comp != null)
		{
			switch (Managers.Procedure.CurrentState.name)
			{
				case ("GameFestival"):
					GameBattle festivalGame = (GameBattle) GameObject.Find("GameBattle").GetComponent(typeof(GameBattle));
					festivalGame.ParserBattleAction(pck, AttackType);
					break;
				case ("GameBattle"):
					((GameBattle) comp).ParserBattleAction(pck, AttackType);
					break;
				case ("GameFieldBattle"):
					((GameFieldBattle) comp).ParserBattleAction(pck, AttackType);
					break;
			}
		}
	}

	public void sendBattleAction(byte attackType, byte turnIndex, byte battleType)
	{
		Managers.DebugLog("sendBattleAction", 1);

		// The attack type itself serves as the sub-command byte, followed by the turn index and
		// battle type.
		sendPacket sendpck = new sendPacket( NetCmd.BATTLE, attackType );
		sendpck.InsertBYTE( turnIndex );
		sendpck.InsertBYTE( battleType );

		SendPck( sendpck.Data );
	}

	public void sendBattleItemUse(byte turnidx, byte battletype, short wslotidx, int itemid)
	{
		Managers.DebugLog("sendBattleItemUse", 1);

		// The layout is turn byte, battle-type byte, slot index as a WORD and item ID as a DWORD,
		// in that order.
		sendPacket sendpck = new sendPacket( NetCmd.BATTLE, (byte)BattleCmd.BATTLE_ITEM_USE );
		sendpck.InsertBYTE( turnidx );
		sendpck.InsertBYTE( battletype );
		sendpck.InsertWORD( wslotidx );
		sendpck.InsertDWORD( itemid );

		SendPck( sendpck.Data );

	}

	public void ParserBattleMeet(revPacket packet)
	{
		revPck_BattleMeet pck = new revPck_BattleMeet();
		packet.makeClass(pck);

		// The zone ID arrives as a DWORD and is narrowed to short for the scene change.
		Managers.evnMgr.ChangeBattleScene(pck.byBattleType, pck.dwNpcID, (short)pck.dwZoneID);
	}

	public void ParserBattleMiddleStart(revPacket packet)
	{
		Managers.DebugLog("ParserBattleMiddleStart", 1);

		// Three bytes are read in wire order: battle type, round, battle state.
		byte byBattleType = packet.ReadBYTE();
		byte byRound = packet.ReadBYTE();
		byte byBattleState = packet.ReadBYTE();

		Managers.DebugLog("byBattleType: " + byBattleType + "  byRound: " + byRound + "  byBattleState: " + byBattleState);

		// bMiddleStart is set for every battle type, but only FESTIVAL fills in the rest. The
		// round is stored as byAbnormalEnd, and a state byte of 1 becomes true while any other
		// value becomes false.
		Managers.evnMgr.bMiddleStart = true;

		switch (byBattleType)
		{
			// 페스티벌 때만 사용함. 현재는 페스티벌도 즉시 시작으로 여기 들어오지 않을 것임.
			case ( (byte)BattleType.FESTIVAL ):
				Managers.evnMgr.byMiddleStartBattleType = byBattleType;
				Managers.FamilyData.child.festivalType = 1;
				Managers.evnMgr.byAbnormalEnd = byRound;
				Managers.evnMgr.bBattleState = byBattleState == 1 ? true : false;
				break;
		}
	}

	public void ParserBattleNewState( revPacket packet )
	{
		revPck_BattleNewState pck = new revPck_BattleNewState();
		packet.makeClass(pck);

		Component comp = Managers.Procedure.CurrentComponent;

		if (comp != null)
		{
			switch (Managers.Procedure.CurrentState.name)
			{
				case ("GameFestival"):
					// If the festival scene has a loaded GameBattle object, the new state is
					// applied to it after a reset. Otherwise the data is kept as a middle start so
					// the battle can be rebuilt later.
					GameObject battleComp = GameObject.Find("GameBattle");

					if( battleComp != null ) {
						GameBattle fBattle = (GameBattle) battleComp.GetComponent(typeof(GameBattle));
						if( fBattle != null ) {
							fBattle.ResetBattle();
							fBattle.ParserBattleNewState(pck);
						}
					}
					else
					{
						Managers.evnMgr.bMiddleStart = true;
						Managers.evnMgr.byMiddleStartBattleType = pck.byBattleType;
						Managers.FamilyData.child.festivalType = 1;
						Managers.evnMgr.byAbnormalEnd = pck.byFestivalRound;

						// Festival state 2 sends the festival end and a schedule end, then returns
						// before the battle state flag or the saved packet is touched.
						if ( pck.byFestivalState == 2 )
						{
							sendFestivalEnd();
							sendPck_ScheduleEnd schedule = new sendPck_ScheduleEnd();
							sendScheduleEnd( schedule );
							return;
						}

						// Both SIDs being zero is read as a battle that ended with no opponent.
						// This reads battleArr[0] and battleArr[1], so the array must hold at
						// least two entries.
						if (pck.battleArr[0].dwSid == 0 && pck.battleArr[1].dwSid == 0)
						{
							// 상대가 없이 배틀이 종료된 상태로 전송됨.
							Managers.evnMgr.bBattleState = false;
						}
						else
						{
							Managers.evnMgr.bBattleState = true;
						}

						((GameFestival)comp).SaveBattleNewState(pck);
					}
					return;
				case ("GameBattle"):
					((GameBattle) comp).ParserBattleNewState(pck);
					return;
				case ("GameFieldBattle"):
					((GameFieldBattle) comp).ParserBattleNewState(pck);
					return;
				case ("GameField"):
					GameField gameField = (GameField) comp;
					
					// Only an idle field reacts to a new battle state; in any other field state
					// the packet is dropped.
					if (gameField.GetState() != GameField.State.None)
						return;

					// Battle state 1 switches the procedure to GameFieldBattle and the battle
					// music, then forwards the packet if the new component casts to
					// GameFieldBattle.
					if (pck.byBattleState == 1)
					{
						Component w = Managers.Procedure.SetState(typeof(GameFieldBattle));
						AudioManager.Instance.ChangeBGM("Music/BG_Battle");
						GameFieldBattle fieldBattle = w as GameFieldBattle;
						if ( fieldBattle != null )
						{
							fieldBattle.ParserBattleNewState(pck);
						}
					}
					else
					{
						//결과 창을 기다리는 중일 수도 있기 때문에 한번 더 Check 함.
						if (!GameFieldBattle.bGameBattleFlag)
						{
							// When no battle is pending and the server position has x 1 and z 1, a
							// return-zone request is sent with the entity manager's battle type.
							if ((Managers.evnMgr.servPos.x == 1) && (Managers.evnMgr.servPos.z == 1))
							{
								Managers.Packet.sendBattleReturnZone(EntityMgr.Instance.BattleType);
							}
						}
					}
					return;
			}

			// Every case above returns, so this runs only for a state name none of them matched.
			// For battle type 2 it stores the same middle-start data as the festival branch, but
			// keeps the packet in FamilyData.defaultBattleNewState instead of on a GameFestival
			// component.
			if ( pck.byBattleType == 2 )		// 페스티벌만 미드스타트 전송
			{
				Managers.evnMgr.bMiddleStart = true;
				Managers.evnMgr.byMiddleStartBattleType = pck.byBattleType;
				Managers.FamilyData.child.festivalType = 1;
				Managers.evnMgr.byAbnormalEnd = pck.byFestivalRound;
				if ( pck.byFestivalState == 2 )
				{
					sendFestivalEnd();
					sendPck_ScheduleEnd schedule = new sendPck_ScheduleEnd();
					sendScheduleEnd( schedule );
					return;
				}

				if (pck.battleArr[0].dwSid == 0 && pck.battleArr[1].dwSid == 0)
				{
					// 상대가 없이 배틀이 종료된 상태로 전송됨.
					Managers.evnMgr.bBattleState = false;
				}
				else
				{
					Managers.evnMgr.bBattleState = true;
				}

				Managers.FamilyData.defaultBattleNewState = pck;
			}
		}
				
	}

	public void ParserBattleRestore(revPacket packet)
	{
		revPck_BattleRestore pck = new revPck_BattleRestore();
		packet.makeClass(pck);

		Component comp = Managers.Procedure.CurrentComponent;

		if (comp != null)
		{
			switch (Managers.Procedure.CurrentState.name)
			{
				// Unlike the other handlers, the festival branch checks for a null object and
				// component before restoring HP and MP.
				case ("GameFestival"):
					GameObject battleComp = GameObject.Find("GameBattle");

					if ( battleComp != null ) {
						GameBattle fBattle = (GameBattle) battleComp.GetComponent(typeof(GameBattle));
						if ( fBattle != null ) {
							fBattle.ParserBattleRestore(pck.dwHP, pck.dwMP);
						}
					}
					break;
				case ("GameBattle"):
					((GameBattle) comp).ParserBattleRestore(pck.dwHP, pck.dwMP);
					break;
				case ("GameFieldBattle"):
					((GameFieldBattle) comp).ParserBattleRestore(pck.dwHP, pck.dwMP);
					break;
			}
		}
	}

	public void SendBattleRestore()
	{
		SendPacket( "SendBattleRestore", NetCmd.BATTLE, (byte)BattleCmd.BATTLE_RESTORE );
	}
	public void BattleReConnect()
	{
	}

	public void sendBattleMiddleStart()
	{
		SendPacket( "sendBattleMiddleStart", NetCmd.BATTLE, (byte)BattleCmd.BATTLE_MDST );
	}

	public void sendBattleNpcOut()
	{
		SendPacket( "sendBattleNpcOut", NetCmd.BATTLE, (byte)BattleCmd.BATTLE_NPC_OUT );
	}

	public void sendBattleReturnZone(byte byType)
	{
		Managers.DebugLog("sendBattleReturnZone", 1);

		sendPacket sendpck = new sendPacket( NetCmd.BATTLE, (byte)BattleCmd.BATTLE_RETURN_ZONE );
		sendpck.InsertBYTE( byType );

		SendPck( sendpck.Data );
	}

	public void sendBattleAutoAct(byte turnidx, byte battletype)
	{
		Managers.DebugLog("sendBattleAutoAct", 1);

		sendPacket sendpck = new sendPacket( NetCmd.BATTLE, (byte)BattleCmd.BATTLE_AUTO_ACT );
		sendpck.InsertBYTE( turnidx );
		sendpck.InsertBYTE( battletype );

		SendPck( sendpck.Data );
	}

	public void ParserFestivalStart(revPacket packet)
	{
		Managers.DebugLog("ParserFestivalStart", 1);

		byte byFestivalType = packet.ReadBYTE();	// festival type
	}

	public void sendFestivalSelEvent(byte byEventType)
	{
		Managers.DebugLog("sendFestivalSelEvent", 1);

		sendPacket sendpck = new sendPacket( NetCmd.FESTIVAL, (byte)FestivalCmd.FESTIVAL_SEL_EVENT );
		sendpck.InsertBYTE( byEventType );

		SendPck( sendpck.Data );

		// The festival-started-from-menu flag is set right after the request is queued, without
		// waiting for a reply.
		Managers.FamilyData.bMenuStartFestival = true;
	}

	public void sendFestivalEventStart(byte byEventType)
	{
		// The event type byte is used directly as the sub-command under the FESTIVAL group.
		SendPacket( "sendFestivalEventStart", NetCmd.FESTIVAL, byEventType );
	}

	public void sendFestivalFightRun()
	{
		SendPacket( "sendFestivalFightRun", NetCmd.FESTIVAL, (byte)FestivalCmd.FESTIVAL_FIGTH_RUN );
	}

	public void ParserFestivalMatchList(revPacket packet)
	{
		Managers.DebugLog("ParserFestivalMatchList", 1);

		revPck_FestivalMatchList pck = new revPck_FestivalMatchList();
		packet.makeClass(pck);

		FestivalData.SetMatchList(pck);

		// The coroutine that captures the player's face texture starts only when none is cached
		// yet, and it runs on this handler's GameObject.
		if (FestivalData.myFaceTex == null)
			StartCoroutine(FestivalData.saveTextureMyCharacter());

	}

	public void ParserFestivalRank(revPacket packet)
	{
		Managers.DebugLog("ParserFestivalRank", 1);

		revPck_FestivalRank pck = new revPck_FestivalRank();
		packet.makeClass(pck);

		FestivalData.SetResultAthletes(pck);

		if (FestivalData.myFaceTex == null)
			StartCoroutine(FestivalData.saveTextureMyCharacter());
	}

	public void sendFestivalEnd()
	{
		SendPacket( "sendFestivalEnd", NetCmd.FESTIVAL, (byte)FestivalCmd.FESTIVAL_END );
	}

	public void ParserFestivalActStart(revPacket packet)
	{
		Managers.DebugLog("ParserFestivalActStart", 1);
	}

	public void ParserFestivalError(revPacket packet)
	{
	}

	// --------------------------------------------------------------------------------------------
	// Ending
	// --------------------------------------------------------------------------------------------
	public void sendEndingReadBrowse(string szAccount)
	{
	}

	public void sendEndingReadAlbum(string szAccount)
	{
		Managers.DebugLog("sendEndingReadAlbum", 1);

		sendPacket sendpck = new sendPacket( NetCmd.ENDING, (byte)EndingCmd.ENDING_REQ_READ_ALBUM );
		// Each string is preceded by its length as one byte. The StrLength result is cast to byte,
		// so only the low 8 bits remain; a length of 300 is written as 44.
		sendpck.InsertBYTE( (byte)Managers.StrLength(szAccount) );
		sendpck.InsertString( szAccount );

		SendPck( sendpck.Data );
	}

	public void sendEndingReadSingleEnding(string szAccount, string szDaughterName)
	{
		Managers.DebugLog("sendEndingReadSingleEnding", 1);

		sendPacket sendpck = new sendPacket( NetCmd.ENDING, (byte)EndingCmd.ENDING_REQ_READ_SINGLE_ENDING );
		// Two length-prefixed strings follow in order: the account, then the daughter name.
		sendpck.InsertBYTE( (byte)Managers.StrLength(szAccount) );
		sendpck.InsertString( szAccount );
		sendpck.InsertBYTE( (byte)Managers.StrLength(szDaughterName) );
		sendpck.InsertString( szDaughterName );

		SendPck( sendpck.Data );
	}

	public void sendEndingUpdateReadFlag(string szDeActiveAccount, string szActiveAccount)
	{
		Managers.DebugLog("sendEndingUpdateReadFlag", 1);

		sendPacket sendpck = new sendPacket( NetCmd.ENDING, (byte)EndingCmd.ENDING_REQ_UPDATE_READ_FLAG );
		// The account to deactivate is written before the account to activate; the receiver
		// depends on that order.
		sendpck.InsertBYTE( (byte)Managers.StrLength(szDeActiveAccount) );
		sendpck.InsertString( szDeActiveAccount );
		sendpck.InsertBYTE( (byte)Managers.StrLength(szActiveAccount) );
		sendpck.InsertString( szActiveAccount );

		SendPck( sendpck.Data );

		Managers.DebugLog("비 활성화 시킬 딸 : " + szDeActiveAccount);
		Managers.DebugLog("활성화 시킬 딸 : " + szActiveAccount);
	}

	public void sendCloseEndingSlot(string szDeActiveAccount)
	{
		Managers.DebugLog("sendCloseEndingSlot", 1);

		sendPacket sendpck = new sendPacket( NetCmd.ENDING, (byte)EndingCmd.ENDING_REQ_DEACTIVE_SLOT );
		sendpck.InsertBYTE( (byte)Managers.StrLength(szDeActiveAccount) );
		sendpck.InsertString( szDeActiveAccount );

		SendPck( sendpck.Data );

		Managers.DebugLog("비 활성화 시킬 딸 : " + szDeActiveAccount);
	}

	public void ParserCloseEndingSlot(revPacket packet)
	{
		Managers.DebugLog("ParserCloseEndingSlot", 1);

		// Fields are read in wire order: command byte, a byte-length string, then the result byte.
		// The result is only logged, and the album panel is notified whether it succeeded or not.
		byte byCmd = packet.ReadBYTE();
		string szActiveGrouth = packet.ReadSTRING_B();
		byte byResult = packet.ReadBYTE();

		Managers.DebugLog("앨범 비활성화 결과(1성공 0실패) : " + byResult);
		Managers.DebugLog("비활성화 딸 : " + szActiveGrouth);

		UIManager.Inst.ngAlbum.ParserCloseEndingSlot();
	}

	public void ParserReadBrowse(revPacket packet)
	{
		Managers.DebugLog("ParserReadBrowse", 1);

		revPck_EndingHighScores pck = new revPck_EndingHighScores();
		packet.makeClass( pck );

		Managers.DebugLog("pck.szAccount : " + pck.szAccount);
		Managers.DebugLog("pck.byTopCount : " + pck.byTopCount);
		Managers.DebugLog("Managers.FamilyData.byEndingSlotCount : " + Managers.FamilyData.sEndingSlotCount);
		Managers.DebugLog("Managers.FamilyData.endingDaughterCount : " + Managers.FamilyData.endingDaughterCount);

		// For a temporary or direct ending without AlbumSlotCheck, only the first ranking entry's
		// ending index is used, which needs at least one entry in topRankList. Otherwise the whole
		// packet goes to the result UI.
		if ( (Managers.FamilyData.bIsTempEnding || Managers.FamilyData.bIsEndDirect ) && !Managers.FamilyData.AlbumSlotCheck)
			UIManager.Inst.ngEndingResult.OpenEndResult( pck.topRankList[ 0 ].endingIdex );
		else
			UIManager.Inst.ngEndingResult.OpenEndResult( pck );
	}

	public void ParserReadAlbum(revPacket packet)
	{
		Managers.DebugLog("ParserReadAlbum", 1);

		revPck_EndingReadAlbum pck = new revPck_EndingReadAlbum();
		packet.makeClass( pck );

		// The album data is stored through the static setter before the panel is told to refresh,
		// so the panel reads the new data.
		NGAlbum.SetAlbumData( pck );

		UIManager.Inst.ngAlbum.ReceiveReadAlbum();
	}

	public void ParserUpdateReadFlag(revPacket packet)
	{
		Managers.DebugLog("ParserUpdateReadFlag", 1);

		revPck_EndingUpdateReadFlag pck = new revPck_EndingUpdateReadFlag();
		packet.makeClass( pck );

		Managers.DebugLog("열람 플래그 값 바꾸기 결과(1성공 0실패) : " + pck.byResult);
		Managers.DebugLog("비활성화 딸 : " + pck.szDeactive);
		Managers.DebugLog("활성화 딸 : " + pck.szActive);

		UIManager.Inst.ngAlbum.ParserUpdateReadFlag();
	}

	public void sendAlbumItemCount()
	{
		SendPacket( "sendAlbumItemCount", NetCmd.ENDING, (byte)EndingCmd.ENDING_REQ_ALBUM_ITEM_COUNT );
	}

	public void parserAlbumItemCount(revPacket packet)
	{
		byte byAlbumItemCount = packet.ReadBYTE();
		// A cached count of 0 is treated as not loaded and replaced from PlayerPrefs. If the
		// stored count is 3 and the server sends 5, the album is marked new and the count becomes
		// 5. Matching counts leave the flag alone.
		if (Managers.FamilyData.nAlbumItemCount == 0)
		{
			Managers.FamilyData.nAlbumItemCount = PlayerPrefs.GetInt("PMMAlbum_lastCount");
		}

		if (Managers.FamilyData.nAlbumItemCount != (int)byAlbumItemCount)
		{
			if (UIManager.Inst.ngAlbum)
				UIManager.Inst.ngAlbum.bNew = true;
		}

		Managers.FamilyData.nAlbumItemCount = (int)byAlbumItemCount;
	}

	// --------------------------------------------------------------------------------------------

	public void sendSystemAlive()
	{
		SendPacket( "sendSystemAlive", NetCmd.SYSTEM, (byte)ZoneCmd.SYSTEM_ALIVE );
	}

	public void sendSendTiara( string userAccount )
	{
		sendPacket packet = new sendPacket( NetCmd.EXTRA, (byte)EtcCmd.EXTRA_S_TIARA );
		// The target account goes out under the EXTRA group as a one-byte length followed by the
		// string.
		packet.InsertBYTE( (byte)Managers.StrLength( userAccount ) );
		packet.InsertString( userAccount );

		SendPck( packet.Data );
	}
	public void ParserSendTiara( revPacket packet )
	{
        revPck_Tiara pck = new revPck_Tiara();
		packet.makeClass( pck );

		// 컴포넌트가 NGRoom 이고 친구 정보창이 열려있을 때 
		if(Managers.Procedure.CurrentComponent != null && Managers.Procedure.CurrentState.name == "GameRoom")
			if(UIManager.Inst.ngFriendInfo != null)
				if (Managers.FriendsData.dicAppFriendData.ContainsKey(pck.strAccount))
				{
					// 카카오 프렌드면
					if (Managers.FriendsData.dicAppFriendData[pck.strAccount].friendType == 1)
						UIManager.Inst.ngFriendInfo.panelMyFriendKakao.SendTiaraResult( pck );
					// 게임 프렌드이면
					else if (Managers.FriendsData.dicAppFriendData[pck.strAccount].friendType == 2)
						UIManager.Inst.ngFriendInfo.panelMyFriendGame.SendTiaraResult( pck );
				}
	}

	public void sendRevTiara( int ufid )
	{
		sendPacket packet = new sendPacket( NetCmd.EXTRA, (byte)EtcCmd.EXTRA_R_TIARA );
		// The friend ID is written as a single DWORD, the whole payload of this request.
		packet.InsertDWORD( (int)ufid );

		SendPck( packet.Data );
	}

	public void ParserRevTiara( revPacket packet )
	{
        revPck_Tiara pck = new revPck_Tiara();
		packet.makeClass( pck );
	}

	public void sendSendHelp( string userAccount, byte type )
	{
		sendPacket packet = new sendPacket( NetCmd.EXTRA, (byte)EtcCmd.EXTRA_SEND_HELP );
		packet.InsertBYTE( (byte)Managers.StrLength( userAccount ) );
		packet.InsertString( userAccount );
		// The help type byte follows the length-prefixed account.
		packet.InsertBYTE( type );

		SendPck( packet.Data );
	}

	public void sendAddBF( string userAccount )
	{
		sendPacket packet = new sendPacket( NetCmd.EXTRA, (byte)EtcCmd.EXTRA_ADD_BF );
		packet.InsertBYTE( (byte)Managers.StrLength( userAccount ) );
		packet.InsertString( userAccount );

		SendPck( packet.Data );
	}
}
