/*
 * Checks the saved settings store and the colour picker's HSB conversions. Each config test calls
 * FreshData first, so it starts from a reset runtime whose data path is a new, empty temporary
 * folder. Parallel test runs are turned off for the whole assembly because Runtime and ConfigMgr
 * keep static state that every test shares.
 */
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The rules of the saved settings (ConfigMgr) and the colour picker's conversions (HSBColor).
public class SettingsTests
{
	static string FreshData()
	{
		// Reset runs before the data path is assigned, and persistentDataPath is read after it, so
		// the path returned is the new empty folder that ConfigMgr will read from.
		Runtime.Reset();
		Runtime.DataPath = Directory.CreateTempSubdirectory("game-tests-").FullName;
		return Application.persistentDataPath;
	}

	[Fact]
	public void ConfigValuesAreSavedAndReadBackWithDefaults()
	{
		FreshData();
		ConfigMgr.SetInt("PMMResourceVer", 7);
		ConfigMgr.SetString("Name", "Olive");
		// The second SetInt overwrites the 7, so the read gives 8.
		ConfigMgr.SetInt("PMMResourceVer", 8);
		Assert.Equal(8, ConfigMgr.GetInt("PMMResourceVer", 0));
		Assert.Equal("Olive", ConfigMgr.GetString("Name", ""));
		Assert.Equal(-1, ConfigMgr.GetInt("Missing", -1));
		ConfigMgr.SetString("Broken", "x");
		// "Broken" holds a string that is not a number, so GetInt falls back to the default 3
		// rather than throwing.
		Assert.Equal(3, ConfigMgr.GetInt("Broken", 3));
	}

	[Fact]
	public void ForcedServerLoginIsReadOnlyWhenTheFileNamesIt()
	{
		string data = FreshData();
		// The flag is cleared first, so the false result shows that reading with no file leaves it
		// unset, and that reading does not create the file.
		ConfigMgr.bForcedServerLogin = false;
		ConfigMgr.ReadForcedServerLogin();
		Assert.False(ConfigMgr.bForcedServerLogin);
		Assert.False(File.Exists(Path.Combine(data, "ForcedServerLogin.config")));

		// The file holds one "key|value" pair per line, and the port value is parsed as an int.
		File.WriteAllText(Path.Combine(data, "ForcedServerLogin.config"), "SessionServerIP|127.0.0.1\nSessionServerPort|4100\n");
		ConfigMgr.ReadForcedServerLogin();
		Assert.True(ConfigMgr.bForcedServerLogin);
		Assert.Equal("127.0.0.1", ConfigMgr.szForcedSessionServIP);
		Assert.Equal(4100, ConfigMgr.iForcedSessionServPort);
	}

	[Fact]
	public void HsbColourConvertsBothWays()
	{
		foreach (var c in new[] { Color.red, Color.green, Color.blue, new Color(0.2f, 0.6f, 0.4f, 0.5f) })
		{
			Color back = HSBColor.ToColor(HSBColor.FromColor(c));
			Assert.Equal(c.r, back.r, 3);
			Assert.Equal(c.g, back.g, 3);
			Assert.Equal(c.b, back.b, 3);
			Assert.Equal(c.a, back.a, 3);
		}
		// Grey has equal channels, so its saturation is 0 and its brightness is its largest
		// channel, 0.5.
		HSBColor grey = HSBColor.FromColor(new Color(0.5f, 0.5f, 0.5f));
		Assert.Equal(0f, grey.s);
		Assert.Equal(0.5f, grey.b);
		Assert.Equal(0f, HSBColor.FromColor(Color.black).b);
	}
}
