/*
 * Checks the list merge helper from LorroMex.Helper against nine fixed cases of small integer
 * lists. Each case refills the two shared lists and merges the second into the first through
 * Merge, whose filter rejects the value 5. CheckElements then compares the first list with the
 * expected sequence. Mismatches are logged through the test infrastructure rather than thrown, so
 * every case runs even when an earlier one fails.
 */
using System;
using System.Collections;
using GallaRen.Config;
using LorroMex.Helper;

namespace GallaRen.Test {
    /// <summary>
    /// Testet die Methode "MergeSortedLists"
    /// </summary>
    class TestArrayListMerge : ITest {

        #region ITest Members

        /// <summary>
        /// Führt den Test durch
        /// </summary>
        public void RunTest (TestInfraStructure ti) {
            // The cases share baseList and mergeList, but each clears both first, so their order
            // here does not change any result.
            RunTest1 (ti);
            RunTest2 (ti);
            RunTest3 (ti);
            RunTest4 (ti);
            RunTest5 (ti);
            RunTest6 (ti);
            RunTest7 (ti);
            RunTest8 (ti);
            RunTest9 (ti);
        }

        /// <summary>
        /// These are boxed into the ArrayLists as int, and CheckElements unboxes with (int) casts,
        /// so only int values may go into the lists.
        /// </summary>
        private int v1 = 1;
        private int v2 = 2;
        private int v3 = 3;
        private int v4 = 4;
        private int v5 = 5;
        private int v6 = 6;

        /// <summary>
        /// Reused by every case; Merge changes baseList in place, and it holds the result that is
        /// checked.
        /// </summary>
        private ArrayList baseList = new ArrayList ();
        private ArrayList mergeList = new ArrayList ();

        /// <summary>
        /// The merge list extends the base at its end: 1,2,3 merged with 1,2,3,4 is expected to
        /// give 1,2,3,4.
        /// </summary>
        private void RunTest1 (TestInfraStructure ti) {
            baseList.Clear ();
            mergeList.Clear ();
            baseList.AddMany (v1, v2, v3);
            mergeList.AddMany (v1, v2, v3, v4);

            Merge (baseList, mergeList);
            CheckElements (ti, "Test1", baseList, v1, v2, v3, v4);
        }
        /// <summary>
        /// With an empty merge list, the base 1,2,3 must come back unchanged.
        /// </summary>
        private void RunTest2 (TestInfraStructure ti) {
            baseList.Clear ();
            mergeList.Clear ();
            baseList.AddMany (v1, v2, v3);

            Merge (baseList, mergeList);
            CheckElements (ti, "Test2", baseList, v1, v2, v3);
        }
        /// <summary>
        /// With an empty base, all of 1,2,3,4 are expected to be taken over.
        /// </summary>
        private void RunTest3 (TestInfraStructure ti) {
            baseList.Clear ();
            mergeList.Clear ();
            mergeList.AddMany (v1, v2, v3, v4);

            Merge (baseList, mergeList);
            CheckElements (ti, "Test3", baseList, v1, v2, v3, v4);
        }
        /// <summary>
        /// A gap in the base is filled in sorted position: 1,3 merged with 1,2,3,4 must give
        /// 1,2,3,4.
        /// </summary>
        private void RunTest4 (TestInfraStructure ti) {
            baseList.Clear ();
            mergeList.Clear ();
            baseList.AddMany (v1, v3);
            mergeList.AddMany (v1, v2, v3, v4);

            Merge (baseList, mergeList);
            CheckElements (ti, "Test4", baseList, v1, v2, v3, v4);
        }
        /// <summary>
        /// Merging identical lists must not produce duplicates.
        /// </summary>
        private void RunTest5 (TestInfraStructure ti) {
            baseList.Clear ();
            mergeList.Clear ();
            baseList.AddMany (v1, v2, v3, v4);
            mergeList.AddMany (v1, v2, v3, v4);

            Merge (baseList, mergeList);
            CheckElements (ti, "Test5", baseList, v1, v2, v3, v4);
        }
        /// <summary>
        /// The filter rejects 5, so 1..4 merged with 1..6 is expected as 1,2,3,4,6.
        /// </summary>
        private void RunTest6 (TestInfraStructure ti) {
            baseList.Clear ();
            mergeList.Clear ();
            baseList.AddMany (v1, v2, v3, v4);
            mergeList.AddMany (v1, v2, v3, v4, v5, v6);

            Merge (baseList, mergeList);
            CheckElements (ti, "Test6", baseList, v1, v2, v3, v4, v6);
        }
        /// <summary>
        /// Repeated values inside the merge list, such as 1,1 or 6,6, must appear only once, and 5
        /// is still left out.
        /// </summary>
        private void RunTest7 (TestInfraStructure ti) {
            baseList.Clear ();
            mergeList.Clear ();
            baseList.AddMany (v1, v2, v3, v4);
            mergeList.AddMany (v1, v1, v2, v3, v4, v4, v5, v5, v6, v6);

            Merge (baseList, mergeList);
            CheckElements (ti, "Test7", baseList, v1, v2, v3, v4, v6);
        }
        /// <summary>
        /// This is the previous case without 6, so nothing beyond 4 is expected.
        /// </summary>
        private void RunTest8 (TestInfraStructure ti) {
            baseList.Clear ();
            mergeList.Clear ();
            baseList.AddMany (v1, v2, v3, v4);
            mergeList.AddMany (v1, v1, v2, v3, v4, v4, v5, v5);

            Merge (baseList, mergeList);
            CheckElements (ti, "Test8", baseList, v1, v2, v3, v4);
        }
        /// <summary>
        /// A 5 already in the base stays although the filter rejects it, since the expected 1..6
        /// shows the filter only applies to elements coming from the merge list.
        /// </summary>
        private void RunTest9 (TestInfraStructure ti) {
            baseList.Clear ();
            mergeList.Clear ();
            baseList.AddMany (v1, v3, v4, v5, v6);
            mergeList.AddMany (v1, v1, v2, v3, v4, v4, v5, v5);

            Merge (baseList, mergeList);
            CheckElements (ti, "Test9", baseList, v1, v2, v3, v4, v5, v6);
        }

        /// <summary>
        /// Mischt die übergebene Listen zusammen
        /// </summary>
        private ArrayList Merge (ArrayList list1, ArrayList list2) {
            // The third argument decides which merge-list elements may be added and is false only
            // for 5. The fourth compares two boxed ints and returns negative, zero or positive,
            // like int.CompareTo.
            ArrayListExtensions.MergeSortedLists (list1, list2,
                val => (int)val != 5,
                 (val1, val2) => ((int)val1).CompareTo ((int)val2),
                 null);
            // list1 is changed in place; callers ignore this return value and read baseList
            // directly.
            return list1;
        }
        /// <summary>
        /// Prüft, ob eine Liste die übergeben Werte enthält
        /// </summary>
        /// <param name="ti"></param>
        /// <param name="msg"></param>
        /// <param name="resultList"></param>
        /// <param name="items"></param>
        private void CheckElements (TestInfraStructure ti, string msg, ArrayList resultList, params object[] items) {
            // This copy is used only to format the expected values in the messages.
            ArrayList expList = new ArrayList (items);
            // A wrong count is logged, but the order is still compared below, as far as both lists go.
            if (resultList.Count != items.Length) {
                ti.LogError (this,
                   "{0}: Die erzeugte Liste enthält {1} anstatt {2} Elemente\n"
                    + "Merge-Liste   {3}, Erwart. Liste {4}",
                    msg, resultList.Count, items.Length,
                    resultList.ConvertToString (), expList.ConvertToString ());
            }
            // The loop stops at the shorter list, so a count mismatch logged above cannot cause an
            // index out of range.
            for (int i = 0; i < resultList.Count && i < items.Length; i++) {
                if ((int)resultList[i] != (int)items[i]) {
                    ti.LogError (this,
                        "{0}: Die Wertreihenfolge stimmt nicht:\n"
                        + "Merge-Liste   {1}, Erwart. Liste {2}",
                        msg, resultList.ConvertToString (), expList.ConvertToString ());
                    // Only the first order mismatch is logged per case, instead of one message for
                    // every later element.
                    return;
                }
            }
        }

        /// <summary>
        /// TestName (wird für die Testausgabe benötigt)
        /// </summary>
        public string TestName {
            get {
                // This fixed name labels this test in the output.
                return "ArrayListMerge";
            }
        }

        /// <summary>
        /// Bereitet den Test vor
        /// </summary>
        public void PrepareTest (TestInfraStructure ti) {
        }

        /// <summary>
        /// Räumt hinter sich auf
        /// </summary>
        public void CleanTest (TestInfraStructure ti) {
        }

        #endregion
    }
}
