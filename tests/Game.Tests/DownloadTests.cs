/*
 * Drives the bundle-loading start through a Player against a local web folder and checks what ends
 * up in the data folder. StartToSessionLogin starts the Player with a data folder and a web
 * folder, then agrees and logs in as guest. On a first start it also clicks through three prologue
 * screens once loading ends, and it returns when the password control is recorded. The first test
 * checks the saved table bundle and version 1 in the config. The second test reuses that data
 * folder against a copied web folder rewritten to version 2, then checks that the changed table is
 * saved and read.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

// The scene "BundleLoader" through the Player: resources from the packed download root (Web/ next to the program), tables, UI, SessionLogin.
public class DownloadTests
{
	/// <summary>
	/// Packed download root copied beside the test binaries and passed to Player.Start as its web
	/// folder; tests that change files work on a copy of it.
	/// </summary>
	static readonly string Web = Path.Combine(AppContext.BaseDirectory, "Web");
	/// <summary>
	/// Download root inside the web folder; the WWW stub maps a URL's host and path onto this
	/// layout, so files rewritten under it are what the game fetches.
	/// </summary>
	const string Root = "cdn.example/PMMJapan/PrincessMakerAndroid/adreno/";

	// Frames until the condition holds; the unzip runs on a thread, in real time.
	static void RunUntil(Player player, Func<bool> done)
	{
		// At most 3000 frames; the 2 ms sleep gives the unzip thread real time to finish, and the
		// Assert fails the test when the limit runs out first.
		for (int i = 0; i < 3000 && !done(); i++) { player.Execute("run 1"); Thread.Sleep(2); }
		Assert.True(done());
	}

	static bool LoginWindow() => GUIRecorder.Controls.Any(c => c.Name == "pw");

	// Guest login, then (on a first start) the prologue that the download shows, to the SessionLogin window.
	static Player StartToSessionLogin(string data, string web, bool first)
	{
		var player = new Player(null);
		player.Start(null, data, web);
		player.Execute("wait 3");
		player.Execute("click listenerAgreeCheck");
		player.Execute("click listeneruuidLogin");
		if (first)
		{
			// On a first start, wait for both the first prologue listener and the end of bundle
			// loading before clicking its three screens in order.
			RunUntil(player, () => Player.Find("uiEventListener_1", null) != null && !AssetBundleManager.Instance.loadingEnable);
			for (int i = 1; i <= 3; i++) player.Execute("click uiEventListener_" + i);
		}
		RunUntil(player, LoginWindow);
		Assert.True(UIManager.Inst.bUIResourceLoaded);
		return player;
	}

	[Fact]
	public void FirstStartDownloadsThenReachesTheSessionLoginWindow()
	{
		// A new temporary folder holds no earlier download, so this start counts as the first.
		string data = Directory.CreateTempSubdirectory("game-tests-").FullName;
		StartToSessionLogin(data, Web, true);
		string saved = Path.Combine(data, "Persistent");
		Assert.True(File.Exists(Path.Combine(saved, "AssetBundles/Data/TblData.assetbundle")));
		Assert.Contains("PMMResourceVer|1", File.ReadAllText(Path.Combine(saved, "pmoconfig.config")));
	}

	static void WriteBundle(string path, string entry, string text)
	{
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		// ZipFile.Open in Create mode refuses an existing file, and the copied folder already
		// holds one here; File.Delete does nothing when the file is missing.
		File.Delete(path);
		using (ZipArchive zip = ZipFile.Open(path, ZipArchiveMode.Create))
		using (var w = new StreamWriter(zip.CreateEntry(entry).Open())) w.Write(text);
	}

	[Fact]
	public void ANewerResourceVersionIsFetchedAgain()
	{
		string data = Directory.CreateTempSubdirectory("game-tests-").FullName;
		StartToSessionLogin(data, Web, true);

		// Version 2 of the root: TblData changed, named by patch list 2 and by the list's Path.
		string web = Directory.CreateTempSubdirectory("game-web-").FullName;
		// Copy the shared Web folder so the rewrite below never touches files that other tests
		// read.
		foreach (string f in Directory.GetFiles(Web, "*", SearchOption.AllDirectories))
		{
			string to = Path.Combine(web, Path.GetRelativePath(Web, f));
			Directory.CreateDirectory(Path.GetDirectoryName(to));
			File.Copy(f, to);
		}
		string root = Path.Combine(web, Root);
		string list;
		using (ZipArchive zip = ZipFile.OpenRead(Path.Combine(root, "AssetBundles/AssetBundleDatabase/listInfo_xml.assetbundle")))
		using (var r = new StreamReader(zip.Entries[0].Open())) list = r.ReadToEnd();
		// Both replacements must match the list text exactly, or the list stays at version 1 and
		// the asserts below fail.
		list = list.Replace("ResourceVer=\"1\"", "ResourceVer=\"2\"").Replace("AssetBundles/Data/TblData.assetbundle", "TblData/TblData_2");
		WriteBundle(Path.Combine(root, "AssetBundles/AssetBundleDatabase/listInfo_xml.assetbundle"), "listInfo.xml", list);
		WriteBundle(Path.Combine(root, "AssetBundles/AssetBundleDatabase/patchlist_2_txt.assetbundle"), "patchlist_2.txt", "TblData|2\n");
		string tables = Path.Combine(root, "TblData/TblData_2");
		Directory.CreateDirectory(Path.GetDirectoryName(tables));
		using (ZipArchive zip = ZipFile.OpenRead(Path.Combine(root, "ZIP/Resource.zip")))
			zip.GetEntry("AssetBundles/Data/TblData.assetbundle").ExtractToFile(tables);
		using (ZipArchive zip = ZipFile.Open(tables, ZipArchiveMode.Update))
		using (var s = zip.GetEntry("STRING_TABLE.txt").Open())
		{
			// An Update-mode entry stream can seek and write, so seeking to its end appends a row
			// with key 99999 to STRING_TABLE.txt.
			s.Seek(0, SeekOrigin.End);
			s.Write(System.Text.Encoding.UTF8.GetBytes("\n99999\tversion 2\n"));
		}

		// Same data folder as the first start, so no prologue is expected and only the version 2
		// change should be fetched.
		StartToSessionLogin(data, web, false);
		Assert.True(File.Exists(Path.Combine(data, "Persistent/TblData/TblData_2")));
		// Reading the appended row proves that the new table was loaded, not the one saved by the
		// first start.
		Assert.Equal("version 2", StringDefine.Get(99999));
		Assert.Contains("PMMResourceVer|2", File.ReadAllText(Path.Combine(data, "Persistent/pmoconfig.config")));
	}
}
