/*
 * Tests the developer tools, the table loader, the menus of each game state and the account
 * transfer. Most tests drive a Game built from a server script. The transfer tests instead run a
 * GameServer and a Player as an Android phone directly, reading the server's log for the requests.
 * The console is detected through the IMGUI controls GUIRecorder captured. The table test feeds
 * tab-separated text straight to GameTable.LoadTable, including the repository's zone table.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GameTableStruct;
using UnityEngine;
using Xunit;

// The tools (developer console, in-game web page), the tables, the menus of each state and the account transfer on a phone.
public class ToolTests
{
	/// <summary>
	/// The console is drawn with IMGUI, so it is found by its toolbar, whose tabs begin
	/// "State|Test|Console".
	/// </summary>
	static bool ConsoleShown() => GUIRecorder.Controls.Any(c => c.Kind == "toolbar" && c.Text.StartsWith("State|Test|Console"));

	[Fact]
	public void TheDeveloperConsoleOpensWithBackslashShowsTheLogAndSendsCommands()
	{
		using (var game = new Game())
		{
			Assert.False(ConsoleShown());
			// Logged before the console opens, to show that it keeps earlier log lines.
			Debug.LogWarning("a line for the console");
			game.Do("key Backslash", "click Console");
			Assert.True(ConsoleShown(), game.Screen);
			Assert.Contains("gui [label] a line for the console", game.Screen);
			game.Do("click Test", "click Money");
			Assert.True(game.Sent(113, 9));
			game.Do("click X");
			Assert.False(ConsoleShown());
		}
	}

	[Fact]
	public void OnlyAnAdministratorOpensTheConsoleFromTheChat()
	{
		// Runs once without and once with the admin flag, which is added next to
		// byEquipPetSlot=100 in the new-player script. The chat command must open the console only
		// for the admin.
		foreach (bool admin in new[] { false, true })
			using (var game = new Game(Game.NewPlayer.Replace("byEquipPetSlot=100", "byEquipPetSlot=100 byAdminFlag=" + (admin ? 1 : 0)), true, false))
			{
				game.Do("click goLeftButtons/Chat", "type ChattingInput /pmmuidev");
				Assert.Equal(admin, ConsoleShown());
			}
	}

	[Fact]
	public void TheEventMenuOpensTheRoomEventPageAgainAfterAPauseAndClosingItClearsItsNewMark()
	{
		using (var game = new Game())
		{
			// The event menu's new mark can take a moment to appear, so the test waits up to 3
			// seconds for it.
			Assert.True(Game.RunUntil(() => Player.Find("menuEvent/go/goNew", null) != null, 3));
			game.Do("click menuEvent/go");
			var web = UIManager.Inst.GetComponent<UniWebView>();
			Assert.Equal(URLData.urlRoomEvent, web.loadedUrl);
			Assert.True(web.shown);
			Assert.Contains("listenerWebBtnClose", game.Screen);

			// While paused the web view component is removed; after the pause it is added again
			// with the same room event URL.
			Runtime.Pause(true);
			game.Do("run 1");
			Assert.Null(UIManager.Inst.GetComponent<UniWebView>());
			Runtime.Pause(false);
			game.Do("wait 0.3");
			Assert.Equal(URLData.urlRoomEvent, UIManager.Inst.GetComponent<UniWebView>().loadedUrl);

			// Closing the page removes the web view and the InlineWeb object and clears the menu's
			// new mark.
			game.Do("click listenerWebBtnClose", "wait 1.1");
			Assert.Null(UIManager.Inst.GetComponent<UniWebView>());
			Assert.DoesNotContain("InlineWeb", game.Screen);
			Assert.Null(Player.Find("menuEvent/go/goNew", null));
		}
	}

	[Fact]
	public void TablesKeyRowsByTheFirstColumnGroupRowsOfAKeyAndFindZones()
	{
		var strings = new Dictionary<int, STRING_TABLE>();
		// The header row names the columns, and the column named "unknown" does not stop the row
		// from loading. "\\n" in the text becomes a real newline, and the blank line is skipped.
		// Row 8 has only its key, so its text stays null.
		GameTable.LoadTable(strings, typeof(int), typeof(STRING_TABLE), typeof(STRING_TABLE), "dwID\tszText\tunknown\r\n7\tone\\ntwo\tx\r\n\r\n8\r\n");
		Assert.Equal(new[] { 7, 8 }, strings.Keys.ToArray());
		Assert.Equal("one\ntwo", strings[7].szText);
		Assert.Null(strings[8].szText);

		var achievements = new Dictionary<int, List<ACHIEVEMENT_TABLE>>();
		// With a list as the value type, rows that share a key are grouped in file order: key 3
		// gets levels 1 and 2. The empty nGoal in its second row loads as 0.
		GameTable.LoadTable(achievements, typeof(int), typeof(List<ACHIEVEMENT_TABLE>), typeof(ACHIEVEMENT_TABLE),
			"wAchievementID\tbyAchievementLevel\tnGoal\n3\t1\t10\n4\t1\t5\n3\t2\t\n");
		Assert.Equal(new byte[] { 1, 2 }, achievements[3].Select(a => a.byAchievementLevel).ToArray());
		Assert.Equal(0, achievements[3][1].nGoal);
		Assert.Single(achievements[4]);

		// Zone ids map to the state class of their zone: 1 the room, 10001 the field, 20001 a
		// battle, 37 the festival. Unknown id 999 gives null and an empty scene name.
		GameTable.LoadTable(Managers.table.m_tbl_Zone, typeof(int), typeof(ZONE_TABLE), typeof(ZONE_TABLE), File.ReadAllText(Path.Combine(Game.Repo, "data/TblData/ZONE_TABLE.txt")));
		Assert.Equal(typeof(GameRoom), TableHelper.GetZoneClassType(1));
		Assert.Equal(typeof(GameField), TableHelper.GetZoneClassType(10001));
		Assert.Equal(typeof(GameBattle), TableHelper.GetZoneClassType(20001));
		Assert.Equal(typeof(GameFestival), TableHelper.GetZoneClassType(37));
		Assert.Null(TableHelper.GetZoneClassType(999));
		Assert.Equal("PMO_Field_01", TableHelper.GetSceneName((short)10001));
		Assert.Equal(string.Empty, TableHelper.GetSceneName((short)999));
	}

	/// <summary>
	/// The chat command sends the player to field zone 10001, and a team warp brings them back to
	/// zone 1.
	/// </summary>
	const string FieldAndHome = @"
on Chat Command
reply ZoneChange 0 revPck_ZoneChange zoneID=10001 targetX=10 targetY=0 targetZ=12 byZoneFloorID=0
on TeamWarp 0
reply ZoneChange 0 revPck_ZoneChange zoneID=1 targetX=32 targetY=0 targetZ=31.99 byZoneFloorID=0
";

	[Fact]
	public void EachStateShowsItsOwnMenus()
	{
		using (var game = new Game(FieldAndHome))
		{
			// "/mt 10001" typed in the console's Test tab goes out as a chat command, which the
			// script answers with the move to the field.
			game.Do("key Backslash", "click Test", "type field0 /mt 10001", "click send", "click X");
			Assert.True(Game.RunUntil(() => Managers.Procedure.CurrentStateType == typeof(GameField) && game.Screen.Contains("uiLabel[13]: label \"동쪽 숲\"")));
			string screen = game.Screen;
			Assert.True(screen.Contains("FieldMenu(Clone)") && !screen.Contains("RoomMenu(Clone)") && !screen.Contains("goRoomInfo"), screen);

			// Leaving the field through goMenus[1] and its OK ends in zone 1, the room, whose menu
			// replaces the field's.
			game.Do("click goMenus[1]", "click listenerOK");
			Assert.True(Game.RunUntil(() => Managers.Procedure.CurrentStateType == typeof(GameRoom) && Player.Find("RoomMenu(Clone)", null) != null));
			screen = game.Screen;
			Assert.True(screen.Contains("goRoomInfo") && !screen.Contains("FieldMenu(Clone)") && !screen.Contains("goFieldInfo"), screen);
		}
	}

	// On a phone (Android) whose player agreed to the terms on an earlier start, the login screen offers the transfer: id and
	// code typed, OK; the code connects to the session server before the download and asks it to check the code.
	static Player Transfer(GameServer server, StringWriter log, string checkReply)
	{
		// Starts the server with Migrate Check answered by the given reply. Migrate Process always
		// succeeds.
		string data = Game.DataFor(server.Start("on Migrate Check\nreply Migrate Check " + checkReply + "\non Migrate Process\nreply Migrate Process revPck_MigrateOrig sReturnCode=1\n", 0));
		var player = new Player(null);
		player.Start("Android", data, null);
		player.Execute("wait 3");
		player.Execute("click listenerAgreeCheck");
		// The first start only accepts the terms; the transfer is offered on the second start.
		player.Start("Android", data, null);
		foreach (string command in new[] { "wait 3", "click listenermoveAccount", "type inputID player7", "type inputCODE ABCD1234", "click goMsg1btnOk" })
			player.Execute(command);
		// Waits for either message window, goMsg[1] or goMsg[2], so that both the accepted and the
		// refused check can share this helper.
		Assert.True(Game.RunUntil(() => Player.Find("goMsg[1]", null) != null || Player.Find("goMsg[2]", null) != null), log.ToString());
		return player;
	}

	[Fact]
	public void AnAccountTransferOnAPhoneShowsTheAccountThenMovesItAndLogsIn()
	{
		var log = new StringWriter();
		var server = new GameServer(log);
		try
		{
			Player player = Transfer(server, log, "revPck_MigrateCheck sReturnCode=1 szAccount=player7 szFamilyName=Rosewood");
			string screen = player.Show();
			Assert.True(screen.Contains("goMsg[1]") && screen.Contains("이 계정을 이 기기로 이전하시겠습니까?") && screen.Contains("\"player7\"") && screen.Contains("\"Rosewood\""), screen);
			player.Execute("click goMsg2btnOk");
			// Confirming sends the move request (39 3) and then goes on to the BundleLoader scene.
			// The typed id and code stay in NGLogin.
			Assert.True(Game.RunUntil(() => log.ToString().Contains("<- 39 3") && player.Scene == "BundleLoader"), log.ToString());
			Assert.Equal("player7", NGLogin.szID);
			Assert.Equal("ABCD1234", NGLogin.szCode);
			Assert.Contains("<- 39 3 (53 bytes)", log.ToString());	// the account moves to this phone's id (40 characters, from the Java side)
		}
		finally { server.Stop(); }
	}

	[Fact]
	public void ARefusedTransferCodeShowsItsMessageAndDropsTheSession()
	{
		var log = new StringWriter();
		var server = new GameServer(log);
		try
		{
			// A return code of 0 refuses the code, so no confirmation window with the account
			// opens.
			Player player = Transfer(server, log, "revPck_MigrateCheck sReturnCode=0");
			string screen = player.Show();
			Assert.True(screen.Contains("goMsg3btnOk") && !screen.Contains("goMsg[1]"), screen);
			// The session stays open until the refusal's OK is clicked, and the move request is
			// never sent.
			Assert.DoesNotContain("disconnect", log.ToString());
			player.Execute("click goMsg3btnOk");
			Assert.True(Game.RunUntil(() => log.ToString().Contains("disconnect")), log.ToString());
			Assert.DoesNotContain("goMsg", player.Show());
			Assert.DoesNotContain("<- 39 3", log.ToString());
			Assert.Equal("Login", player.Scene);
		}
		finally { server.Stop(); }
	}
}
