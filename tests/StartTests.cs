/*
 * Checks the program's start-up against a fresh data folder: which game definitions it reads, the
 * standard user it keeps, how a missing plug-in is reported, and how the game buttons panel lists,
 * filters and starts games. Each test first calls TestData.StartProgram, which points
 * XDG_CONFIG_HOME at a new temporary folder and runs Program.Init, so no test sees another's
 * stored data.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GallaRen;
using GallaRen.Config;
using GallaRen.Data;
using Xunit;

namespace LorroMex.Tests
{
	public class StartTests
	{
		[Fact]
		public void StartReadsDefinitionsAndKeepsTheStandardUser()
		{
			TestData.StartProgram();

			// Five definitions are expected, with ids 1, 2, 3, 9 and 10 in that order.
			Assert.Equal(new[] { 1, 2, 3, 9, 10 }, CsGameDefinitionCollection.All.Select(d => d.Id));
			Assert.Equal("LorroMex.Game.GameController", CsGameDefinitionCollection.Find(10).GameClassName);
			// The data file must lie under the folder StartProgram just set; GetFullPath
			// normalises the variable's value so the prefix comparison can match.
			Assert.StartsWith(Path.GetFullPath(System.Environment.GetEnvironmentVariable("XDG_CONFIG_HOME")), CsApplicationDataIO.FilePath);
			Assert.Equal("Anwender 1", FmGlobalUsers.CurrentUser.Name);
			Assert.True(FmGlobalUsers.CurrentUser.IsStandardUser);

			FmGlobalUsers.CurrentUser.AnredeMitDu = true;
			FmGlobalUsers.CurrentUser.SettingsHaveChanged();
			// Load runs after SettingsHaveChanged, so the assertions below check the reloaded
			// state: still one user, and the changed flag kept.
			CsApplicationDataIO.Load();
			Assert.Equal(1, FmGlobalUsers.Users.NumUser);
			Assert.True(FmGlobalUsers.CurrentUser.AnredeMitDu);
		}

		[Fact]
		public void MissingPlugInIsReportedAndTheProgramGoesOn()
		{
			TestData.StartProgram();
			using (var form = new FmMainForm()) {
				// No file of this assembly name is among the read plug-ins, so RunGame cannot load
				// the assembly.
				var def = new CsGameDefinition { Id = 99, DisplayName = "Fehlt", AssemblyName = "Fehlt.dll", GameClassName = "LorroMex.Game.GameController" };
				// RunGame returns an error text instead of throwing; it must say the file does not
				// exist, and LoadedAssembly must stay null.
				Assert.Contains("existiert nicht", form.RunGame(def));
				Assert.Null(def.LoadedAssembly);
				// The form's last label must still show its version text after the failed start.
				Assert.Contains("Version", form.Controls.OfType<Label>().Last().Text);
			}
		}

		[Fact]
		public void ButtonsContainerShowsOneButtonPerDefinitionAndFiltersBySkill()
		{
			TestData.StartProgram();
			using (var form = new Form()) {
				var panel = new FmGameButtonsPanel();
				form.Controls.Add(panel);
				form.Show();
				CsGameDefinition started = null;
				panel.GameStarted += def => started = def;
				panel.PopulateGameContainer(CsGameDefinitionCollection.All, null);
				// With no filter there is one button per definition, five in all.
				Assert.Equal(5, panel.GameButtons.Count());

				// Filtering by one skill leaves only the games tagged with it visible, in the
				// order of the buttons.
				panel.FilterKognitiveLeistungen(new List<EsKognitiveLeistungen> { EsKognitiveLeistungen.Logik });
				Assert.Equal(new[] { "Schrittfolge", "Würfelmix" }, panel.GameButtons.Where(b => b.Visible).Select(b => b.Text));
				// An empty list acts as no filter and shows all five buttons again.
				panel.FilterKognitiveLeistungen(new List<EsKognitiveLeistungen>());
				Assert.Equal(5, panel.GameButtons.Count(b => b.Visible));

				// The last button belongs to the last definition, id 10; clicking it raises
				// GameStarted with that definition.
				panel.GameButtons.Last().PerformClick();
				Assert.Equal(10, started.Id);
			}
		}
	}
}
