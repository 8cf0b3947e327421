using System;
using GallaRen.Data;
using GallaRen.Test;

namespace LorroMex.Game
{
    /// <summary>
    /// Die Punktzahl ergibt sich nach der Qualität der Bearbeitung
    /// 
    /// Jeder Lösungsschritt zählt 55 Punkte, gewichtet mit dem Anteil der richtigen Lösungsschritte.
    /// 
    /// Die Laufzeit wird so berücksichtigt, dass bei 18sec je Lösungsschritt keine Zeitprämie vergeben wird,
    ///    bei einer kürzeren Abarbeitung wird jede gesparte Sekunde mit 6 Punkten bewertet.
    ///    
    ///  Der Anteil der Punkte, der sich aus der Restlaufzeit ergibt wird mit dem Anteil der richtigen Lösungsschritte verrechnet.
    ///  Dazu kommen (richtige Schritte)² * 6 Punkte, ebenfalls mit diesem Anteil verrechnet.
    /// </summary>
    public class GameResults : GallaRen.Test.ITest
    {
        private DateTime reorderStartTime = DateTime.Now;

        private int reorderDuration;
        private int numCorrectSortedSteps;

        private int level;
        private int numSteps;

        /// <summary>
        /// Not used in Points.
        /// </summary>
        private const int RightOrderPoints = 260;
        private const float StandardPointFactor = 55f; // Punkte je korrektem Schritt 
        private const int WorstReorderDurationPerStep = 18; // 18sec
        private const float ReorderDurationPointFactor = 6; // 6 Punkte je gesparter Sekunde

        public int ReorderDuration
        {
            get
            {
                return reorderDuration;
            }

            set
            {
                reorderDuration = value;
            }
        }

        public float ReorderDurationPerStep
        {
            get
            {
                // A numSteps of 0 gives NaN or Infinity here and in the rate properties, because
                // float division does not throw.
                return (float)Math.Round((float)reorderDuration / numSteps, 2);
            }
        }

        public float ErrorRateInPercent
        {
            get
            {
                return (float)Math.Round((float)NumWrongSortedSteps / numSteps * 100, 2);
            }
        }

        public float SuccessRateInPercent
        {
            get
            {
                return (float)Math.Round((float)NumCorrectSortedSteps / numSteps * 100, 2);
            }
        }

        public int Points
        {
            get
            {
                float ratio = (float)NumCorrectSortedSteps / numSteps;
                // jeder Schritt zählt 55 Punkte, gewichtet mit dem Anteil richtiger Schritte
                float result = numSteps * StandardPointFactor * ratio;

                // Zeitprämie: 6 Punkte je gesparter Sekunde, gewichtet mit dem Anteil richtiger Schritte
                float restZeit = (WorstReorderDurationPerStep * numSteps) - reorderDuration;
                // Slower than 18 s per step gives no penalty, only no bonus.
                if (restZeit > 0)
                {
                    result += restZeit * ReorderDurationPointFactor * ratio;
                }

                float ranglisteExtra = (numCorrectSortedSteps * numCorrectSortedSteps) * 6 * ratio; 
                result += ranglisteExtra;


                // The fraction is truncated, not rounded.
                return (int)result;
            }
        }

        public string ResultText
        {
            get
            {
                string result;

                if (FmGlobalUsers.CurrentUserAnredeMitDu)
                    result = "Dein Ergebnis: ";
                else
                    result = "Ihr Ergebnis: ";

                result += string.Format("{0} Punkte", Points);

                if (numCorrectSortedSteps == numSteps)
                    result += "        -        Alles Richtig!";
                else
                    result += "  (Mausklick auf Fehlersymbol öffnet Hinweis)";

                return result;
            }
        }


        /// <summary>
        /// Anzahl der korrekt sortierten Schritte
        /// </summary>
        public int NumCorrectSortedSteps
        {
            get
            {
                return numCorrectSortedSteps;
            }

            set
            {
                numCorrectSortedSteps = value;
            }
        }

        /// <summary>
        /// Anzahl der fehlerhaft sortierten Schritte
        /// </summary>
        public int NumWrongSortedSteps
        {
            get
            {
                return numSteps - numCorrectSortedSteps;
            }
        }

        /// <summary>
        /// Liefert genau dann true zurück, wenn alle Schritte der Sequenz das richtige Ergebnis liefern
        /// </summary>
        public bool IsSuccessful
        {
            get
            {
                return numSteps == NumCorrectSortedSteps;
            }
        }

        public int Level
        {
            get
            {
                return level;
            }
        }

        public int NumSteps
        {
            get
            {
                return numSteps;
            }
            set
            {
                numSteps = value;
            }
        }

        /// <summary>
        /// Ctor. of GameResult
        /// </summary>
        public GameResults(int level, int numSteps)
        {
            this.level = level;
            this.numSteps = numSteps;

            // The clock starts when the object is constructed; GameOver measures whole seconds
            // from this point, with the fraction dropped.
            reorderStartTime = System.DateTime.Now;
        }

        /// <summary>
        /// Die Umsortierung wird beendet und speichert das Ergebnis
        /// </summary>
        /// <param name="numCorrectSteps"></param>
        public void GameOver(int numCorrectSteps)
        {
            ReorderDuration = (int)(System.DateTime.Now - reorderStartTime).TotalSeconds;
            numCorrectSortedSteps = numCorrectSteps;
        }


        #region ITest

        public void CleanTest(TestInfraStructure ti)
        {
        }

        public void PrepareTest(TestInfraStructure ti)
        {
        }

        public void RunTest(TestInfraStructure ti)
        {
            Test1();
        }

        public string TestName
        {
            get
            {
                return "Übung Schrittfolge: Ergebnisberechnung";
            }
        }
        #endregion // ITest

        private void Test1()
        {}
    }
}
