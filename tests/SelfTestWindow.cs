/*
 * Tests the self-test framework on three levels. TestInfraStructure is checked running nested
 * ITest objects and reporting levels and failures through its events and log file. FmTestForm is
 * opened from the main window and its list of lines is checked. Finally, the whole self-test runs
 * in a separate SelfTestHost process on a clean user data folder. Fake is a small ITest whose
 * name, failure and children are set for each instance, so the tree of tests can be built inline.
 */
extern alias Schrittfolge;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GallaRen.Config;
using GallaRen.Test;
using LorroMex.Helper;
using Xunit;

namespace LorroMex.Tests
{
	public class SelfTestWindow
	{
		/// <summary>A test that logs a status line and, if asked, an error, and runs its children.</summary>
		class Fake : ITest
		{
			public string TestName { get; set; }
			public bool Fails;
			/// <summary>
			/// It starts as an empty array, so RunTest can loop over it without a null check.
			/// </summary>
			public Fake[] Children = new Fake[0];
			public void RunTest(TestInfraStructure ti)
			{
				ti.LogStatus(this, "läuft {0}", TestName);
				if (Fails)
					ti.LogError(this, "Fehler in {0}", TestName);
				foreach (Fake child in Children)
					ti.Run(child);
			}
			public void PrepareTest(TestInfraStructure ti) { }
			public void CleanTest(TestInfraStructure ti) { }
		}

		[Fact]
		public void RunnerReportsAFailureAtItsLevelToEveryParentAndInTheLogFile()
		{
			TestData.StartProgram();
			var lines = new List<string>();
			var ti = new TestInfraStructure();
			// Each line records the level sent with the message, and error lines are marked with
			// E.
			ti.LogStatusEvent += (msg, level) => lines.Add(level + " " + msg);
			ti.LogErrorEvent += (msg, level) => lines.Add(level + " E " + msg);
			string programLog = FmLogging.LogfilePath;
			string userDirectory = GallaRen.Controls.FmGamePath.GetUserConfigPath(GallaRen.Data.FmGlobalUsers.CurrentUserId);
			ti.RemoveTestUser();	// without a test user the real user's folder stays
			Assert.True(Directory.Exists(userDirectory));
			ti.InitLogfile();
			var root = new Fake { TestName = "Wurzel", Children = new[] {
				new Fake { TestName = "A", Children = new[] { new Fake { TestName = "A1", Fails = true }, new Fake { TestName = "A2" } } },
				new Fake { TestName = "B" } } };
			// Levels grow with nesting: Danach, run on its own, ends at level 1, B inside the root
			// at 2, and A2 inside A at 3.
			ti.Run(root);
			ti.Run(new Fake { TestName = "Danach" });
			string log = File.ReadAllText(FmLogging.LogfilePath);
			FmLogging.LogfilePath = programLog;

			Assert.Contains("4 E Fehler in A1", lines);
			Assert.Contains("4 E Test GESCHEITERT: A1", lines);
			Assert.Contains("3 Start: A2", lines);
			Assert.Contains("3 Ende: A2", lines);
			Assert.Contains("3 E Test GESCHEITERT: A", lines);	// the earlier child's failure is kept
			Assert.Contains("2 Ende: B", lines);
			Assert.Contains("2 E Test GESCHEITERT: Wurzel", lines);
			Assert.Contains("1 Ende: Danach", lines);
			Assert.True(ti.ErrorOccured && ti.IsLogfileCreated);
			foreach (string name in new[] { "Fehler in A1", "Test GESCHEITERT: A1", "Test GESCHEITERT: A", "Test GESCHEITERT: Wurzel" })
				Assert.Contains(name, log);
			// Status lines such as "läuft" go only to the events, never to the log file.
			Assert.DoesNotContain("läuft", log);
		}

		[Fact]
		public void WindowOpensFromTheMainWindowAndListsStatusAndErrorLines()
		{
			TestData.StartProgram();
			// Gives game 9 the assembly loaded through the Schrittfolge alias.
			CsGameDefinitionCollection.Find(9).LoadedAssembly = typeof(Schrittfolge::LorroMex.Game.GameController).Assembly;
			using (var main = new FmMainForm()) {
				main.Show();
				// Presses the self-test button and answers the window it opens modally.
				Dialogs.Answer(() => main.Press("buttonSelfTest"), f => {
					var form = (FmTestForm)f;
					form.Press("buttonStart");
					var items = form.LogList.Items.Cast<ListViewItem>().ToList();
					// Each nesting level indents four more spaces.
					Assert.Equal("    Start: Controls-DLL", items[0].Text);
					Assert.Equal("        Start: Mehrbenutzer", items[1].Text);
					foreach (string name in new[] { "Mehrbenutzer", "ArrayListMerge", "SpeechCollections", "GameConfig", "State Collection", "Objekt-Kopierfunktion" })
						Assert.Contains(items, i => i.Text == "        Ende: " + name);
					foreach (CsGameDefinition def in CsGameDefinitionCollection.All)
						Assert.Contains(items, i => i.Text == "    Start: Übung " + def.DisplayName);
					Assert.Contains(items, i => i.Text == "        Ende: SequenceList");
					// Under the test host the plug-ins are not beside Application.ExecutablePath, so "Plugin Definition" fails here.
					var errors = items.Where(i => i.ForeColor == Color.Red).ToList();
					Assert.Contains(errors, i => i.Text == "            Test GESCHEITERT: Plugin Definition");
					Assert.Contains(errors, i => i.Text == "        Test GESCHEITERT: Controls-DLL");
					Assert.StartsWith("Fehler aufgetreten, siehe ", form.LabelResult.Text);
					// "Fehler aufgetreten, siehe " is 26 characters long, so the rest of the label
					// is the log file path.
					string log = File.ReadAllText(form.LabelResult.Text.Substring(26));
					Assert.All(errors, i => Assert.Contains(i.Text.Trim(), log));
					f.Close();
				});
				// After the window closes, logging is back on the program's LorroMex.log.
				Assert.EndsWith("LorroMex.log", FmLogging.LogfilePath);
			}
		}

		[Fact]
		public void SelfTestsPassInTheProgramOnACleanUserDataFolder()
		{
			TestData.NewUserDataFolder();
			string bin = Path.GetDirectoryName(typeof(FmTestForm).Assembly.Location);
			// Runs SelfTestHost.exe under mono, capturing its standard output.
			var start = new ProcessStartInfo("mono", Path.Combine(bin, "SelfTestHost.exe")) { UseShellExecute = false, RedirectStandardOutput = true };
			string output;
			int exitCode;
			using (Process process = Process.Start(start)) {
				// Output is read to the end before WaitForExit, so the child never blocks on a
				// full output pipe.
				output = process.StandardOutput.ReadToEnd();
				process.WaitForExit();
				exitCode = process.ExitCode;
			}
			// A leading \n lets the check catch an error line at the very start of the output too.
			Assert.DoesNotContain("\nE ", "\n" + output);
			Assert.Equal(0, exitCode);
			// The host prints a two-space prefix before each window line, so a level-two line's
			// four spaces become six.
			Assert.Contains("      Ende: Controls-DLL", output);
			foreach (CsGameDefinition def in CsGameDefinitionIO.GetAllGameDefinitions())
				Assert.Contains("      Ende: Übung " + def.DisplayName, output);
		}
	}
}
