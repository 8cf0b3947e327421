/*
 * A serializable list of Sequence objects, read from and written to an XML file through
 * FmXmlSerializer. Load remembers the path so that Save writes back to the same file.
 * RemoveWrongSequences drops sequences whose IsSequenceCorrect returns false. The two Filter
 * overloads build a new list from this one, either by Id string or by the Technik and Haushalt
 * flags. As an ITest, PrepareTest adds five sample sequences and RunTest checks both filters
 * against them. The expected ids and counts assume the list holds only those five.
 */
using System;
using System.Collections.Generic;
using LorroMex.Helper;

namespace LorroMex.Game
{
    [Serializable]
    public class SequenceList : GallaRen.Test.ITest
    {
        /// <summary>
        /// Set only by Load; a list made with new keeps null here, and the lists returned by Filter
        /// are made that way.
        /// </summary>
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
            // The as cast turns a result of any other type into null, which is replaced by an
            // empty list, so Load never returns null.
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
            // Wrong sequences are collected first and removed afterwards, because removing from a
            // List inside its own foreach throws InvalidOperationException.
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
            SequenceList result = new SequenceList();
            // Ids are separated by ';', the same format the Schrittfolge GameConfigControl stores.
            string[] ids = selectedSequences.Split(';');
            foreach (string id in ids)
            {
                // The outer loop runs over the ids, so the result follows the order of the id
                // string rather than the list: "5;1" yields sequence 5 before 1. A repeated id
                // adds its sequence twice.
                for (int i = 0; i < Items.Count; i++)
                {
                    Sequence seq = Items[i];
                    if (seq.Id == id)
                        result.Items.Add(seq);
                }
            }

            // When no id matched, for example with an empty string or unknown ids, the whole list
            // is copied instead of returning an empty one.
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
                // A sequence flagged for both areas is dropped when either area is excluded, while
                // one with neither flag always stays; with the test data, Filter(false, true)
                // keeps 1, 2 and 3.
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
            // Test data: 1 and 2 belong to no area, 3 to Haushalt, 4 to Technik and 5 to both.
            Items.Add(new Sequence() { Id = "1", IsBereichHaushalt = false, IsBereichTechnik = false } );
            Items.Add(new Sequence() { Id = "2", IsBereichHaushalt = false, IsBereichTechnik = false } );
            Items.Add(new Sequence() { Id = "3", IsBereichHaushalt = true, IsBereichTechnik = false } );
            Items.Add(new Sequence() { Id = "4", IsBereichHaushalt = false, IsBereichTechnik = true } );
            Items.Add(new Sequence() { Id = "5", IsBereichHaushalt = true, IsBereichTechnik = true } );
        }

        public void RunTest(GallaRen.Test.TestInfraStructure ti)
        {
            // The id filter must keep 1, 2 and 5, in that order.
            SequenceList selectionList = Filter("1;2;5");
            if (selectionList.Items.Count != 3)
                ti.LogError(this, "Die gefilterte Liste darf nur 3 Elemente enthalten ({0})", selectionList.Items.Count);

            if (selectionList.Items[0].Id != "1" || selectionList.Items[1].Id != "2" || selectionList.Items[2].Id != "5")
                ti.LogError(this, "Die gefilterte Liste enthält die falschen Elemente");

            // An empty string must fall back to the full list through the copy in Filter.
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

            // Excluding both areas leaves only the two sequences without any flag.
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
