using System;
using System.IO;
using UnityEngine;
using Xunit;

// Server login (job 5) against the game server stand-in: its reply script, the session and game server replies, the rules.
public class LoginTests
{
	[Fact]
	public void StandInAnswersEachRequestFromItsScript()
	{
		var server = new GameServer();
		int port = server.Start(Game.NewPlayer, 0);
		try
		{
			Assert.NotEqual(0, port);
			var socket = new APISocket();
			socket.CreateAndConnect("127.0.0.1", port);
			Assert.True(Game.RunUntil(socket.Connected));

			var request = new sendPacket(39, 2);
			request.makeSendPacket(new sendPck_MigrateOrig { sAccountlen = 5, szAccount = "guest" });
			socket.Send(request.Data);
			byte[] body = null;
			Assert.True(Game.RunUntil(() => (body = socket.GetPacket()) != null));
			var packet = new revPacket(body);
			packet.SubID = packet.readSubID();
			var orig = new revPck_MigrateOrig();
			packet.makeClass(orig);
			Assert.Equal((39, 2), (packet.ID, packet.SubID));
			Assert.Equal(1, orig.sReturnCode);
			Assert.Equal("player1", orig.szAccount);

			socket.Send(new sendPacket(38, 3).Data);
			Assert.True(Game.RunUntil(() => (body = socket.GetPacket()) != null));
			packet = new revPacket(body);
			packet.SubID = packet.readSubID();
			var game = new revPck_SessionLoginGameServer();
			packet.makeClass(game);
			Assert.Equal("127.0.0.1", game.strIP);
			Assert.Equal(port, game.nPort);
			socket.Close();
		}
		finally { server.Stop(); }
	}

	[Fact]
	public void ScriptMistakesNameTheirLine()
	{
		var e = Assert.Throws<FormatException>(() => new GameServer().Start("on Migrate Orig\nreply Migrate Orig revPck_Nothing a=1\n", 0));
		Assert.StartsWith("line 2:", e.Message);
		e = Assert.Throws<FormatException>(() => new GameServer().Start("on Migrate Orig\nreply Migrate Orig revPck_MigrateOrig nothing=1\n", 0));
		Assert.Contains("no field nothing", e.Message);
		e = Assert.Throws<FormatException>(() => new GameServer().Start("on Nowhere 1\n", 0));
		Assert.StartsWith("line 1:", e.Message);
	}

	[Fact]
	public void AnEmptyIdIsRefused()
	{
		using (var game = new Game("", false))
		{
			game.Do("click OK");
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
			game.Do("wait 6");
			screen = game.Screen;
			Assert.True(screen.Contains(StringDefine.Get(315)), screen);
		}
	}

	[Fact]
	public void AnOriginalAccountThatTheServerRefusesGoesNoFurther()
	{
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
