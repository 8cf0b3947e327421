/*
 * Represents one shown task: its type, the button that solves it, the image to display and its
 * index within the phase. Create draws the solution button from FmRandom.Next(1, 3) and asks the
 * task set for an image that is correct for that button. IsCorrect compares a pressed button with
 * the solution button.
 */
using LorroMex.Helper;

namespace LorroMex.Game
{
    public class SingleTask
    {
        private TaskType taskType;

        public TaskType TaskType
        {
            get { return taskType; }
            set { taskType = value; }
        }
        private int solutionButtonNumber;

        public int SolutionButtonNumber
        {
            get { return solutionButtonNumber; }
            set { solutionButtonNumber = value; }
        }

        public string SolutionText
        {
            // Button 1 uses TitleButton1 and any other number uses TitleButton2. For button 2, the
            // text is the second title followed by "(Taste 2)".
            get { return string.Format("{0} (Taste {1})",
                (SolutionButtonNumber == 1) ? taskType.TitleButton1 : taskType.TitleButton2,
                SolutionButtonNumber ); }
        }

        private string imageFilePath;

        public string ImageFilePath
        {
            get { return imageFilePath; }
            set { imageFilePath = value; }
        }

        private int taskIndex;

        public int TaskIndex
        {
            get { return taskIndex; }
            set { taskIndex = value; }
        }

        public SingleTask(TaskType taskType, int solutionButtonNumber, string imageFilePath, int taskIndex)
        {
            this.TaskType = taskType;
            this.SolutionButtonNumber = solutionButtonNumber;
            this.ImageFilePath = imageFilePath;
            this.TaskIndex = taskIndex;
        }

        public static SingleTask Create(TaskSet set, TaskType taskType, int taskIndex)
        {
            int solutionButtonNumber = FmRandom.Next(1, 3);
            string imageFilePath = set.GetNextImageFile(taskType, solutionButtonNumber);

            return new SingleTask(taskType, solutionButtonNumber, imageFilePath, taskIndex);
        }

        public bool IsCorrect(int buttonNumber)
        {
            return this.SolutionButtonNumber == buttonNumber;
        }
    }
}
