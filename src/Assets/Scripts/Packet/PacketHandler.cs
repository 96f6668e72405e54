/*
 * Builds the client's outgoing packets and decodes incoming ones for festival rival checks,
 * friends and invitations, schedule helpers, the guest book, pets, in-app purchase results and
 * random box rewards. Send methods either append fields to a sendPacket by hand and pass its Data
 * to SendPck, or fill a sendPck_ object and hand it to SendPacket with a name and an opcode pair.
 * Parsers read fields in wire order, or fill a revPck_ class through makeClass, then update shared
 * state in Managers.FriendsData, Managers.FamilyData and EntityMgr, or forward to the current
 * procedure component or a UIManager panel. Several parsers act only while the current procedure
 * state is GameRoom, so replies that arrive in any other state are dropped.
 */
using UnityEngine;
using Mathf = UnityEngine.Mathf;
using TimeSpan = System.TimeSpan;
using String = System.String;

public partial class PacketHandler : MonoBehaviour
{
	/// <summary>
	/// Only a result byte of 0 triggers the festival UI on the room. Any other value is read and
	/// then ignored.
	/// </summary>
	public void ParserTgRivalChoice( revPacket packet )
	{
		// The result byte is the only field this packet carries.
		byte result = packet.ReadBYTE();
		
		if( result == 0 )
		{
			// 상대가 축제 선택중일 때 나오는 UI
			Component curobj = Managers.Procedure.CurrentComponent;
			// The current component is cast straight to GameRoom, so this parser expects to arrive
			// while the room procedure is active.
			if( null != curobj )
			{
				((GameRoom)curobj).uiFestival.funcFestival();
			}
		}
	}
	
	
	/// <summary>
	/// Decodes a festival reward. During a simulated reward run it stores the packet for later use
	/// instead of showing it.
	/// </summary>
	public void ParserTgReward( revPacket packet )
	{
		revPck_TgReward rp = new revPck_TgReward();
			packet.makeClass( rp );
		
		// When the simulation flag is set, the decoded packet replaces any earlier stored reward
		// and nothing is shown now.
		if( Managers.FamilyData.bSimuationReward == true )
		{
			Managers.FamilyData.pckSimuationReward = rp;
		}
		else
		{
			// Otherwise the reward goes straight to the festival UI, which expects the current
			// component to be a GameFestival.
			Component curobj = Managers.Procedure.CurrentComponent;
			if( null != curobj )
			{
				((GameFestival)curobj).uiFestival.Reward( rp );
			}
		}
		
	}
	
	
	/// <summary>
	/// Sends the festival check request with a single type byte. The reply comes back through
	/// ParserTgCheck.
	/// </summary>
	public void SendTgCheck(byte byType)
	{
		sendPacket packet = new sendPacket( 169, 18 );
		packet.InsertBYTE( byType );
		SendPck( packet.Data );
	}
	
	/// <summary>
	/// Both bytes must be read in this order, result then type, to match the wire layout.
	/// </summary>
	public void ParserTgCheck( revPacket packet )
	{
		byte byResult = packet.ReadBYTE();
		byte byType = packet.ReadBYTE();
		
		Component curobj = Managers.Procedure.CurrentComponent;
		if( null != curobj )
		{
			// Dispatch uses the state name string, so the reply reaches the festival UI only in
			// the "GameRoom" state.
			switch( Managers.Procedure.CurrentState.name )
			{
			case "GameRoom":
				((GameRoom)curobj).uiFestival.SendRunFestivalPck( byResult, byType );
				break;
			}
		}
	}
	
	/// <summary>
	/// The request carries no body beyond its opcode pair. The server answers through
	/// ParserRivalType.
	/// </summary>
	public void SendTgRivalType()
	{
		sendPacket packet = new sendPacket( 169, 19 );
		SendPck( packet.Data );
	}
	
	/// <summary>
	/// Stores the rival's festival type in two places: as a FestivalType enum in the static
	/// FestivalData, and as the raw byte alongside the rival ID on the child data.
	/// </summary>
	public void ParserRivalType( revPacket packet )
	{
		byte byFestivalType = packet.ReadBYTE();
		int dwRivalID = packet.ReadDWORD();
		
		FestivalData.festivalTypeRival = (FestivalType)byFestivalType;	// 내가 상대의 축제를 확인
		
		// The child record keeps the raw byte rather than the enum, so both stores must be updated
		// together when this packet changes.
		Managers.FamilyData.child.festivalTypeRival = byFestivalType;	// 상대와 협동축제인지 판단하기 위해 저장
		Managers.FamilyData.child.festivalRivalID = dwRivalID;
	}
	
	
	//------------------------------------------ 서버 디버그 로그 전송
	
	public void SendDebugLog( byte byType, string szMsg )
	{
		sendPacket packet = new sendPacket( 74, 83 );
		// The type byte goes first, then a one-byte length, then the string.
		packet.InsertBYTE(byType);	// 1:Error 2:알수없는 에러 3:클라이언트 상한 4:Debug로그
		// The (byte) cast keeps only the low 8 bits of the length, so the message length must stay
		// at or below 255 for the prefix to match the string.
		packet.InsertBYTE((byte)Managers.StrLength(szMsg));
		packet.InsertString( szMsg );
		SendPck( packet.Data );
	}
	
	//------------------------------------------ 스와프용 딸 액기스
	
	// 스와프 사용 전 AccessKey 확인 패킷
	public void SendReuseDaughterName()
	{
		// Sends an empty body; only the opcode pair identifies the request.
		sendPacket packet = new sendPacket( 9, 41 );
		SendPck( packet.Data );
	}
	
	
	//------------------------------------------ 캐릭터 리스폰시 SID 재요청
	public void SendReqCharaterSID()
	{
		sendPacket packet = new sendPacket( 1, 43 );
		SendPck( packet.Data );
	}
	
	/// <summary>
	/// Replaces the local player's socket ID with the one the server assigns. It re-keys the
	/// player's entity in the entity manager's table.
	/// </summary>
	public void ParserReqCharaterSID( revPacket packet )
	{
		int dwSocketID = packet.ReadDWORD();
		
		int curObjID = EntityMgr.Instance.MySocketID;
		// A negative socket ID is taken to mean there is no current local ID to replace, so the
		// packet is ignored.
		if( 0 > curObjID )
		{
			return;
		}
		
		EntityMyself target = EntityMgr.Instance.GetEntityMySelf();
		if( null != target )
		{
			// The old key has to be removed before MySocketID is overwritten, because the removal
			// uses the old value held in curObjID.
			EntityMgr.Instance.Mgr.Remove( curObjID );
			
			// The chained assignment keeps the entity's own ID and the manager's ID equal. The
			// entity is then stored again under the new key.
			target.m_dwSocketID = EntityMgr.Instance.MySocketID =  dwSocketID;
			EntityMgr.Instance.Mgr[EntityMgr.Instance.MySocketID] = (Entity)target;
		}
		else
		{
			// With no local entity to re-key, the client falls back to a warp request instead.
			sendUserWarp();
		}
	}
	
	//------------------------------------------ 페스터 리스트 받기
	
	public void ParserReqPesterList( revPacket packet )
	{
		// Decodes the list and hands it whole to FriendsData, which owns all further handling.
		revPck_PesterList rv = new revPck_PesterList();
		packet.makeClass( rv );
		
		Managers.FriendsData.ParserReqPesterList(rv);
	}
	
	
	//------------------------------------------
	// 내게 온 초대장 카운트
	
	public void ParserInvitationCount( revPacket packet )
	{
		// The count arrives as a 16-bit WORD and is passed on unchanged.
		short iCnt = packet.ReadWORD();
		
		Managers.FriendsData.SetInviteCount( iCnt );
	}
	
	
	//------------------------------------------
	// 스케쥴친구 도우미 리스트
	
	public void ParserScheduleHelpList( revPacket packet )
	{		
		// Rebuilds two lists from scratch: friends who have already been helped, and friends who
		// can still be helped.
		revPck_SchedlueFriendHelpList rv = new revPck_SchedlueFriendHelpList();
		packet.makeClass( rv );
		
		// Both lists are cleared first, so each packet fully replaces the previous state instead
		// of merging with it.
		Managers.FriendsData.listScheduleHelp.Clear();
		Managers.FriendsData.listScheduleHelped.Clear();
		
		// AddRange copies references, so the FriendInfo objects in the helped list are the same
		// objects as in rv.helpFriendList.
		Managers.FriendsData.listScheduleHelped.AddRange( rv.helpFriendList );
		
		foreach(revPck_SchedlueFriendHelpList.FriendInfo data in Managers.FriendsData.listScheduleHelped)
		{
			// Turns the server's time value into a deadline on the realtimeSinceStartup clock. For
			// example, at 500.7 s since startup with dwTime 3600, the stored value becomes 500 +
			// 3600 = 4100.
			data.dwTime = (int)Time.realtimeSinceStartup + data.dwTime;
		}
		
		// The player's own account is added after the time loop, so its dwTime is left at the
		// default and is not offset.
		revPck_SchedlueFriendHelpList.FriendInfo addData = new revPck_SchedlueFriendHelpList.FriendInfo();
		addData.fname = Managers.mProfile.szUserID;
		// Listing the player's own account as helped keeps the player out of any helper selection
		// that reads this list.
		Managers.FriendsData.listScheduleHelped.Add(addData);
		
		// The candidate list starts as a copy of every friend. Each friend whose account matches a
		// helped entry's fname is then taken out.
		Managers.FriendsData.listScheduleHelp.AddRange( Managers.FriendsData.listFriendData );
		
		foreach(revPck_SchedlueFriendHelpList.FriendInfo finfo in rv.helpFriendList)
		{
			// Find returns only the first match, so a friend listed twice in the packet is removed
			// once for each listing.
			FriendData fd = Managers.FriendsData.listScheduleHelp.Find(r => r._szAccountId == finfo.fname);
			if(fd != null)
				Managers.FriendsData.listScheduleHelp.Remove(fd);
		}
	}
	
	
	//------------------------------------------
	// 스케쥴 친구도우미 대상 정보 보기 ( 해당 가족방의 정보 )
	public void ParserScheduleHelpInfo( revPacket packet )
	{
		// The length byte, the string and the rank are read in wire order. The rank value itself
		// is not used here.
		byte byAccountLen = packet.ReadBYTE();
		string szAccount = packet.ReadSTRING_B();
		byte byRank = packet.ReadBYTE();
		
		// An account is added to the helped list only if it is not already there, so repeated
		// packets for the same account do not create duplicates.
		revPck_SchedlueFriendHelpList.FriendInfo removeData = Managers.FriendsData.listScheduleHelped.Find (r => r.fname == szAccount);
		if(removeData == null)
		{
			revPck_SchedlueFriendHelpList.FriendInfo addData = new revPck_SchedlueFriendHelpList.FriendInfo();
			addData.fname = szAccount;
			addData.fnamelen = byAccountLen;
			// The deadline uses the same clock as ParserScheduleHelpList: at 100 s since startup
			// the stored value is 43300.
			addData.dwTime = (int)Time.realtimeSinceStartup + 43200;
			Managers.FriendsData.listScheduleHelped.Add(addData);
		}
		
		// 도우미 보낼 수 있는 기회
		FriendData httpData = Managers.FriendsData.listFriendData.Find(r => r._szAccountId == szAccount);
		if(httpData != null)
		{
			// Removing the target from the candidate list prevents that friend from being chosen
			// again.
			Managers.FriendsData.listScheduleHelp.Remove(httpData);
		}
		
		// curHelpFriend becomes null when the account is not a friend, while curHelpFriendId still
		// records the account string.
		Managers.FriendsData.curHelpFriend = httpData;
		Managers.FriendsData.curHelpFriendId = szAccount;
	}
	
	public void SendScheduleHelpInfo( string szAccount, byte byRank )
	{
		// Field order is the account length, the account, then the rank byte. This mirrors what
		// ParserScheduleHelpInfo reads back.
		sendPacket packet = new sendPacket( 74, 89 );
		packet.InsertBYTE((byte)Managers.StrLength(szAccount));
		packet.InsertString( szAccount );
		packet.InsertBYTE( byRank );
		
		SendPck( packet.Data );
	}
	
	
	//------------------------------------------
	// 친구초대를 하고싶다.
	public void SendFriendInvite( string szAccount, string szfamilyName )
	{
		// Each string is preceded by its own one-byte length, account first and then family name.
		sendPacket packet = new sendPacket( 74, 96 );
		packet.InsertBYTE((byte)Managers.StrLength(szAccount));
		packet.InsertString( szAccount );
		packet.InsertBYTE((byte)Managers.StrLength(szfamilyName));
		packet.InsertString( szfamilyName );
		SendPck( packet.Data );
	}
	
	// 받자마자 실패 : result = 0 (이미 상대가 초대했음.), 1 (이미 친구함?)
	public void ParserFriendInvite( revPacket packet )
	{
		revPck_FriendInvite rv = new revPck_FriendInvite();
		packet.makeClass( rv );
		
		// Result 1 removes the invited account from the recommended-friend panel. Every other
		// result shows a message built from the family name.
		if(rv.result == 1)
		{
			// The panel may not be loaded, in which case the result is not shown anywhere.
			if(UIManager.Inst.ngFriendInfo != null)
			{
				UIManager.Inst.ngFriendInfo.panelRecommendFriend.DelRecommendFriendItem(rv.strAccount);
			}
		}
		else
		{
		  NGMessageBox.Inst.Open(string.Empty, string.Format( StringDefine.Get(20080) , rv.strFamilyName ), NGMessageBox.eMessageBoxType.okey );
		}
	}
	
	// 초대수락을 기다리는 중 / 현재 가족방 접속해있음.
	public void ParserFriendInviteBoard( revPacket packet )
	{
		// All handling of the waiting-for-acceptance broadcast is delegated to FriendsData.
		revPck_FriendInviteBroad rv = new revPck_FriendInviteBroad();
		packet.makeClass( rv );
		
		Managers.FriendsData.ParserInviteBoard(rv);
	}
	
	
	//------------------------------------------
	// 받은 친구 초대 선택
	
	public void SendFriendAccept( byte choice, string szAccount, string szfamilyName )
	{
		// The choice byte comes before both length-prefixed strings.
		sendPacket packet = new sendPacket( 74, 98 );
		packet.InsertBYTE( choice );
		packet.InsertBYTE((byte)Managers.StrLength(szAccount));
		packet.InsertString( szAccount );
		packet.InsertBYTE((byte)Managers.StrLength(szfamilyName));
		packet.InsertString( szfamilyName );
		SendPck( packet.Data );
	}
	
	// 자 이제 가족 정보 모으면 돼
	public void ParserFriendAccept( revPacket packet )
	{
		revPck_FriendAccept rv = new revPck_FriendAccept();
		packet.makeClass( rv );
		
		// On acceptance, the account is removed from the recommended-friend panel's invite
		// entries, if the panel exists.
		if(UIManager.Inst.ngFriendInfo != null)
		{
			UIManager.Inst.ngFriendInfo.panelRecommendFriend.InviteDel(rv.strAccount);
		}
	}
	
	// 초대수락 해준 초대자는 자신의 가족방에 있다.
	public void ParserFriendAcceptBoard( revPacket packet )
	{
		// The packet is decoded into its class so that the reader consumes all of its fields.
		revPck_FriendAcceptBoard rv = new revPck_FriendAcceptBoard();
		packet.makeClass( rv );
	}
	
	
	//------------------------------------------
	// 친구 삭제
	
	public void SendFriendDelete( string szAccount )
	{
		// Sends only the length-prefixed account of the friend to delete.
		sendPacket packet = new sendPacket( 74, 100 );
		packet.InsertBYTE((byte)Managers.StrLength(szAccount));
		packet.InsertString( szAccount );
		SendPck( packet.Data );
	}
	
	/// <summary>
	/// The direct reply and the broadcast below both end in the same FriendsData.ParserFriendDelete
	/// call with the account string.
	/// </summary>
	public void ParserFriendDelete( revPacket packet )
	{
		revPck_FriendDelete rv = new revPck_FriendDelete();
		packet.makeClass( rv );
		Managers.FriendsData.ParserFriendDelete( rv.strAccount );
	}
	
	public void ParserFriendDeleteBoard( revPacket packet )
	{
		revPck_FriendDeleteBoard rv = new revPck_FriendDeleteBoard();
		packet.makeClass( rv );
		Managers.FriendsData.ParserFriendDelete( rv.strAccount );
	}
	
	
	//------------------------------------------
	// 초대 리스트
	
	public void ParserFriendInviteList( revPacket packet )
	{
		// The invite list is decoded and handed whole to FriendsData.
		revPck_FriendInviteList rv = new revPck_FriendInviteList();
		packet.makeClass( rv );
		
		Managers.FriendsData.ParserInviteList(rv);
	}
	
	// 친구 리스트
	public void ParserFriendList( revPacket packet )
	{
		// The friend list is stored first, then the tiara list is requested, so that the second
		// request follows an up-to-date friend list.
		revPck_FriendList rv = new revPck_FriendList();
		packet.makeClass( rv );
		
		Managers.FriendsData.ParserFriendList(rv);
		Managers.Packet.SendSendTiaraList();
	}
	
	//------------------------------------------
	// 스케쥴 친구 도우미 횟수 체크
	public void ParserFriendResetHelp( revPacket packet )
	{
		// The helper count reset is decoded and delegated to FriendsData.
		revPck_SchedlueFriendResetHelp rv = new revPck_SchedlueFriendResetHelp();
		packet.makeClass( rv );
		
		Managers.FriendsData.ParserFriendResetHelp(rv);
	}
	
	//------------------------------------------
	// 방명록 글 쓰기 요청
	public void SendGuestBookTextWrite( string szAccount, string szMessage )
	{
		// The target account's length and text come first, then the message's length and text.
		sendPacket packet = new sendPacket( 74, 90 );
		packet.InsertBYTE((byte)Managers.StrLength(szAccount));
		packet.InsertString( szAccount );
		packet.InsertBYTE((byte)Managers.StrLength(szMessage));
		packet.InsertString( szMessage );
		SendPck( packet.Data );
	}
	
	// 방명록 글 쓰기
	public void ParserGuestBookText( revPacket packet )
	{
		// The decoded post reaches the room only in the "GameRoom" state; in any other state it is
		// discarded.
		revPck_GuestBookText rv = new revPck_GuestBookText();
		packet.makeClass( rv );
		
		Component curobj = Managers.Procedure.CurrentComponent;
		if( null != curobj )
		{
			switch( Managers.Procedure.CurrentState.name ) {
				case "GameRoom":
					((GameRoom)curobj).ParserGuestBookText( rv );
				break;
			}
		}
	}
	
	//------------------------------------------
	// 방명록 리스트 요청
	public void SendGuestBookTextList( sendPck_GuestBookTextList data )
	{
		// Serialisation here is left to SendPacket, which takes the name, the opcode pair and the
		// prepared data object.
		SendPacket( "sendPck_GuestBookTextList", 74, 91, data );
	}
	
	public void ParserGuestBookTextList( revPacket packet )
	{
		// The list is forwarded to the room only in the "GameRoom" state.
		revPck_GuestBookTextList rv = new revPck_GuestBookTextList();
		packet.makeClass( rv );
		
		Component curobj = Managers.Procedure.CurrentComponent;
		if( null != curobj )
		{
			switch( Managers.Procedure.CurrentState.name ) {
				case "GameRoom":
					((GameRoom)curobj).ParserGuestBookTextList( rv );
					break;
			}
		}
	}
	
	//------------------------------------------
	// 방명록 글쓰기 삭제 요청
	public void SendGuestBookTextDelete( sendPck_GuestBookTextDelete data )
	{
		// Sends the prepared delete request object through SendPacket.
		SendPacket( "sendPck_GuestBookTextDelete", 74, 92, data );
	}
	
	// 방명록 글쓰기 삭제
	public void ParserGuestBookTextDelete( revPacket packet )
	{
		// The result byte must be read to reach the ID and count fields, even though only those
		// two are forwarded.
		byte byResult = packet.ReadBYTE();
		int dwMessageID = packet.ReadDWORD();
		int dwTotalCount = packet.ReadDWORD();
		
		Component curobj = Managers.Procedure.CurrentComponent;
		if( null != curobj )
		{
			switch( Managers.Procedure.CurrentState.name ) {
				case "GameRoom":
					((GameRoom)curobj).ParserGuestBookTextDelete( dwMessageID, dwTotalCount );
					break;
			}
		}
	}
	
	//------------------------------------------
	// 방명록 모든 글쓰기 삭제 요청
	public void SendGuestBookTextDeleteAll()
	{
		// A delete-all request has no body.
		sendPacket packet = new sendPacket( 74, 93 );
		SendPck( packet.Data );
	}
	
	// 방명록 모든 글쓰기 삭제
	public void ParserGuestBookTextDeleteAll( revPacket packet )
	{
		// The result byte is passed to the room, which decides how to react.
		byte byResult = packet.ReadBYTE();

		Component curobj = Managers.Procedure.CurrentComponent;
		if( null != curobj )
		{
			switch( Managers.Procedure.CurrentState.name ) {
				case "GameRoom":
					((GameRoom)curobj).ParserGuestBookTextDeleteAll( byResult );
					break;
			}
		}
	}
	
	//------------------------------------------
	// 방명록 공지 작성 요청
	public void SendGuestBookNoticeWrite( string szNotice )
	{
		// The notice is sent as a one-byte length followed by the text.
		sendPacket packet = new sendPacket( 74, 118 );
		packet.InsertBYTE((byte)Managers.StrLength(szNotice));
		packet.InsertString( szNotice );
		SendPck( packet.Data );
	}
	
	// 방명록 공지 작성
	public void ParserGuestBookNoticeWrite( revPacket packet )
	{
		// The new notice is decoded and forwarded to the room only in the "GameRoom" state.
		revPck_GuestBookNoticeWrite rv = new revPck_GuestBookNoticeWrite();
		packet.makeClass( rv );
		
		Component curobj = Managers.Procedure.CurrentComponent;
		if( null != curobj )
		{
			switch( Managers.Procedure.CurrentState.name ) {
				case "GameRoom":
					((GameRoom)curobj).ParserGuestBookNoticeWrite( rv );
					break;
			}
		}
	}
	
	//------------------------------------------
	// 방명록 방문자/글쓰기 카운트
	public void ParserGuestBookVisitorCount( revPacket packet )
	{
		// Updates the visitor and post counters, but only while the player is in their own room
		// and not a friend's.
		revPck_GuestBookVisitorCount rv = new revPck_GuestBookVisitorCount();
		packet.makeClass( rv );
		
		if( Managers.FriendRoomData.bIsFrienRoom == false ) {
			// A zero cached count is restored from PlayerPrefs under "PMMGuestBook_lastCount",
			// which gives 0 when the key is missing.
			if(Managers.FamilyData.dwTotalVisitTextCount == 0)
			{
				Managers.FamilyData.dwTotalVisitTextCount = PlayerPrefs.GetInt("PMMGuestBook_lastCount");
			}
			// The new-post flag is set only when the count changed and the server count is above
			// zero. For example, a cached 5 against a server 7 sets it, while a server 0 never
			// does.
			if( (Managers.FamilyData.dwTotalVisitTextCount != rv.dwTotalMessageCount) && (rv.dwTotalMessageCount > 0) )
			{
				if( UIManager.Inst.ngGuestBook )
				{
					// The flag is raised only while the guest book window is hidden, so an open
					// window does not mark itself as new.
					if( !UIManager.Inst.ngGuestBook.gameObject.activeSelf )
					{
						UIManager.Inst.ngGuestBook.bNew = true;
					}
				}
			}
			// All counters and the notice are overwritten after the comparison, so the next packet
			// compares against this packet's total.
			Managers.FamilyData.dwTotalVisitCount = rv.dwTotalCount;
			Managers.FamilyData.dwTodayVisitFriendCount = rv.dwFriendTodayCount;
			Managers.FamilyData.dwTodayVisitGuestCount = rv.dwGuestTodayCount;
			Managers.FamilyData.dwTotalVisitTextCount = rv.dwTotalMessageCount;
			Managers.FamilyData.szGuestBookNotice = rv.szNotice;
		}
	}
	
	public void ParserPetHelpRequestList( revPacket packet )
	{
		// The request list is passed to the pet help panel only when that panel exists.
		revPck_PetHelpRequestList rv = new revPck_PetHelpRequestList();
		packet.makeClass( rv );
		
		if (UIManager.Inst.ngPetHelpList != null)
		{
			UIManager.Inst.ngPetHelpList.SetHelpList(rv.listPetHelpRequest);
		}		
	}
	
	public void ParserPetHelpRequest( revPacket packet )
	{
		revPck_PetHelpRequest rv = new revPck_PetHelpRequest();
		packet.makeClass( rv );
		
		// Only a result of 1 reports the request to the panel. Other results are dropped silently.
		if( rv.byResult == 1 ) {
			if (UIManager.Inst.ngPetHelpList != null)
			{
				UIManager.Inst.ngPetHelpList.HelpRequestResult(rv.szAccount);
			}
		}
	}
	
	public void ParserLoadPetFood( revPacket packet )
	{
		revPck_PetLoadPetFood rv = new revPck_PetLoadPetFood();
		packet.makeClass( rv );
		
		// Routes the food list by owner. The player's own account goes to the local pet container,
		// and any other account goes to the visited friend's room data.
		if( (rv != null) && (rv.szAccount != null) )
		{
			if( (Managers.mProfile != null) && (Managers.mProfile.szUserID != null) )
			{
				// Accounts are compared after ToUpper, so differences in letter case still count
				// as the player's own account.
				if( rv.szAccount.ToUpper( ) == Managers.mProfile.szUserID.ToUpper( ) )
				{
					if( EntityMgr.Instance.petContainer != null )
					{
						EntityMgr.Instance.petContainer.SetFoodList( rv.listPetFood );
					}
				}
				else {
					if( Managers.FriendRoomData != null )
					{
						Managers.FriendRoomData.SetFoodList( rv.listPetFood );
					}
				}
			}
		}
	}
	
	public void ParserLoadPetHelp( revPacket packet )
	{
		revPck_PetLoadPetHelp rv = new revPck_PetLoadPetHelp();
		packet.makeClass( rv );
		
		// Uses the same ownership routing as ParserLoadPetFood, but for pet help entries.
		if( (rv != null) && (rv.szAccount != null) )
		{
			if( (Managers.mProfile != null) && (Managers.mProfile.szUserID != null) )
			{
				if( rv.szAccount.ToUpper( ) == Managers.mProfile.szUserID.ToUpper( ) )
				{
					if( EntityMgr.Instance.petContainer != null )
					{
						EntityMgr.Instance.petContainer.LoadPetHelp( rv.listPetHelp );
					}
				}
				else {
					if( Managers.FriendRoomData != null )
					{
						Managers.FriendRoomData.LoadPetHelp( rv.listPetHelp );
					}
				}
			}
		}
	}
	
	public void ParserPetHelp( revPacket packet )
	{
		revPck_PetHelp rv = new revPck_PetHelp();
		packet.makeClass( rv );
		
		if( Managers.FriendRoomData != null )
		{
			// The result, slot and time are all forwarded to the friend room data, which decides
			// how to use each of them.
			Managers.FriendRoomData.PetHelpResult( rv.byResult, rv.bySlot, rv.dwTime);
		}
	}
	
	public void ParserPetFoodGet( revPacket packet )
	{
		revPck_PetFoodGet rv = new revPck_PetFoodGet();
		packet.makeClass( rv );
		
		// The pet state is re-initialised after every reply, success or not. Only a result of 1
		// first takes the food from the slot.
		if( EntityMgr.Instance.petContainer != null )
		{
			if(rv.byResult == 1)
			{
				EntityMgr.Instance.petContainer.PetFoodGet(rv.bySlot);
			}
			
			EntityMgr.Instance.petContainer.InitPetSNG();
		}
	}
	
	public void ParserPetFoodDelete( revPacket packet )
	{
		revPck_PetFoodDelete rv = new revPck_PetFoodDelete();
		packet.makeClass( rv );
		
		if( EntityMgr.Instance.petContainer != null )
		{
			// Only a successful delete changes the slot. Re-initialisation still runs on every
			// reply while a container exists.
			if(rv.byResult == 1)
			{
				EntityMgr.Instance.petContainer.PetFoodDelete(rv.bySlot);
			}
			
			EntityMgr.Instance.petContainer.InitPetSNG();
		}
		
		// The eat display is refreshed on success even when no pet container exists.
		if(rv.byResult == 1)
			UIManager.Inst.ngPetPanel.SetPetEat();
	}
	
	public void ParserPetAddPetFood( revPacket packet )
	{
		revPck_PetAddPetFood rv = new revPck_PetAddPetFood();
		packet.makeClass( rv );
		
		// A failed add changes neither the container nor the panel.
		if(rv.byResult == 1)
		{
			if( EntityMgr.Instance.petContainer != null )
			{
				EntityMgr.Instance.petContainer.AddPetFood(rv.byPetSlot, rv.dwItemID);
			}
			
			UIManager.Inst.ngPetPanel.SetPetEat();
		}
	}
	
	public void ParserPetHelpCheck( revPacket packet )
	{
		revPck_PetHelpCheck rv = new revPck_PetHelpCheck();
		packet.makeClass( rv );
		
		if( EntityMgr.Instance.petContainer != null ) {
			// The result, slot and account are all passed on, so the container handles failures
			// itself.
			EntityMgr.Instance.petContainer.PetHelpCheck(rv.byResult, rv.bySlot, rv.szAccount);
		}
	}
	
	public void SendPetHelpRequest( string szAccount )
	{
		sendPck_PetHelpRequest data = new sendPck_PetHelpRequest();
		// The length byte is computed here from the account and stored next to it in the request
		// object.
		data.byLen = (byte)Managers.StrLength(szAccount);
		data.szAccount = szAccount;
		SendPacket( "SendPetHelpRequest", 74, 124, data );
	}
	
	public void SendPetHelp( string szAccount, byte bySlot )
	{
		sendPck_PetHelp data = new sendPck_PetHelp();
		data.byLen = (byte)Managers.StrLength(szAccount);
		data.szAccount = szAccount;
		data.bySlot = bySlot;
		// The pet messages from here on use a different first opcode value from SendPetHelpRequest
		// above.
		SendPacket( "SendPetHelp", 75, 3, data );
	}
	
	public void SendPetFoodGet( byte bySlot, int dwRuby )
	{
		sendPck_PetFoodGet data = new sendPck_PetFoodGet();
		data.bySlot = bySlot;
		// The ruby amount is sent along with the slot as part of the request.
		data.dwUseRuby = dwRuby;
		SendPacket( "SendPetFoodGet", 75, 4, data );
	}
	
	public void SendPetFoodDelete( byte bySlot )
	{
		sendPck_PetFoodDelete data = new sendPck_PetFoodDelete();
		data.bySlot = bySlot;
		SendPacket( "SendPetFoodDelete", 75, 5, data );
	}

	public void SendAddPetFood( byte bySlot, int dwItemID, byte byPetSlot, byte byInvenType )
	{
		sendPck_AddPetFood data = new sendPck_AddPetFood();
		data.bySlot = bySlot;
		data.dwItemID = dwItemID;
		data.byPetSlot = byPetSlot;
		// Four fields are sent: the source slot, the item, the target pet slot and the inventory
		// type.
		data.byInvenType = byInvenType;
		SendPacket( "SendAddPetFood", 75, 6, data );
	}
	
	public void SendPetHelpCheck( byte bySlot, string szAccount )
	{
		sendPck_PetHelpCheck data = new sendPck_PetHelpCheck();
		data.bySlot = bySlot;
		// The slot is set before the length and the account. The wire order, however, is decided
		// by how sendPck_PetHelpCheck is serialised.
		data.byLen = (byte)Managers.StrLength(szAccount);
		data.szAccount = szAccount;
		SendPacket( "SendPetHelpCheck", 75, 8, data );
	}
	
	
	
	
	
	// 인앱 결제 시작 패킷
	public void SendPurchaseData( sendPck_PurchaseData data, bool bIOS = false )
	{
		// The request body and opcode pair are identical whatever bIOS is set to.
		SendPacket( "sendPck_PurchaseData", 89, 52, data );
	}
	
	public void waitIOSPurchase(sendPck_PurchaseData data)
	{
		// Sends the same purchase packet as SendPurchaseData.
		SendPacket( "sendPck_PurchaseData", 89, 52, data );
	}
	
	// 인앱 결제 끝나면 오는 결과 패킷
	public void ParserPurchaseResult( revPacket packet )
	{
		// The activity indicator is hidden before any field is read, so it closes whatever the
		// result.
		UIManager.ShowActivityView(false);
		
		byte byResult = packet.ReadBYTE();
		byte byType = packet.ReadBYTE();
		
		string productID = string.Empty;
		GameTableStruct.PAY_AOS_TABLE payTable;
		// The type byte is used as a key into the pay table. With no matching entry, productID
		// stays empty.
		if( Managers.table.m_tbl_Pay.TryGetValue( (int)byType, out payTable ) )
		{
			productID = payTable.sProductID;
		}
		// The consume call is made before the result is checked, so it runs for both success and
		// failure.
		GoogleIAB.consumeProduct( productID );
		
		// For a gift purchase, success shows nothing here and only failure shows a message.
		if(Managers.FamilyData.bPresentPay == true)
		{
			if( byResult == 1 )
			{
			}
			else {
				NGMessageBox.Inst.Open( StringDefine.Get( 15008 ), StringDefine.Get( 1080 ), NGMessageBox.eMessageBoxType.okey );
			}
		}
		else {
			if( byResult == 1 )
			{
				NGMessageBox.Inst.Open( StringDefine.Get( 9002 ), StringDefine.Get( 1077 ), NGMessageBox.eMessageBoxType.okey );
				
				// The payment event uses the pay table row found above, with a count of 1 and the
				// price converted to double.
				Partytrack.sendPayment( payTable.sPayName, 1, "JPY", System.Convert.ToDouble( payTable.dPayPriceKRW ) );
				// The special purchase window is closed only if it is open at this point.
				if( UIManager.Inst.ngSpecialPurchase.gameObject.activeSelf )
				{
					UIManager.Inst.ngSpecialPurchase.Show( false );
				}
			}
			else {
				NGMessageBox.Inst.Open( StringDefine.Get( 9002 ), StringDefine.Get( 1075 ), NGMessageBox.eMessageBoxType.okey );
			}
		}
	}
	
	public void ParserItemEgg(revPacket packet)
	{
		Managers.DebugLog("ParserItemEgg");
		revPck_ItemEgg rv = new revPck_ItemEgg();
		packet.makeClass( rv );
		
		// The egg level and experience are passed straight to the pet panel.
		UIManager.Inst.ngPetPanel.AddEggData( rv.byLevel, rv.dwExp);
		
		Managers.DebugLog("EggLevel : " + rv.byLevel + ", Egg Exp : " + rv.dwExp );
	}
	
	public void ParserItemPetUpgrade(revPacket packet)
	{
		Managers.DebugLog("ParserItemPetUpgrade");
		revPck_ItemPetUpgrade rv = new revPck_ItemPetUpgrade();
		packet.makeClass( rv );
		
		if( rv.byResult == 1 )
		{
			// An upgrade result is shown only on success and only while the current state type is
			// GameRoom.
			if( Managers.Procedure.CurrentStateType == typeof( GameRoom ) )
			{
				UIManager.Inst.ngPetPanel.EnchantResult(rv.bySuccess);
			}
		}
	}
	
	
	public void ParserItemPetCompose(revPacket packet)
	{
		Managers.DebugLog("ParserItemPetCompose");
		revPck_ItemPetCompose rv = new revPck_ItemPetCompose();
		packet.makeClass( rv );
		
		// Unlike the upgrade parser, every compose result is passed on, as long as the state is
		// GameRoom.
		if( Managers.Procedure.CurrentStateType == typeof( GameRoom ) )
		{
			UIManager.Inst.ngPetPanel.ComposeResult(rv.byResult);
		}
	}
	
	public void ParserItemPetAcquirement(revPacket packet)
	{
		Managers.DebugLog("ParserItemPetAcquirement");
		revPck_ItemPetAcquirement rv = new revPck_ItemPetAcquirement();
		packet.makeClass( rv );
		
		// The panel's Unity bool conversion skips the update when the panel is missing or
		// destroyed.
		if (UIManager.Inst.ngPetPanel)
			UIManager.Inst.ngPetPanel.SetHatchingPet(rv.dwItemID);
		}
	
	public void ParserItemPetPosition(revPacket packet)
	{
		Managers.DebugLog("ParserItemPetPosition");
		revPck_ItemPetPosition rv = new revPck_ItemPetPosition();
		packet.makeClass( rv );
		
		// A position change only triggers a pet state re-initialisation; the decoded fields are
		// not read.
		if( EntityMgr.Instance.petContainer != null )
		{
			EntityMgr.Instance.petContainer.InitPetSNG();
		}
	}
	
	public void ParserItemAddMaxPetSlot( revPacket packet )
	{
		Managers.DebugLog("ParserItemAddMaxPetSlot");
		revPck_ItemAddMaxPetSlot rv = new revPck_ItemAddMaxPetSlot();
		packet.makeClass( rv );
		
		// The new slot count is stored before the panel refresh, so the refresh reads the new
		// count.
		Managers.FamilyData.maxPetInvenSlot = rv.byPetSlotCount;
		if (UIManager.Inst.ngPetPanel)
			UIManager.Inst.ngPetPanel.UpdatePetCount();
		
		// The shop is told the purchase finished whether or not the pet panel exists.
		UIManager.Inst.ngShop.ShopBuyEnd();
	}
	
	
	public void ParserItemPetSummon(revPacket packet)
	{
		Managers.DebugLog("ParserItemPetSummon");
		revPck_ItemPetSummon rv = new revPck_ItemPetSummon();
		packet.makeClass( rv );
		
		// On success the slot is recorded first, the player's pet is rebuilt if one exists, and
		// then the panel and pet positions are refreshed.
		if( rv.byResult == 1 )
		{
			Managers.FamilyData.byEquipPetSlot = rv.bySlot;
			
			EntityMyself myself = EntityMgr.Instance.GetEntityMySelf();
			if (myself != null && myself.entityPet != null)
			{
				myself.entityPet.EntityBuildPet(myself);
			}
			UIManager.Inst.ngPetPanel.UpdateSummonPetInfo();
			
			EntityMgr.Instance.petContainer.UpdatePetPosition();
		}
	}
	
	
	
	public void ParserItemSingleRandomResult(revPacket packet)
	{
		// The item ID and money are read in wire order.
		int dwItemID = packet.ReadDWORD();
		int dwMoney = packet.ReadDWORD();
		Managers.DebugLog("ParserItemSingleRandomResult " + dwItemID.ToString() + " " + dwMoney.ToString());
		
		// The item type comes from whichever window is showing. The shop's item info panel is
		// checked first, and the appearance change window only if that panel is not showing.
		int Itemtype = 0;
		bool bShopItemInfo = false;
		if(UIManager.Inst.ngShop)
		{
			if(UIManager.Inst.ngShop)
			{
				if(UIManager.Inst.ngShop.panelItemInfo)
				{
					if(UIManager.Inst.ngShop.panelItemInfo.gameObject.activeSelf)
					{
						Itemtype = UIManager.Inst.ngShop.panelItemInfo.ItemType;
						bShopItemInfo = true;
					}
				}
			}
		}
		
		// While the appearance change window is active, the type is set to 83.
		if(!bShopItemInfo && UIManager.Inst.ngChangingAppearance)
		{
			if(UIManager.Inst.ngChangingAppearance.ChangeWnd)
			{
				if(UIManager.Inst.ngChangingAppearance.ChangeWnd.activeSelf)
				{
					Itemtype = 83;
				}
			}
		}
		
		// Only types 83 and 87 open the random box reward. Any other type leaves the result
		// unshown.
		if(Itemtype == 83 || Itemtype == 87)
		{
			UIManager.Inst.ngReward.OpenRandomBox(dwItemID, dwMoney);
            // The reward window receives the shop's RandomBoxBuy as its callback.
            UIManager.Inst.ngReward.ShowReward(StringDefine.Get(109), UIManager.Inst.ngShop.RandomBoxBuy);
		}
		
	}
	
	// 최근 본 사람리스트
	public void SendReqTotalMyinfo()
	{
		// Requests the recently viewed list with no body.
		sendPacket packet = new sendPacket( 94, 26 );
		SendPck( packet.Data );
	}
	
	public void SendReqTotalUserInfo(int nStartPos, int nEndPos)
	{
		sendPacket packet = new sendPacket( 94, 27 );
		// The start and end positions are sent as two DWORDs, start first.
		packet.InsertDWORD(nStartPos);
		packet.InsertDWORD(nEndPos);
		SendPck( packet.Data );
	}
}
