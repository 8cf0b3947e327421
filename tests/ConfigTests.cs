/*
 * Checks how CsConfig separates a common file from a per-user file. SampleConfig has two
 * properties with defaults and takes its paths from the common folder and from user "7". The test
 * saves, reloads and saves again to show which values end up in each file.
 */
using System.IO;
using GallaRen.Config;
using GallaRen.Controls;
using Xunit;

namespace LorroMex.Tests
{
	public class ConfigTests
	{
		public class SampleConfig : CsConfig
		{
			public int Dauer { get; set; } = 150;
			public bool Hilfe { get; set; } = true;

			public SampleConfig() : base("Sample", FmGamePath.CommonGameConfigPath, FmGamePath.GetUserConfigPath("7")) { }
		}

		[Fact]
		public void CommonAndUserSettingsStayApartAndOnlyDifferencesAreStored()
		{
			TestData.NewUserDataFolder();
			string commonFile = Path.Combine(FmGamePath.CommonGameConfigPath, "Sample.valcol");
			string userFile = Path.Combine(FmGamePath.GetUserConfigPath("7"), "Sample.valcol");

			new SampleConfig { Dauer = 100 }.SaveAsCommonSettings();
			new SampleConfig { Dauer = 100, Hilfe = false }.SaveAsUserSettings();

			var config = new SampleConfig();
			config.LoadUserSettings();
			Assert.Equal(100, config.Dauer);
			Assert.False(config.Hilfe);
			// LoadCommonSettings brings Hilfe back to true, so Hilfe = false existed only in the
			// user file.
			config.LoadCommonSettings();
			Assert.Equal(100, config.Dauer);
			Assert.True(config.Hilfe);

			// A user setting equal to the common one is no difference: the user file goes.
			new SampleConfig { Dauer = 100 }.SaveAsUserSettings();
			Assert.False(File.Exists(userFile));
			// Saving only the defaults as common settings leaves no difference either, so the
			// common file is removed as well.
			new SampleConfig().SaveAsCommonSettings();
			Assert.False(File.Exists(commonFile));
		}
	}
}
