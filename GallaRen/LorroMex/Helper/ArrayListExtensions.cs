using System;
using System.Collections;

namespace LorroMex.Helper
{
    public static class ArrayListExtensions
    {
        /// <summary>
        /// Mischt die sortierte Liste mergeList in die sortierte Liste baseList ein (in place).
        /// Elemente, die der Filter ablehnt, werden übergangen; gleiche Elemente (compare == 0)
        /// werden nicht doppelt eingefügt, sondern durch selectEqual(Basis, neu) ersetzt
        /// (bei null bleibt das Basiselement).
        /// </summary>
        public static void MergeSortedLists(this ArrayList baseList, ArrayList mergeList,
            FilterDelegate filter, CompareDelegate compare, SelectEqualItemDelegate selectEqual)
        {
            int i = 0;
            foreach (object item in mergeList)
            {
                if (filter != null && !filter(item))
                    continue;
                while (i < baseList.Count && compare(baseList[i], item) < 0)
                    i++;
                if (i >= baseList.Count || compare(baseList[i], item) != 0)
                    baseList.Insert(i, item);
                else if (selectEqual != null)
                    baseList[i] = selectEqual(baseList[i], item);
            }
        }

        public static void AddMany(this ArrayList list, params object[] items)
        {
            list.AddRange(items);
        }

        public static string ConvertToString(this ArrayList list)
        {
            return string.Join(", ", list.ToArray());
        }
    }
}
