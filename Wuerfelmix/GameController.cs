/*
 * Runs a dice-counting exercise: a shared Task object fills a dice list and up to six rules,
 * GameView shows them, and the player's typed number is checked against task.Result.
 * RequestStartButtonClicked resets the state, calls GameStarted, then InitNewGame creates a
 * GameResults and the first task. Each parsed answer is scored, fed into GameLevel, and followed
 * by a new task, except without a time limit, where one answer ends the exercise. At the end,
 * OnGameOver saves a points record if any task was answered. Every GameState assignment is also
 * pushed to the view.
 */
using System;
using System.IO;
using System.Data;
using System.Drawing;
using System.Timers;
using System.Windows.Forms;
using System.Collections.Generic;
using GallaRen.Data;
using GallaRen.Config;
using LorroMex.Sound;
using LorroMex.Helper;

namespace LorroMex.Game
{
    public class GameController : FmGameController<GameView>
    {

        /// <summary>
        /// Start moment of the current exercise, used when asking whether to interrupt a timed run.
        /// </summary>
        private DateTime startZeit;
        private GameResults gameResults;
        /// <summary>
        /// Created once in the constructor and refilled by every CreateTask or SetupHelpTask, so
        /// Result, Rules and Wuerfelliste always describe the task last built.
        /// </summary>
        private Task task;

        /// <summary>
        /// Set by the constructor, so it holds the most recently constructed controller.
        /// </summary>
        private static GameController instance;
        public static GameController Instance
        {
            get { return instance; }
            set { instance = value; }
        }
        /// <summary>
        /// Uses as-casts: if Config or CurrentLevelParameter has another type these yield null, and
        /// member access on them throws.
        /// </summary>
        private GameConfig MyConfig { get { return Config as GameConfig; } }
        private LevelParameter MyCurrentLevelParameter { get { return CurrentLevelParameter as LevelParameter; } }
        private EsGameState gameState;
        private EsGameState GameState
        {
            get { return gameState; }
            // Also refreshes the view with the current time-limit and rule flags, even when the
            // same state is assigned again.
            set
            {
                gameState = value;
                GameView.SetGameState(value, MyConfig.UseTimeLimit, MyConfig.UseRules);
            }
        }
        public string ImageDirectory
        {
            get
            {
                // Any shape other than ThreeD or Flat, such as GeometricShape, uses the "Formen"
                // folder.
                if (MyConfig.SelectedShape == GameConfig.DiceShapes.ThreeD)
                    return Path.Combine(CsGameDefinitionPath.GetSystemGameDataPath(GameDef), "Wuerfel", "3d");
                else if (MyConfig.SelectedShape == GameConfig.DiceShapes.Flat)
                    return Path.Combine(CsGameDefinitionPath.GetSystemGameDataPath(GameDef), "Wuerfel", "flach");
                return Path.Combine(CsGameDefinitionPath.GetSystemGameDataPath(GameDef), "Wuerfel", "Formen");
            }
        }
        public string RuleImageDirectory
        {
            get
            {
                // Geometric shapes use "RulesFormen"; every other shape uses "Rules".
                if (MyConfig.SelectedShape == GameConfig.DiceShapes.GeometricShape)
                    return Path.Combine(CsGameDefinitionPath.GetSystemGameDataPath(GameDef), "Wuerfel", "RulesFormen");
                else return Path.Combine(CsGameDefinitionPath.GetSystemGameDataPath(GameDef), "Wuerfel", "Rules");
            }
        }

        private void InitNewGame()
        {
            startZeit = DateTime.Now;
            int dauer = MyConfig.ÜbungsdauerInSekunden;
            // Without a time limit the results are built with a duration of 1 instead of the
            // configured seconds.
            if (!MyConfig.UseTimeLimit)
                dauer = 1;
            gameResults = new GameResults(dauer, GameConfig.StandardÜbungsdauerInSekunden);
            // gameResults must exist first, because CreateTask calls gameResults.NewTask.
            CreateTask();
            GameState = EsGameState.Running;
            GameView.SpeechCol.PlayImmediate("NeueAufgabe");
            if (MyConfig.UseTimeLimit)
                GameView.StartGameTimer(MyConfig.ÜbungsdauerInSekunden);
            // The reaction timer runs only at the default level; the game timer only with a time
            // limit.
            if (MyCurrentLevelParameter.DefaultLevel)
                GameView.StartUserReactionTimer();
        }
        private void CreateTask()
        {
            List<Wuerfel> wuerfelliste = new List<Wuerfel>();
            // Empty six-slot array and list that task.CreateTask fills in; points are then
            // computed from the filled contents.
            Rule[] rules = new Rule[6];
            task.CreateTask(MyCurrentLevelParameter, rules, GameView.GetBoardHeight(), wuerfelliste, ImageDirectory, RuleImageDirectory, MyConfig.UseRules);
            GameView.PopulateBoard(wuerfelliste);
            GameView.PopulateRuleView(rules, MyConfig.ShowOneTimeRule);
            gameResults.NewTask(task.GetPoints(rules, wuerfelliste), task.NumRules, task.NumWuerfel, MyCurrentLevelParameter.NumColors, MyCurrentLevelParameter.Level);            
        }
		/// <summary>
		/// Builds a demonstration task with all rules shown and records nothing in gameResults.
		/// </summary>
		private void SetupHelpTask()
		{
			List<Wuerfel> wuerfelliste = new List<Wuerfel>();
			Rule[] rules = new Rule[6];
			task.CreateTaskForHelp(rules, GameView.GetBoardHeight(), wuerfelliste, ImageDirectory, RuleImageDirectory);
			GameView.PopulateBoard(wuerfelliste);
			GameView.PopulateRuleView(rules, true);
		}
		private void ShowResultExplanation()
		{
			ResultExplanationForm dialog = new ResultExplanationForm(task.Rules, task.Wuerfelliste);
			dialog.ShowDialog();
			dialog.Dispose();
		}

        private void OnGameOver()
        {
            GameStopped();
            FmCommonAudioClips.Enqueue(EsCommonAudioClips.ÜbungsEnde);
            GameState = EsGameState.AnzeigeEndergebnis;
            GameView.SetResult(gameResults);
			if (gameResults.NumTasks > 0)
			{
				// Saved only when at least one task was answered.
				CsPlayResultPoints pr = new CsPlayResultPoints(FmGlobalUsers.CurrentUserId);
				pr.FloatLevel = gameResults.AverageLevel;
				pr[CsPlayResultPoints.PointIndex] = gameResults.Points;
				// Stores the error share, e.g. 75 percent correct gives 25.
				pr[1] = 100 - gameResults.PercentCorrectResults;
				pr[2] = gameResults.NumTasks;
				// Variation 1 marks geometric shapes, 0 any other shape.
				if (MyConfig.SelectedShape == GameConfig.DiceShapes.GeometricShape)
				{
					pr.Variation = 1;
				}
				else
				{
					pr.Variation = 0;
				}
                if (!MyConfig.UseTimeLimit)
                    pr.Remarks = "Einzelne Übung, ohne Zeitbeschränkung";
				pr.Successful = true;
				SaveAndShowResult(pr, -1);
			}
        }
        private void KorrekteEingabe()
        {
            // Result is recorded first, then fed to GameLevel before the next level is computed,
            // so the following task uses the updated level.
            gameResults.AddResult(true, MyCurrentLevelParameter.Level);
            GameLevel.SetInGameResult(true);
            GameLevel.ComputeNextInGameLevel(MyConfig.GetLevelConfig());
            GameView.ShowHintLabel();
        }
        private void FehlerhafteEingabe()
        {
            gameResults.AddResult(false, MyCurrentLevelParameter.Level);
            GameLevel.SetInGameResult(false);
            GameLevel.ComputeNextInGameLevel(MyConfig.GetLevelConfig());
            FmCommonSpeechCollection.Enqueue(EsCommonSpeechEntries.Incorrect, EsCommonAudioClips.Incorrect);
            // Must run before the next CreateTask, because the dialog reads task.Rules and
            // task.Wuerfelliste, which a new task replaces. The dialog is modal, so the next task
            // appears only after it is closed.
            ShowResultExplanation();
        }

        public void RequestStartButtonClicked()
        {
            // Resets to Grundstellung and calls the base GameStarted before InitNewGame builds the
            // results and first task.
            OnGameReset();
            GameStarted();
            InitNewGame();
        }
        public override void RequestEndButtonClicked() // Ende-Button
        {
            // Confirmation is asked only for a running timed exercise; declining leaves the view
            // open.
            if (GameState == EsGameState.Running && MyConfig.UseTimeLimit)
            {
                if (!FmGameInterruptQuestion.Ask(startZeit, MyConfig.ÜbungsdauerInSekunden))
                    return;
            }
            GameView.Close();
        }
        public override void RequestHelp()
        {
            OnGameReset();
            SetupHelpTask();
            GameState = EsGameState.ShowHelp;
            GameView.ShowHelp();
        }
        public void RequestCheckResult(string inputStr)
        {
            int inputResult;
            // Input is trimmed, so " 12 " counts as 12; text that is not an integer is ignored,
            // with no scoring and no new task.
            if (int.TryParse(inputStr.Trim(), out inputResult))
            {
                if (inputResult == task.Result) // Richtig
                {
                    KorrekteEingabe();
                }
                else // Falsch
                {
                    FehlerhafteEingabe();
                }
                // Without a time limit a single answer ends the exercise and no further task is
                // created.
                if (!MyConfig.UseTimeLimit)
                {
                    OnGameOver();
                    return;
                }
                // Built only after scoring, so the comparison above used the displayed task's
                // result.
                CreateTask();
                FmAudioPlayer.Play(EFmAudioChannel.Speech, GameView.SpeechCol.GetWave("NeueAufgabe"));
            }
        }
        internal void RequestGameTimeOver()
        {
            OnGameOver();
        }
        internal void RequestNoUserReaction()
        {
            GameView.ShowNoReactionHelp();
        }
       
        public override bool IsGoodResultForFirstRun(CsPlayDataBase result, int variationId)
        {
            // Never treats a result as good for a first run.
            return false;
        }
        protected override void OnShowGuiForTheFirstTime()
        {

        }
        protected override void OnLevelChanged(FmLevelParameter levelInfo)
        {
            // Replaces any running results with a one-unit duration and shows a task at the new
            // level.
            gameResults = new GameResults(1, GameConfig.StandardÜbungsdauerInSekunden);
            CreateTask();
        }
        public override FmLevelParameterCollection GetLevelCollection()
        {
            return LevelParameter.GetAllLevel();
        }
        protected override void InitGameLevel(CsPlayDataBase result, bool userChanged)
        {
            // Delegates level selection to GameLevel using the variation id, the level
            // configuration and the previous result.
            GameLevel.ComputeNextLevel(GetVariationIdForLevelComputing(), Config.GetLevelConfig(), result, userChanged);
        }
        protected override void OnUserChanged(string userId)
        {
            GameView.ChangeUserAnrede();
        }
        public override void OnConfigChanged()
        {
            // Returns to Grundstellung so the view shows the new time-limit and rule settings.
            GameView.SetCounterClockUsing(MyConfig.UseTimeLimit);
            GameState = EsGameState.Grundstellung;
        }

        protected override void OnVariationChanged(int variationNumber)
        {
        }

        protected override void OnGameReset()
        {
            GameState = EsGameState.Grundstellung;
        }

        public GameController(CsGameDefinition gameDefinition)
            : base(gameDefinition, new GameView(CsGameDefinitionPath.GetSystemGameDataPath(gameDefinition)))
        {
			// Task must exist before any CreateTask; the instance is stored last, after the
			// counter clock is set up.
			task = new Task();
            GameView.InitializeCounterClock(CsGameDefinitionPath.GetSystemGameDataPath(gameDefinition));
            GameController.instance = this;
        }
		public override void RunTest(GallaRen.Test.TestInfraStructure ti)
		{
		}
		public override string TestName
		{
			// Fixed name identifying this exercise to the test infrastructure.
			get { return "Mosaik-Übung"; }
		}
    }
}
