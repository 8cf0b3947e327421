/*
 * Runs one round of the step-ordering game and passes each state to GameView. Start builds the
 * original sequence and a shuffled task for the current user and level, and creates GameResults,
 * which starts the clock. Drags in the view arrive as RequestMoveStep, which reorders Task. Check
 * validates Task against Original, stops the clock with the count of correct steps, builds a
 * repaired Solution, and then OnGameOver shows the marked errors, fills the result points and
 * saves them. Every assignment to GameState also sets the view's buttons.
 */
using System;
using GallaRen.Config;
using GallaRen.Data;
using LorroMex.Helper;

namespace LorroMex.Game
{
    /// <summary>
    /// Schrittfolge: die Schritte einer Alltagshandlung stehen gemischt da und werden in die
    /// richtige Reihenfolge gebracht; Prüfen markiert die falsch stehenden Schritte.
    /// </summary>
    public class GameController : FmGameController<GameView>
    {
        private readonly SequenceTaskCreator creator;
        private GameResults gameResults;

        public Sequence Original { get; private set; }
        public Sequence Task { get; private set; }
        public Sequence Solution { get; private set; }
        public SequenceErrorList Errors { get; private set; }
        public GameResults Results { get { return gameResults; } }

        private GameConfig MyConfig { get { return Config as GameConfig; } }
        private LevelParameter MyCurrentLevelParameter { get { return CurrentLevelParameter as LevelParameter; } }
        private EsGameState gameState;
        public EsGameState GameState
        {
            get { return gameState; }
            private set
            {
                gameState = value;
                // The view enables its buttons from this value, so the state has to be set through
                // this property.
                GameView.SetGameState(value);
            }
        }

        public void RequestStartButtonClicked()
        {
            OnGameReset();
            GameStarted();
            Sequence original, task;
            // NumEntries comes from the selected level: 5 to 15 steps.
            creator.BuildTask(FmGlobalUsers.CurrentUser, MyCurrentLevelParameter.NumEntries, out original, out task, MyConfig);
            Original = original;
            Task = task;
            // Die Uhr läuft ab hier.
            gameResults = new GameResults(MyCurrentLevelParameter.Level, task.Count);
            GameState = EsGameState.Running;
            GameView.ShowSteps(task, null);
        }

        /// <summary>
        /// Setzt den Schritt vor das Ziel, wenn er von unten kommt, sonst dahinter.
        /// </summary>
        public void RequestMoveStep(SequenceEntry entry, SequenceEntry target)
        {
            // Moves are ignored outside a running round, and dropping a step on itself changes
            // nothing.
            if (GameState != EsGameState.Running || entry == target)
                return;
            // Positions are compared by ID. A step dragged downward is placed after its target and
            // one dragged upward before it, so in both cases it lands where the target was.
            if (Task.IndexOf(entry.ID) < Task.IndexOf(target.ID))
                Task.MoveAfter(entry, target);
            else
                Task.MoveBefore(entry, target);
            GameView.ShowSteps(Task, null);
        }

        public void RequestCheck()
        {
            if (GameState != EsGameState.Running)
                return;
            int numCorrect;
            // Validate returns the errors for the marks and reports the number of correct steps
            // through numCorrect.
            Errors = SequenceValidator.Validate(Task, Original, out numCorrect);
            // This fixes the duration in whole seconds since the round started.
            gameResults.GameOver(numCorrect);
            Solution = Task.Clone(true);
            // Solution is a clone of the player's order repaired against Original;
            // RequestShowSolution displays it.
            SequenceValidator.Repair(Solution, Original);
            OnGameOver();
        }

        public void RequestShowSolution()
        {
            // There is no state check here. The view enables its solution button only in
            // AnzeigeEndergebnis, which is reached after Solution is set.
            GameView.ShowSteps(Solution, null);
        }

        private void OnGameOver()
        {
            GameStopped();
            GameState = EsGameState.AnzeigeEndergebnis;
            // The player's own order is shown with the error marks, not the solution.
            GameView.ShowSteps(Task, Errors);
            GameView.SetResult(gameResults, MyConfig.ShowResultDetails);
            CsPlayResultPoints pr = new CsPlayResultPoints(FmGlobalUsers.CurrentUserId);
            // Slots 1 to 4 hold the error rate, total duration, duration per step and step count.
            pr[CsPlayResultPoints.PointIndex] = gameResults.Points;
            pr[1] = gameResults.ErrorRateInPercent;
            pr[2] = gameResults.ReorderDuration;
            pr[3] = gameResults.ReorderDurationPerStep;
            pr[4] = gameResults.NumSteps;
            pr.Successful = gameResults.IsSuccessful;
            pr.Remarks = Original.Title;
            pr.FloatLevel = gameResults.Level;
            SaveAndShowResult(pr, -1);
            // The creator's user data is saved after each round, on ending the game and on a user
            // change.
            creator.SaveCurrentUserData();
        }

        public override void RequestEndButtonClicked()
        {
            creator.SaveCurrentUserData();
            GameView.Close();
        }

        public override void RequestHelp()
        {
            OnGameReset();
            GameView.ShowSteps(creator.BuildTaskForHelp(), null);
            // The state is set after the help steps are shown. ShowHelp leaves Start and Help
            // enabled and Check and Solution disabled.
            GameState = EsGameState.ShowHelp;
            GameView.ShowHelp();
        }

        public override FmLevelParameterCollection GetLevelCollection()
        {
            return LevelParameter.GetAllLevel();
        }
        protected override void OnUserChanged(string userId)
        {
            creator.SaveCurrentUserData();
        }
        public override void OnConfigChanged()
        {
            // A config change rescales the steps and clears the board, which discards a round in
            // progress.
            GameView.StepScale = MyConfig.QuestionViewScaleFactor;
            OnGameReset();
        }
        protected override void OnGameReset()
        {
            // Grundstellung disables Check and Solution and empties the title and the steps.
            GameState = EsGameState.Grundstellung;
            GameView.ShowSteps(null, null);
        }

        public GameController(CsGameDefinition gameDefinition)
            : base(gameDefinition, new GameView())
        {
            creator = new SequenceTaskCreator(gameDefinition);
        }
        public override void RunTest(GallaRen.Test.TestInfraStructure ti)
        {
        }
        public override string TestName
        {
            get { return "Schrittfolge"; }
        }
    }
}
