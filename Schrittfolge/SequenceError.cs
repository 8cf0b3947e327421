using System.Collections.Generic;

namespace LorroMex.Game
{
    /// <summary>
    /// Liefert alle Schritte, auf die sich ein bestimmter Schritt bezieht und bei dem ein Fehler erkannt wurde,
    /// d.h. alle Schritte, die vor dem Zielschritt stehen, laut der Korrektursequenz aber nach diesem folgen sollten.
    /// </summary>
    public class SequenceError
    {
        private SequenceEntry checkedEntry;
        private List<SequenceEntry> requiredEntries;

        /// <summary>
        /// Liefert den Schritt, bei dem ein falsches erkannt worden ist
        /// </summary>
        public SequenceEntry CheckedEntry
        {
            get
            {
                return checkedEntry;
            }

            set
            {
                checkedEntry = value;
            }
        }

        /// <summary>
        /// Liefert alle Schritte, auf die sich ein bestimmter Schritt bezieht und bei dem ein Fehler erkannt wurde,
        /// d.h. alle Schritte, die vor dem Zielschritt stehen, laut der Korrektursequenz aber nach diesem folgen sollten.
        /// </summary>
        public List<SequenceEntry> RequiredEntries
        {
            get
            {
                return requiredEntries;
            }

            set
            {
                requiredEntries = value;
            }
        }

        public SequenceError(SequenceEntry checkedSequenceEntry, List<SequenceEntry> requiredEntries)
        {
            checkedEntry = checkedSequenceEntry;
            this.requiredEntries = requiredEntries;
        }

        public bool Contains(SequenceEntry entry)
        {
            // Only the checked step counts, never its RequiredEntries.
            return entry.ID == checkedEntry.ID;
        }

        public override string ToString()
        {
            string other = string.Empty;

            foreach (SequenceEntry entry in requiredEntries)
                other += string.Format("    - {0}\n", entry.ToString());

            // One entry uses the singular wording in German, and zero or more entries use the
            // plural.
            if (requiredEntries.Count == 1)
                return string.Format("'{0}'\n\nsollte nicht vor dem folgenden Schritt gemacht werden:\n\n{1}", checkedEntry, other);
            else
                return string.Format("'{0}'\n\nsollte nicht vor den folgenden Schritten gemacht werden:\n\n{1}", checkedEntry, other);
        }
    }
}
