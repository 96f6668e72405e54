using System;
using System.Diagnostics;
using System.Linq;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using UnityEngine;
using Xunit;

// The game as a player starts it: the game server stand-in answering the new player's script (plus a test's own
// rules), the Player from the first scene, guest login, the download and its prologue, SessionLogin, into the room.
public sealed class Game : IDisposable
{
	public static readonly string Repo = FindRepo();
	public static readonly string NewPlayer = File.ReadAllText(Path.Combine(Repo, "stubs/GameServer/new-player.script"));
	public readonly Player Player = new Player(null);
	public readonly StringWriter Log = new ServerLog();
	public readonly GameServer Server;
	public readonly string Data;

	static string FindRepo([CallerFilePath] string here = "")
	{
		return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(here), "../.."));
	}

	// Runs frames until the condition holds; the sockets work on their own threads.
	public static bool RunUntil(Func<bool> done, double seconds = 20)
	{
		var clock = Stopwatch.StartNew();
		while (!done())
		{
			if (clock.Elapsed.TotalSeconds > seconds) return false;
			Runtime.Run(1);
			Thread.Sleep(1);
		}
		return true;
	}

	// A fresh data folder whose ForcedServerLogin.config (the code's own setting) names the stand-in's port.
	public static string DataFor(int port)
	{
		foreach (string kept in new[] { "familyData", "friendsData", "friendRoomData", "gameTable", "profile" })
			typeof(Managers).GetField(kept, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		Managers.bIsReStart = false;	// a new program, not a restart after a logout
		EntityMyself.bAutoSchedule = false;	// nor a walk to a warp that the last program's field left
		EntityMyself.destIndex = -1;
		GameField.IsTentActive = false;
		EnvHouseCommon.nPattIndex = 0;	// nor the last room's wall pattern
		string data = Directory.CreateTempSubdirectory("game-tests-").FullName;
		Directory.CreateDirectory(Path.Combine(data, "Persistent"));
		File.WriteAllText(Path.Combine(data, "Persistent", "ForcedServerLogin.config"), "SessionServerIP|127.0.0.1\nSessionServerPort|" + port + "\n");
		return data;
	}

	// Starts on the platform given (else UNITY_PLATFORM) and logs in: a desktop by the SessionLogin window (inRoom false stops
	// there), a phone by its device id. The stand-in answers the new player's script and the test's own rules (or, with
	// newPlayer false, those rules alone).
	public Game(string rules = "", bool inRoom = true, bool newPlayer = true, string platform = null)
	{
		Server = new GameServer(Log);
		Data = DataFor(Server.Start((newPlayer ? NewPlayer + "\n" : "") + rules, 0));
		Player.Start(platform, Data, null);
		Do("wait 3", "click listenerAgreeCheck", "click listeneruuidLogin");
		Assert.True(RunUntil(() => Player.Find("uiEventListener_1", null) != null && !AssetBundleManager.Instance.loadingEnable));
		for (int i = 1; i <= 3; i++) Do("click uiEventListener_" + i);
		if (Application.platform == RuntimePlatform.LinuxPlayer)
		{
			Assert.True(RunUntil(() => GUIRecorder.Controls.Any(c => c.Name == "pw")), Screen);
			if (!inRoom) return;
			Do("type id guest01", "click OK");
		}
		Assert.True(RunUntil(() => Managers.Procedure.CurrentStateType == typeof(GameRoom) && GameRoom.Inst != null && UIManager.Inst.ngStatus != null), Log.ToString());
		Do("wait 1");
	}

	// The server's log, read while its threads write to it (under a lock on it).
	sealed class ServerLog : StringWriter
	{
		public override string ToString() { lock (this) return base.ToString(); }
	}

	public string Screen => Player.Show();

	public void Do(params string[] commands)
	{
		foreach (string command in commands) Player.Execute(command);
	}

	// Waits until the server has seen the request "<- ID SubID".
	public bool Sent(int id, int subId) => RunUntil(() => Log.ToString().Contains("<- " + id + " " + subId + " "), 10);

	public void Dispose()
	{
		Server.Stop();
	}
}
