using System.Drawing;
using System.Windows.Forms;
using GallaRen.Config;
using GallaRen.Controls;
using GallaRen.Data;
using GallaRen.Test;
using LorroMex.Helper;

// Eine kleine Übung für die Tests der Einstellungen, so gebaut wie ein Plug-in: GameConfig,
// GameConfigControl und GameController im Namensraum der Spielklasse.
namespace LorroMex.Tests.ConfigGame
{
	public class GameConfig : CsGameConfig
	{
		public int Dauer { get; set; } = 150;
		public GameConfig(string userId) : base("Testuebung", userId) { }
		public GameConfig() : base("Testuebung") { }
	}

	public class GameConfigControl : CsGameConfigControl
	{
		private readonly CsLevelLimitControl levelLimit = new CsLevelLimitControl { Dock = DockStyle.Top };
		private readonly NumericUpDown dauer = new NumericUpDown { Name = "numericDauer", Maximum = 900, Dock = DockStyle.Bottom };

		public GameConfigControl()
		{
			Controls.AddRange(new Control[] { dauer, levelLimit });
			Size = new Size(489, 200);
		}

		public override void ConfigToForm(CsGameDefinition gameDefinition, CsGameConfig config)
		{
			base.ConfigToForm(gameDefinition, config);
			dauer.Value = ((GameConfig)config).Dauer;
			levelLimit.ConfigToControl(config, GameController.Levels());
		}

		public override void FormToConfig(CsGameConfig config)
		{
			base.FormToConfig(config);
			levelLimit.ControlToConfig(config);
			((GameConfig)config).Dauer = (int)dauer.Value;
		}
	}

	public class GameView : GallaRenGameForm
	{
		public Button ConfigButton { get { return buttonConfig; } }
	}

	public class GameController : FmGameController<GameView>
	{
		public int ConfigChanges;

		public GameController(CsGameDefinition def) : base(def, new GameView()) { }

		/// <summary>Sechs Level, Standard ist Level 4.</summary>
		public static FmLevelParameterCollection Levels()
		{
			var levels = new FmLevelParameterCollection();
			for (int i = 0; i < 6; i++)
				levels.Add(new FmLevelParameter("Level " + i, i == 4, 1, 1));
			return levels;
		}

		public override FmLevelParameterCollection GetLevelCollection() { return Levels(); }
		protected override void InitGameLevel(CsPlayDataBase result, bool userChanged)
		{
			GameLevel.ComputeNextLevel(GetVariationIdForLevelComputing(), Config == null ? new FmLevelConfig(true, false, 0, true) : Config.GetLevelConfig(), result, userChanged);
		}
		public override void OnConfigChanged() { ConfigChanges++; }
		public override void RequestHelp() { }
		public override bool IsGoodResultForFirstRun(CsPlayDataBase result, int variationId) { return true; }
		protected override void OnShowGuiForTheFirstTime() { }
		protected override void OnLevelChanged(FmLevelParameter levelInfo) { }
		protected override void OnUserChanged(string userId) { }
		protected override void OnVariationChanged(int variationNumber) { }
		protected override void OnGameReset() { }
		public override void RunTest(TestInfraStructure ti) { }
		public override string TestName { get { return "Einstellungen"; } }
	}
}
