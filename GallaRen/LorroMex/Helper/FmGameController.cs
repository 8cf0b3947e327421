using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using GallaRen;
using GallaRen.Config;
using GallaRen.Controls;
using GallaRen.Data;
using GallaRen.Game;
using GallaRen.Interfaces;
using GallaRen.Test;
using LorroMex.Sound;

namespace LorroMex.Helper
{
	/// <summary>
	/// Die Basis der Übungen: lädt die Konfiguration, führt das Level, verbindet die Ansicht und
	/// speichert die Ergebnisse. Die Übung liefert Levelliste, Hilfe und die Reaktionen auf
	/// Level-, Konfigurations- und Anwenderwechsel.
	/// </summary>
	public abstract class FmGameController<TView> : IGame, IGameController, IResultFeedback where TView : GallaRenGameForm
	{
		private bool gameRunning;
		private DateTime gameStart;

		public TView GameView { get; private set; }
		public CsGameDefinition GameDef { get; set; }
		public CsGameConfig Config { get; private set; }
		public FmGameLevel GameLevel { get; private set; }
		public CsPlayDataBase LastResult { get; private set; }
		public bool ForcedTimeLimitCancel { get; set; }
		public bool IsGameAlreadyShown { get; private set; }

		public FmLevelParameter CurrentLevelParameter
		{
			get { return GameLevel.CurrentLevel; }
		}

		/// <summary>
		/// Wahr, solange der aktuelle Anwender diese Übung noch nie gespielt hat.
		/// </summary>
		public bool IsBeginner
		{
			get { return CsPlayDataQuery.GetNumPlayed(GameDef.Id, FmGlobalUsers.CurrentUserId, CsGameVariation.AllVariationsId) == 0; }
		}

		protected FmGameController(CsGameDefinition gameDefinition, TView view)
		{
			GameDef = gameDefinition;
			GameView = view;
			view.GameController = this;
			// Die Ansicht gleich anordnen, damit Footer schon im Konstruktor der Übung an seinem Platz ist
			view.PerformLayout();
			string speechFile = CsGameDefinitionPath.GetSpeechCollectionFile(gameDefinition);
			if (File.Exists(speechFile))
				view.SpeechCol = CsSpeechCollection.FromFile(speechFile);
		}

		/// <summary>
		/// Liest die Konfiguration, setzt das Level des Anwenders und zeigt die Übung modal.
		/// </summary>
		public void Run()
		{
			Config = FmReadGameConfig.Run(GameDef, FmGlobalUsers.CurrentUserId);
			if (Config != null && Config.AskForVariationOnStart && !CsGameConfigVariationHandler.AskForVariationIfNeeded(GameDef, Config))
				return;
			GameLevel = new FmGameLevel(GameDef.Id);
			GameLevel.SetLevelCollection(GetLevelCollection());
			InitGameLevel(null, true);
			GameLevel.CurrentLevelChanged += GameLevel_CurrentLevelChanged;
			GameView.ShowLevels(GameLevel.LevelParameterCollection, CurrentLevelParameter);
			OnConfigChanged();
			OnUserChanged(FmGlobalUsers.CurrentUserId);
			GameView.ShowDialog();
		}

		/// <summary>
		/// Automatische Levelwechsel während einer laufenden Übung zeigt nur die Levelauswahl.
		/// </summary>
		private void GameLevel_CurrentLevelChanged(FmLevelParameter level)
		{
			GameView.ShowLevels(null, level);
			if (!gameRunning)
				OnLevelChanged(level);
		}

		protected void GameStarted()
		{
			gameRunning = true;
			gameStart = DateTime.Now;
			GameView.StopAllTimer(false);
		}

		/// <summary>
		/// Speichert die Spielzeit seit GameStarted für den aktuellen Anwender.
		/// </summary>
		protected void GameStopped()
		{
			if (gameRunning)
				CsPlayDataQuery.AddPlayTime(GameDef, new CsPlayTime(FmGlobalUsers.CurrentUserId) { Duration = DateTime.Now - gameStart });
			gameRunning = false;
		}

		protected int GetVariationIdForLevelComputing()
		{
			return GameDef.HasVariations && Config != null ? Config.VariationId : CsGameVariation.StandardId;
		}

		/// <summary>
		/// Speichert das Ergebnis des aktuellen Anwenders und merkt sich das nächste Level für den
		/// nächsten Start. level: das nächste Level, wenn die Übung es schon selbst berechnet hat
		/// (Doppelspiel); -1: es wird hier aus dem Ergebnis berechnet.
		/// </summary>
		protected void SaveAndShowResult(CsPlayDataBase result, int level)
		{
			result.UserID = FmGlobalUsers.CurrentUserId;
			LastResult = result;
			GameStopped();
			// Das nächste Level zählt das neue Ergebnis selbst mit; deshalb wird es erst danach gespeichert.
			if (level < 0)
				InitGameLevel(result, false);
			CsPlayDataQuery.AddResult(GameDef, result);
			CsPlayState state = CsPlayStateQuery.FindOrCreateNewPlayState(GameDef.Id, FmGlobalUsers.CurrentUserId, GetVariationIdForLevelComputing());
			state.NextLevel = CurrentLevelParameter.Level;
			CsPlayStateQuery.Save(state);
			// Die Bestenliste zeigt sich, wenn das Ergebnis darauf steht und genug gespielt wurde.
			int variation = GetVariationForHighscore(result);
			CsPlayDataCollectionBase results = CsPlayDataQuery.GetResults(GameDef);
			if (results.IsOnHighscoreList(result.UserID, result, variation, false) && results.EnoughEntriesToShowTheHighscoreList(result.UserID, variation, false))
				ShowHighscore(result, false);
			FmActionLog.Run(FmActionContext.GameFinished, GameDef.Id, new ActionStatistikButtonHint(GameView, this));
		}

		/// <summary>
		/// Ohne Varianten zeigt die Bestenliste alle Ergebnisse der Übung.
		/// </summary>
		private int GetVariationForHighscore(CsPlayDataBase result)
		{
			if (!GameDef.HasVariations)
				return CsGameVariation.AllVariationsId;
			return CsGameVariationList.GetForHighscore(GameDef, result != null ? result.Variation : GetVariationIdForLevelComputing());
		}

		/// <summary>
		/// Zeigt die Bestenliste mit dem markierten Ergebnis; ein Klick auf den Knopf zählt für den
		/// Hinweis auf die Varianten.
		/// </summary>
		private void ShowHighscore(CsPlayDataBase current, bool openedByUser)
		{
			using (CsHighscoreDlg dlg = new CsHighscoreDlg(GameDef, current, GetVariationForHighscore(current))) {
				ActionHighscoreVariationHint hint = new ActionHighscoreVariationHint(dlg, GameDef);
				if (openedByUser)
					FmActionLog.AddRelatedUserAction(hint, GameDef.Id);
				dlg.Shown += (sender, e) => FmActionLog.Run(openedByUser ? FmActionContext.Undefined : FmActionContext.GameFinished, GameDef.Id, hint);
				dlg.ShowDialog(GameView);
			}
		}

		public virtual void RequestEndButtonClicked()
		{
			GameView.Close();
		}

		public virtual void RequestManualLevelChange(FmLevelParameter levelInfo)
		{
			GameLevel.SetCurrentGameLevel(levelInfo, true);
		}

		public void RequestShowGameForTheFirstTime()
		{
			IsGameAlreadyShown = true;
			OnShowGuiForTheFirstTime();
		}

		public void RequestGameViewClosed()
		{
			GameStopped();
		}

		public void RequestTimeLimitCancelCheck()
		{
			ForcedTimeLimitCancel = gameRunning;
		}

		/// <summary>
		/// Öffnet die Beschreibung der Übung (Doku.htm) im Standardprogramm; lässt sie sich nicht
		/// übergeben, nennt eine Meldung Grund und Datei.
		/// </summary>
		public void RequestTextHelp()
		{
			string file = CsGameDefinitionPath.GetDokuFile(GameDef);
			if (File.Exists(file))
				try {
					Process.Start(file);
				} catch (System.ComponentModel.Win32Exception e) {
					MessageBox.Show(GameView, e.Message + "\n" + file, GameDef.DisplayName);
				}
			else
				MessageBox.Show(GameView, "Zu dieser Übung gibt es keine Beschreibung.", GameDef.DisplayName);
		}

		/// <summary>
		/// Öffnet die Anwenderauswahl; für einen neuen Anwender gelten seine Konfiguration und sein
		/// Level, und die Übung erfährt den Wechsel.
		/// </summary>
		public virtual void RequestUserChanging()
		{
			if (!CsUserDlg.ShowUserDlg())
				return;
			Config = FmReadGameConfig.Run(GameDef, FmGlobalUsers.CurrentUserId);
			InitGameLevel(null, true);
			GameView.ShowLevels(null, CurrentLevelParameter);
			OnUserChanged(FmGlobalUsers.CurrentUserId);
		}

		public virtual void RequestHighScoreView()
		{
			ShowHighscore(LastResult, true);
		}

		/// <summary>
		/// Zeigt die Statistik; der Klick zählt für den Hinweis auf den Knopf.
		/// </summary>
		public virtual void RequestStatisticView()
		{
			FmActionLog.AddRelatedUserAction(new ActionStatistikButtonHint(GameView, this), GameDef.Id);
			using (CsStatisticDlg dlg = new CsStatisticDlg(GameDef, FmGlobalUsers.CurrentUserId))
				dlg.ShowDialog(GameView);
		}

		public virtual void RequestSendStatistic()
		{
		}

		/// <summary>
		/// Zeigt die Einstellungen der Übung; nach OK gilt das Level einer anders gewählten Variante
		/// und das konfigurierte Levellimit sofort.
		/// </summary>
		public virtual void RequestConfigView()
		{
			int variationId = GetVariationIdForLevelComputing();
			if (!CsGameConfigControl.ShowDialog(GameView, GameDef, Config))
				return;
			if (GetVariationIdForLevelComputing() != variationId)
				InitGameLevel(null, true);
			GameLevel.LimitCurrentLevelToConfiguredLimit(Config.GetLevelConfig());
			OnConfigChanged();
		}

		public abstract void RequestHelp();
		public virtual bool IsGoodResultForFirstRun(CsPlayDataBase result, int variationId)
		{
			return false;
		}

		public abstract FmLevelParameterCollection GetLevelCollection();
		public virtual void OnConfigChanged()
		{
		}

		protected virtual void OnShowGuiForTheFirstTime()
		{
		}

		protected virtual void OnLevelChanged(FmLevelParameter levelInfo)
		{
		}

		/// <summary>
		/// Das Level des Anwenders beim Start (userChanged) oder das nächste nach einem Ergebnis.
		/// </summary>
		protected virtual void InitGameLevel(CsPlayDataBase result, bool userChanged)
		{
			GameLevel.ComputeNextLevel(GetVariationIdForLevelComputing(), Config.GetLevelConfig(), result, userChanged);
		}

		protected virtual void OnUserChanged(string userId)
		{
		}

		protected virtual void OnVariationChanged(int variationNumber)
		{
		}
		protected abstract void OnGameReset();

		public abstract void RunTest(TestInfraStructure ti);
		public abstract string TestName { get; }

		public virtual void PrepareTest(TestInfraStructure ti)
		{
		}

		/// <summary>
		/// Die Ansicht eines Testobjekts wird nie gezeigt: ihre Zeitgeber enden mit dem Test.
		/// </summary>
		public virtual void CleanTest(TestInfraStructure ti)
		{
			GameView.StopAllTimer(false);
			GameView.Dispose();
		}
	}
}
