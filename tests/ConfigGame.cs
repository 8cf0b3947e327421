/*
 * Supplies a small exercise for the settings tests: a GameConfig stored under the base name
 * Testuebung, built either for a given user id or by default, and a GameController on a plain
 * GallaRenGameForm with six levels. InitGameLevel computes the next level from the config's level
 * settings, or from a fixed FmLevelConfig when Config is null. All other overrides are empty.
 */
using GallaRen.Config;
using GallaRen.Controls;
using GallaRen.Data;
using GallaRen.Test;
using LorroMex.Helper;

// Eine kleine Übung für die Tests der Einstellungen, so gebaut wie ein Plug-in: GameConfig und
// GameController im Namensraum der Spielklasse.
namespace LorroMex.Tests.ConfigGame
{
	public class GameConfig : CsGameConfig
	{
		public GameConfig(string userId) : base("Testuebung", userId) { }
		public GameConfig() : base("Testuebung") { }
	}

	public class GameController : FmGameController<GallaRenGameForm>
	{
		public GameController(CsGameDefinition def) : base(def, new GallaRenGameForm()) { }

		/// <summary>Sechs Level, Standard ist Level 4.</summary>
		public static FmLevelParameterCollection Levels()
		{
			// Each call builds a new collection, so FmGameLevel and the controller never share
			// level objects through it.
			var levels = new FmLevelParameterCollection();
			// Names run from Level 0 to Level 5; only i == 4 passes true.
			for (int i = 0; i < 6; i++)
				levels.Add(new FmLevelParameter("Level " + i, i == 4, 1, 1));
			return levels;
		}

		public override FmLevelParameterCollection GetLevelCollection() { return Levels(); }
		protected override void InitGameLevel(CsPlayDataBase result, bool userChanged)
		{
			// The null branch serves the exercise opened without settings, as in
			// ExerciseWithoutConfigurationHasNoSettingsButton.
			GameLevel.ComputeNextLevel(GetVariationIdForLevelComputing(), Config == null ? new FmLevelConfig(true, false, 0, true) : Config.GetLevelConfig(), result, userChanged);
		}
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
