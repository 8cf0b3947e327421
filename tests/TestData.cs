using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GallaRen.Config;
using GallaRen.Controls;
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

		/// <summary>
		/// Runs the game of the definition from the main window, hands its controller and view to
		/// the job and closes the view; dialogs answers the modal dialogs the job opens. Under the
		/// test host Application.ExecutablePath is not bin/, so the referenced plug-in stands in for
		/// the loaded one (the same bin/ file).
		/// </summary>
		public static void PlayGame<TController>(int gameId, Action<TController, Form> job, params Action<Form>[] dialogs)
		{
			CsGameDefinition def = CsGameDefinitionCollection.Find(gameId);
			def.LoadedAssembly = typeof(TController).Assembly;
			using (var form = new FmMainForm())
				Dialogs.Answer(() => Xunit.Assert.Null(form.RunGame(def)), new Action<Form>[] { view => {
					job((TController)((GallaRenGameForm)view).GameController, view);
					view.Close();
				} }.Concat(dialogs).ToArray());
		}
	}
}
