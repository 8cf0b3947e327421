/*
 * Collects one game's answer counts and reaction times and turns them into a score. The caller
 * calls StartNewTask when a task is shown and AddResult when it is answered. AddResult times each
 * answer from that start stamp, leaves out the first correct answers after the start and after
 * each error, and adds the remaining times to either the same-type sums or the switched-type sums.
 * Points scales speed against fixed reference times, adds points per correct answer, and then
 * applies the level, error and hint factors.
 */
using System;

namespace LorroMex.Game
{
    // Sammelt alle Ergebnisse eines Spieles
    public class GameResults : GallaRen.Test.ITest
    {
        private float levelFactor;

        public bool TaskSwitching
        {
            // Becomes true as soon as one timed answer follows a task of a different type. This
            // switches Points and the single-task reference time to the alternating rules.
            get { return numMeasuredSwitchedTasks > 0; }
        }

        public GameResults(int level, float levelFactor)
        {
            this.numTasksToSkip = SkippedTasksAfterStart;
            this.Level = level;
            this.levelFactor = levelFactor;
        }

        private int level;

        public int Level
        {
            get { return level; }
            set { level = value; }
        }

        private DateTime taskStartTime;

        // wie viele aufgaben noch übersprungen werden. 
        private int numTasksToSkip;

        private int numSuccess;

        public int NumSuccess
        {
            get { return numSuccess; }
            set { numSuccess = value; }
        }

        private int numTasks;

        public int NumTasks
        {
            get { return numTasks; }
        }

        private int numErrors;

        public int NumErrors
        {
            get { return numErrors; }
            set { numErrors = value; }
        }

        private int numMeasuredEqualTasks;

        public int NumMeasuredEqualTasks
        {
            get { return numMeasuredEqualTasks; }
            set { numMeasuredEqualTasks = value; }
        }

        private int numMeasuredSwitchedTasks;

        public int NumMeasuredSwitchedTasks
        {
            get { return numMeasuredSwitchedTasks; }
            set { numMeasuredSwitchedTasks = value; }
        }

        private TimeSpan sumSwitchedTasksDuration = TimeSpan.FromSeconds(0);
        private TimeSpan sumEqualTasksDuration = TimeSpan.FromSeconds(0);

        /// <summary>
        /// Mean of the measured same-type durations in whole milliseconds, truncated. It is 0 when
        /// nothing was measured, which GetSpeedFactor turns into no speed points.
        /// </summary>
        public int AverageReactionTimeEqualTasks
        {
            get
            {
                if (numMeasuredEqualTasks > 0)
                    return (int)(sumEqualTasksDuration.TotalMilliseconds / numMeasuredEqualTasks);
                else
                    return 0;
            }
        }

        public int AverageReactionTimeSwitchedTasks
        {
            get
            {
                if (numMeasuredSwitchedTasks > 0)
                    return (int)(sumSwitchedTasksDuration.TotalMilliseconds / numMeasuredSwitchedTasks);
                else
                    return 0;
            }
        }

        private int numRequestedHints;

        public int NumRequestedHints
        {
            get { return numRequestedHints; }
            set { numRequestedHints = value; }
        }

        public bool Success
        {
            // At most ten percent errors: 40 tasks allow 4 errors, and 5 errors fail.
            get { return numErrors <= numTasks * 0.1f; }
        }

        /// <summary>
        /// Example without switching: an average of 543 ms gives speed factor 1 and 2000 points. 40
        /// correct answers add 400. A level factor of 1.5 makes 3600. 2 errors in 40 tasks give (40
        /// - 6) / 40 = 0.85, which makes 3060. One requested hint multiplies by 0.9, giving 2754.
        /// </summary>
        public int Points
        {
            get
            {
                double result = 0.0;


                double maxPointsSpeed = 2000.0;

                if (TaskSwitching)
                {
                    // Same-type speed is weighted 0.6 and switched speed 0.8 of the 2000 maximum,
                    // so both at reference speed give 1200 + 1600 = 2800.
                    double speedFactorA = maxPointsSpeed * 0.6 * GetSingleTaskSpeedFactor();
                    double speedFactorB = maxPointsSpeed * 0.8 * GetAlternateTaskSpeedFactor();
                    double speedFactor = speedFactorA + speedFactorB;
                    result += speedFactor;
                }
                else
                {
                    double speedFactor = maxPointsSpeed * GetSingleTaskSpeedFactor();
                    result += speedFactor;
                }

                double qualityPoints = NumSuccess * 10;

                result += qualityPoints;

                result *= levelFactor;

                // Each error costs three tasks' worth. Once errors reach a third of the tasks, the
                // factor is clamped to 0 and the score becomes 0.
                double errorFactor = Math.Max(0.0,(NumTasks - 3.0 * NumErrors)/NumTasks);
                result *= errorFactor;

                



                for (int i = 0; i < NumRequestedHints; i++)
                {
                    result *= 0.9;
                }
                return (int)result;
            }
        }

        // in Prozent der gerundet ist
        public float PercentCorrectResults
        {
            // Example: 37 correct answers out of 40 tasks gives 92.5.
            get { return (float)Math.Round((float)NumSuccess / NumTasks * 100f, 2); }
        }

        private const int SkippedTasksAfterError = 3;
        private const int SkippedTasksAfterStart = 3;

        /// <summary>
        /// Reference mean reaction times in milliseconds. An average equal to its reference gives
        /// speed factor 1.
        /// </summary>
        private const int StandardAverageSingleTask = 543;
        private const int StandardAverageAlternatingSameTask = 613; 
        private const int StandardAverageAlternatingDifferentTask = 817;

        /// <summary>
        /// Must be called before AddResult for each task, because it sets the time stamp the answer
        /// is measured from. NumTasks therefore counts started tasks, not answered ones.
        /// </summary>
        public void StartNewTask()
        {
            taskStartTime = DateTime.Now;
            numTasks++;
        }

        public void AddHint()
        {
            numRequestedHints++;
        }

        private char lastTaskType = 'C'; // C wie None :o)

        public void AddResult(bool success, char taskType)
        {
            if (success)
            {
                this.numSuccess++;
                // From the start, the first three correct answers see 3, 2 and 1 and are not
                // timed; the fourth sees 0 and is timed. The counter keeps falling below zero
                // until an error resets it to 3.
                if (numTasksToSkip <= 0)
                {
                    TimeSpan duration = DateTime.Now - taskStartTime;

                    // wir betrachten nur Zeiten oberhalb von 190ms. Zeiten die 
                    // kleiner sind, werden als Mehrfachtasten gewertet.
                    if (duration.TotalMilliseconds > 190)
                    {
                        // Compared with the type of the previous answer, including answers that
                        // were wrong or not timed, because lastTaskType is updated at the end of
                        // every call.
                        if (lastTaskType == taskType)
                        {
                            numMeasuredEqualTasks++;
                            sumEqualTasksDuration += duration;
                        }
                        else
                        {
                            numMeasuredSwitchedTasks++;
                            sumSwitchedTasksDuration += duration;
                        }
                    }
                }
                numTasksToSkip--;
            }
            else
            {
                // A wrong answer is never timed and restarts the skip count.
                this.numErrors++;
                numTasksToSkip = SkippedTasksAfterError;

            }

            lastTaskType = taskType;
        }

        private double GetSingleTaskSpeedFactor()
        {
            double vorgabe;

            if (TaskSwitching)
                vorgabe = StandardAverageAlternatingSameTask;
            else
                vorgabe = StandardAverageSingleTask;

           return GetSpeedFactor(AverageReactionTimeEqualTasks, vorgabe);
        }

        private double GetAlternateTaskSpeedFactor()
        {
            return GetSpeedFactor(AverageReactionTimeSwitchedTasks, StandardAverageAlternatingDifferentTask);
        }

        /// <summary>
        /// Returns (reference / average) squared. An average of 1086 ms against 543 gives 0.5
        /// squared = 0.25. Answering faster than the reference gives more than 1, with no upper
        /// bound.
        /// </summary>
        private double GetSpeedFactor(double averageDuration, double vorgabe)
        {
            if (averageDuration == 0d)
                return 0d;

            var speed = 1d / (averageDuration / vorgabe);
            return speed*speed;
        }

        #region ITest-Members

        public void CleanTest(GallaRen.Test.TestInfraStructure ti)
        {
            
        }

        public void PrepareTest(GallaRen.Test.TestInfraStructure ti)
        {
            
        }

        public void RunTest(GallaRen.Test.TestInfraStructure ti)
        {
        }

        public string TestName
        {
            get { return "Ergebnisberechnung"; }
        }

        #endregion
    }
}
