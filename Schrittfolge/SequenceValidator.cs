using System;
using System.Collections.Generic;

namespace LorroMex.Game
{
    /// <summary>
    /// Klasse zur Validierung der vom Benutzer sortierten Schrittfolge
    /// </summary>
    public class SequenceValidator
    {
        /// <summary>
        /// Prüft die Reihenfolge der übergebenen Sequenz gegen die Originalsequenz
        /// und liefert die Liste der gefundenen Fehler.
        /// </summary>
        /// <param name="sequenceToCheck"></param>
        /// <param name="originalSequence"></param>
        /// <param name="numCorrectEntries"></param>
        /// <returns></returns>
        public static SequenceErrorList Validate(Sequence sequenceToCheck, Sequence originalSequence, out int numCorrectEntries)
        {
            // A step counts as correct when none of its prerequisites (or steps before them in the
            // original) appear after it in the task. The loop runs over the task entries, so
            // numCorrectEntries is at most sequenceToCheck.Count.
            SequenceErrorList result = new SequenceErrorList();
            numCorrectEntries = 0;

            for (int i = 0; i < sequenceToCheck.Count; i++)
            {
                if (CheckEntry(sequenceToCheck, originalSequence, i, result))
                    numCorrectEntries++;
            }

            return result;
        }

        /// <summary>
        /// Fehlerhafte Reihenfolgen werden korrigiert
        /// </summary>
        /// <param name="sequenceToCheck"></param>
        /// <param name="originalSequence"></param>
        public static void Repair(Sequence sequenceToCheck, Sequence originalSequence)
        {
            bool moved = false;
            do
            {
                for (int i = 0; i < sequenceToCheck.Count; i++)
                {
                    // After each move the pass starts again, until a pass moves no step.
                    moved = !Repair(sequenceToCheck, originalSequence, i);
                    if (moved)
                        break;                    
                }
            } 
            while (moved);

        }

        /// <summary>
        /// Korrigiert die Position eines bestimmten Schritts.
        /// Liefert false, wenn ein Schritt verschoben worden ist.
        /// </summary>
        /// <param name="sequenceToCheck"></param>
        /// <param name="originalSequence"></param>
        /// <param name="idx"></param>
        private static bool Repair(Sequence sequenceToCheck, Sequence originalSequence, int idx)
        {
            // Der zu überprüfende Schritt(Original-Id)
            SequenceEntry toCheck = sequenceToCheck[idx];

            // Sequenz der Schritte, die vor dem zu prüfenden Schritt gemacht werden müssten
            Sequence requiredItemsBefore = originalSequence.GetRequiredItems(toCheck);
            if (requiredItemsBefore.Count == 0)
                return true;

            int idxFound = -1;
            for (int i = idx + 1; i < sequenceToCheck.Count; i++)
            {
                // Ermitteln ob dieser Punkt vor dem zu prüfenden Schritt gelegt worden ist, die Index-Position liefern
                int position = requiredItemsBefore.IndexOf(sequenceToCheck[i].ID);
                // Wenn, dann sichern wir diese Position
                if (position >= 0 && position > idxFound)
                    idxFound = position;
            }

            if (idxFound >= 0)
            {
                sequenceToCheck.MoveBefore(requiredItemsBefore[idxFound], toCheck);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Ermittelung des Fehlerstatus eines bestimmmten Schritts
        /// </summary>
        /// <param name="sequenceToCheck"></param>
        /// <param name="originalSequence"></param>
        /// <param name="idx"></param>
        /// <param name="errorList"></param>
        private static bool CheckEntry(Sequence sequenceToCheck, Sequence originalSequence, int idx, SequenceErrorList errorList)
        {
            List<SequenceEntry> errorEntries = GetAllMisplacedRequiredEntries(sequenceToCheck, originalSequence, idx);
            if (errorEntries.Count > 0)
            {
                errorList.Add(sequenceToCheck[idx], errorEntries );
                return false;
            }
            return true;
        }

        /// <summary>
        /// Ermittelung aller falsch platzierten Schritte, die vor einem bestimmten Schritt stehen müssten
        /// </summary>
        /// <param name="sequenceToCheck"></param>
        /// <param name="originalSequence"></param>
        /// <param name="idx"></param>
        private static List<SequenceEntry> GetAllMisplacedRequiredEntries(Sequence sequenceToCheck, Sequence originalSequence, int idx)
        {
            List<SequenceEntry> result = new List<SequenceEntry>();

            // Der zu überprüfende Schritt(Original-Id)
            SequenceEntry toCheck = sequenceToCheck[idx];

            // Sequenz der Schritte, die vor dem zu prüfenden Schritt gemacht werden müssten
            Sequence requiredItemsBefore = originalSequence.GetRequiredItems(toCheck);
            if (requiredItemsBefore.Count > 0)
            {
                for (int i = idx + 1; i < sequenceToCheck.Count; i++)
                {
                    // Ermitteln ob dieser Punkt vor dem zu prüfenden Schritt gelegt worden ist, die Index-Position liefern
                    int position = requiredItemsBefore.IndexOf(sequenceToCheck[i].ID);
                    // Only steps after idx are checked, and steps that are in the original but
                    // missing from the task are ignored.
                    if (position >= 0)
                        result.Add(requiredItemsBefore[position]);
                }
            }

            return result;
        }
    }
}
