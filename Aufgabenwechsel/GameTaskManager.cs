/*
 * Drives a game as a lazily evaluated sequence of tasks. InitNewGame builds the phase stack and
 * creates the enumerator, but no phase starts until the first NextTask. Each NextTask call
 * advances Run, which pops phases, raises NewPhase, produces the phase's tasks and raises
 * PhaseOver. Callers receive the current task only through the NewTask event, which fires inside
 * NextTask before it returns true.
 */
using System.Collections.Generic;
using LorroMex.Helper;

namespace LorroMex.Game
{
    public class GameTaskManager
    {
        private GamePhaseStack phaseStack = new GamePhaseStack();

        private IEnumerator<SingleTask> taskEnumerator;

        #region Ereignisse

        // Neue Phase begonnen

        public delegate void NewPhaseDelegate(GamePhase phase);
        public event NewPhaseDelegate NewPhase;
        private void OnNewPhase(GamePhase phase)
        {
            if (NewPhase != null)
                NewPhase(phase);
        }


        // Phase beendet

        public delegate void PhaseOverDelegate(GamePhase phase);
        public event PhaseOverDelegate PhaseOver;
        private void OnPhaseOver(GamePhase phase)
        {
            if (PhaseOver != null)
                PhaseOver(phase);
        }


        // neuer Task beginnt

        public delegate void NewTaskDelegate(GamePhase phase, SingleTask task);
        public event NewTaskDelegate NewTask;
        private void OnNewTask(GamePhase phase, SingleTask task)
        {
            if (NewTask != null)
                NewTask(phase, task);
        }

        #endregion


        /// <summary>
        /// Generiert die Aufgaben für ein neues Spiel
        /// </summary>
        /// <param name="set">Die Aufgabensammlung</param>
        /// <param name="levelParameter">Die aktuellen einstellungen fürs Spiel</param>
        /// <param name="config">Spielkonfiguration</param>
        /// <param name="includeTraining">Ob Trainingseinheiten dabei sein sollen</param>
        public void InitNewGame(TaskSet set, LevelParameter levelParameter, GameConfig config, bool includeTraining)
        {
            InitNewGame(levelParameter, config, includeTraining);

            // Run is an iterator, so this call only creates the enumerator. Calling InitNewGame
            // again replaces the previous enumerator.
            taskEnumerator = Run(set, levelParameter, config).GetEnumerator();
        }

        public bool NextTask()
        {
            // InitNewGame must have been called first. Returns false once every phase is done; the
            // final phase's PhaseOver fires during that last call.
            return taskEnumerator.MoveNext();
        }

        public GamePhase GetFirstPhaseOnStack()
        {
            // Returns the next phase not yet started, because Run has already popped the running
            // phase off the stack. Returns null before the first game.
            if (taskEnumerator != null)
                return phaseStack.PeekFirstPhase();

            return null;
        }

        public GamePhase GetLastPhaseOnStack()
        {
            if (taskEnumerator != null)
                return phaseStack.PeekLastPhase();

            return null;
        }

        #region Private Methoden

        private IEnumerable<SingleTask> Run(TaskSet set, LevelParameter levelParameter, GameConfig config)
        {
          
            GamePhase phase;
            // A phase is popped only after the previous one has produced all its tasks, so the
            // peek methods change as the game advances.
            while ((phase = phaseStack.GetNextGamePhase()) != null)
            {
                OnNewPhase(phase);

                var phaseTasksEnumerator = PhaseTasks(set, phase).GetEnumerator();
                while (phaseTasksEnumerator.MoveNext())
                {
                    yield return phaseTasksEnumerator.Current;
                }
                phaseTasksEnumerator.Dispose();

                // Raised on the NextTask call that moves past the phase's last task, before the
                // next phase's NewPhase.
                OnPhaseOver(phase);
            }
        }

        private IEnumerable<SingleTask> PhaseTasks(TaskSet set, GamePhase phase)
        {
            // taskIndex restarts at 0 in each phase, and the alternating type choice depends on
            // it.
            for (int i = 0; i < phase.NumTasks; i++)
            {
                SingleTask task = GetNextTask(set, phase, i );
                OnNewTask(phase, task);
                yield return task;
            }

        }

        private void InitNewGame(LevelParameter levelParameter, GameConfig config, bool includeTraining)
        {
            // Anzahl der Aufgaben im "Alternierenden" Teil

            phaseStack.CreatePhases(
                mode: levelParameter.GameMode,
                anzahlAufgaben: config.AnzahlAufgaben,
                anzahlTrainingsAufgaben: config.AnzahlTrainingsaufgaben,
                numTasksBeforeHidingTheText: levelParameter.NumTasksBeforeHidingTheText,
                numTasksBeforeHidingTheOrderHint: levelParameter.NumTasksBeforeHidingTheOrderHint,
                includeTraining: includeTraining);
        }

        /// <summary>
        /// The type is chosen from the phase and index, then SingleTask.Create picks the solution
        /// button and a matching image.
        /// </summary>
        public SingleTask GetNextTask(TaskSet set, GamePhase phase, int taskIndex)
        {
            TaskType taskType = GetNextTaskType(set, phase, taskIndex);
            return SingleTask.Create(set, taskType, taskIndex);
        }


        private TaskType GetNextTaskType(TaskSet set, GamePhase phase, int taskIndex)
        {
            switch (phase.Mode)
            {
                case EsGameMode.OnlyTaskA:
                    return set.TaskTypeA;
                case EsGameMode.OnlyTaskB:
                    return set.TaskTypeB;
                case EsGameMode.Mixed:
                    // Does not depend on the index: A when FmRandom.Next(0, 2) returns 0,
                    // otherwise B.
                    return FmRandom.Next(0, 2) == 0 ? set.TaskTypeA : set.TaskTypeB;
                // Integer division comes first: with NumSameTasks 2, indices 0 and 1 give 0 (A), 2
                // and 3 give 1 (B), and 4 and 5 give 2 % 2 = 0 (A).
                default:
                    // Wechselnd: entweder kommen immer zwei A oder B oder A und B gleichzeitig.
                    return (taskIndex/phase.NumSameTasks % 2 == 0) ? set.TaskTypeA : set.TaskTypeB;
            }
        }

        #endregion
    }
}
