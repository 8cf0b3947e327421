/*
 * Holds the settings of one game phase: which task kinds it shows, whether it is training, how
 * many tasks it runs and the two hiding counts passed on from the level. GamePhaseStack creates
 * these, and GameTaskManager reads Mode, NumTasks and NumSameTasks to choose each task's type.
 */
namespace LorroMex.Game
{
    public class GamePhase
    {
        private EsGameMode mode;

        public EsGameMode Mode
        {
            get { return mode; }
            set { mode = value; }
        }

        private bool isTraining;

        public bool IsTraining
        {
            get { return isTraining; }
            set { isTraining = value; }
        }


        private int numTasks;

        public int NumTasks
        {
            get { return numTasks; }
            set { numTasks = value; }
        }

        private int numTasksBeforeHidingTheText;

        public int NumTasksBeforeHidingTheText
        {
            get { return numTasksBeforeHidingTheText; }
            set { numTasksBeforeHidingTheText = value; }
        }

        private int numTasksBeforeHidingTheOrderHint;

        public int NumTasksBeforeHidingTheOrderHint
        {
            get { return numTasksBeforeHidingTheOrderHint; }
            set { numTasksBeforeHidingTheOrderHint = value; }
        }

        /// <summary>
        /// Block length for alternating mode, which the constructor does not set: with 2, task
        /// indices 0 and 1 get type A, 2 and 3 get type B, and so on.
        /// </summary>
        private int numSameTasks = 2;

        public int NumSameTasks
        {
            get { return numSameTasks; }
            set { numSameTasks = value; }
        }
        

        public GamePhase(EsGameMode mode, bool isTraining, int numTasks, int numTasksBeforeHidingTheText, int numTasksBeforeHidingTheOrderHint)
        {
            this.mode = mode;
            this.isTraining = isTraining;
            this.numTasks = numTasks;
            this.numTasksBeforeHidingTheText = numTasksBeforeHidingTheText;
            this.numTasksBeforeHidingTheOrderHint = numTasksBeforeHidingTheOrderHint;
        }


    }
}
