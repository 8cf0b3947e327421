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

        private DateTime startZeit;
        private GameResults gameResults;
        private Task task;

        private static GameController instance;
        public static GameController Instance
        {
            get { return instance; }
            set { instance = value; }
        }
        private GameConfig MyConfig { get { return Config as GameConfig; } }
        private LevelParameter MyCurrentLevelParameter { get { return CurrentLevelParameter as LevelParameter; } }
        private EsGameState gameState;
        /// <summary>
        /// Every assignment pushes the state to the view, even if it is unchanged.
        /// </summary>
        private EsGameState GameState
        {
            get { return gameState; }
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
                // Any shape other than ThreeD and Flat uses the shapes folder.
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
                // Only geometric shapes have their own rule images; dice of both kinds share one
                // folder.
                if (MyConfig.SelectedShape == GameConfig.DiceShapes.GeometricShape)
                    return Path.Combine(CsGameDefinitionPath.GetSystemGameDataPath(GameDef), "Wuerfel", "RulesFormen");
                else return Path.Combine(CsGameDefinitionPath.GetSystemGameDataPath(GameDef), "Wuerfel", "Rules");
            }
        }

        private void InitNewGame()
        {
            startZeit = DateTime.Now;
            int dauer = MyConfig.ÜbungsdauerInSekunden;
            // Without a time limit GameResults gets a duration of 1 instead of 0.
            if (!MyConfig.UseTimeLimit)
                dauer = 1;
            gameResults = new GameResults(dauer, GameConfig.StandardÜbungsdauerInSekunden);
            CreateTask();
            GameState = EsGameState.Running;
            GameView.SpeechCol.PlayImmediate("NeueAufgabe");
            if (MyConfig.UseTimeLimit)
                GameView.StartGameTimer(MyConfig.ÜbungsdauerInSekunden);
            // The no-reaction timer runs only on the default level.
            if (MyCurrentLevelParameter.DefaultLevel)
                GameView.StartUserReactionTimer();
        }
        private void CreateTask()
        {
            List<Wuerfel> wuerfelliste = new List<Wuerfel>();
            // Six slots, one per colour; CreateRules fills all of them.
            Rule[] rules = new Rule[6];
            task.CreateTask(MyCurrentLevelParameter, rules, GameView.GetBoardHeight(), wuerfelliste, ImageDirectory, RuleImageDirectory, MyConfig.UseRules);
            GameView.PopulateBoard(wuerfelliste);
            GameView.PopulateRuleView(rules, MyConfig.ShowOneTimeRule);
            // The level recorded is the one the task was built for. The level update from the
            // previous answer takes effect through MyCurrentLevelParameter before this call.
            gameResults.NewTask(task.GetPoints(rules, wuerfelliste), task.NumRules, task.NumWuerfel, MyCurrentLevelParameter.NumColors, MyCurrentLevelParameter.Level);            
        }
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
			// A form opened with ShowDialog is not disposed on close, hence the explicit Dispose.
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
			// Nothing is saved when no task was answered.
			if (gameResults.NumTasks > 0)
			{
				CsPlayResultPoints pr = new CsPlayResultPoints(FmGlobalUsers.CurrentUserId);
				pr.FloatLevel = gameResults.AverageLevel;
				pr[0] = gameResults.Points;
				// Stored as the percentage of wrong answers.
				pr[1] = 100 - gameResults.PercentCorrectResults;
				pr[2] = gameResults.NumTasks;
				// Results for geometric shapes are kept as variation 1 and dice as variation 0.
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
            // Resets the view state before the game base is started and the first task is built.
            OnGameReset();
            GameStarted();
            InitNewGame();
        }
        public override void RequestEndButtonClicked() // Ende-Button
        {
            // Confirmation is asked only while a timed game runs; otherwise the view closes at
            // once.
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
            // Input that is not an integer is ignored: no result is recorded and the current task
            // stays on screen.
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
                // Without a time limit each game is a single task, answered right or wrong, then
                // over.
                if (!MyConfig.UseTimeLimit)
                {
                    OnGameOver();
                    return;
                }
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
            return false;
        }
        protected override void OnShowGuiForTheFirstTime()
        {

        }
        protected override void OnLevelChanged(FmLevelParameter levelInfo)
        {
            // A level change starts fresh results with duration 1 and shows a new task at the new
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
            GameLevel.ComputeNextLevel(GetVariationIdForLevelComputing(), Config.GetLevelConfig(), result, userChanged);
        }
        protected override void OnUserChanged(string userId)
        {
            GameView.ChangeUserAnrede();
        }
        public override void OnConfigChanged()
        {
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
			task = new Task();
            GameView.InitializeCounterClock(CsGameDefinitionPath.GetSystemGameDataPath(gameDefinition));
            // Holds the most recently constructed controller.
            GameController.instance = this;
        }
		public override void RunTest(GallaRen.Test.TestInfraStructure ti)
		{
		}
		public override string TestName
		{
			get { return "Mosaik-Übung"; }
		}
    }

    public class Task
    {

        private int result;
        public int Result { get { return result; } set { result = value; } }

        private int points;
        public int Points { get { return points; } set { points = value; } }

        private List<Wuerfel> wuerfelliste;
        public List<Wuerfel> Wuerfelliste { get { return wuerfelliste; } set { wuerfelliste = value; } }

        private Rule[] rules;
        public Rule[] Rules { get { return rules; } set { rules = value; } }
		/// <summary>
		/// Counts only rules with a number above 0, so it is 0 when rules are switched off.
		/// </summary>
		public int NumRules { get { int n = 0; foreach (Rule r in Rules) if (r.RuleNum > 0) n++; return n; } }
		public int NumWuerfel { get { return wuerfelliste.Count; } }
		/// <summary>
		/// Rules and Wuerfelliste keep references to the caller's array and list, which are filled
		/// afterwards. Dice must be created before rules, because rules are drawn from the colours
		/// on the board.
		/// </summary>
		public void CreateTask(LevelParameter levelParam, Rule[] rules, int boardHeight,
			List<Wuerfel> wuerfelList, string imageDirectory, string ruleImageDirectory, bool useRules)
		{
			Rules = rules;
            Wuerfelliste = wuerfelList;
			CreateWuerfel(levelParam, boardHeight, wuerfelList, imageDirectory);
            CreateRules(levelParam, rules, ruleImageDirectory, wuerfelList, useRules);
            Points = GetPoints(rules, wuerfelList);
            Result = GetResult(rules, wuerfelList);
		}
		public int GetResult(Rule[] rules, List<Wuerfel> wuerfelList)
        {
			int summe = 0;

            // Each die is passed to all six rules and whatever each rule yields for it is added
            // up.
            foreach (Wuerfel w in wuerfelList)
            {
                for (int i = 0; i < rules.Length; i++)
                {
                    summe += rules[i].GetWuerfelValueFromRule(w);
                }
            }
            return summe;
        }
        public int GetPoints(Rule[] rules, List<Wuerfel> wuerfelList)
        {
			int summe = 0;

            foreach (Wuerfel w in wuerfelList)
            {
                for (int i = 0; i < rules.Length; i++)
                {
                    summe += rules[i].GetWuerfelPointsFromRule(w);
                }
            }
            return summe;
        }
		private void CreateRules(LevelParameter levelParam, Rule[] rules, string ruleImageDirectory, List<Wuerfel> wuerfelliste, bool useRules)
        {
			// Used as a set of the colours present; the value is never read.
			Dictionary<int, int> colorsInGame = new Dictionary<int, int>();
			foreach (Wuerfel w in wuerfelliste)
			{
				colorsInGame[w.Color] = w.Color;
			}
			List<int> allGameColors = new List<int>();
			foreach (int c in colorsInGame.Keys)
			{
				allGameColors.Add(c);
			}
			
			Dictionary<int, int> colors = new Dictionary<int, int>();
			// Picks distinct colours without repetition. If fewer colours are present than
			// NumRules asks for, it stops early, so the real rule count is min(NumRules, distinct
			// colours).
			for (int i = 0; i < levelParam.NumRules && allGameColors.Count > 0; i++)
			{
				
				int index = FmRandom.Next(0, allGameColors.Count);
				int col = allGameColors[index];
				allGameColors.RemoveAt(index);
				colors[col] = col;
			}

			int minRuleNum = levelParam.MinRuleNum;
            int maxRuleNum = levelParam.MaxRuleNum;
			// Without rules every colour keeps rule number 0, even the ones picked above.
			if (!useRules)
			{
				minRuleNum = 0;
				maxRuleNum = 0;
			}

			// Every slot of the array is filled, including colours that are absent or have no
			// rule. GetResult and GetPoints call into all entries, so a null slot would throw.
			for (int i = 0; i < rules.Length; i++)
            {
				int ruleNum = 0;
				// The rule array is indexed by colour, so die colours must stay below rules.Length
				// (6). Colours not picked above keep rule number 0.
				if (colors.ContainsKey(i))
					ruleNum = FmRandom.Next(minRuleNum, maxRuleNum + 1);
                rules[i] = new Rule(ruleImageDirectory, i, ruleNum);
                // A rule is shown only for colours that actually lie on the board, whether or not
                // it has a rule number.
                rules[i].Show = colorsInGame.ContainsKey(i);
            }
        }

        private void CreateWuerfel(LevelParameter levelParam, int boardHeight, List<Wuerfel> wuerfelList, string imageDirectory)
        {
			// Tile size shrinks as the dice count grows: the divisor is 3 at 3 dice and rises by
			// 8/54 per extra die. For example, 30 dice give 3 + 8/54 × 27 = 7, so a 700-pixel
			// board gets 100-pixel dice.
			float teiler = 3 + 8.0f / 54.0f * (levelParam.NumWuerfel - 3);
            int size = (int)(boardHeight / teiler);
            for (int i = 0; i < levelParam.NumWuerfel; i++)
            {
				int color = i;
				// The first NumColors dice take colours 0, 1, 2… in turn, so every colour of the
				// level appears at least once whenever NumWuerfel >= NumColors. That holds for
				// every level in the table. Later dice get random colours.
				if (i >= levelParam.NumColors)
					color = FmRandom.Next(0, levelParam.NumColors);
						

				int number = FmRandom.Next(1, 7);

                wuerfelList.Add(new Wuerfel(imageDirectory, color, number, size));
            }
        }

		public void CreateTaskForHelp(Rule[] rules, int boardHeight,
			List<Wuerfel> wuerfelList, string imageDirectory, string ruleImageDirectory)
		{
			LevelParameter levelParam = new LevelParameter("",true, 1, 1, 6, 6*2, 6, 0, 5);
			Rules = rules;
			Wuerfelliste = wuerfelList;
			// The help board has exactly two dice per colour, 12 in all, each sized at a fifth of
			// the board height.
			for (int i = 0; i < 6; i++)
			{
				wuerfelList.Add(new Wuerfel(imageDirectory, i, FmRandom.Next(1, 7), boardHeight / 5));
				wuerfelList.Add(new Wuerfel(imageDirectory, i, FmRandom.Next(1, 7), boardHeight / 5));
			}
			// Colour i gets rule number i, so colour 0 has rule number 0 while all six rules are
			// shown.
			for (int i = 0; i < 6; i++)
			{
				rules[i] = new Rule(ruleImageDirectory, i, i);
				rules[i].Show = true;
			}
		}
    }

    public class LevelParameter : FmLevelParameter
    {
        /// <summary>
        /// The level table is built once and shared by all instances.
        /// </summary>
        private static FmLevelParameterCollection collection = null;
        public static FmLevelParameterCollection GetAllLevel()
        {
            if (collection != null)
                return collection;
            collection = new FmLevelParameterCollection();
            // Arguments are description, default flag, successes before moving up, failures before
            // moving down, colours, dice, rules, and minimum and maximum rule number. Level index
            // is the position in this list.
            collection.Add(new LevelParameter("", false, 1, 1, 1, 3, 0, 0, 0));
            collection.Add(new LevelParameter("", false, 1, 1, 1, 4, 0, 0, 0));
            collection.Add(new LevelParameter("", false, 1, 1, 1, 5, 0, 0, 0));
            collection.Add(new LevelParameter("", false, 1, 1, 2, 5, 0, 0, 0));
            collection.Add(new LevelParameter("", false, 1, 1, 3, 5, 0, 0, 0));
            collection.Add(new LevelParameter("", false, 2, 1, 4, 6, 0, 0, 0));
            collection.Add(new LevelParameter("", false, 2, 1, 5, 7, 0, 0, 0));
            collection.Add(new LevelParameter("", false, 2, 1, 5, 8, 0, 0, 0));
            collection.Add(new LevelParameter("", false, 2, 1, 5, 9, 0, 0, 0));
            collection.Add(new LevelParameter("", false, 4, 1, 5, 10, 0, 0, 0));
            // The only default level; it is also the one that starts the no-reaction timer.
            collection.Add(new LevelParameter("", true, 2, 4, 1, 5, 1, 2, 2));
            collection.Add(new LevelParameter("", false, 2, 1, 2, 5, 1, 2, 2));
            collection.Add(new LevelParameter("", false, 2, 1, 2, 6, 1, 3, 3));
            collection.Add(new LevelParameter("", false, 2, 1, 3, 7, 1, 2, 2));
            collection.Add(new LevelParameter("", false, 4, 1, 4, 8, 1, 2, 2));
            collection.Add(new LevelParameter("", false, 4, 1, 4, 9, 1, 2, 2));
            collection.Add(new LevelParameter("", false, 4, 1, 4, 10, 1, 2, 2));
            collection.Add(new LevelParameter("", false, 4, 1, 4, 11, 1, 1, 1));
            collection.Add(new LevelParameter("", false, 4, 1, 4, 12, 1, 1, 1));
            collection.Add(new LevelParameter("", false, 4, 1, 4, 13, 1, 1, 3));
            collection.Add(new LevelParameter("", false, 4, 1, 4, 14, 1, 1, 3));
            collection.Add(new LevelParameter("", false, 3, 1, 5, 8, 2, 1, 2));
            collection.Add(new LevelParameter("", false, 3, 1, 5, 9, 2, 1, 2));
            collection.Add(new LevelParameter("", false, 3, 1, 5, 10, 2, 1, 2));
            collection.Add(new LevelParameter("", false, 4, 1, 5, 11, 2, 1, 3));
            collection.Add(new LevelParameter("", false, 4, 1, 5, 12, 2, 4, 4));
            collection.Add(new LevelParameter("", false, 5, 1, 5, 13, 2, 5, 5));
            collection.Add(new LevelParameter("", false, 5, 1, 5, 14, 2, 4, 5));
            collection.Add(new LevelParameter("", false, 1, 1, 6, 7, 2, 1, 5));
            collection.Add(new LevelParameter("", false, 1, 1, 6, 8, 2, 1, 5));
            collection.Add(new LevelParameter("", false, 1, 1, 6, 9, 2, 1, 5));
            collection.Add(new LevelParameter("", false, 3, 1, 6, 10, 2, 1, 5));
            collection.Add(new LevelParameter("", false, 4, 1, 6, 11, 2, 1, 5));
            collection.Add(new LevelParameter("", false, 4, 1, 6, 12, 2, 1, 5));
            collection.Add(new LevelParameter("", false, 4, 1, 6, 13, 2, 1, 5));
            collection.Add(new LevelParameter("", false, 4, 1, 6, 14, 2, 1, 5));
            collection.Add(new LevelParameter("", false, 4, 1, 6, 15, 2, 1, 5));
            collection.Add(new LevelParameter("", false, 4, 1, 6, 16, 2, 1, 5));
            collection.Add(new LevelParameter("", false, 2, 1, 6, 7, 3, 1, 2));
            collection.Add(new LevelParameter("", false, 2, 1, 6, 7, 3, 4, 4));
            collection.Add(new LevelParameter("", false, 2, 1, 6, 7, 3, 5, 5));
            collection.Add(new LevelParameter("", false, 4, 1, 6, 7, 3, 1, 5));
            collection.Add(new LevelParameter("", false, 4, 1, 6, 8, 3, 1, 5));
            collection.Add(new LevelParameter("", false, 4, 1, 6, 9, 3, 1, 5));
            collection.Add(new LevelParameter("", false, 5, 1, 6, 10, 3, 1, 5));
            collection.Add(new LevelParameter("", false, 5, 1, 6, 11, 3, 1, 5));
            collection.Add(new LevelParameter("", false, 5, 1, 6, 12, 3, 1, 5));
            collection.Add(new LevelParameter("", false, 5, 1, 6, 13, 3, 1, 5));
            collection.Add(new LevelParameter("", false, 5, 1, 6, 14, 3, 1, 5));
            collection.Add(new LevelParameter("", false, 5, 1, 6, 15, 3, 1, 5));
            collection.Add(new LevelParameter("", false, 2, 1, 6, 10, 4, 4, 4));
            collection.Add(new LevelParameter("", false, 2, 1, 6, 10, 4, 5, 5));
            collection.Add(new LevelParameter("", false, 2, 1, 6, 11, 4, 1, 2));
            collection.Add(new LevelParameter("", false, 5, 1, 6, 12, 4, 1, 5));
            collection.Add(new LevelParameter("", false, 5, 1, 6, 13, 4, 1, 5));
            collection.Add(new LevelParameter("", false, 5, 1, 6, 14, 4, 1, 5));
            collection.Add(new LevelParameter("", false, 5, 1, 6, 15, 4, 1, 5));
            collection.Add(new LevelParameter("", false, 5, 1, 6, 16, 4, 1, 5));
            collection.Add(new LevelParameter("", false, 5, 1, 6, 17, 4, 1, 5));
            collection.Add(new LevelParameter("", false, 5, 1, 6, 18, 4, 1, 5));
            collection.Add(new LevelParameter("", false, 2, 2, 6, 8, 5, 4, 4));
            collection.Add(new LevelParameter("", false, 2, 2, 6, 9, 5, 5, 5));
            collection.Add(new LevelParameter("", false, 2, 2, 6, 10, 5, 1, 2));
            collection.Add(new LevelParameter("", false, 5, 2, 6, 11, 5, 1, 5));
            collection.Add(new LevelParameter("", false, 5, 2, 6, 12, 5, 1, 5));
            collection.Add(new LevelParameter("", false, 5, 2, 6, 13, 5, 1, 5));
            collection.Add(new LevelParameter("", false, 5, 2, 6, 14, 5, 1, 5));
            collection.Add(new LevelParameter("", false, 5, 2, 6, 15, 5, 1, 5));
            collection.Add(new LevelParameter("", false, 5, 2, 6, 16, 5, 1, 5));
            collection.Add(new LevelParameter("", false, 5, 2, 6, 17, 5, 1, 5));
            collection.Add(new LevelParameter("", false, 5, 2, 6, 18, 5, 1, 5));
            collection.Add(new LevelParameter("", false, 5, 2, 6, 19, 5, 1, 5));
            collection.Add(new LevelParameter("", false, 5, 2, 6, 20, 5, 1, 5));
            collection.Add(new LevelParameter("", false, 5, 2, 6, 21, 5, 1, 5));
            collection.Add(new LevelParameter("", false, 5, 2, 6, 22, 5, 1, 5));
            collection.Add(new LevelParameter("", false, 5, 3, 6, 10, 6, 1, 5));
            collection.Add(new LevelParameter("", false, 5, 2, 6, 11, 6, 1, 5));
            collection.Add(new LevelParameter("", false, 5, 2, 6, 12, 6, 1, 5));
            collection.Add(new LevelParameter("", false, 5, 2, 6, 13, 6, 1, 5));
            collection.Add(new LevelParameter("", false, 5, 2, 6, 14, 6, 1, 5));
            collection.Add(new LevelParameter("", false, 5, 2, 6, 15, 6, 1, 5));
            collection.Add(new LevelParameter("", false, 5, 2, 6, 16, 6, 1, 5));
            collection.Add(new LevelParameter("", false, 5, 2, 6, 17, 6, 1, 5));
            collection.Add(new LevelParameter("", false, 5, 2, 6, 18, 6, 1, 5));
            collection.Add(new LevelParameter("", false, 5, 2, 6, 19, 6, 1, 5));
            collection.Add(new LevelParameter("", false, 5, 2, 6, 20, 6, 1, 5));
            collection.Add(new LevelParameter("", false, 5, 2, 6, 21, 6, 1, 5));
            collection.Add(new LevelParameter("", false, 5, 2, 6, 22, 6, 1, 5));
            collection.Add(new LevelParameter("", false, 5, 2, 6, 23, 6, 1, 5));
            collection.Add(new LevelParameter("", false, 5, 2, 6, 24, 6, 1, 5));
            collection.Add(new LevelParameter("", false, 5, 2, 6, 25, 6, 1, 5));
            collection.Add(new LevelParameter("", false, 6, 3, 6, 26, 6, 1, 5));
            collection.Add(new LevelParameter("", false, 6, 3, 6, 27, 6, 1, 5));
            collection.Add(new LevelParameter("", false, 6, 3, 6, 28, 6, 1, 5));
            collection.Add(new LevelParameter("", false, 6, 3, 6, 29, 6, 1, 5));
            collection.Add(new LevelParameter("", false, 6, 3, 6, 30, 6, 1, 5));
            
            return collection;
        }

		public LevelParameter(string levelDescription, bool defaultLevel, int anzahlErfolgeBevorAufstieg, int anzahlMisserfolgeBevorAbstieg,
			int numColors, int numWuerfel, int numRules, int minRuleNum, int maxRuleNum)
            : base(levelDescription, defaultLevel, anzahlErfolgeBevorAufstieg, anzahlMisserfolgeBevorAbstieg)
        {
            this.numColors = numColors;
            this.numWuerfel = numWuerfel;
            this.numRules = numRules;
            this.minRuleNum = minRuleNum;
            this.maxRuleNum = maxRuleNum;
        }

        private int numColors;
		public int NumColors { get { return numColors; } set { numColors = value; } }
        private int numWuerfel;
        public int NumWuerfel { get { return numWuerfel; } set { numWuerfel = value; } }
        private int numRules;
        public int NumRules { get { return numRules; } set { numRules = value; } }
        private int maxRuleNum;
        public int MaxRuleNum { get { return maxRuleNum; } set { maxRuleNum = value; } }
        private int minRuleNum;
        public int MinRuleNum { get { return minRuleNum; } set { minRuleNum = value; } }
        
        public override string ToString()
        {
            // Level is zero-based, so it is shown plus one. For example, Level 4 with 12 dice
            // reads "05. 12 Würfel".
            string str = string.Format("{0}. {1} Würfel", (Level + 1).ToString("00"), numWuerfel.ToString("00"));
            if (numRules == 1)
            {
                str += string.Format("; 1 Regel");
            }
            if (numRules > 1)
            {
                str += string.Format("; {0} Regeln", numRules);
            }
            if (numColors == 1)
            {
                str += string.Format("; 1 Farbe");
            }
            if (numColors > 1)
            {
                str += string.Format("; {0} Farben", numColors);
            }
			// The description is appended only when non-empty; all entries in the table pass an
			// empty one.
			if (LevelDescription.Length > 0)
			{
				str += ", " + LevelDescription;
			}
            return str;
        }
    }
}
