/*
 * Scores one round in which pictures are memorised and then put back in order. The constructor
 * starts the learning clock, StartReordering stores the learning time and starts the sorting
 * clock, and GameOver stores the sorting time and tallies each image's placement result. The calls
 * must come in that order, because each duration is measured from the time stored by the step
 * before. Points and ResultText are worked out again from these tallies and durations on every
 * read.
 */
using System;
using System.Collections.Generic;

using GallaRen.Test;

namespace LorroMex.Game
{
    public class GameResults : ITest
    {
        /// <summary>
        /// Points per image: 3 for correct order only, 5 for correct position only, and 15 for
        /// both. CalculateImagePoints sums them into imagePoints.
        /// </summary>
        private const int RightOrderPoints = 3;
        private const int RightPositionPoints = 5;   // Bonus: Wenn die Bilder richtig liegen
        private const int RightPositionAndOrderPoints = 15; // Bonus für Position und Reihenfolge

        /// <summary>
        /// Faktor, mit dem die Punkte multipliziert werden (Standard 15)
        /// </summary>
        private const float StandardPointFactor = 15;

        /// <summary>
        /// Wieviele Sekunden pro Bild noch als schnell angesehen werden (15)
        /// </summary>
        private const int WorstLearningDurationPerImage = 15; // s

        /// <summary>
        /// Faktor für die Punktberechnung für die von der Lerndauer abhängigen Zusatzpunkte (3)
        /// </summary>
        private const float LearningDurationPointFactor = 3;

        /// <summary>
        /// Wieviele Sekunden pro Bild beim Sortieren noch als schnell angesehen werden (6)
        /// </summary>
        private const int WorstReorderDurationPerImage = 6; // s

        /// <summary>
        /// Faktor für die Punktberechnung für die von der Bearbeitungsdauer abhängigen Zusatzpunkte (4)
        /// </summary>
        private const float ReorderDurationPointFactor = 4;

        /// <summary>
        /// Faktor für die Punktberechnung für die von der Anzahl der zusätzlichen Bilder abhängigen Zusatzpunkte (50)
        /// </summary>
        private const float AdditionalImagePointFactor = 50f;



        /// <summary>
        /// Set by StartReordering; GameOver measures the sorting time from this value.
        /// </summary>
        DateTime reorderStartTime;
        DateTime learnStartTime = DateTime.Now;
        /// <summary>
        /// Sum of the per-image points from CalculateImagePoints, before StandardPointFactor is
        /// applied.
        /// </summary>
        int imagePoints = 0;

        int learningDuration = 0;   // sekunden
        public int LearningDuration
        {
            get { return learningDuration; }
            set { learningDuration = value; }
        }

        int reorderDuration = 0;   // sekunden
        public int ReorderDuration
        {
            get { return reorderDuration; }
            set { reorderDuration = value; }
        }

        public int Points
        {
            get
            {
                // Share of sort images placed fully right, from 0 to 1. It scales every time
                // bonus, the extra-image bonus and the final squared term, so a round with nothing
                // fully right earns only the scaled image points.
                float correctFactor = (float)NumCorrectOrderAndPosition / numSortImages; 
                // Punkte für Sortierleistung
                float points = imagePoints * StandardPointFactor;  // 3, 5 oder 15 Punkte je Bild, davon abhängig, ob Position und/oder Ordnung stimmt

                // kürzere Zeit zum Lernen und zum Sortieren bringt zusätzliche Punkte 
                // Punkte für Lerndauer
                float learnTimePoints = (WorstLearningDurationPerImage * numSortImages - learningDuration) * LearningDurationPointFactor;
                // Learning for more than 15 s per image gives no bonus, but it also deducts
                // nothing.
                if (learnTimePoints > 0)
                {
                    points += learnTimePoints * correctFactor;
                }

                // Punkte für Bearbeitungsdauer
                float reorderTimePoints = (WorstReorderDurationPerImage * numSortImages - reorderDuration) * ReorderDurationPointFactor;
                // Likewise, sorting for more than 6 s per image neither adds nor subtracts points.
                if (reorderTimePoints > 0)
                {
                    points += reorderTimePoints * correctFactor;
                }
                
                // Punkte für zusätzliche Bilder
                points += numAdditionalImages * AdditionalImagePointFactor * correctFactor;

                // Example: 4 sort images all fully right (imagePoints 60), 30 s learning, 10 s
                // sorting and 2 extra images give 900 + 90 + 56 + 100 = 1146. Times 0.6 that is
                // 687.6, and adding 4*4*4*1 = 64 gives 751.6, which the cast truncates to 751.
                points = points * 0.6f + numCorrectOrderAndPosition * numCorrectOrderAndPosition * 4 * correctFactor;

                return (int)points;
            }
        }

        public string ResultText
        {
            get
            {
                string resultText;
                if (GallaRen.Data.FmGlobalUsers.CurrentUserAnredeMitDu)
                {
                    resultText = "Dein Ergebnis: ";
                }
                else
                {
                    resultText = "Ihr Ergebnis: ";
                }

                // Points is computed again on each read of ResultText.
                resultText += string.Format("{0} Punkte",Points); 


                if (numCorrectOrderAndPosition == numSortImages)
                {
                    resultText += "        -        Alles Richtig!";
                }

                return resultText;
            }
        }

        int numCorrectPosition;
        public int NumCorrectPosition
        {
            get { return numCorrectPosition; }
            set { numCorrectPosition = value; }
        }

        int numCorrectOrder = 0;
        public int NumCorrectOrder
        {
            get { return numCorrectOrder; }
            set { numCorrectOrder = value; }
        }
        int numCorrectOrderAndPosition = 0;
        public int NumCorrectOrderAndPosition
        {
            get { return numCorrectOrderAndPosition; }
            set { numCorrectOrderAndPosition = value; }
        }


        /// <summary>
        /// Counts the sort images that fall into none of the three tallies kept by
        /// CalculateImagePoints.
        /// </summary>
        public int NumCompletelyWrong
        {
            get
            {
                return numSortImages - numCorrectPosition - numCorrectOrder - numCorrectOrderAndPosition;
            }
        }

        public bool IsSuccessful
        {
            get
            {
                // Success needs every sort image in both the right order and the right position;
                // partial matches do not count.
                return numSortImages == NumCorrectOrderAndPosition;
            }
        }

        int level;
        public int Level
        {
            get { return level; }
        }

        int numSortImages;
        public int NumSortImages
        {
            get { return numSortImages; }
            set { numSortImages = value; }
        }

        int numAdditionalImages;
        public int NumAdditionalImages
        {
            get { return numAdditionalImages; }
            set { numAdditionalImages = value; }
        }

        public GameResults(int level, int numSortImages, int numAdditionalImages)
        {
            this.level = level;
            this.numAdditionalImages = numAdditionalImages;
            this.numSortImages = numSortImages;
            // Restarts the learning clock at construction, so the learning time runs from here
            // until StartReordering.
            learnStartTime = DateTime.Now;
        }

        public void StartReordering()
        {
            reorderStartTime = DateTime.Now;
            // Stored in whole seconds, with the fraction truncated; this call also ends the
            // learning phase.
            LearningDuration = (int)(reorderStartTime - learnStartTime).TotalSeconds;
        }

        public void GameOver(List<ImageElement> images)
        {
            // Sorting time in whole seconds since StartReordering.
            ReorderDuration = (int)(DateTime.Now - reorderStartTime).TotalSeconds;

            // The tallies are added only after the sorting time is stored, and both feed into
            // Points.
            CalculateImagePoints(images);
        }

        /// <summary>
        /// die Punkterechnung basiert auf einer handgerechneten Vorlage.
        /// </summary>
        /// <param name="images"></param>
        void CalculateImagePoints(List<ImageElement> images)
        {
            // Each non-null image adds to at most one tally, and results other than the three
            // checked add nothing. The counts and imagePoints are added to their current values;
            // they are not reset here.
            foreach (ImageElement element in images)
            {
                if (element != null)
                {

                    if (element.LayoutOrderTestResult == GallaRen.Layout.EsLayoutOrderTestResult.CorrectPositionAndOrder)
                    {
                        numCorrectOrderAndPosition++;
                        this.imagePoints += RightPositionAndOrderPoints;
                    }
                    else if (element.LayoutOrderTestResult == GallaRen.Layout.EsLayoutOrderTestResult.CorrectOrder)
                    {
                        this.numCorrectOrder++;
                        imagePoints += RightOrderPoints;
                    }
                    else if (element.LayoutOrderTestResult == GallaRen.Layout.EsLayoutOrderTestResult.CorrectPosition)
                    {
                        this.numCorrectPosition++;
                        imagePoints += RightPositionPoints;
                    }
                }
            }
        }


        #region ITest Members

        public void CleanTest(TestInfraStructure ti)
        {
 
        }

        public void PrepareTest(TestInfraStructure ti)
        {

        }

        public void RunTest(TestInfraStructure ti)
        {

            Test1();    // Methode nur Rechnung
        }

        public string TestName
        {
            get { return "Übung Bilderreihe: Ergebnisberechnung"; }
        }


        private void Test1()
        {

        }


        #endregion

    }
}
