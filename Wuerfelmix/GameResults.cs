using System;

namespace LorroMex.Game
{
    /// <summary>
    /// Gesamtergebnis über alle Aufgaben
    /// </summary>
    public class GameResults : GallaRen.Test.ITest
    {
        int standardDurationInSeconds; // Standarddauer bis zur vollen Punktzahl
        int sumLevel; // Summe über alle Level: durch numTasks geteilt ergibt AverageLevel.
        int currentAvailablePoints;
        int durationInSeconds; // Dauer der Übung in Sekunden
        int points; // Erreichte Punkte,
        int numTasks; // Anzahl der Aufgaben, die insgesamt verwendet wurden
        int numSuccess; // Anzahl der richtigen Antworten
        int maxSuccessLevel; // maximal geschafftes Level
        /// <summary>
        /// Dauer der Übung in Sekunden
        /// </summary>
        public int DurationInSeconds
        { 
            get { return durationInSeconds; } 
        }
        
        /// <summary>
        /// Erreichter Punktestand, anteilig umgerechnet, wenn die vorgegebene Zeitspanne überschritten wurde
        /// </summary>
        public int Points
        {
            get
            {
                if (durationInSeconds > standardDurationInSeconds)
                {
                    int secondsToDeduct = durationInSeconds - standardDurationInSeconds;
                    // Integer arithmetic truncates. With 300 points, a standard of 150 s and 200 s
                    // taken: 300 * 150 / 200 = 225, minus 50 * 2 = 100, gives 125. Because duration
                    // must exceed the standard to get here, a non-negative standard rules out
                    // division by zero. A long game (up to 900 s) can deduct more than it has, so
                    // the points stop at 0.
                    return Math.Max(0, (points*standardDurationInSeconds/durationInSeconds) - secondsToDeduct*2);
                }
                return points;
            }
        }

        public int NumTasks
        {
            get {
                return numTasks; 
            }
        }

        public int NumErrors
        {
            get
            {
                // This relies on NumSuccess never being set above NumTasks through its public
                // setter.
                return (this.NumTasks - this.NumSuccess);
            }
        }

        public int NumSuccess 
        {
            get { return numSuccess; }
            set { numSuccess = value; }
        }
        
        /// <summary>
        /// in Prozent, z.B. wenn von 10 Versuchen 5 richtig waren, dann ist PercentCorrectResults=50.
        /// </summary>
        public float PercentCorrectResults 
        { 
            get 
            {
                if (NumTasks==0)
                {
                    return 0f;
                }
                // Seven of nine correct gives 77.78.
                return (float)Math.Round(((float)NumSuccess / NumTasks)*100f , 2);
            } 
        }

        /// <summary>
        /// Durchschnittsergebnis der Level über alle Aufgaben
        /// </summary>
        public float AverageLevel 
        {
            get
            {
                if (numTasks != 0)
                {
                    return (float)Math.Round((float)sumLevel / numTasks, 2);
                }
                // sumLevel changes only in AddResult, which also increments numTasks, so this
                // returns 0.
                return sumLevel;
            }
        }

        /// <summary>
        /// maximal geschafftes Level (also wenn die letzten 4 Aufgaben falsch waren, dann das letzte schaffte Level)
        /// </summary>
        public int MaxSuccessLevel
        {
            get
            {
                if (this.numTasks == 0)
                {
                    return 0;
                }
                    return maxSuccessLevel;
                
            }
        }

        /// <summary>
        /// The duration is fixed here, and Points always scales by this value.
        /// </summary>
        public GameResults(int duration, int standardDuration)
        {
            durationInSeconds =  duration;
            this.standardDurationInSeconds = standardDuration;
        }

        /// <summary>
        /// Eine neue Aufgabe, es wird ausgerechnet wie viele Punkte die Aufgabe bringen kann, abhängig von Würfelzahl, Level und Regelmenge.
        /// Falls die Aufgabe richtig beantwortet wird, wird dieser Punktewert in <see cref="AddResult"/> benutzt.
        /// </summary>
        /// <param name="availablePoints"></param>
        public void NewTask(int availablePoints, int numRules, int numWuerfel, int numColors,int level)
        {
            // With 20 available points, level 4, 2 rules, 3 colours and 5 dice: 20 + 12 + 72 + 50
            // = 154.
            currentAvailablePoints = availablePoints + level * 3 + (numRules*numColors)*12 + numWuerfel*10;
            // Continuing the example, 154 / 2.1 = 73.3, and the cast truncates it to 73.
            currentAvailablePoints = (int)(currentAvailablePoints / 2.1f);
        }

        /// <summary>
        /// Addiert das Ergebnis zu den Gesamtergebnissen, d.h. zu numTasks und numSuccess
        /// </summary>
        /// <param name="success"></param>
        public void AddResult(bool success, int level)
        {
            // Every task counts toward the average level, even a failed one. The maximum level is
            // raised only on success.
            numTasks++;
            sumLevel += level;
            if (success)
            {
                // This uses the value from the latest NewTask call. It stays 0 if NewTask was
                // never called.
                points += currentAvailablePoints;
                numSuccess++;
                if (level > maxSuccessLevel)
                {
                    maxSuccessLevel = level;
                }
            }
        }

        #region Test Codes
        public void CleanTest(GallaRen.Test.TestInfraStructure ti )
	    {
	
	    }
	
	    public void PrepareTest(GallaRen.Test.TestInfraStructure ti)
	    {
	
	    }
	
	    public void RunTest(GallaRen.Test.TestInfraStructure ti)
	    {
		    Test1();
	    }

        #region ITest Member


        public string TestName
        {
            get
            {
                // hier den Namen eingegeben für die Testfunktion
                return "Übung Mosaik: Ergebnisberechnung";
            }
        }

        #endregion

        private void Test1()
        {
		    
	    }
	    #endregion
    }
}
