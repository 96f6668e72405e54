/*
 * Friend features are exercised through the Game driver: each test builds a scripted server from
 * "on ... / reply ..." rule text, drives the client with Game.Do commands (click, type, tap, wait,
 * run), then checks the rendered Screen text, the message Log and fields on Managers and
 * EntityMgr. Rule texts are built by joining constants, so Visit carries the whole Friends list
 * and LoginFills carries StoryTests.Quests. VisitAshford needs the friend list reply before it
 * opens the ranking, and the room checks that follow it rely on its wait for the fade to end. The
 * constructor and Dispose clear the two static friend stores, so no test sees another's friends or
 * visited room.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// Friends (jobs 30-36) from the room: the friend list, ranking, visits and helping, guest book, pester, chat, options.
public class FriendTests : IDisposable
{
	// The friend list the server sends for the friend menu: Ashford (online) and Brook (best friends), and Carlisle's request.
	const string Friends = @"
on Game 4
reply Friend FriendList revPck_FriendList
	FriendInfoList[0].strAccount=amy01 FriendInfoList[0].strFamilyName=Ashford FriendInfoList[0].weeklyScore=320 FriendInfoList[0].familyScore=5400 FriendInfoList[0].gender=1 FriendInfoList[0].familyGrade=3 FriendInfoList[0].byLoginState=1
	FriendInfoList[1].strAccount=ben02 FriendInfoList[1].strFamilyName=Brook FriendInfoList[1].weeklyScore=150 FriendInfoList[1].familyScore=2100 FriendInfoList[1].familyGrade=2 FriendInfoList[1].friendType=4
reply Friend FriendInviteList revPck_FriendInviteList FriendInviteInfoList[0].strAccount=cara03 FriendInviteInfoList[0].strFamilyName=Carlisle FriendInviteInfoList[0].familyGrade=1
";

	// Ashford's room (a bed to tidy; her daughter hopes to be a lady, ending 103) and the daughter's sizes, which going home reads.
	const string Visit = Friends + @"
on Character Select
reply MyInfo State revPck_MyInfoState arState2[0]=7800 arState2[1]=8200 arState2[2]=14200 arState2[3]=3900
on Game 5
reply Game 5 revPck_FriendVisit strAccount=amy01 strName=Ashford bySex=1 byFamilyRank=3 szDName=Lily byAge=12 byMonth=4 byDay=2 dwTargetEnding=103 fPosX=32 wPersonalConnection=35
	equipItem[6].dwItemID=1070001 equipItem[12].dwItemID=3130001
";

	// The game's friend data lives for the whole program; each test starts and ends without it.
	public FriendTests() { Dispose(); }

	/// <summary>
	/// xUnit calls Dispose after each test, and the constructor calls it before, so the stores are
	/// empty at both ends even if an earlier run failed midway.
	/// </summary>
	public void Dispose()
	{
		// The names must match Managers' private static fields exactly; GetField returns null for
		// a wrong name and the SetValue call then throws, failing the test at construction.
		foreach (string name in new[] { "friendsData", "friendRoomData" })
			typeof(Managers).GetField(name, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
	}

	/// <summary>
	/// Returns the bool instead of asserting, so VisitAshford can join it with a second condition;
	/// the 5 is the limit handed to RunUntil.
	/// </summary>
	static bool Shows(Game game, string text) => Game.RunUntil(() => game.Screen.Contains(text), 5);

	// The screen comes to show the text (replies are read on the socket's thread).
	static void See(Game game, string text) => Assert.True(Shows(game, text), game.Screen);

	// The panels on the screen (the UI camera's children that show something).
	static string[] Panels(Game game) => game.Screen.Split('\n').Where(l => l.StartsWith("    ") && l[4] != ' ').Select(l => l.Trim()).ToArray();

	/// <summary>
	/// Waits until a log entry with "-&gt; id subId" appears, then lets the game run on so the
	/// reply's effects can reach the screen before the caller checks it.
	/// </summary>
	static void Answered(Game game, int id, int subId)
	{
		// The trailing space keeps, for example, Answered(game, 73, 1) from matching an entry "->
		// 73 10 ". The whole log is the failure message.
		Assert.True(Game.RunUntil(() => game.Log.ToString().Contains("-> " + id + " " + subId + " "), 10), game.Log.ToString());
		// Without this extra run the next screen check could read the screen before the reply has
		// been applied.
		game.Do("run 2");
	}

	// Through the ranking's friend tab to Ashford's room.
	static void VisitAshford(Game game)
	{
		// Opening the friend menu is what triggers the scripted "on Game 4" rule, so the friend
		// tab that follows has Ashford in it.
		game.Do("click menuFriend/go");
		Answered(game, 74, 103);
		// Ranking, then its friend tab, then the first row and the confirmation; Ashford is that
		// row because she has the higher weekly score.
		game.Do("click listenerRanking", "click toggleRank[1]", "click Item 0000001", "click MessageBox(Clone)/listenerOK");
		// Both the home button and the end of the EventFade are awaited, so callers click and read
		// the friend's room only after the transition.
		Assert.True(Shows(game, "goButtonGoHome") && Game.RunUntil(() => !game.Screen.Contains("EventFade")), game.Screen);
	}

	[Fact]
	public void TheFriendListSendsTiarasAndBestFriendRequests()
	{
		// The Friends list plus one reply each for the tiara, the best-friend request and the
		// deletion of Brook.
		using (var game = new Game(Friends + @"
on Extra 1
reply Extra 1 revPck_Tiara byResult=1 strAccount=amy01
on Extra 4
reply Extra 4 revPck_BF byResult=1 strAccount=amy01
on Friend FriendDelete
reply Friend FriendDelete revPck_FriendDelete strAccount=ben02
"))
		{
			game.Do("click menuFriend/go");
			// List rows are named "Item " plus the account, which is what the later clicks
			// address.
			Assert.True(Shows(game, "Item amy01"), game.Screen);
			string screen = game.Screen;
			Assert.Contains("labelFamilyName: label \"Ashford\"", screen);
			// The familyScore 5400 is shown with a thousands separator.
			Assert.Contains("labelXPAccrue: label \"5,400\"", screen);
			Assert.Contains("labelConnect: label \"접속 중\"", screen);
			// Two friends of 50: Carlisle's pending request is not counted.
			Assert.Contains("labelFriendCount: label \"2/50\"", screen);

			game.Do("click Item amy01/btnTiara");
			Answered(game, 73, 1);
			See(game, "티아라를 선물했습니다.");
			// The flag is set only by the reply with byResult=1; the refusal test shows it stays
			// false otherwise.
			Assert.True(Managers.FriendsData.dicFriendData["amy01"].bSendTiara);

			game.Do("click Item amy01/btnBestFriend");
			Assert.Contains("Ashford 가문에 베스트 프렌드를 신청하시겠습니까?", game.Screen);
			game.Do("click MessageBox(Clone)/listenerOK");
			Answered(game, 73, 4);
			// The substring drops everything before Ashford's row, so a matching sprite earlier on
			// the screen cannot satisfy the check.
			Assert.True(Game.RunUntil(() => game.Screen.Substring(game.Screen.IndexOf("Item amy01")).Contains("btnBestFriend: sprite MUI_friendbtn01_1"), 5), game.Screen);

			game.Do("click Item ben02/btnCancelFriend", "click MessageBox(Clone)/listenerOK");
			// Deleting Brook takes the count from 2/50 to 1/50 and removes her row.
			Answered(game, 74, 100);
			See(game, "labelFriendCount: label \"1/50\"");
			Assert.DoesNotContain("Item ben02", game.Screen);
		}
	}

	[Fact]
	public void ATiaraTheFriendRefusesIsReportedAndNotCounted()
	{
		// byResult=10 stands for a refusal here, as the message checked below shows.
		using (var game = new Game(Friends + "on Extra 1\nreply Extra 1 revPck_Tiara byResult=10 strAccount=amy01\n"))
		{
			game.Do("click menuFriend/go");
			Assert.True(Shows(game, "Item amy01"));
			game.Do("click Item amy01/btnTiara");
			Answered(game, 73, 1);
			See(game, "Ashford 가문은 티아라를 받지 않습니다.");
			Assert.False(Managers.FriendsData.dicFriendData["amy01"].bSendTiara);
			// "button\n" rather than "button off": the tiara button stays usable after a refusal.
			Assert.Contains("btnTiara: sprite MUI_friendbtn04, button\n", game.Screen.Substring(game.Screen.IndexOf("Item amy01")));
		}
	}

	[Fact]
	public void RequestsAreAcceptedAndFoundFamiliesInvited()
	{
		using (var game = new Game(Friends + @"
on Friend FriendAccept
reply Friend FriendAccept revPck_FriendAccept strAccount=cara03
on Game 8
reply Game 8 revPck_GpsLoad GpsFriendList[0].szAccount=dan04 GpsFriendList[0].szName=Dalton
on Friend FriendInvite
reply Friend FriendInvite revPck_FriendInvite result=0 strAccount=dan04 strFamilyName=Dalton
"))
		{
			game.Do("click menuFriend/go");
			Answered(game, 74, 102);
			// The pending request from the invite list marks the friend menu's button with goNew.
			See(game, "menuFriend\n        go: sprite, button\n          goNew");
			game.Do("click listenerFriendRecommand");
			// Carlisle's one request is waiting; accepting it brings the count to 0 and removes
			// her name.
			Assert.Contains("labelAcceptWait: label \"수락 대기 1명\"", game.Screen);
			game.Do("click inviteItemObj(Clone)/listenerChoice", "click MessageBox(Clone)/listenerOK");
			Answered(game, 74, 98);
			See(game, "labelAcceptWait: label \"수락 대기 0명\"");
			Assert.DoesNotContain("Carlisle", game.Screen);

			// The search text is not checked by the rule; any search gets the Dalton reply.
			game.Do("type inputFind Dal", "click listenerSearch");
			Assert.True(Shows(game, "Item Dalton"), game.Screen);
			game.Do("click Item Dalton/listenerFriendInvite", "click MessageBox(Clone)/listenerOK");
			Answered(game, 74, 96);
			See(game, "Dalton 가문에 친구 신청을 보냈습니다.");
		}
	}

	[Fact]
	public void TheRankingListsAllFamiliesAndFriendsByWeeklyScore()
	{
		// The own rank comes from the Rank 26 reply, the all-families list from Rank 27.
		using (var game = new Game(Friends + @"
on Rank 26
reply Rank 26 revPck_TotalRankMyinfo dwOrder=42 dwRank=42
on Rank 27
reply Rank 27 revPck_TotalRankUserInfo
	TotalRankList[0].dwOrder=1 TotalRankList[0].dwRank=1 TotalRankList[0].szAccount=top01 TotalRankList[0].szFName=Highgate TotalRankList[0].dwScore=9900 TotalRankList[0].byGrade=7 TotalRankList[0].dwAccrueScore=120000
	TotalRankList[1].dwOrder=2 TotalRankList[1].dwRank=2 TotalRankList[1].szAccount=amy01 TotalRankList[1].szFName=Ashford TotalRankList[1].dwScore=8800 TotalRankList[1].byGrade=3
"))
		{
			game.Do("click menuFriend/go");
			Answered(game, 74, 103);
			game.Do("click listenerRanking");
			Answered(game, 94, 27);
			// Only Highgate has dwAccrueScore, so this label is the sign that the all-families
			// list has been drawn.
			See(game, "누적 120,000");
			string all = game.Screen;
			Assert.Contains("labelRanking: label \"42\"", all);
			// Name, weekly score and accrued score must appear as consecutive labels of one row.
			Assert.True(all.Contains("labelFamilyName: label \"Highgate\"\n                labelXP: label \"9,900\"\n                labelXPAccure: label \"누적 120,000\""), all);

			game.Do("click toggleRank[1]");
			string friends = game.Screen;
			int ashford = friends.IndexOf("\"Ashford\""), brook = friends.IndexOf("\"Brook\"");
			// On the friend tab Ashford (weekly 320) must come before Brook (weekly 150).
			Assert.True(ashford > 0 && brook > ashford, friends);
			// The first mark after Ashford's name is her row's, the top-rank sprite.
			Assert.Contains("sprRankingBG: sprite MUI_f_rankmark01", friends.Substring(ashford));
		}
	}

	[Fact]
	public void InAFriendsRoomTheDaughterHelpsOutAndGoesHome()
	{
		// Visit plus the invited daughter from RoomTests, a help reply of type 13 and a gift
		// reply.
		using (var game = new Game(Visit + RoomTests.Invited + "on Extra 3\nreply Extra 3 revPck_HelpOut strAccount=amy01 byType=13 byResult=1 byFamilyPoint=2 byTiara=1\n"
			+ "on StoreTran Present\nreply StoreTran Present raw BYTE=1 BYTE=1\n"))
		{
			// The invited daughter keyed 10 must stand in the room before she is selected.
			Assert.True(Game.RunUntil(() => EntityMgr.Instance.dicInviteChar.ContainsKey(10)));
			game.Do("click Detail", "click StatusDetail(Clone)/listenerClose", "tap Rose");
			See(game, "bt_Send: sprite, button");
			VisitAshford(game);
			// The visit lets go of the invited daughter; she is asked for again on the way home.
			Assert.Empty(EntityMgr.Instance.dicInviteChar);
			string screen = game.Screen;
			Assert.DoesNotContain("SendButton(Clone)", screen);	// her buttons went with her
			Assert.Contains("labelUserName: label \"Lily\"", screen);
			// her calendar only: not one's own, nor one's own daughter's bars and bubble
			Assert.Contains("labelMonthNum: label \"4월\"", screen);
			// None of one's own room's calendar, bars or bubble may remain in the friend's room.
			Assert.True(!screen.Contains("CalendarObj") && !screen.Contains("otherData[0]") && !screen.Contains("conversationBubble"), screen);
			Assert.DoesNotContain("RoomMenu(Clone)", screen);
			Assert.True(Managers.FriendRoomData.bIsFrienRoom);
			game.Do("click Detail");
			Assert.Contains("labelHope: label \"사교 평가\"\n      labelJob: label \"귀부인\"", game.Screen);
			game.Do("click StatusDetail(Clone)/listenerClose");

			game.Do("click 침대/spriteWork");
			Answered(game, 73, 3);
			See(game, "Ashford 가문의 침대를 정리해 주었습니다.");
			Assert.Contains("labelFamilyPoint: label \"+2\"", game.Screen);
			// The help list's first entry holds the reply's byType 13; the other two stay 0.
			Assert.Equal(new byte[] { 13, 0, 0 }, Managers.FriendRoomData.GetSendHelpList("amy01").ToArray());

			// Her bed is the room's, not a part of Lily; a gift of tiaras is bought with rubies for Ashford.
			game.Do("key Backslash", "click Console");
			Assert.DoesNotContain("Bed_3130_00", game.Screen);
			// The Console window is closed first, then a tiara gift is picked and bought.
			game.Do("click X", "click goButtonGift", "click tabGiftTiara", "click 00 5020101", "click listenerBuy");
			Assert.Contains("labelTitle: label \"선물하기\"\n      labelText: label \"Ashford 가문에 선물하시겠습니까?\"", game.Screen);
			game.Do("click MessageBox(Clone)/listenerOK");
			Answered(game, 99, 4);
			See(game, "labelText: label \"선물을 보냈습니다.\"");
			game.Do("click MessageBox(Clone)/listenerOK", "click Shop(Clone)/panelShop/listenerClose");

			game.Do("click goButtonGoHome");
			Assert.True(Shows(game, "RoomMenu(Clone)"), game.Screen);
			Assert.Contains("CalendarObj", game.Screen);
			// Going home clears the friend-room flag and closes the friend menu.
			Assert.False(Managers.FriendRoomData.bIsFrienRoom);
			Assert.DoesNotContain("FriendMenu(Clone)", game.Screen);
			// the invited daughter, let go on the way there, is asked for again and stands in the room
			Assert.True(Game.RunUntil(() => Player.Find("Rose", null) != null), game.Log.ToString());
			Assert.DoesNotContain("SendButton(Clone)", game.Screen);
			game.Do("tap Rose", "click bt_Send", "click listenerOK");
			// Her send button works again after the round trip, so her selection was rebuilt and
			// not left from before the visit.
			Assert.True(game.Sent(75, 21));
		}
	}

	[Fact]
	public void TheFriendsDaughtersStatusSheetOpensFromHerRoom()
	{
		using (var game = new Game(Visit))
		{
			VisitAshford(game);
			game.Do("click Detail");
			string screen = game.Screen;
			Assert.Contains("labelName: label \"Lily\"", screen);
			// The search starts at the personal-connection item, so a "35" shown before it cannot
			// pass; the value is the visit's wPersonalConnection.
			Assert.Contains("labelValue: label \"35\"", screen.Substring(screen.IndexOf("itemPersonalConnection")));
		}
	}

	[Fact]
	public void AFriendsHouseLeadsBackToTheFriendsRoom()
	{
		using (var game = new Game(Visit))
		{
			VisitAshford(game);
			game.Do("click goButtonHouse", "click btnEnter");
			Assert.True(Game.RunUntil(() => Managers.Procedure.CurrentStateType == typeof(GameHouse) && GameHouse.Inst.GetGameHouseCamera() != null), game.Screen);
			Assert.Contains("goButtonGoHome", game.Screen);

			game.Do("click goButtonGoHome");
			// Split gives one piece more than there are matches, so 3 pieces means the friend's
			// room was asked for a second time on leaving the house.
			Assert.True(Game.RunUntil(() => Managers.Procedure.CurrentStateType == typeof(GameRoom) && game.Log.ToString().Split("<- 70 5 ").Length == 3), game.Log.ToString());
			// Coming back from her house still counts as her room; only the second home tap leads
			// home.
			Assert.True(Managers.FriendRoomData.bIsFrienRoom);
			game.Do("click goButtonGoHome");
			Assert.True(Shows(game, "RoomMenu(Clone)"), game.Screen);
		}
	}

	[Fact]
	public void TheGuestBookShowsVisitsAndTakesLinesAndANotice()
	{
		using (var game = new Game(@"
on Character Select
reply Friend GuestBookVisitorCount revPck_GuestBookVisitorCount dwTotalCount=57 dwFriendTodayCount=2 dwGuestTodayCount=5 dwTotalMessageCount=2 szNotice=""Welcome to the Rosewood house""
on Friend GuestBookTextList
reply Friend GuestBookTextList revPck_GuestBookTextList
	listGuestBookText[0].dwID=11 listGuestBookText[0].dwTime=1700000000 listGuestBookText[0].szWriterAccount=amy01 listGuestBookText[0].szFamilyName=Ashford listGuestBookText[0].bySex=1 listGuestBookText[0].szMessage=""Lovely room!""
	listGuestBookText[1].dwID=12 listGuestBookText[1].dwTime=1700003600 listGuestBookText[1].szWriterAccount=ben02 listGuestBookText[1].szFamilyName=Brook listGuestBookText[1].szMessage=""Hello neighbour""
on Friend GuestBookText
reply Friend GuestBookText revPck_GuestBookText byResult=1 guestBookText.dwID=13 guestBookText.dwTime=1700007200 guestBookText.szWriterAccount=player1 guestBookText.szFamilyName=Rosewood guestBookText.szMessage=""Thanks for visiting""
on Friend GuestBookNoticeWrite
reply Friend GuestBookNoticeWrite revPck_GuestBookNoticeWrite byResult=1 szNotice=""Open house today""
"))
		{
			game.Do("click menuGuestBook/go");
			Answered(game, 74, 91);
			See(game, "Hello neighbour");
			string screen = game.Screen;
			// The today label shows dwGuestTodayCount (5), not the friends' count (2).
			Assert.Contains("labelToday: label \"5\"", screen);
			Assert.Contains("labelTotal: label \"57\"", screen);
			Assert.Contains("labelTextNotice: label \"Welcome to the Rosewood house\"", screen);
			Assert.Contains("labelVisitName: label \"Ashford\"\n            labelVisitText: label \"Lovely room!\"", screen);
			Assert.Contains("Hello neighbour", screen);

			// Typing into the box sends the line with no separate tap, as the Answered call after
			// it relies on.
			game.Do("type inputText Thanks for visiting");
			Answered(game, 74, 90);
			See(game, "labelVisitText: label \"Thanks for visiting\"");
			game.Do("type inputNotice Open house today");
			Answered(game, 74, 118);
			See(game, "labelTextNotice: label \"Open house today\"");
			// The notice reaches FamilyData too, not only the label.
			Assert.True(Game.RunUntil(() => Managers.FamilyData.szGuestBookNotice == "Open house today", 5), Managers.FamilyData.szGuestBookNotice);
		}
	}

	[Fact]
	public void PesteringAFriendAsksOnceForTiaras()
	{
		using (var game = new Game(Visit))
		{
			VisitAshford(game);
			game.Do("click goButtonPester", "click btnPesterTiara");
			Assert.Contains("Ashford 가문에 티아라를 달라고 조르시겠습니까?", game.Screen);
			game.Do("click MessageBox(Clone)/listenerOK");
			// One pester message goes out and only the tiara button turns off; the ruby one stays
			// usable.
			Assert.True(game.Sent(70, 6));
			Assert.Contains("btnPesterTiara: sprite, button off", game.Screen);
			Assert.Contains("btnPesterRuby: sprite, button\n", game.Screen);
			game.Do("click btnClose", "click goButtonGoHome");
			Assert.True(Shows(game, "RoomMenu(Clone)"));
		}
	}

	[Fact]
	public void AFriendAlreadyPesteredCannotBePesteredAgain()
	{
		// The pester list is put in the same reply batch as the friend list, and ending 7 replaces
		// 103 to check another job label.
		using (var game = new Game(Visit.Replace("reply Friend FriendInviteList", "reply Friend PesterList revPck_PesterList PesterList[0].szAccount=amy01\nreply Friend FriendInviteList")
			.Replace("dwTargetEnding=103", "dwTargetEnding=7")))
		{
			VisitAshford(game);
			game.Do("click Detail");
			Assert.Contains("labelJob: label \"마을 아가씨\"", game.Screen);
			game.Do("click StatusDetail(Clone)/listenerClose");
			game.Do("click goButtonPester");
			Assert.Contains("btnPesterTiara: sprite, button off", game.Screen);
			// A friend already in the pester list has both pester buttons off.
			Assert.Contains("btnPesterRuby: sprite, button off", game.Screen);
			game.Do("click btnClose", "click goButtonGoHome");
			Assert.True(Shows(game, "RoomMenu(Clone)"));
		}
	}

	[Fact]
	public void ChatSendsALineChangesChannelAndShowsNotices()
	{
		// The own line comes back from the server, with an item notice from Ashford; joining
		// channel 7 also brings a notice.
		using (var game = new Game(@"
on Chat ChatMsg
reply Chat ChatMsg revPck_chatMsg szAccount=player1 szName=Rosewood szMsg=""Hello everyone""
reply Chat ChatAllMsg revPck_chatAllMsg szAccount=amy01 szName=Ashford bySex=1 byType=1 dwIndex=1080101
on Chat ChatIn
reply Chat ChatIn revPck_chat szAccount=player1 szName=Rosewood dwChannel=7
reply Chat Notice revPck_ChatNotice strChat=""The castle gate opens at dawn""
"))
		{
			game.Do("click Chat", "type ChattingInput Hello everyone");
			See(game, "message: label \"[0099ff]Ashford[ffff00]님이 [ffff00][0066ff]★x2 봄꽃 드레스[ffff00][-]을(를) 얻었습니다.\", button");
			// The player's own line is drawn from the server's echo, with the name as a clickable
			// label.
			Assert.Contains("nickname: label \"[ffffff]Rosewood[ffffff] : \", button\n              message: label \"Hello everyone\"", game.Screen);

			game.Do("click uiChannelBtn", "click uiChangeBtn", "type 7");
			Answered(game, 113, 50);
			See(game, "채널 7에 들어왔습니다.");
			Assert.Contains("ChannelText: label \"채널 7\"", game.Screen);
			// The channel number is taken from the ChatIn reply.
			Assert.Equal(7, Managers.FamilyData.nChannel);
			See(game, "labelTitle: label \"공지\"\n      labelText: label \"The castle gate opens at dawn\"");
		}
	}

	// What a login fills: her buff, the month's goals (asked for when the quest window opens), a chat line, a pet placed in the room.
	const string LoginFills = @"
on Character Load
reply Item PetInventory revPck_PetInventory EquipList[0].sSlot=0 EquipList[0].dwItemID=50001 EquipList[0].sItemCount=1 EquipList[0].byLevel=3 EquipList[0].dwPosEnchant=3200001
on Character Select
reply MyInfo Buff revPck_MyInfoBuff byType=1 dwBuffID=2 byCnt=2
reply Chat ChatAllMsg revPck_chatAllMsg szAccount=amy01 szName=Ashford bySex=1 byType=1 dwIndex=1080101
" + StoryTests.Quests;

	/// <summary>
	/// Counts non-overlapping matches by the length removed: Count("abcbc", "bc") is (5 - 1) / 2 =
	/// 2. An empty part makes string.Replace throw.
	/// </summary>
	static int Count(string text, string part) => (text.Length - text.Replace(part, "").Length) / part.Length;

	[Fact]
	public void OptionsIssueATransferCodeKeepTheSettingsAndEnterACodeAtTheLoginScreen()
	{
		// LoginFills plus a chat channel and a transfer code reply.
		using (var game = new Game(LoginFills + "on Character Select\nreply Chat ChatIn revPck_chat szAccount=player1 szName=Rosewood dwChannel=7\n"
			+ "on DBAccess MigrateCode\nreply DBAccess MigrateCode revPck_MigrateCode sReturnCode=1 szAccount=player1 szCode=K7Q2-9XZ4\n"))
		{
			// The pet from the login's pet inventory must be placed before the options are opened.
			See(game, "Pet_SNG(Clone)(Clone)");
			game.Do("click System");
			Assert.Contains("labelVersion: label \"버전: ", game.Screen);
			game.Do("click goButtonPublish");
			Assert.Contains("계정 이전 코드를 발급하시겠습니까?", game.Screen);
			game.Do("click goBtnOk1");
			Answered(game, 2, 5);
			See(game, "labelMsg2Code: label \"이전 코드 :     K7Q2-9XZ4\"");
			game.Do("click goBtnOk2", "click toggle[1]");
			game.Do("drag slider[0] -30 0");
			Assert.Contains("slider[0]: slider 0.2", game.Screen);
			game.Do("click goButtonClose");

			Assert.DoesNotContain("NGOption(Clone)", game.Screen);
			Assert.False(Managers.FamilyData.option.texQuality);
			// The volume reaches both the stored option and the audio manager's background volume.
			Assert.Equal(0.2f, Managers.FamilyData.option.musicVolume, 4);
			Assert.Equal(0.2f, Managers.Audio._BGVolume, 4);
			// Closing the options writes them to PlayerPrefs under "PMMOption".
			Assert.Contains("<texQuality>false</texQuality>", PlayerPrefs.GetString("PMMOption"));

			// Entering a code restarts at the login screen's transfer window, with nothing of the room left to tap.
			game.Do("click System", "click goButtonInput", "wait 5");
			// After entering a code only the login panel is left; nothing of the room remains.
			Assert.Equal(new[] { "NGLogin(Clone)" }, Panels(game));
			Assert.Contains("inputCODE: sprite, input", game.Screen);

			// The other account (a new player's replies) shows nothing of the first one's buff, goals, chat or pet.
			game.Server.Stop();
			// The first server is stopped before this one takes the same port, so the client
			// reconnects there.
			var other = new GameServer();
			try
			{
				// A new player under another account and daughter name, so anything left from the
				// first account stands out.
				other.Start(Game.NewPlayer.Replace("player1", "player7").Replace("Olive", "Daisy"), game.Server.Port);
				game.Do("type inputID player7", "type inputCODE HW7-42QZ", "click goMsg1btnOk");
				See(game, "labelID: label \"player7\"");
				game.Do("click goMsg2btnOk", "wait 5", "type id player7", "click OK");
				See(game, "uiLabel[5]: label \"Daisy\"");
				game.Do("wait 3", "click Chat");
				string screen = game.Screen;
				// Each of the first login's buff, goals, pet and chat line must be absent for the
				// other account.
				foreach (string first in new[] { "buffSlots", "menuQuest", "Pet_SNG", "message: label" })
					Assert.DoesNotContain(first, screen);
				Assert.Contains("ChannelText: label \"채널 0\"", screen);
				game.Do("click menuPet/go");
				Assert.DoesNotContain("Pet0:", game.Screen);
			}
			finally { other.Stop(); }
		}
	}

	// Logging out from a friend's room leaves nothing of hers: only the login screen, then one's own room.
	[Fact]
	public void LoggingOutLeavesTheLoginScreenAloneAndTheNextLoginReachesTheRoom()
	{
		using (var game = new Game(Visit))
		{
			VisitAshford(game);
			// After logout only the login panel is up; the intro with its OK appears after
			// waiting.
			game.Do("click System", "click Logout", "click goButtonOk", "run 3");
			Assert.Equal(new[] { "NGLogin(Clone)" }, Panels(game));
			game.Do("wait 6");
			Assert.Contains("gui [button] OK", game.Screen);
			Assert.Equal(new[] { "NGLogin(Clone)", "NGIntro(Clone)" }, Panels(game));
			Assert.DoesNotContain("NGConnect", game.Screen);
			game.Do("type id guest01", "click OK");
			See(game, "RoomMenu(Clone)");
			game.Do("wait 6");
			// One's own room's panels in this order, with nothing of Ashford's.
			Assert.Equal(new[] { "Status_Anchor(Clone)", "RoomInput(Clone)", "RoomMenu(Clone)" }, Panels(game));
			// One's own daughter stands in the room, the friend's daughter does not.
			Assert.True(Player.Find("Olive", null) != null && Player.Find("Lily", null) == null);
		}
	}

	// A restart with the daughter's conversation open and an invited daughter selected: the room's menu, the conversation
	// and the send buttons are gone from the login screen and from the room after logging in again.
	[Fact]
	public void LoggingOutInTheMiddleOfTheRoomLeavesOnlyTheLoginScreen()
	{
		// The invited daughter, stress 60 and the login fills, so the relogin can be checked for
		// leftovers.
		using (var game = new Game(RoomTests.Invited + "on Character Select\nreply MyInfo State revPck_MyInfoState arState[10]=60\n" + LoginFills))
		{
			// The invited daughter and the bubble must both be up before the conversation is
			// opened.
			Assert.True(Game.RunUntil(() => EntityMgr.Instance.dicInviteChar.ContainsKey(10) && game.Screen.Contains("labelBubble: label \"용돈\"")), game.Screen);
			game.Do("click menuQuest/go", "click questUI/listenerClose");
			game.Do("click Detail", "click StatusDetail(Clone)/listenerClose", "tap Rose", "click conversationBubble");
			See(game, "SendButton(Clone)");
			See(game, "아빠, 용돈 주세요!");
			// The channel password box is left open, with its prompt on screen, across the logout.
			game.Do("click Chat", "click uiChannelBtn", "click uiChangeBtn", "type 1234", "type MessageInput 99");
			Assert.Contains("채널 비밀번호(4자리)를 입력하세요.", game.Screen);
			game.Do("click CalendarObj", "click btnEdu", "click Edu2", "click Edu3", "click Edu4", "click uiBtnConfirm");
			Assert.Contains("goNoMoneyNotice", game.Screen);	// the plan's notice, left up
			// the plan's repeat that reads her money and stress stops with the logout
			var errors = new System.IO.StringWriter();
			var stderr = Console.Error;
			Console.SetError(errors);
			try { game.Do("click System", "click Logout", "click goButtonOk", "run 3"); Assert.Equal(new[] { "NGLogin(Clone)" }, Panels(game)); game.Do("wait 6"); }
			finally { Console.SetError(stderr); }
			Assert.DoesNotContain("[Exception]", errors.ToString());
			game.Do("type id guest01", "click OK");
			See(game, "RoomMenu(Clone)");
			game.Do("wait 6");
			Assert.Equal(new[] { "Status_Anchor(Clone)", "Chat_Panel(Clone)", "RoomInput(Clone)", "RoomMenu(Clone)", "Pet_SNG(Clone)(Clone)" }, Panels(game));

			// The second login shows what its own replies give, once: her buff, the month's goals (asked for again), the chat line.
			game.Do("click menuQuest/go");
			// One quest request per login's quest window, so two in all; the second login asks
			// again.
			Assert.True(Game.RunUntil(() => Count(game.Log.ToString(), "<- 101 5 ") == 2, 10));
			See(game, "labelTitle: label \"집안일 스케줄 하기 (1/3)\"");
			// The goal shows once, not again from the first login's copy.
			Assert.Equal(1, Count(game.Screen, "집안일 스케줄 하기"));
			game.Do("click questUI/listenerClose", "click Chat");
			Assert.Equal(1, Count(game.Screen, "buffSlots"));
			Assert.Equal(1, Count(game.Screen, "message: label"));
			// The password box left open before the logout is gone after logging in again.
			Assert.DoesNotContain("4자리", game.Screen);
			// the password box comes back as its Cancel leaves it: empty
			game.Do("click uiChannelBtn", "click uiChangeBtn", "type 1234");
			Assert.Contains("4자리", game.Screen);
			Assert.Empty(Player.Find("MessageInput/label", null).GetComponent<UILabel>().text);
			game.Do("click Chat_Panel(Clone)/uiBtnClose", "click CalendarObj");
			// Gold 1,500, rubies 50 and stress 60 come from the second login's replies; the 60 is
			// its arState[10].
			See(game, "uiGoldLabel: label \"1,500\"");
			Assert.Contains("uiRubyLabel: label \"50\"", game.Screen);
			Assert.Contains("uiStressLabel: label \"60\"", game.Screen);
		}
	}

	[Fact]
	public void WithdrawingAsksFirstAndThenTellsTheServer()
	{
		using (var game = new Game())
		{
			game.Do("click System", "click Dropout");
			Assert.Contains("탈퇴하면 모든 기록이 지워집니다. 탈퇴하시겠습니까?", game.Screen);
			// After Cancel and a long run no withdrawal message has gone out.
			game.Do("click goButtonCancel", "run 30");
			Assert.DoesNotContain("<- 114 7 ", game.Log.ToString());

			game.Do("click Dropout", "click goButtonOk");
			Assert.True(game.Sent(114, 7));
			// Confirming sends the withdrawal and closes the options window.
			Assert.DoesNotContain("NGOption(Clone)", game.Screen);
		}
	}
}
