/*
 * Provides a small game for the result tests: CreateDefinition describes it with id 77 and two
 * result values, and FmGameController runs it. When its window first shows, the static Script runs
 * on the UI thread and the window then closes, so running the game returns by itself. Play takes
 * one game through start, stop and saving, which is where the highscore and hint logic fires.
 */
using System;
using GallaRen.Config;
using GallaRen.Data;
using GallaRen.Test;
using LorroMex.Helper;

namespace LorroMex.Tests
{
	/// <summary>
	/// Eine Testübung über FmGameController: sobald das Fenster steht, läuft Script (Übungen über
	/// Play, Klicks), danach schließt sich das Fenster. Ein Fehler im Script steht in Error.
	/// </summary>
	public class ResultsTestGame : FmGameController<ResultsTestView>
	{
		/// <summary>
		/// Static, so RunGame can set it before the controller exists. An exception thrown by the
		/// script is kept in Error instead of leaving the message loop.
		/// </summary>
		public static Action<ResultsTestGame> Script;
		public static Exception Error;

		public ResultsTestGame(CsGameDefinition def) : base(def, new ResultsTestView()) { }

		public static CsGameDefinition CreateDefinition()
		{
			return new CsGameDefinition {
				Id = 77, DisplayName = "Ergebnistest", FileSystemBaseName = "Ergebnistest", AssemblyName = "LorroMex.Tests.dll",
				GameClassName = typeof(ResultsTestGame).FullName, LoadedAssembly = typeof(ResultsTestGame).Assembly,
				ResultsDescriptions = { new CsResultDescription { Name = "Punkte" }, new CsResultDescription { Name = "Fehlerquote", Index = 1, NumDigits = 1 } }
			};
		}

		/// <summary>
		/// Eine Übung: Start, Ende, Ergebnis speichern und zeigen.
		/// </summary>
		public CsPlayResultPoints Play(int points, int sleepMs = 0)
		{
			GameStarted();
			// The pause lengthens the recorded play time. PlayTimeIsRecordedPerGameAndUser sleeps
			// 1100 ms to get at least one second.
			System.Threading.Thread.Sleep(sleepMs);
			GameStopped();
			CsPlayResultPoints result = new CsPlayResultPoints { Successful = true };
			result[0] = points;
			SaveAndShowResult(result, -1);
			return result;
		}

		protected override void OnShowGuiForTheFirstTime()
		{
			// BeginInvoke holds the script back until the window has finished showing. The window
			// closes whether or not the script threw.
			GameView.BeginInvoke((Action)(() => {
				try {
					Script?.Invoke(this);
				} catch (Exception e) {
					Error = e;
				}
				GameView.Close();
			}));
		}

		public override FmLevelParameterCollection GetLevelCollection()
		{
			FmLevelParameterCollection levels = new FmLevelParameterCollection();
			levels.Add(new FmLevelParameter("Level 1", true, 3, 3));
			return levels;
		}

		protected override void InitGameLevel(CsPlayDataBase result, bool userChanged)
		{
			GameLevel.SetCurrentGameLevel(0, false);
		}

		public override void RequestHelp() { }
		public override bool IsGoodResultForFirstRun(CsPlayDataBase result, int variationId) { return false; }
		protected override void OnLevelChanged(FmLevelParameter levelInfo) { }
		protected override void OnUserChanged(string userId) { }
		protected override void OnVariationChanged(int variationNumber) { }
		protected override void OnGameReset() { }
		public override void RunTest(TestInfraStructure ti) { }
		public override string TestName { get { return "Ergebnistest"; } }
	}
}
