/*
 * Models one ordered list of steps (SequenceEntry) with a title, an id and two Bereich flags, and
 * gives the validator and task creator the list operations they use. The order of Items is the
 * reference order: GetRequiredItems walks it backwards from a step's required entry, and
 * MoveBefore and MoveAfter reorder entries found by ID. GetRandom builds a task from every
 * mandatory step plus randomly drawn others. Check and IsSequenceCorrect test the data itself: at
 * least 15 entries, exactly 5 mandatory ones and at least 7 that name a required entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using GallaRen.Config;
using LorroMex.Helper;


namespace LorroMex.Game
{
    [Serializable]
    public class Sequence : IStateEntry<string>
    {
        private string title;
        private List<SequenceEntry> items = new List<SequenceEntry>();
        /// <summary>
        /// Each new instance gets a fresh GUID string; Clone overwrites it so that a clone keeps
        /// the source's id, which GetKey returns.
        /// </summary>
        private string id = Guid.NewGuid().ToString();
        private bool usedFlag;

        private bool isBereichTechnik;
        private bool isBereichHaushalt;

        /// <summary>
        /// The setter swaps the whole list; a collection initializer such as Items = { ... } in
        /// BuildTaskForHelp instead adds to the list from the field initializer.
        /// </summary>
        public List<SequenceEntry> Items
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
        /// Indexes the list directly, so an idx outside 0..Count-1 throws as List&lt;T&gt; does.
        /// </summary>
        public SequenceEntry this[int idx]
        {
            get
            {
                return items[idx];
            }
            set
            {
                items[idx] = value;
            }
        }

        public string Title
        {
            get
            {
                return title;
            }
            set
            {
                title = value;
            }
        }

        public int Count
        {
            get
            {
                return items.Count;
            }
        }

        public string Id
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
            }
        }

        /// <summary>
        /// Joins the names of the failed checks with commas. For example, 12 entries, 5 mandatory
        /// and only 6 with a required entry give "Anzahl ,  Abhängigkeiten". When all three checks
        /// pass the result is "ok".
        /// </summary>
        public string Check
        {
            get
            {
                string result = string.Empty;

                if (!IsNumEntriesCorrect())
                    result += "Anzahl ";

                if (!IsNumMandatoryFieldsCorrect())
                {
                    if (result != string.Empty)
                        result += ",  ";
                    result += "PflichtEinträge";
                }

                if (!HasRequiredItemsDefined())
                {
                    if (result != string.Empty)
                        result += ",  ";
                    result += "Abhängigkeiten";
                }

                if (result == string.Empty)
                    result = "ok";

                return result;
            }
        }

        public bool UsedFlag
        {
            get
            {
                return usedFlag;
            }

            set
            {
                usedFlag = value;
            }
        }

        public bool IsBereichTechnik
        {
            get
            {
                return isBereichTechnik;
            }

            set
            {
                isBereichTechnik = value;
            }
        }

        public bool IsBereichHaushalt
        {
            get
            {
                return isBereichHaushalt;
            }

            set
            {
                isBereichHaushalt = value;
            }
        }

        /// <summary>
        /// Returns a new Sequence holding the entry's required entry and every step before it here,
        /// in reverse order: a required entry at index 3 yields Items[3], Items[2], Items[1],
        /// Items[0]. A null entry or null RequiredEntry gives an empty result, and an unknown ID
        /// makes IndexOf return -1 so the loop adds nothing.
        /// </summary>
        public Sequence GetRequiredItems(SequenceEntry entry)
        {
            Sequence result = new Sequence();
            if (entry != null)
            {
                if (entry.RequiredEntry != null)
                {
                    int idx = IndexOf(entry.RequiredEntry.ID);
                    for (int i = idx; i >= 0; i--)
                        result.Add(Items[i]);
                }
            }
            return result;
        }

        /// <summary>
        /// Fügt ein Element am Ende der Liste hinzu
        /// </summary>
        /// <param name="entry"></param>
        public void Add(SequenceEntry entry)
        {
            Items.Add(entry);
        }

        public void AddRange(IEnumerable<SequenceEntry> entries)
        {
            Items.AddRange(entries);
        }

        /// <summary>
        /// Verschiebt das übergebene Element nach einem bestimmten anderen Element.
        /// Das zu verschiebende Element muss in der Liste sein (sonst Exception)
        /// </summary>
        /// <param name="entryToMove"></param>
        /// <param name="entryToMoveAfter"></param>
        public void MoveAfter(SequenceEntry entryToMove, SequenceEntry entryToMoveAfter)
        {
            // Das zu verschiebende Element wird aus den Elementlisten entfernt...
            int srcIdx = IndexOf(entryToMove.ID);
            // The entry is removed before the target is looked up, so targetIdx refers to the
            // shortened list, and inserting at targetIdx + 1 puts the entry right after the
            // target.
            Items.RemoveAt(srcIdx);

            // ... und nach dem Zielelement in den Listen wieder eingefügt
            int targetIdx = IndexOf(entryToMoveAfter.ID);
            Items.Insert(targetIdx + 1, entryToMove);
        }

        /// <summary>
        /// Verschiebt das übergebene Element vor ein bestimmtes anderes Element.
        /// Das zu verschiebende Element muss in der Liste sein (sonst Exception)
        /// </summary>
        /// <param name="entryToMove"></param>
        /// <param name="entryToMoveBefore"></param>
        public void MoveBefore(SequenceEntry entryToMove, SequenceEntry entryToMoveBefore)
        {
            // Das zu verschiebende Element wird aus den Elementlisten entfernt...
            int srcIdx = IndexOf(entryToMove.ID);
            Items.RemoveAt(srcIdx);

            // ... und vor dem Zielelement in den Listen wieder eingefügt
            int targetIdx = IndexOf(entryToMoveBefore.ID);
            // Inserting at the target's current index pushes the target one place back, so
            // entryToMove ends up directly in front of it.
            Items.Insert(targetIdx, entryToMove);
        }

        /// <summary>
        /// Linear search by ID in which the first match wins and -1 means absent; the moves and
        /// GetRequiredItems all rely on it, so duplicate IDs always resolve to the earliest entry.
        /// </summary>
        public int IndexOf(string id)
        {
            for (int i = 0; i < Items.Count; i++)
            {
                if (Items[i].ID == id)
                    return i;
            }

            return -1;
        }

        /// <summary>
        /// Every text is followed by ", ", the last one too; an empty sequence gives an empty
        /// string.
        /// </summary>
        public string ValueString()
        {
            string result = "";
            foreach (SequenceEntry entry in items)
                result += entry.Text + ", ";
            return result;
        }

        public override string ToString()
        {
            return Title;
        }

        /// <summary>
        /// Copies id and title but not the flags. With cloneItems the new list holds the same
        /// SequenceEntry objects rather than copies; otherwise it starts empty.
        /// </summary>
        public Sequence Clone(bool cloneItems)
        {
            Sequence result = new Sequence();
            if (cloneItems)
                result.AddRange(Items);
            result.Id = id;
            result.Title = Title;
            return result;
        }


        /// <summary>
        /// Gibt zurück, wieviele der Einträge als Pflicht gesetzt worden sind
        /// </summary>
        /// <returns></returns>
        private int GetNumMandatoryFields()
        {
            int result = 0;
            foreach (SequenceEntry entry in items)
            {
                if (entry.IsMandatory)
                    result++;
            }
            return result;
        }

        private bool IsNumMandatoryFieldsCorrect()
        {
            // Exactly five, not at least five: GetRandom puts every mandatory step into each task,
            // so a sequence that passes this check gives tasks that share these five steps.
            return GetNumMandatoryFields() == 5;
        }


        /// <summary>
        /// Gibt zurück, ob die Sequenz genügend Einträge hat
        /// </summary>
        /// <returns></returns>
        private bool IsNumEntriesCorrect()
        {
            return Count >= 15;
        }

        public bool IsSequenceCorrect()
        {
            return IsNumEntriesCorrect() && IsNumMandatoryFieldsCorrect() && HasRequiredItemsDefined();
        }

        private bool HasRequiredItemsDefined()
        {
            int numRequired = 0;
            foreach (SequenceEntry entry in items)
            {
                if (entry.RequiredEntry != null)
                    numRequired++;
            }
            return numRequired >= 7;
        }

        /// <summary>
        /// Erstellt eine Sequenz mit Zufallsschritten
        /// </summary>
        /// <param name="numEntries"></param>
        /// <returns></returns>
        public Sequence GetRandom(int numEntries)
        {
            // Works on clones so that this sequence's Items stay untouched: backupSeq is the pool
            // of candidates, and resultSeq starts empty with the same Id and Title.
            Sequence backupSeq = Clone(true);
            Sequence resultSeq = Clone(false);
            foreach (SequenceEntry entry in items)
            {
                if (entry.IsMandatory)
                {
                    resultSeq.Add(entry);
                    backupSeq.Items.Remove(entry);
                    // Each mandatory step uses up one slot. With numEntries 8 and 5 mandatory
                    // steps, 3 random steps follow; with more mandatory steps than numEntries the
                    // count goes negative, nothing random is added and the task is longer than
                    // requested.
                    numEntries--;
                }
            }

            for (int i = 0; i < numEntries; i++)
            {
                // Stops once the pool is empty, so the task can be shorter than numEntries.
                if (backupSeq.Count <= 0)
                    break;

                int idx = FmRandom.Next(backupSeq.Count);
                resultSeq.Add(backupSeq[idx]);
                // Removing the chosen entry from the pool keeps it from being drawn twice.
                backupSeq.Items.RemoveAt(idx);
            }

            List.Scramble(resultSeq.Items);
            return resultSeq;
        }

        #region IStateEntry-Implementierung

        /// <summary>
        /// The state key is the Id, so a clone shares its key with its source.
        /// </summary>
        public string GetKey()
        {
            return Id;
        }

        #endregion // IStateEntry-Implementierung
    }
}
