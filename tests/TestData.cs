using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LorroMex.Tests
{
	/// <summary>
	/// Points the user data folder at a new temporary folder and starts the program's set-up there.
	/// </summary>
	public static class TestData
	{
		public static string NewUserDataFolder()
		{
			string dir = Path.Combine(Path.GetTempPath(), "lorromex-test-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", dir);
			return dir;
		}

		public static void StartProgram()
		{
			NewUserDataFolder();
			Program.Init();
		}
	}
}
