/*
 * Login runs through Game against the test game server; with inRoom false, the player stops at the
 * SessionLogin window. Each test then acts on that window and checks two things: the procedure
 * state the client reached, and the server's log, where "<- ID SubID" is a request the server
 * received and "-> ID SubID" is a reply it sent.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// Server login (job 5) against the game server stand-in: the session and game server replies, the rules.
public class LoginTests
{
	[Fact]
	public void AnEmptyIdIsRefused()
	{
		using (var game = new Game("", false))
		{
			game.Do("click OK");
			// A condition that never holds just runs frames for half a second, so a request sent
			// by mistake has time to reach the log before it is checked.
			Game.RunUntil(() => false, 0.5);
			Assert.DoesNotContain("connect", game.Log.ToString());
			Assert.Equal(typeof(SessionLogin), Managers.Procedure.CurrentStateType);
		}
	}

	[Fact]
	public void ANewPlayerGoesFromTheFirstSceneIntoTheRoomAndLosesTheConnection()
	{
		using (var game = new Game())
		{
			string requests = game.Log.ToString();
			foreach (string request in new[] { "<- 39 2", "<- 38 1", "<- 38 2", "<- 38 3", "<- 1 1", "<- 1 2", "<- 1 5" })
				Assert.Contains(request, requests);
			Assert.Equal("player1", Managers.FamilyData.Userid);
			Assert.Equal("Rosewood", Managers.FamilyData.FamilyName);
			Assert.Equal(new DateTime(1210, 1, 15), Managers.FamilyData.child.curDate);
			string screen = game.Screen;
			Assert.True(screen.Contains("Olive") && screen.Contains("1,500") && screen.Contains("\"50\"") && screen.Contains("\"15\""), screen);
			Assert.DoesNotContain("NGLogin", screen);

			game.Server.Stop();
			// Once the server stops, the connection drops, and six seconds of frames give the
			// client time to notice and put text 315 on the screen.
			game.Do("wait 6");
			screen = game.Screen;
			Assert.True(screen.Contains(StringDefine.Get(315)), screen);
		}
	}

	// Enter in the password field logs in as OK does.
	[Fact]
	public void EnterInThePasswordFieldLogsIn()
	{
		using (var game = new Game("", false))
		{
			game.Do("type id guest01", "type pw secret", "key Return");
			Assert.True(Game.RunUntil(() => Managers.Procedure.CurrentStateType == typeof(GameRoom)), game.Log.ToString());
		}
	}

	[Fact]
	public void AnOriginalAccountThatTheServerRefusesGoesNoFurther()
	{
		// With newPlayer false only these rules answer, so the migrate reply with sReturnCode=0 is
		// all the client gets. After "-> 39 2" it must send no request with ID 38 and must stay in
		// SessionLogin.
		using (var game = new Game("on Migrate Orig\nreply Migrate Orig revPck_MigrateOrig sReturnCode=0\n", false, false))
		{
			game.Do("type id guest01", "click OK");
			Assert.True(Game.RunUntil(() => game.Log.ToString().Contains("-> 39 2")));
			Game.RunUntil(() => false, 0.5);
			Assert.DoesNotContain("<- 38", game.Log.ToString());
			Assert.Equal(typeof(SessionLogin), Managers.Procedure.CurrentStateType);
		}
	}
}
