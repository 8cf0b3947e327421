using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using GallaRen.Config;
using LorroMex.Helper;


namespace LorroMex.Game
{
    /// <summary>
    /// A step sequence loaded from the data file; only sequences with at least 15 steps, exactly 5
    /// mandatory steps and at least 7 steps with a prerequisite are used in the exercise (see
    /// IsSequenceCorrect).
    /// </summary>
    [Serializable]
    public class Sequence : IStateEntry<string>
    {
        private string title;
        private List<SequenceEntry> items = new List<SequenceEntry>();
        /// <summary>
        /// Every new sequence gets a fresh GUID; the data file or the test setup overwrite it
        /// through the Id setter.
        /// </summary>
        private string id = Guid.NewGuid().ToString();
        private bool usedFlag;

        private bool isBereichTechnik;
        private bool isBereichHaushalt;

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
        /// Lists every rule the sequence breaks, joined by ",  ", or returns "ok"; for example, 12
        /// steps and 4 mandatory steps give "Anzahl ,  PflichtEinträge".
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
        /// Returns the prerequisite of the entry and every step before it in this sequence, in
        /// reverse order (nearest step first), for example [5, 4, 3, 2, 1, 0] when the prerequisite
        /// sits at index 5. The result is empty when the entry is null, has no prerequisite, or its
        /// prerequisite's ID is not in this sequence, because IndexOf then returns -1 and the loop
        /// does not run.
        /// </summary>
        public Sequence GetRequiredItems(SequenceEntry entry)
        {
            Sequence result = new Sequence();
            if (entry != null)
            {
                if (entry.RequiredEntry != null)
                {
                    // Matching is by ID and not by reference, so this also works with clones and
                    // with entries that were deserialized separately.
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
            // The entry is removed before the target index is looked up, so the target index is
            // already shifted by the removal.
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
            // The entry must be removed before the target index is looked up, or the insertion
            // would be off by one whenever the source lies before the target.
            Items.RemoveAt(srcIdx);

            // ... und vor dem Zielelement in den Listen wieder eingefügt
            int targetIdx = IndexOf(entryToMoveBefore.ID);
            Items.Insert(targetIdx, entryToMove);
        }

        /// <summary>
        /// Returns the first index whose ID matches, or -1; duplicate IDs are never detected.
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
        /// Every text is followed by ", ", including the last one.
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
        /// Keeps Id and Title. With cloneItems set, the new sequence gets its own list holding the
        /// same entry objects, so removing entries from the clone leaves this sequence untouched,
        /// but editing an entry changes both. IsBereich flags and UsedFlag are not copied.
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
            // Must be exactly 5, not at least 5, so that GetRandom can always fit every mandatory
            // step into a task.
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
            // The backup list holds the candidates still available, so no step is drawn twice.
            Sequence backupSeq = Clone(true);
            Sequence resultSeq = Clone(false);
            foreach (SequenceEntry entry in items)
            {
                if (entry.IsMandatory)
                {
                    resultSeq.Add(entry);
                    backupSeq.Items.Remove(entry);
                    numEntries--;
                }
            }

            for (int i = 0; i < numEntries; i++)
            {
                if (backupSeq.Count <= 0)
                    break;

                int idx = FmRandom.Next(backupSeq.Count);
                resultSeq.Add(backupSeq[idx]);
                backupSeq.Items.RemoveAt(idx);
            }

            List.Scramble(resultSeq.Items);
            return resultSeq;
        }

        #region IStateEntry-Implementierung

        public string GetKey()
        {
            return Id;
        }

        #endregion // IStateEntry-Implementierung
    }


    /// <summary>
    /// A single step. Its prerequisite is an object reference, but comparisons always use ID.
    /// </summary>
    [Serializable]
    public class SequenceEntry
    {
        private string iD;
        private bool isMandatory;
        private SequenceEntry requiredEntry;
        private string text;

        public string ID
        {
            get
            {
                return iD;
            }

            set
            {
                iD = value;
            }
        }

        /// <summary>
        /// Liefert/Setzt die Information, ob es sich um einen Pflichteintrag handelt.
        /// Genau fünf dieser Einträge müssen in einer Schrittfolge enthalten sein.
        /// </summary>
        public bool IsMandatory
        {
            get
            {
                return isMandatory;
            }

            set
            {
                isMandatory = value;
            }
        }

        public SequenceEntry RequiredEntry
        {
            get
            {
                return requiredEntry;
            }

            set
            {
                requiredEntry = value;
            }
        }

        public string Text
        {
            get
            {
                return text;
            }

            set
            {
                text = value;
            }
        }

        /// <summary>
        /// The parameterless constructor is needed for XML deserialization; the generated GUID is
        /// overwritten when an ID is stored.
        /// </summary>
        public SequenceEntry()
        {
            iD = Guid.NewGuid().ToString();
        }

        public SequenceEntry(string iD, bool isMandatory, SequenceEntry requiredEntry, string text)
        {
            this.iD = iD;
            this.isMandatory = isMandatory;
            this.requiredEntry = requiredEntry;
            this.text = text;
        }

        public override string ToString()
        {
            return Text;
        }
    }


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
            SequenceError error = new SequenceError(checkedSequenceEntry, requiredEntries);
            items.Add(error);
        }

        /// <summary>
        /// Returns whether the entry was recorded as the checked step of any error.
        /// </summary>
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
            if (items == null || items.Count == 0)
                return "Keine Fehler gefunden";

            string result = "Gefundene Fehler: \n";
            foreach (SequenceError error in items)
                result += error.ToString() + "\n";
            return result;
        }
    }

    /// <summary>
    /// The root object of the sequence data file, serialized as XML.
    /// </summary>
    [Serializable]
    public class SequenceList : GallaRen.Test.ITest
    {
        private string loadPath;
        private List<Sequence> items = new List<Sequence>();

        public List<Sequence> Items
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

        public Sequence this[int idx]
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

        public int Count
        {
            get
            {
                return items.Count;
            }
        }

        /// <summary>
        /// Versucht den Inhalt am angegebenen Speicherplatz zu laden.
        /// </summary>
        /// <param name="path"></param>
        public static SequenceList Load(string path)
        {
            // If the file is missing or unreadable, this falls back to an empty list, assuming the
            // serializer returns null in that case. loadPath is still set so that Save writes to
            // the same file.
            SequenceList result = FmXmlSerializer.Deserialize(path, typeof(SequenceList)) as SequenceList;
            if (result == null)
                result = new SequenceList();
            result.loadPath = path;
            return result;
        }

        /// <summary>
        /// Entfernt solche Sequenzen, die z.B. nicht genügend Einträge haben.
        /// Solche Einträge sollen nicht ins Spiel gelangen.
        /// </summary>
        /// <param name="list"></param>
        public static void RemoveWrongSequences(SequenceList list)
        {
            // Collected first and removed afterwards, because removing while iterating with
            // foreach would throw.
            List<Sequence> wrongSequences = new List<Sequence>();
            foreach (Sequence seq in list.Items)
            {
                if (!seq.IsSequenceCorrect())
                    wrongSequences.Add(seq);
            }

            foreach (Sequence seq in wrongSequences)
                list.Items.Remove(seq);
        }

        /// <summary>
        /// Speichert die Daten am letzten externen Speicherplatz
        /// </summary>
        public void Save()
        {
            FmXmlSerializer.Serialize(loadPath, this);
        }

        /// <summary>
        /// Liefert eine Liste mit Sequenzen, die den oder die Id's enthält.
        /// Dabei wird immer von der aktuell geladenen Liste gefiltert !
        /// </summary>
        /// <param name="selectedSequences"></param>
        /// <returns></returns>
        public SequenceList Filter(string selectedSequences)
        {
            // The result follows the order of the IDs in the string, not the list order, and an ID
            // given twice adds the sequence twice. If no ID matches, including for an empty
            // string, the whole list is returned.
            SequenceList result = new SequenceList();
            string[] ids = selectedSequences.Split(';');
            foreach (string id in ids)
            {
                for (int i = 0; i < Items.Count; i++)
                {
                    Sequence seq = Items[i];
                    if (seq.Id == id)
                        result.Items.Add(seq);
                }
            }

            if (result.Items.Count == 0)
                result.Items.AddRange(Items);
            return result;
        }


        /// <summary>
        /// Liefert eine Liste mit Sequenzen, gefiltert nach den Bereichen Technik und Haushalt.
        /// Dabei wird immer von der aktuell geladenen Liste gefiltert !
        /// </summary>
        /// <param name="includeBereichTechnik"></param>
        /// <param name="includeBereichHaushalt"></param>
        /// <returns></returns>
        public SequenceList Filter(bool includeBereichTechnik, bool includeBereichHaushalt)
        {
            SequenceList result = new SequenceList();
            foreach (Sequence seq in Items)
            {
                // A sequence marked for both areas is dropped as soon as either area is excluded,
                // and a sequence marked for neither area always passes.
                if (!includeBereichTechnik && seq.IsBereichTechnik)
                    continue;
                if (!includeBereichHaushalt && seq.IsBereichHaushalt)
                    continue;
                result.Items.Add(seq);
            }
            return result;
        }

        #region ITest-Implementierung

        public void CleanTest(GallaRen.Test.TestInfraStructure ti)
        {
        }

        public void PrepareTest(GallaRen.Test.TestInfraStructure ti)
        {
            // Five sequences cover every combination of the area flags: none (1, 2), Haushalt only
            // (3), Technik only (4), and both (5).
            Items.Add(new Sequence() { Id = "1", IsBereichHaushalt = false, IsBereichTechnik = false } );
            Items.Add(new Sequence() { Id = "2", IsBereichHaushalt = false, IsBereichTechnik = false } );
            Items.Add(new Sequence() { Id = "3", IsBereichHaushalt = true, IsBereichTechnik = false } );
            Items.Add(new Sequence() { Id = "4", IsBereichHaushalt = false, IsBereichTechnik = true } );
            Items.Add(new Sequence() { Id = "5", IsBereichHaushalt = true, IsBereichTechnik = true } );
        }

        public void RunTest(GallaRen.Test.TestInfraStructure ti)
        {
            SequenceList selectionList = Filter("1;2;5");
            if (selectionList.Items.Count != 3)
                ti.LogError(this, "Die gefilterte Liste darf nur 3 Elemente enthalten ({0})", selectionList.Items.Count);

            if (selectionList.Items[0].Id != "1" || selectionList.Items[1].Id != "2" || selectionList.Items[2].Id != "5")
                ti.LogError(this, "Die gefilterte Liste enthält die falschen Elemente");

            selectionList = Filter("");
            if (selectionList.Items.Count != Items.Count)
                ti.LogError(this, "Eine mit einem Leerstring gefilterte Liste muss den Originalinhalt zurückgeben");

            selectionList = Filter(true, true);
            if (selectionList.Items.Count != Items.Count)
                ti.LogError(this, "Sind Haushalt und Technik erlaubt, muss die komplette Liste zurückgegeben werden");

            selectionList = Filter(false, true);
            if (selectionList.Items.Count != 3 || selectionList[0].Id != "1" || selectionList[1].Id != "2" || selectionList[2].Id != "3")
                ti.LogError(this, "Die mit Auschluss 'Technik' gefilterte Liste enthält die falschen Elemente");

            selectionList = Filter(true, false);
            if (selectionList.Items.Count != 3 || selectionList[0].Id != "1" || selectionList[1].Id != "2" || selectionList[2].Id != "4")
                ti.LogError(this, "Die mit Auschluss 'Haushalt' gefilterte Liste enthält die falschen Elemente");

            selectionList = Filter(false, false);
            if (selectionList.Items.Count != 2 || selectionList[0].Id != "1" || selectionList[1].Id != "2" )
                ti.LogError(this, "Die mit Auschluss 'Haushalt UND Technik' gefilterte Liste enthält die falschen Elemente");
        }

        public string TestName
        {
            get
            {
                return "SequenceList";
            }
        }

        #endregion // ITest-Implementierung
    }
}
