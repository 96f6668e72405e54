/*
 * Drives the real Player from a new temporary data folder through the logo and into login, then
 * clicks the login screen's controls. StartAtLogin checks that the login state moves from
 * goLoginState[0] to goLoginState[1] after 3 seconds. The guest test checks that the terms box
 * must be ticked before BundleLoader. The transfer test checks that an ID without a transfer code
 * is refused. The iPhone test starts a Game with that platform name and reads the player's name in
 * the room.
 */
using System.IO;
using Xunit;

// The start, driven through the Player as the program is: logo, NGLogin (terms, guest login, account transfer), then "BundleLoader".
public class StartTests
{
	static Player StartAtLogin()
	{
		var player = new Player(null);
		player.Start(null, Directory.CreateTempSubdirectory("game-tests-").FullName, null);
		Assert.Contains("goLoginState[0]", player.Show());
		player.Execute("wait 3");
		string screen = player.Show();
		Assert.Contains("goLoginState[1]", screen);
		Assert.DoesNotContain("goLoginState[0]", screen);
		return player;
	}

	[Fact]
	public void GuestLoginNeedsTheTermsThenReachesBundleLoader()
	{
		Player player = StartAtLogin();
		Assert.Contains("listenerAgreeText: label \"이용약관\", button", player.Show());
		// Without the terms box ticked, the guest login click leaves the scene at Login. Only
		// after listenerAgreeCheck does it move to BundleLoader.
		player.Execute("click listeneruuidLogin");
		Assert.Equal("Login", player.Scene);
		player.Execute("click listenerAgreeCheck");
		player.Execute("click listeneruuidLogin");
		Assert.Equal("BundleLoader", player.Scene);
	}

	[Fact]
	public void AnIPhoneDownloadsFromItsOwnPathAndLogsInByItsDeviceIdIntoTheRoom()
	{
		using (var game = new Game(platform: "IPhonePlayer"))
			Assert.Contains("uiLabel[5]: label \"Olive\"", game.Screen);
	}

	[Fact]
	public void AccountTransferRefusesAnEmptyCode()
	{
		Player player = StartAtLogin();
		player.Execute("click listenermoveAccount");
		Assert.Contains("labelMsg: label \"계정과 이전 코드를 입력하세요.\"", player.Show());
		player.Execute("type inputID 12345678");
		// Only the ID is typed, with no transfer code, so OK replaces the first message with a
		// code check message while the scene stays at Login.
		player.Execute("click goMsg1btnOk");
		string screen = player.Show();
		Assert.DoesNotContain("goMsg[0]", screen);
		Assert.Contains("labelMsg: label \"계정 이전 코드를 확인해 주세요.\"\n          goMsg3btnOk", screen);
		Assert.Equal("Login", player.Scene);
	}
}
