/*
 * Runs one task-switching game. On start it reads the chosen picture set, creates fresh results
 * for the current level and lets the task manager supply phases and tasks. The manager's NewPhase
 * and NewTask events store the current phase and task and pass them to the view. Each answer from
 * a key or button is checked against the current task and recorded unless the phase is training,
 * and then the next task is requested. When the manager has no further task, the game ends: points
 * are saved if any task was scored, and the result is shown.
 */
using System;
using GallaRen.Config;
using GallaRen.Data;
using LorroMex.Helper;
using LorroMex.Sound;

namespace LorroMex.Game
{
    public class GameController : FmGameController<GameView>
    {
        private DateTime startZeit;
        private TaskSet set;
        private GameResults results;
        /// <summary>
        /// Created once per controller and reused for every game. InitNewGame is called on each
        /// start.
        /// </summary>
        private GameTaskManager taskManager = new GameTaskManager();
        private GamePhase phase;
        private SingleTask task;
        private EsGameState gameState;

        private GameConfig MyConfig { get { return Config as GameConfig; } }
        private LevelParameter MyCurrentLevelParameter { get { return CurrentLevelParameter as LevelParameter; } }
        private string DataPath { get { return CsGameDefinitionPath.GetSystemGameDataPath(GameDef); } }

        public GameResults Results { get { return results; } }
        public GamePhase CurrentPhase { get { return phase; } }
        public SingleTask CurrentTask { get { return task; } }
        public TaskSet CurrentSet { get { return set; } }

        /// <summary>
        /// Jede Zuweisung gibt den Zustand an die Ansicht weiter.
        /// </summary>
        public EsGameState GameState
        {
            get { return gameState; }
            private set
            {
                gameState = value;
                GameView.SetGameState(value);
            }
        }

        public GameController(CsGameDefinition gameDefinition)
            : base(gameDefinition, new GameView())
        {
            // These handlers are attached once and read the set and results fields only when an
            // event fires. Both fields must therefore be assigned before the first NextTask call,
            // as RequestStartButtonClicked does.
            taskManager.NewPhase += delegate(GamePhase p)
            {
                phase = p;
                GameView.ShowPhase(p, set);
            };
            taskManager.NewTask += delegate(GamePhase p, SingleTask t)
            {
                task = t;
                GameView.ShowTask(p, t);
                // Die Reaktionszeit läuft ab hier, das Bild ist schon gezeichnet. Übungsaufgaben
                // zählen nicht, sonst wäre der Wechsel von der A- zur B-Übung ein Aufgabenwechsel.
                if (!p.IsTraining)
                    results.StartNewTask();
            };
        }

        public void RequestStartButtonClicked()
        {
            // The set is read again on every start, from the configured variation.
            set = TaskSet.ReadSet(DataPath, MyConfig.VariationId);
            GameStarted();
            startZeit = DateTime.Now;
            // Must exist before NextTask runs, because the NewTask handler calls
            // results.StartNewTask.
            results = new GameResults(MyCurrentLevelParameter.Level, MyCurrentLevelParameter.LevelFactor);
            // Übungsphasen (erst A, dann B) legt GamePhaseStack nur vor das abwechselnde Spiel.
            taskManager.InitNewGame(set, MyCurrentLevelParameter, MyConfig, true);
            // Running is set before the first task so that RequestAnswer and RequestHint accept
            // input and the view enables the answer buttons.
            GameState = EsGameState.Running;
            // If the manager yields no task at all, the game ends at once. OnGameOver then saves
            // nothing, because NumTasks is still 0.
            if (!taskManager.NextTask())
                OnGameOver();
        }

        /// <summary>
        /// Taste oder Knopf 1 bzw. 2.
        /// </summary>
        public void RequestAnswer(int buttonNumber)
        {
            // Key presses reach this method in every state, so input outside a running game is
            // dropped here.
            if (GameState != EsGameState.Running)
                return;
            bool ok = task.IsCorrect(buttonNumber);
            if (!phase.IsTraining)
                results.AddResult(ok, task.TaskType.TaskTypeChar);
            if (!ok)
                FmCommonSpeechCollection.Enqueue(EsCommonSpeechEntries.Incorrect, EsCommonAudioClips.Incorrect);
            GameView.ShowSolution(ok ? null : task.SolutionText);
            // AddResult has already measured the answer time. NextTask raises NewTask, which
            // restarts the timer for the following task, so this order must stay as it is.
            if (!taskManager.NextTask())
                OnGameOver();
        }

        /// <summary>
        /// Zeigt die Regel der aktuellen Aufgabe; jeder Tipp kostet 10 % der Punkte.
        /// </summary>
        public void RequestHint()
        {
            if (GameState != EsGameState.Running)
                return;
            // Hints in training are shown but never reduce the points.
            if (!phase.IsTraining)
                results.AddHint();
            GameView.ShowRule(task.TaskType.ShortTaskDescription);
        }

        public void RequestSetChange(int setNum)
        {
            // The choice is saved to the user settings before the level is initialised again and
            // the state is reset.
            MyConfig.SetNumber = setNum;
            MyConfig.SaveAsUserSettings();
            // Das Level gilt je Bildersatz (Variation).
            InitGameLevel(null, true);
            OnGameReset();
        }

        private void OnGameOver()
        {
            // The game is stopped before anything is saved or shown.
            GameStopped();
            FmCommonAudioClips.Enqueue(EsCommonAudioClips.ÜbungsEnde);
            // Nichts wird gespeichert, wenn keine Aufgabe gewertet wurde.
            if (results.NumTasks > 0)
            {
                CsPlayResultPoints pr = new CsPlayResultPoints(FmGlobalUsers.CurrentUserId);
                pr[CsPlayResultPoints.PointIndex] = results.Points;
                // Als Fehlerquote gespeichert.
                pr[1] = 100 - results.PercentCorrectResults;
                // Slots 2 and 3 hold the average reaction times in ms for a repeated task type and
                // after a switch. Slots 4 and 5 hold the hint and task counts.
                pr[2] = results.AverageReactionTimeEqualTasks;
                pr[3] = results.AverageReactionTimeSwitchedTasks;
                pr[4] = results.NumRequestedHints;
                pr[5] = results.NumTasks;
                pr.Variation = set.SetNum;
                pr.Successful = results.Success;
                pr.FloatLevel = results.Level;
                SaveAndShowResult(pr, -1);
            }
            // Setting this state makes the view show the result label, whether or not anything was
            // saved.
            GameState = EsGameState.AnzeigeEndergebnis;
            GameView.SetResult(results, CurrentLevelParameter);
        }

        public override void RequestEndButtonClicked()
        {
            // Only a running game asks for confirmation. A negative answer leaves the game running
            // and the window open.
            if (GameState == EsGameState.Running && !FmGameInterruptQuestion.Ask(startZeit, 0))
                return;
            GameView.Close();
        }

        public override void RequestHelp()
        {
            // Help resets to the start state and then shows one sample task in a training phase of
            // mode OnlyTaskA.
            OnGameReset();
            set = TaskSet.ReadSet(DataPath, MyConfig.VariationId);
            GamePhase helpPhase = new GamePhase(EsGameMode.OnlyTaskA, true, 1, 999, 0);
            GameView.ShowPhase(helpPhase, set);
            // The task is fetched directly with index 0 instead of NextTask. No NewTask event
            // fires, so nothing is timed or counted.
            GameView.ShowTask(helpPhase, taskManager.GetNextTask(set, helpPhase, 0));
            GameState = EsGameState.ShowHelp;
            GameView.ShowHelp();
        }

        public override FmLevelParameterCollection GetLevelCollection()
        {
            return LevelParameter.GetAllLevel();
        }
        public override void OnConfigChanged()
        {
            // The set list is refilled and preselects the configured variation. ShowSets keeps
            // this refill from counting as a user's set change.
            GameView.ShowSets(TaskSet.ReadAllSets(DataPath), MyConfig.VariationId);
            GameState = EsGameState.Grundstellung;
        }
        protected override void OnGameReset()
        {
            GameState = EsGameState.Grundstellung;
        }

        public override void RunTest(GallaRen.Test.TestInfraStructure ti)
        {
        }
        public override string TestName
        {
            get { return "Aufgabenwechsel"; }
        }
    }
}
