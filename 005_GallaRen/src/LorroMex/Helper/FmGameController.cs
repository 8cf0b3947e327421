using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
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
			get { return CsPlayDataQuery.GetNumPlayed(GameDef.Id, FmGlobalUsers.CurrentUserId, -1) == 0; }
		}

		protected FmGameController(CsGameDefinition gameDefinition, TView view)
		{
			GameDef = gameDefinition;
			GameView = view;
			view.GameController = this;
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
			GameView.StopAllTimer(false);
		}

		protected void GameStopped()
		{
			gameRunning = false;
		}

		protected int GetVariationIdForLevelComputing()
		{
			return GameDef.HasVariations && Config != null ? Config.VariationId : CsGameVariation.StandardId;
		}

		/// <summary>
		/// Speichert das Ergebnis des aktuellen Anwenders, berechnet das nächste Level und merkt
		/// es sich für den nächsten Start. level -1: das Level steht schon im Ergebnis.
		/// </summary>
		protected void SaveAndShowResult(CsPlayDataBase result, int level)
		{
			result.UserID = FmGlobalUsers.CurrentUserId;
			if (level >= 0)
				result.FloatLevel = level;
			CsPlayDataQuery.AddResult(GameDef, result);
			LastResult = result;
			gameRunning = false;
			InitGameLevel(result, false);
			CsPlayState state = CsPlayStateQuery.FindOrCreateNewPlayState(GameDef.Id, FmGlobalUsers.CurrentUserId, GetVariationIdForLevelComputing());
			state.NextLevel = CurrentLevelParameter.Level;
			CsPlayStateQuery.Save(state);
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
			gameRunning = false;
		}

		public void RequestTimeLimitCancelCheck()
		{
			ForcedTimeLimitCancel = gameRunning;
		}

		/// <summary>
		/// Öffnet die Beschreibung der Übung (Doku.htm) im Standardprogramm.
		/// </summary>
		public void RequestTextHelp()
		{
			string file = CsGameDefinitionPath.GetDokuFile(GameDef);
			if (File.Exists(file))
				Process.Start(file);
			else
				MessageBox.Show(GameView, "Zu dieser Übung gibt es keine Beschreibung.", GameDef.DisplayName);
		}

		public virtual void RequestUserChanging()
		{
		}

		public virtual void RequestHighScoreView()
		{
		}

		public virtual void RequestStatisticView()
		{
		}

		public virtual void RequestSendStatistic()
		{
		}

		/// <summary>
		/// Zeigt die Einstellungen der Übung; nach OK gilt das konfigurierte Levellimit sofort.
		/// </summary>
		public virtual void RequestConfigView()
		{
			if (!CsGameConfigControl.ShowDialog(GameView, GameDef, Config))
				return;
			GameLevel.LimitCurrentLevelToConfiguredLimit(Config.GetLevelConfig());
			OnConfigChanged();
		}

		public abstract void RequestHelp();
		public abstract bool IsGoodResultForFirstRun(CsPlayDataBase result, int variationId);
		public abstract FmLevelParameterCollection GetLevelCollection();
		public virtual void OnConfigChanged()
		{
		}

		protected abstract void OnShowGuiForTheFirstTime();
		protected abstract void OnLevelChanged(FmLevelParameter levelInfo);
		protected abstract void InitGameLevel(CsPlayDataBase result, bool userChanged);
		protected abstract void OnUserChanged(string userId);
		protected abstract void OnVariationChanged(int variationNumber);
		protected abstract void OnGameReset();

		public abstract void RunTest(TestInfraStructure ti);
		public abstract string TestName { get; }

		public virtual void PrepareTest(TestInfraStructure ti)
		{
		}

		public virtual void CleanTest(TestInfraStructure ti)
		{
		}
	}
}
