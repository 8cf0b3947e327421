using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GallaRen.Config;
using GallaRen.Controls;
using GallaRen.Data;
using LorroMex.Helper;
using LorroMex.Tests.ConfigGame;
using Xunit;

namespace LorroMex.Tests
{
	public class ConfigDialogTests
	{
		static CsGameDefinition Def(bool hasConfiguration = true)
		{
			return new CsGameDefinition {
				Id = 77, DisplayName = "Testübung", FileSystemBaseName = "Testuebung", GameClassName = "LorroMex.Tests.ConfigGame.GameController",
				HasConfiguration = hasConfiguration, HasVariations = true, LoadedAssembly = typeof(GameConfig).Assembly,
				Variations = { new CsGameVariation { Id = 0, Name = "Standard" }, new CsGameVariation { Id = 3, Name = "Drei", Description = "Sie üben drei.", DescriptionAnredeDu = "Du übst drei." } }
			};
		}

		static void Start()
		{
			TestData.StartProgram();
			CsApplicationConfig.Data.SaveUserSettingsInConfigFile = true;
			CsGameDefinitionCollection.All.Add(Def());
		}

		/// <summary>
		/// Führt jeden Schritt aus, sobald ein Fenster seines Typs offen ist (die Dialoge sind modal);
		/// nach 10 s schließt es alle Fenster, damit ein fehlender Schritt den Test nicht aufhält.
		/// </summary>
		static void Drive(params Tuple<Type, Action<Form>>[] steps)
		{
			int i = 0, ticks = 0;
			var timer = new Timer { Interval = 100 };
			timer.Tick += (sender, e) => {
				Form form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && f.GetType() == steps[i].Item1);
				if (form != null) {
					if (++i == steps.Length)
						timer.Stop();
					steps[i - 1].Item2(form);
				} else if (++ticks > 100) {
					timer.Stop();
					foreach (Form open in Application.OpenForms.Cast<Form>().Where(f => f.Visible).ToList())
						open.Close();
				}
			};
			timer.Start();
		}

		static Tuple<Type, Action<Form>> On<T>(Action<T> act) where T : Form
		{
			return Tuple.Create<Type, Action<Form>>(typeof(T), f => act((T)f));
		}

		static T Find<T>(Control parent, string name) where T : Control
		{
			return (T)parent.Controls.Find(name, true).Single();
		}

		static string UserFile(string userId)
		{
			return Path.Combine(FmGamePath.GetUserConfigPath(userId), "Testuebung.valcol");
		}

		[Fact]
		public void SettingsAreSavedForTheUserAndTheLevelStaysWithinTheMaximum()
		{
			Start();
			var game = new GameController(Def());
			int levelBefore = -1, levelAfter = -1, changes = 0;
			// Der Dialog öffnet sich nach dem Tick: während ein Tick in einem Dialog wartet, tickt der Timer nicht.
			Drive(On<GameView>(view => { levelBefore = game.CurrentLevelParameter.Level; view.BeginInvoke((Action)view.ConfigButton.PerformClick); }),
				On<CsPopupDlg>(dlg => {
					Find<NumericUpDown>(dlg, "numericDauer").Value = 300;
					Find<CheckBox>(dlg, "checkBoxLimit").Checked = true;
					Find<ComboBox>(dlg, "comboBoxMaxLevel").SelectedIndex = 2;
					((Button)dlg.AcceptButton).PerformClick();
				}),
				On<GameView>(view => { levelAfter = game.CurrentLevelParameter.Level; changes = game.ConfigChanges; view.Close(); }));
			game.Run();

			Assert.Equal(4, levelBefore);
			Assert.Equal(2, levelAfter);
			Assert.Equal(2, changes);
			Assert.True(File.Exists(UserFile(FmGlobalUsers.CurrentUserId)));
			Assert.False(File.Exists(Path.Combine(FmGamePath.CommonGameConfigPath, "Testuebung.valcol")));
			var read = (GameConfig)FmReadGameConfig.Run(Def(), FmGlobalUsers.CurrentUserId);
			Assert.Equal(300, read.Dauer);
			Assert.Equal(2, read.GetLevelConfig().GetConfiguredLevelLimit());
			Assert.Equal(150, ((GameConfig)FmReadGameConfig.Run(Def(), "99")).Dauer);

			// Nach einem Neustart gilt der Wert weiter, und das Standardlevel 4 wird auf 2 begrenzt.
			var again = new GameController(Def());
			int dauer = 0;
			Drive(On<GameView>(view => { dauer = ((GameConfig)again.Config).Dauer; levelAfter = again.CurrentLevelParameter.Level; view.Close(); }));
			again.Run();
			Assert.Equal(300, dauer);
			Assert.Equal(2, levelAfter);
		}

		[Fact]
		public void CancelChangesNothingAndCommonSettingsAreReadByEveryUser()
		{
			Start();
			CsApplicationConfig.Data.SaveUserSettingsInConfigFile = false;
			var config = (GameConfig)FmReadGameConfig.Run(Def(), FmGlobalUsers.CurrentUserId);
			Drive(On<CsPopupDlg>(dlg => { Find<NumericUpDown>(dlg, "numericDauer").Value = 200; ((Button)dlg.CancelButton).PerformClick(); }));
			Assert.False(CsGameConfigControl.ShowDialog(null, Def(), config));
			Assert.Equal(150, config.Dauer);
			Assert.False(Directory.Exists(FmGamePath.CommonGameConfigPath) && Directory.GetFiles(FmGamePath.CommonGameConfigPath).Any());

			Drive(On<CsPopupDlg>(dlg => { Find<NumericUpDown>(dlg, "numericDauer").Value = 200; ((Button)dlg.AcceptButton).PerformClick(); }));
			Assert.True(CsGameConfigControl.ShowDialog(null, Def(), config));
			Assert.False(File.Exists(UserFile(FmGlobalUsers.CurrentUserId)));
			Assert.Equal(200, ((GameConfig)FmReadGameConfig.Run(Def(), "99")).Dauer);
		}

		[Fact]
		public void GameSetToAskForItsVariationAsksAtStartAndPlaysTheChosenOne()
		{
			Start();
			FmGlobalUsers.CurrentUser.AnredeMitDu = true;
			new GameConfig(FmGlobalUsers.CurrentUserId) { ConfiguredVariationId = CsGameVariation.AskAlwaysId }.SaveAsUserSettings();
			for (int run = 0; run < 2; run++) {
				var game = new GameController(Def());
				string texts = null;
				int variation = -1;
				Drive(On<FmVariationSelectionForm>(form => {
						Find<ListBox>(form, "listBoxVariations").SelectedIndex = 1;
						Find<CheckBox>(form, "checkBoxConfirm").Checked = run == 1;
						texts = string.Join("|", form.Controls.OfType<Label>().Select(l => l.Text));
						((Button)form.AcceptButton).PerformClick();
					}),
					On<GameView>(view => { variation = game.Config.VariationId; view.Close(); }));
				game.Run();
				Assert.Contains("Welche Variante möchtest du üben?", texts);
				Assert.Contains("Du übst drei.", texts);
				Assert.Equal(3, variation);
				var read = FmReadGameConfig.Run(Def(), FmGlobalUsers.CurrentUserId);
				Assert.Equal(3, read.VariationId);
				// Nur eine gemerkte Wahl beendet das Fragen.
				Assert.Equal(run == 0, read.AskForVariationOnStart);
			}
		}

		[Fact]
		public void ExerciseWithoutConfigurationHasNoSettingsButton()
		{
			Start();
			var game = new GameController(Def(false));
			bool visible = true;
			Drive(On<GameView>(view => { visible = view.ConfigButton.Visible; view.Close(); }));
			game.Run();
			Assert.False(visible);
			Assert.Null(game.Config);
		}

		[Fact]
		public void VariationIdComesFromConfiguredThenLastUsedThenDefault()
		{
			TestData.NewUserDataFolder();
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
			Start();
			var level = new FmGameLevel(77);
			level.SetLevelCollection(GameController.Levels());
			var success = new CsPlayDataBase(FmGlobalUsers.CurrentUserId) { FloatLevel = 2, Successful = true };
			var limited = new GameConfig { IsMaxLevelLimited = true, MaxLevel = 2 };

			level.SetCurrentGameLevel(2, false);
			level.ComputeNextLevel(0, limited.GetLevelConfig(), success, false);
			Assert.Equal(2, level.CurrentLevel.Level);
			level.ComputeNextLevel(0, new GameConfig().GetLevelConfig(), success, false);
			Assert.Equal(3, level.CurrentLevel.Level);

			level.SetCurrentGameLevel(5, false);
			level.LimitCurrentLevelToConfiguredLimit(limited.GetLevelConfig());
			Assert.Equal(2, level.CurrentLevel.Level);
			// Ohne automatische Anpassung gilt keine Grenze, und ein nicht sinkendes Level bleibt.
			limited.UseAutoLevelAdjustment = false;
			Assert.Equal(9999, limited.GetLevelConfig().GetConfiguredLevelLimit());
			var fixedLevel = new GameConfig { LevelMayShrink = false };
			level.ComputeNextLevel(0, fixedLevel.GetLevelConfig(), new CsPlayDataBase(FmGlobalUsers.CurrentUserId) { FloatLevel = 2 }, false);
			Assert.Equal(2, level.CurrentLevel.Level);
		}
	}
}
