/*
 * Collects the outcome of one game session and turns it into rates, a pass/fail verdict and a
 * point score. The game reports events through SoundImageTaskFinished,
 * SoundImageClickedWithoutTask, BellsoundPlayed, BellsoundsAsked and NumberButtonClicked. These
 * update counters and add up base points for number clicks and reaction speed. Success and Points
 * are computed again from those counters on every read. Three kinds of task are tracked: number
 * button clicks, sound-image matching and counting bell sounds; the constructor flags can switch
 * off the last two.
 */
using System;
using GallaRen.Test;
using GallaRen.Config;

namespace LorroMex.Game
{
    public class GameResults : ITest
    {
        const int SkippedTasksAfterError = 1;
		const int SkippedTasksAfterStart = 1;
        const int StandardAverage = 800;
        const double standardSpeedPoints = 2500.0;

        float levelFactor;
        int numberButtonClickPoints;
        int speedPoints;
        int lastClickedNumber;
        bool lastNumberClickCorrect;

        int numDisplayedSoundImages;
        int numSoundImageTasks;
        int numSoundImageTaskSuccess;
        int numSoundImageClicksWithoutATask;
        int numConsecutiveSoundImageClicksWithoutSound;

        int numConsecutiveWrongNumberButtonClick;
        int numNumberButtonClicks;
        int numNumberButtonClickSuccess;

        int numBellsoundsPlayed;
        int numBellsoundsUserInput;
        int level;

        bool createSoundImageTasks = true;
        bool createBellSoundTasks = true;

        /// <summary>
        /// Stays 1 unless the configured duration is longer than the standard one; see the
        /// constructor.
        /// </summary>
        float durationPointFactor = 1f;

        // Wenn "Übungsdauer" zu hoch ist, wird es herabgesetzt auf den Default-Wert
        public GameResults(int übungsdauerInSekunden, int standardÜbungsdauerInSekunden, int level, 
        float levelFactor, bool createSoundImageTasks, bool createBellSoundTasks, int numDisplayedSoundImages)
        {
            // Longer sessions do not earn proportionally more points. With 480 s configured
            // against a standard of 240 s, the factor is 240f/480 = 0.5, which halves Points.
            // Durations at or below the standard keep factor 1. The float cast avoids integer
            // division, which would give 0.
            if (übungsdauerInSekunden > standardÜbungsdauerInSekunden)
            {
                durationPointFactor = (float)standardÜbungsdauerInSekunden/übungsdauerInSekunden;
            }
            this.level = level;
            this.levelFactor = levelFactor;
            this.createSoundImageTasks = createSoundImageTasks;
            this.createBellSoundTasks = createBellSoundTasks;
            this.NumDisplayedSoundImages = numDisplayedSoundImages;
        }

        public int NumDisplayedSoundImages
        {
            get { return numDisplayedSoundImages; }
            set { numDisplayedSoundImages = value; }
        }       
        
        public bool CreateSoundImageTasks
        {
            get { return createSoundImageTasks; }
            set { createSoundImageTasks = value; }
        }

        public int NumSoundImageTasks
        {
            get { return numSoundImageTasks; }
            set { numSoundImageTasks = value; }
        }

        public int NumSoundImageTaskSuccess
        {
            get { return numSoundImageTaskSuccess; }
            set { numSoundImageTaskSuccess = value; }
        }

        /// <summary>
        /// Counts failed tasks only; clicks made without a running task are counted separately.
        /// </summary>
        public int NumSoundImageTaskErrors
		{
			get { return NumSoundImageTasks - NumSoundImageTaskSuccess; }
		}

        public int NumSoundImageClicksWithoutATask
        {
            get { return numSoundImageClicksWithoutATask; }
            set { numSoundImageClicksWithoutATask = value; }
        }

        public float SoundImageSuccessRate
        {
            get 
            {
                float successes = numSoundImageTaskSuccess;
                // Stray clicks enlarge the denominator. For example, 8 successes in 10 tasks plus
                // 2 clicks without a task gives 8/12 = 66.67. When the tasks are disabled or
                // nothing happened, the rate is 100, so neither Success nor Points is reduced.
                float fullTaskCount = numSoundImageTasks + numSoundImageClicksWithoutATask;
                if (!CreateSoundImageTasks || fullTaskCount == 0) 
                {
                    return 100;
                }
                return (float)Math.Round((successes / fullTaskCount) * 100, 2);
            }
        }

        public float SoundImageErrorRate
        {
            get 
            {
                // Errors are failed tasks plus stray clicks over the same denominator. In the
                // example above that is (2+2)/12 = 33.33, so the success and error rates add up to
                // 100.
                float errors = NumSoundImageTaskErrors + numSoundImageClicksWithoutATask;
                float fullTaskCount = numSoundImageTasks + numSoundImageClicksWithoutATask;
                if (!CreateSoundImageTasks || fullTaskCount == 0) 
                {
                    return 0;
                }
                return (float)Math.Round((errors / fullTaskCount) * 100, 2);
            }
        }

        public int NumConsecutiveSoundImageClicksWithoutSound
        {
            get { return numConsecutiveSoundImageClicksWithoutSound; }
            set { numConsecutiveSoundImageClicksWithoutSound = value; }
        }

        public int NumConsecutiveWrongNumberButtonClick
        {
            get { return numConsecutiveWrongNumberButtonClick; }
            set { numConsecutiveWrongNumberButtonClick = value; }
        }

        public int NumNumberButtonClicks
        {
            get { return numNumberButtonClicks; }
            set { numNumberButtonClicks = value; }
        }

        public int NumNumberButtonClickSuccess
        {
            get { return numNumberButtonClickSuccess; }
            set { numNumberButtonClickSuccess = value; }
        }

        public float NumberButtonSuccessRate
        {
            get 
            {
                // A session without any number click scores 0 here and 100 in
                // NumberButtonErrorRate, so Success fails.
                if (NumNumberButtonClicks == 0)
                    return 0;
				return (float)Math.Round(((float)numNumberButtonClickSuccess / NumNumberButtonClicks)*100, 2);
            }
        }

        public float NumberButtonErrorRate
        {
            get 
            {
                if (NumNumberButtonClicks == 0)
                {
                    return 100;
                }
				return (float)Math.Round(((float)NumNumberButtonClickErrors / NumNumberButtonClicks)*100, 2);
            }
        }

		public int NumNumberButtonClickErrors
		{
			get { return NumNumberButtonClicks - NumNumberButtonClickSuccess; }
		}

        public int NumBellsoundsPlayed
        {
            get { return numBellsoundsPlayed; }
            set { numBellsoundsPlayed = value; }
        }

        public int NumBellsoundsUserInput
        {
            get { return numBellsoundsUserInput; }
            set { numBellsoundsUserInput = value; }
        }

        public bool CreateBellSoundTasks
        {
            get { return createBellSoundTasks; }
            set { createBellSoundTasks = value; }
        }

        /// <summary>
        /// The absolute value treats counting too many bells the same as counting too few.
        /// </summary>
        public int BellSoundInputDifference
        {
            get { return Math.Abs(numBellsoundsUserInput - numBellsoundsPlayed); }
        }

        public int Level
        {
            get { return level; }
            set { level = value; }
        }

        public bool Success
        {
            get
            {
                // If no bell was played and no count was reported, the difference is 0. If
                // sound-image tasks are off, that rate is 100. In both cases the matching
                // condition passes.
                return
                    BellSoundInputDifference == 0
                    && NumberButtonSuccessRate >= 90
                    && SoundImageSuccessRate >= 90;
            }
        }

        public int Points
        {
            get
            {
                // Each wrong number click multiplies the number points by 0.95. For example, 100
                // points with 3 errors become about 100 × 0.95³ ≈ 85.7.
                double numberButtonClickSuccessPoints = numberButtonClickPoints;
                for (int i=0; i < NumNumberButtonClickErrors; i++)
                {
                    numberButtonClickSuccessPoints *= 0.95f;
                }

                double soundTaskPoints = 0;
                if (createSoundImageTasks)
                {
                    // The base is successes × displayed images × 9 plus the collected speed
                    // points. For example, 10 successes with 4 images give 360 plus speed points.
                    // Each failed task and each stray click then multiplies the total by 0.9.
                    soundTaskPoints = numSoundImageTaskSuccess * numDisplayedSoundImages * 9;
                    soundTaskPoints += speedPoints;
                    for (int i=0; i < NumSoundImageTaskErrors; i++)
                    {
                        soundTaskPoints *= 0.9f;
                    }
                    for (int i=0; i < numSoundImageClicksWithoutATask; i++)
                    {
                        soundTaskPoints *= 0.9f;
                    }
                }

                double bellSoundPoints = 0;
				double bellSoundErrorFactor = 1;
                if (createBellSoundTasks)
                {
                    // An exact bell count earns 100 per bell. Any mismatch earns no bell points
                    // and multiplies the whole sum below by 0.7.
                    if (numBellsoundsPlayed == NumBellsoundsUserInput)
                    {
                        bellSoundPoints = numBellsoundsPlayed * 100;
                    }
                    else
                    {
                        bellSoundErrorFactor = 0.7;
                    }
                }

                // The sum is scaled by the sound-image success rate as a fraction, which is 1 when
                // those tasks are off. For example, a sum of 500, a rate of 80, levelFactor 1.5
                // and duration factor 1 give 500 × 0.8 × 1.5 = 600. The int cast truncates any
                // fraction.
                return 
                    (int)((numberButtonClickSuccessPoints + soundTaskPoints + bellSoundPoints)
					* bellSoundErrorFactor
                    * (SoundImageSuccessRate / 100f)
                    * levelFactor
                    * durationPointFactor);
            }
        }

		public void SoundImageTaskFinished(bool success, int reactionTimeInMilliseconds)
		{
			// An answered task ends a run of stray clicks. This is the only place the consecutive
			// counter is reset.
			numConsecutiveSoundImageClicksWithoutSound = 0;
			NumSoundImageTasks++;
			if (success)
			{
				NumSoundImageTaskSuccess++;
				// Integer division, clamped at 0, then scaled by the number of displayed images.
				// For example, 1000 ms gives (2800−1000)/60 = 30, and with 4 images that is 120.
				// Reactions at 2800 ms or slower add nothing.
				int speedScore = Math.Max(0, (2800 - reactionTimeInMilliseconds) / 60) * NumDisplayedSoundImages;
				speedPoints += speedScore;
			}
		}

        public void SoundImageClickedWithoutTask()
        {
            numConsecutiveSoundImageClicksWithoutSound++;
            NumSoundImageClicksWithoutATask++;
        }

        public void BellsoundPlayed()
        {
            NumBellsoundsPlayed++;
        }

        /// <summary>
        /// Overwrites rather than adds, so only the last reported count is compared with the bells
        /// played.
        /// </summary>
        public void BellsoundsAsked(int numBells)
        {
            NumBellsoundsUserInput = numBells;
        }

        public void NumberButtonClicked(bool correct, int number, bool rechenaufgabe)
        {
            // A correct click earns 8 points, or 13 if the previous click was also correct and the
            // two numbers lie on different sides of 20. A true rechenaufgabe adds 8 more. For
            // example, a correct 18 followed by a correct 23 with rechenaufgabe gives 13 + 8 = 21.
            // A wrong click earns nothing here and is penalised later in Points.
            NumNumberButtonClicks++;
            if (correct)
            {
                NumNumberButtonClickSuccess++;
                int points = 8;
                if (lastNumberClickCorrect && IsOnlyOneNumberAbove20(lastClickedNumber, number))
                {
                    points = 13;
                }
                if (rechenaufgabe)
                {
                    points += 8;
                }
                numberButtonClickPoints += points;
                numConsecutiveWrongNumberButtonClick = 0;
            }
            else
            {
                numConsecutiveWrongNumberButtonClick++;
            }
            // Both values are stored after every click, so a wrong click removes the bonus for the
            // next one.
            lastClickedNumber = number;
            lastNumberClickCorrect = correct;
        }

        bool IsOnlyOneNumberAbove20(int number1, int number2)
        {
            // 20 itself counts as not above 20, so 20 followed by 21 qualifies but 21 followed by
            // 22 does not.
            return (number1 > 20) != (number2 > 20);
        }

        public void CleanTest(TestInfraStructure ti)
        {
        }

        public void PrepareTest(TestInfraStructure ti)
        {
        }

        public void RunTest(TestInfraStructure ti)
        {           
        }

        public string TestName
        {
            get { return "Ergebnisberechnung"; }
        }
    }    
}
