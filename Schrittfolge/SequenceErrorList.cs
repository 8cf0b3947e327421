/*
 * Collects SequenceError objects, one per Add call, and looks them up by entry. HasError and
 * GetError scan in insertion order and stop at the first error whose checked entry has the same
 * ID, so matching goes by ID rather than by object reference. Add does not check for duplicates,
 * and ToString joins every error's text under a heading.
 */
using System.Collections.Generic;

namespace LorroMex.Game
{
    /// <summary>
    /// Objekt, dass die Fehler für die einzelnen Schritte verwaltet.
    /// </summary>
    public class SequenceErrorList
    {
        private List<SequenceError> items = new List<SequenceError>();

        public List<SequenceError> Items
        {
            get
            {
                return items;
            }
            set
            {
                items = value;
            }
        }

        /// <summary>
        /// Liefert einen Wahrheitswert, ob bei der Prüfung Fehler gefunden worden sind
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                return items.Count == 0;
            }
        }


        public void Add(SequenceEntry checkedSequenceEntry, List<SequenceEntry> requiredEntries)
        {
            items.Add(new SequenceError(checkedSequenceEntry, requiredEntries));
        }

        public bool HasError(SequenceEntry entry)
        {
            foreach (SequenceError error in Items)
            {
                if (error.Contains(entry))
                    return true;
            }
            return false;
        }

        public SequenceError GetError(SequenceEntry entry)
        {
            foreach (SequenceError error in Items)
            {
                if (error.Contains(entry))
                    return error;
            }
            return null;
        }

        public override string ToString()
        {
            // Items has a public setter, so a null list is reported here like an empty one.
            if (items == null || items.Count == 0)
                return "Keine Fehler gefunden";

            string result = "Gefundene Fehler: \n";
            foreach (SequenceError error in items)
                result += error.ToString() + "\n";
            return result;
        }
    }
}
