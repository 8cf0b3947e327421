/*
 * Drives the exercise settings end to end through the main window. Start boots the program and
 * points a game definition at an assembly referenced through an extern alias. Run opens that game
 * from FmMainForm and answers its modal windows in order through Dialogs.Answer, and the tests
 * then read back stored results, config files and play states. The answers passed to Run must
 * follow the order in which the game view and the dialogs open, because each answer receives the
 * next modal form. ConfigGame's own GameController and GameConfig cover a game without settings,
 * the variation fallback and the level limit without needing a plug-in.
 */
extern alias Aufgabenwechsel;
extern alias Wuerfelmix;
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GallaRen.Config;
using GallaRen.Controls;
using GallaRen.Data;
using LorroMex.Helper;
using LorroMex.Tests.ConfigGame;
using Xunit;
using A = Aufgabenwechsel::LorroMex.Game;
using W = Wuerfelmix::LorroMex.Game;

namespace LorroMex.Tests
{
	/// <summary>
	/// Die Einstellungen der Übungen: der Dialog hinter dem Einstellungsknopf, gespeichert als
	/// Anwender- oder gemeinsame Einstellung, wieder gelesen von FmReadGameConfig; Levelgrenze und
	/// Abfrage der Variante beim Start.
	/// </summary>
	public class ConfigDialogTests
	{
		/// <summary>
		/// Boots the program with fresh test data and returns the definition with the given id
		/// after replacing its LoadedAssembly with the given assembly.
		/// </summary>
		static CsGameDefinition Start(int id, Assembly plugIn)
		{
			TestData.StartProgram();
			CsGameDefinition def = CsGameDefinitionCollection.Find(id);
			// Unter dem Testhost ist bin/ nicht der Programmordner: das referenzierte Plug-in vertritt das geladene.
			def.LoadedAssembly = plugIn;
			return def;
		}

		/// <summary>
		/// Opens the definition from a new main window; RunGame must return null, and the given
		/// answers handle the modal forms in order while it runs.
		/// </summary>
		static void Run(CsGameDefinition def, params Action<Form>[] dialogs)
		{
			using (var form = new FmMainForm())
				Dialogs.Answer(() => Assert.Null(form.RunGame(def)), dialogs);
		}

		/// <summary>
		/// Builds a settings-dialog answer: geometric dice, time limit off, level limit on with
		/// comboBoxMaxLevel index 3, then OK or Cancel, so the same edits can be made once
		/// cancelled and once accepted.
		/// </summary>
		static Action<Form> SetWuerfelmix(bool ok)
		{
			return dlg => {
				dlg.Find<ComboBox>("comboBoxShape").SelectedIndex = (int)W.GameConfig.DiceShapes.GeometricShape;
				dlg.Find<CheckBox>("checkBoxUseTimeLimit").Checked = false;
				dlg.Find<CheckBox>("checkBoxLimit").Checked = true;
				dlg.Find<ComboBox>("comboBoxMaxLevel").SelectedIndex = 3;
				((Button)(ok ? dlg.AcceptButton : dlg.CancelButton)).PerformClick();
			};
		}

		[Fact]
		public void WuerfelmixPlaysWithChangedSettingsAlsoAfterARestartAndCancelChangesNothing()
		{
			// Game id 10 is Wuerfelmix here; the first dialog answer cancels and the second
			// accepts, matching the two presses of buttonConfig below.
			CsGameDefinition def = Start(10, typeof(W.GameController).Assembly);
			Run(def, view => {
				var game = (W.GameController)((GallaRenGameForm)view).GameController;
				var config = (W.GameConfig)game.Config;
				view.Press("buttonConfig");
				// After Cancel the shape is still ThreeD and the level is still 10.
				Assert.Equal(W.GameConfig.DiceShapes.ThreeD, config.SelectedShape);
				Assert.Equal(10, game.CurrentLevelParameter.Level);
				view.Press("buttonConfig");
				// After OK the geometric shape and the limit of 3 apply at once to the running
				// game.
				Assert.Equal(W.GameConfig.DiceShapes.GeometricShape, config.SelectedShape);
				Assert.Equal(3, game.CurrentLevelParameter.Level);
				// Ohne Zeitvorgabe endet die Übung nach einer Aufgabe.
				view.Press("buttonStart");
				// Reads the private task field by reflection and types its result, so exactly one
				// correct answer is given.
				view.Type("textBoxInput", ((W.Task)typeof(W.GameController).GetField("task", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(game)).Result.ToString());
				view.Press("buttonCheck");
				view.Close();
			}, SetWuerfelmix(false), SetWuerfelmix(true));

			// Exactly one result must be stored, with variation 1 and the remark for a single
			// exercise without a time limit.
			CsPlayDataBase result = CsPlayDataQuery.GetResults(10).Cast<CsPlayDataBase>().Single();
			Assert.Equal(1, result.Variation);
			Assert.Equal("Einzelne Übung, ohne Zeitbeschränkung", result.Remarks);
			// The accepted settings went only into the current user's config folder, not the
			// common one, so reading with the user id "99" still gives ThreeD.
			Assert.True(File.Exists(Path.Combine(FmGamePath.GetUserConfigPath(FmGlobalUsers.CurrentUserId), "Wuerfelmix.valcol")));
			Assert.False(File.Exists(Path.Combine(FmGamePath.CommonGameConfigPath, "Wuerfelmix.valcol")));
			Assert.Equal(W.GameConfig.DiceShapes.ThreeD, ((W.GameConfig)FmReadGameConfig.Run(def, "99")).SelectedShape);

			// A second run, as after a restart, starts with the saved shape and no time limit, and
			// at a level no higher than the limit of 3.
			Run(def, view => {
				var game = (W.GameController)((GallaRenGameForm)view).GameController;
				Assert.Equal(W.GameConfig.DiceShapes.GeometricShape, ((W.GameConfig)game.Config).SelectedShape);
				Assert.False(((W.GameConfig)game.Config).UseTimeLimit);
				Assert.True(game.CurrentLevelParameter.Level <= 3);
				view.Close();
			});
		}

		[Fact]
		public void CommonSettingsAreSavedWhenUserSettingsAreOffAndReadByEveryUser()
		{
			CsGameDefinition def = Start(10, typeof(W.GameController).Assembly);
			// With user settings switched off, accepting the dialog leaves the user folder absent
			// or empty, and user "99" reads the 300 seconds, so the value went to the common
			// settings.
			CsApplicationConfig.Data.SaveUserSettingsInConfigFile = false;
			var config = (W.GameConfig)FmReadGameConfig.Run(def, FmGlobalUsers.CurrentUserId);
			Dialogs.Answer(() => Assert.True(CsGameConfigControl.ShowDialog(null, def, config)), dlg => {
				dlg.Find<NumericUpDown>("numericDauer").Value = 300;
				((Button)dlg.AcceptButton).PerformClick();
			});
			Assert.False(Directory.Exists(FmGamePath.GetUserConfigPath(FmGlobalUsers.CurrentUserId)) && Directory.GetFiles(FmGamePath.GetUserConfigPath(FmGlobalUsers.CurrentUserId)).Any());
			Assert.Equal(300, ((W.GameConfig)FmReadGameConfig.Run(def, "99")).ÜbungsdauerInSekunden);
		}

		[Fact]
		public void AufgabenwechselSetToAskForItsSetAsksAtStartAndPlaysTheChosenOne()
		{
			// Game id 1 is Aufgabenwechsel; with AnredeMitDu set, the start question is checked
			// below in its informal wording.
			CsGameDefinition def = Start(1, typeof(A.GameController).Assembly);
			FmGlobalUsers.CurrentUser.AnredeMitDu = true;
			// The settings dialog, opened from the game view, sets the variation to be asked at
			// every start.
			Run(def, view => { view.Press("buttonConfig"); view.Close(); }, dlg => {
				dlg.Find<ComboBox>("comboBoxSet").SelectedItem = CsGameVariation.AskAlwaysVariationEntry;
				((Button)dlg.AcceptButton).PerformClick();
			});
			// Two runs answer the start question with list index 1; the first leaves
			// checkBoxConfirm off and the second ticks it.
			for (int run = 0; run < 2; run++) {
				string texts = null;
				// set stays -1 if the view holds some other controller.
				int set = -1;
				Run(def, form => {
					form.Find<ListBox>("listBoxVariations").SelectedIndex = 1;
					form.Find<CheckBox>("checkBoxConfirm").Checked = run == 1;
					// The label texts are collected before OK closes the form, so the assertions
					// below can still read them.
					texts = string.Join("|", form.Controls.OfType<Label>().Select(l => l.Text));
					((Button)form.AcceptButton).PerformClick();
				}, view => { set = ((GallaRenGameForm)view).GameController is A.GameController game ? game.Config.VariationId : -1; view.Close(); });
				Assert.Contains("Welche Variante möchtest du üben?", texts);
				Assert.Contains("Bildersatz 1", texts);
				Assert.Equal(1, set);
				// Reading the config again shows that the chosen variation was stored for the
				// current user.
				CsGameConfig read = FmReadGameConfig.Run(def, FmGlobalUsers.CurrentUserId);
				Assert.Equal(1, read.VariationId);
				// Nur eine gemerkte Wahl beendet das Fragen.
				Assert.Equal(run == 0, read.AskForVariationOnStart);
			}
		}

		[Fact]
		public void AVariationChosenInTheSettingsPlaysAtItsOwnStoredLevel()
		{
			// Stores next level 2 for variation 0 and 6 for variation 1 of game 1, so the level
			// that is played shows whose play state was used.
			CsGameDefinition def = Start(1, typeof(A.GameController).Assembly);
			foreach (int variation in new[] { 0, 1 }) {
				CsPlayState state = CsPlayStateQuery.FindOrCreateNewPlayState(1, FmGlobalUsers.CurrentUserId, variation);
				state.NextLevel = variation == 0 ? 2 : 6;
				CsPlayStateQuery.Save(state);
			}
			int level = -1;
			Run(def, view => {
				var game = (A.GameController)((GallaRenGameForm)view).GameController;
				// The game opens at variation 0's level 2; choosing comboBoxSet index 2 in the
				// dialog must switch to variation 1 and its stored level 6.
				Assert.Equal(2, game.CurrentLevelParameter.Level);
				view.Press("buttonConfig");
				level = game.CurrentLevelParameter.Level;
				((A.GameConfig)game.Config).AnzahlAufgaben = 2;
				// With two tasks, each answered with its solution button, the loop ends the game
				// so that a result is stored.
				game.RequestStartButtonClicked();
				while (game.GameState == EsGameState.Running)
					game.RequestAnswer(game.CurrentTask.SolutionButtonNumber);
				view.Close();
			}, dlg => {
				dlg.Find<ComboBox>("comboBoxSet").SelectedIndex = 2;
				((Button)dlg.AcceptButton).PerformClick();
			});
			Assert.Equal(6, level);
			CsPlayDataBase result = CsPlayDataQuery.GetResults(1).Cast<CsPlayDataBase>().Single();
			Assert.Equal(1, result.Variation);
			Assert.Equal(6, result.Level);
			// Playing variation 1 leaves variation 0's stored next level at 2.
			Assert.Equal(2, CsPlayStateQuery.FindOrCreateNewPlayState(1, FmGlobalUsers.CurrentUserId, 0).NextLevel);
		}

		[Fact]
		public void ExerciseWithoutConfigurationHasNoSettingsButton()
		{
			TestData.StartProgram();
			// The definition names ConfigGame's controller as its game class and is added to the
			// global collection before the controller is built.
			var def = new CsGameDefinition { Id = 77, DisplayName = "Testübung", FileSystemBaseName = "Testuebung", GameClassName = "LorroMex.Tests.ConfigGame.GameController" };
			CsGameDefinitionCollection.All.Add(def);
			var game = new GameController(def);
			bool visible = true;
			// The game view is answered as a modal form; its settings button must be hidden, and
			// the controller's Config must be null.
			Dialogs.Answer(game.Run, view => { visible = view.Find<Button>("buttonConfig").Visible; view.Close(); });
			Assert.False(visible);
			Assert.Null(game.Config);
		}

		[Fact]
		public void VariationIdComesFromConfiguredThenLastUsedThenDefault()
		{
			TestData.NewUserDataFolder();
			// With the configured id set to ask always, VariationId falls back to the standard id;
			// a directly set 3 is used while nothing is configured, and a configured 1 then takes
			// precedence over it.
			var config = new GameConfig("1") { ConfiguredVariationId = CsGameVariation.AskAlwaysId };
			Assert.Equal(CsGameVariation.StandardId, config.VariationId);
			config.VariationId = 3;
			Assert.Equal(3, config.VariationId);
			config.ConfiguredVariationId = 1;
			Assert.Equal(1, config.VariationId);
		}

		[Fact]
		public void GameLevelKeepsTheConfiguredLimit()
		{
			TestData.StartProgram();
			// A bare definition with id 77 lets FmGameLevel(77) be built; the levels come from
			// ConfigGame's six-level collection.
			CsGameDefinitionCollection.All.Add(new CsGameDefinition { Id = 77, FileSystemBaseName = "Testuebung" });
			var level = new FmGameLevel(77);
			level.SetLevelCollection(GameController.Levels());
			var success = new CsPlayDataBase(FmGlobalUsers.CurrentUserId) { FloatLevel = 2, Successful = true };
			var limited = new GameConfig { IsMaxLevelLimited = true, MaxLevel = 2 };

			// From level 2 with a successful result, the limit of 2 holds the level, while a
			// config without a limit raises it to 3.
			level.SetCurrentGameLevel(2, false);
			level.ComputeNextLevel(0, limited.GetLevelConfig(), success, false);
			Assert.Equal(2, level.CurrentLevel.Level);
			level.ComputeNextLevel(0, new GameConfig().GetLevelConfig(), success, false);
			Assert.Equal(3, level.CurrentLevel.Level);

			// Setting level 5 and then applying the limit brings it back down to 2.
			level.SetCurrentGameLevel(5, false);
			level.LimitCurrentLevelToConfiguredLimit(limited.GetLevelConfig());
			Assert.Equal(2, level.CurrentLevel.Level);
			// Ohne automatische Anpassung gilt keine Grenze, und ein nicht sinkendes Level bleibt.
			limited.UseAutoLevelAdjustment = false;
			Assert.Equal(9999, limited.GetLevelConfig().GetConfiguredLevelLimit());
			level.ComputeNextLevel(0, new GameConfig { LevelMayShrink = false }.GetLevelConfig(), new CsPlayDataBase(FmGlobalUsers.CurrentUserId) { FloatLevel = 2 }, false);
			Assert.Equal(2, level.CurrentLevel.Level);
		}
	}
}
