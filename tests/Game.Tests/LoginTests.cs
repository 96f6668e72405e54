using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using UnityEngine;
using Xunit;

// Server login (job 5) against the game server stand-in: its reply script, the session and game server replies, the rules.
public class LoginTests
{
	static readonly string Repo = FindRepo();
	static readonly string NewPlayer = File.ReadAllText(Path.Combine(Repo, "stubs/GameServer/new-player.script"));

	static string FindRepo([CallerFilePath] string here = "")
	{
		return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(here), "../.."));
	}

	// Runs frames until the condition holds; the sockets work on their own threads.
	static bool RunUntil(Func<bool> done, double seconds = 10)
	{
		var clock = Stopwatch.StartNew();
		while (!done())
		{
			if (clock.Elapsed.TotalSeconds > seconds) return false;
			Runtime.Run(1);
			Thread.Sleep(2);
		}
		return true;
	}

	static string StartData(int port)
	{
		typeof(Managers).GetField("familyData", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		string data = Directory.CreateTempSubdirectory("game-tests-").FullName;
		// the code's own setting of the session server: ForcedServerLogin.config in persistentDataPath (<data>/Persistent)
		Directory.CreateDirectory(Path.Combine(data, "Persistent"));
		File.WriteAllText(Path.Combine(data, "Persistent", "ForcedServerLogin.config"), "SessionServerIP|127.0.0.1\nSessionServerPort|" + port + "\n");
		return data;
	}

	// Until the download reaches SessionLogin (issue 8): the managers and tables as AssetBundleLoader makes them, then StartPMO.
	static Player StartSessionLogin(int port)
	{
		var player = new Player(null);
		player.Start(null, StartData(port), null);
		ConfigMgr.ReadForcedServerLogin();
		new GameObject("AssetBundleManager").AddComponent<AssetBundleManager>();
		Managers managers = new GameObject("Manager").AddComponent<Managers>();
		Assert.True(RunUntil(() => managers.IsReady));
		string zip = Path.Combine(Application.persistentDataPath, "TblData.zip");
		ZipFile.CreateFromDirectory(Path.Combine(Repo, "data/TblData"), zip);
		ABResource tables = new ABResource("TblData.zip", true);
		Assert.True(RunUntil(tables.IsDone));
		Managers.table.InitTableData(tables);
		for (int level = 0; level < Managers.table.MaxLevelCount; level++)
			Managers.table.TBL_LOAD(level);
		Managers.table.CloseTableData();
		Managers.Procedure.StartPMO();
		player.Execute("run 2");
		string screen = player.Show();
		Assert.True(screen.Contains("#id"), screen);
		return player;
	}

	[Fact]
	public void StandInAnswersEachRequestFromItsScript()
	{
		var server = new GameServer();
		int port = server.Start(NewPlayer, 0);
		try
		{
			Assert.NotEqual(0, port);
			var socket = new APISocket();
			socket.CreateAndConnect("127.0.0.1", port);
			Assert.True(RunUntil(socket.Connected));

			var request = new sendPacket(39, 2);
			request.makeSendPacket(new sendPck_MigrateOrig { sAccountlen = 5, szAccount = "guest" });
			socket.Send(request.Data);
			byte[] body = null;
			Assert.True(RunUntil(() => (body = socket.GetPacket()) != null));
			var packet = new revPacket(body);
			packet.SubID = packet.readSubID();
			var orig = new revPck_MigrateOrig();
			packet.makeClass(orig);
			Assert.Equal((39, 2), (packet.ID, packet.SubID));
			Assert.Equal(1, orig.sReturnCode);
			Assert.Equal("player1", orig.szAccount);

			socket.Send(new sendPacket(38, 3).Data);
			Assert.True(RunUntil(() => (body = socket.GetPacket()) != null));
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
		var log = new StringWriter();
		var server = new GameServer(log);
		int port = server.Start(NewPlayer, 0);
		try
		{
			Player player = StartSessionLogin(port);
			player.Execute("click OK");
			RunUntil(() => false, 0.5);
			Assert.DoesNotContain("connect", log.ToString());
			Assert.Equal(typeof(SessionLogin), Managers.Procedure.CurrentStateType);
		}
		finally { server.Stop(); }
	}

	[Fact]
	public void TheLoginLoadsTheFamilyFromTheReplies()
	{
		var log = new StringWriter();
		var server = new GameServer(log);
		int port = server.Start(NewPlayer, 0);
		try
		{
			Player player = StartSessionLogin(port);
			player.Execute("type id guest01");
			player.Execute("click OK");
			Assert.True(RunUntil(() => Managers.Procedure.sCurZoneID == 1), log.ToString());

			string requests = log.ToString();
			foreach (string request in new[] { "<- 39 2", "<- 38 1", "<- 38 2", "<- 38 3", "<- 1 1", "<- 1 2", "<- 1 5" })
				Assert.Contains(request, requests);
			Assert.Equal("guest01", Managers.FamilyData.szDeviceID);
			Assert.Equal("player1", Managers.FamilyData.Userid);
			Assert.Equal("Rosewood", Managers.FamilyData.FamilyName);
			Assert.Equal("Olive", Managers.FamilyData.child.name);
			Assert.Equal(1001, Managers.FamilyData.child.ucid);
			Assert.Equal(1500, Managers.FamilyData.gold);
			Assert.Equal(50, Managers.FamilyData.ruby);
			Assert.Equal(new DateTime(1210, 1, 15), Managers.FamilyData.child.curDate);
			Assert.Equal(typeof(GameRoom), Managers.Procedure.CurrentStateType);
		}
		finally { server.Stop(); }
	}

	[Fact]
	public void AnOriginalAccountThatTheServerRefusesGoesNoFurther()
	{
		var log = new StringWriter();
		var server = new GameServer(log);
		int port = server.Start("on Migrate Orig\nreply Migrate Orig revPck_MigrateOrig sReturnCode=0\n", 0);
		try
		{
			Player player = StartSessionLogin(port);
			player.Execute("type id guest01");
			player.Execute("click OK");
			Assert.True(RunUntil(() => log.ToString().Contains("-> 39 2")));
			RunUntil(() => false, 0.5);
			Assert.DoesNotContain("<- 38", log.ToString());
			Assert.Equal(typeof(SessionLogin), Managers.Procedure.CurrentStateType);
		}
		finally { server.Stop(); }
	}

	[Fact(Skip = "the transfer needs a device id: empty on the desktop, and the Android stand-in's CallUniqueID answers blank")]
	public void ARefusedTransferCodeShowsTheCodesMessage()
	{
		var log = new StringWriter();
		var server = new GameServer(log);
		int port = server.Start("on Migrate Check\nreply Migrate Check revPck_MigrateCheck sReturnCode=0\n", 0);
		try
		{
			var player = new Player(null);
			// on a phone: the transfer connects with the device id (the desktop has none before its ID window)
			player.Start("Android", StartData(port), Path.Combine(AppContext.BaseDirectory, "Web"));
			player.Execute("wait 3");
			player.Execute("click listenerAgreeCheck");
			player.Execute("click listenermoveAccount");
			player.Execute("type inputID 12345678");
			player.Execute("type inputCODE ABCD");
			player.Execute("click goMsg1btnOk");
			Assert.True(RunUntil(() => log.ToString().Contains("-> 39 1")), log.ToString());
			Assert.True(RunUntil(() => player.Show().Contains("goMsg3btnOk")));
			Assert.DoesNotContain("goMsg2btnOk", player.Show());
		}
		finally { server.Stop(); }
	}

	[Fact(Skip = "waits on the UI bundle: UIManager.LoadNGPrefab stops on a prefab not yet in data/NGPrefab")]
	public void ANewPlayerGoesFromTheFirstSceneIntoTheRoom()
	{
		var log = new StringWriter();
		var server = new GameServer(log);
		int port = server.Start(NewPlayer, 0);
		try
		{
			var player = new Player(null);
			player.Start(null, StartData(port), Path.Combine(AppContext.BaseDirectory, "Web"));
			player.Execute("wait 3");
			player.Execute("click listenerAgreeCheck");
			player.Execute("click listeneruuidLogin");
			Assert.True(RunUntil(() => Player.Find("uiEventListener_1", null) != null && !AssetBundleManager.Instance.loadingEnable, 60));
			for (int i = 1; i <= 3; i++) player.Execute("click uiEventListener_" + i);
			Assert.True(RunUntil(() => player.Show().Contains("#pw"), 60));

			player.Execute("type id guest01");
			player.Execute("click OK");
			Assert.True(RunUntil(() => Managers.Procedure.CurrentStateType == typeof(GameRoom) && UIManager.Inst.ngStatus != null), log.ToString());
			player.Execute("wait 2");
			string screen = player.Show();
			Assert.True(screen.Contains("Olive") && screen.Contains("1,500") && screen.Contains("\"50\"") && screen.Contains("\"15\""), screen);

			server.Stop();
			player.Execute("wait 6");
			screen = player.Show();
			Assert.True(screen.Contains(StringDefine.Get(315)), screen);
		}
		finally { server.Stop(); }
	}
}
