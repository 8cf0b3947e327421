/*
 * Extension helpers for List<T> and IEnumerable<T> that cover appending several lists, adding
 * without duplicates, summing and averaging through a numeric helper, converting, filtering by
 * keys, finding by name, reordering, shuffling, random picks and joining to strings. Some helpers
 * change the list in place, such as adding, moving, removing and shuffling. The others read the
 * list and return a value or a new list. Methods that take a GetValueDelegate call it once per
 * item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace LorroMex.Helper
{
    public static class List
    {
        /// <summary>
        /// Appends each inner list in order and skips null entries, then returns the target list
        /// for chaining. The array overload below works the same way.
        /// </summary>
        public static List<T> AddRange<T>(this List<T> list, List<List<T>> listsToAdd)
        {
            foreach(List<T> listToAdd in listsToAdd)
            {
                if(listToAdd == null)
                    continue;

                list.AddRange(listToAdd);
            }
            return list;
        }
        
        public static List<T> AddRange<T>(this List<T> list, List<T>[] listsToAdd)
        {
            foreach (List<T> listToAdd in listsToAdd)
            {
                if (listToAdd == null)
                    continue;

                list.AddRange(listToAdd);
            }
            return list;
        }

        public static void AddRangeIfNew<T>(this List<T> list, List<T> items)
        {

            // Each item is checked against the list including items added earlier in this loop, so
            // an item repeated within items is added only once.
            foreach (T item in items)
                AddIfNew<T>(list, item);
        }

        public static bool AddIfNew<T>(this List<T> list, T item)
        {
            // The entries' own Equals decides what counts as already present. The method returns
            // false when nothing was added.
            if (list.Exists(delegate(T i) { return i.Equals(item); }))
                return false;

            list.Add(item);
            return true;
        }

        public delegate TRet GetValueDelegate<TListEntry, TRet> (TListEntry listEntry);


        public static TRet Avg<TSource, TRet>(this IEnumerable<TSource> source, GetValueDelegate<TSource, TRet> getValue)
          where TRet : struct, IComparable<TRet>
        
        {
            if (getValue == null)
                throw new ArgumentException("Es wurde keine getValue-Methode übergeben!");


            // This works only for a TRet for which FmNumeric implements IFmNumeric. Any other type
            // fails this cast with an InvalidCastException at run time.
            IFmNumeric<TRet> numeric = (IFmNumeric<TRet>)(object)new FmNumeric();

            // The count is kept in TRet so that Divide receives a sum and a count of the same
            // type. For example, values 2, 4 and 6 give a sum of 12 and a count of 3, which leads
            // to Divide(12, 3).
            TRet count = numeric._0;
            TRet sum = numeric._0;

            foreach(TSource sourceItem in source)
            {
                sum = numeric.Add(getValue(sourceItem), sum);
                count = numeric.Add(count, numeric._1);
            }

            return numeric.Divide(sum, count);
        }

        public static TRet Sum<TSource, TRet>(this IEnumerable<TSource> source, GetValueDelegate<TSource, TRet> getValue)
         where TRet : struct, IComparable<TRet>
        {
            if (getValue == null)
                throw new ArgumentException("Es wurde keine getValue-Methode übergeben!");


            IFmNumeric<TRet> numeric = (IFmNumeric<TRet>)(object)new FmNumeric();

            TRet sum = numeric._0;

            foreach (TSource sourceItem in source)
            {
                sum = numeric.Add(getValue(sourceItem), sum);
            }

            return sum;
        }

        /// <summary>
        /// Erzeugt eine neue Liste mit Items des konvertierten Typs.
        /// </summary>
        public static List<ConvertedT> CreateConvertedList<T, ConvertedT>(this List<T> list)
            where T : class
            where ConvertedT : class
        {
            List<ConvertedT> convertedList = new List<ConvertedT>();
            
            foreach(T listItem in list)
            {
                // The as cast yields null for items that are not a ConvertedT, so the new list
                // keeps the source's length and positions, with nulls where a conversion failed.
                convertedList.Add(listItem as ConvertedT);
            }

            return convertedList;
        }

        public static List<TResult> CreateTransformedList<T, TResult>(this List<T> list, GetValueDelegate<T, TResult> getValue)
        {
            
            if (getValue == null)
                throw new ArgumentNullException("Die getValue-Methode darf nicht null sein.");

            List<TResult> transformedList = new List<TResult>();

            foreach(T item in list)
            {
                TResult transformedValue = getValue(item);

                // Null results are dropped, so the result can be shorter than the source. For a
                // value-type TResult this check never matches.
                if (transformedValue == null)
                    continue;
                transformedList.Add(transformedValue);
            }

            return transformedList;
        }

        public static List<T> FindFromKeys<T, TKey>(this List<T> list, List<TKey> keys, GetValueDelegate<T, TKey> getKey)
        {
            if (getKey == null)
                throw new ArgumentNullException("Die getKey-Methode darf nicht null sein.");

            List<T> foundItems = new List<T>();

            foreach (T item in list)
            {
                TKey itemKey = getKey(item);
                // An item is kept when any non-null key equals its key. The result keeps the
                // source list's order, and each item scans the whole key list.
                if (keys.Exists(delegate(TKey keyToCheck) { return keyToCheck != null && keyToCheck.Equals(itemKey); }))
                    foundItems.Add(item);
            }

            return foundItems;
        }

        public static List<T>[] CreateListArray<T>(int numLists)
        {
            // An array created this way holds only null references, so each slot is given its own
            // empty list.
            List<T>[] lists = new List<T>[numLists];
            for (int n = 0; n < numLists; n++)
                lists[n] = new List<T>();
            return lists;
        }

        public delegate string GetStringValueDelegate<TListEntry>(TListEntry item);

        public static T FindByName<T>(this List<T> list, string name)
        {
            return list.FindByName(name, null);
        }

        public static T FindByName<T>(this List<T> list, string name, GetStringValueDelegate<T> getString)
        {
            // With a delegate, the item's string comes from that delegate; without one, the item's
            // ToString is compared. The comparison is exact and case-sensitive, and Find returns
            // the first match or default(T).
            if (getString != null)
                return list.Find(delegate(T o) { return getString(o) == name; });

            return list.Find(delegate(T o) { return o.ToString() == name; });
        }

        public static T FindByNameOrFirstOne<T>(this List<T> list, string name)
            where T: class
        {
            return list.FindByNameOrFirstOne(name, null);
        }

        public static T FindByNameOrFirstOne<T>(this List<T> list, string name, GetStringValueDelegate<T> getString)
            where T : class
        {
            if (list == null || list.Count == 0)
                return null;

            T foundItem = list.FindByName(name, getString);

            // A name that matches nothing falls back to the first item. Null is returned directly
            // only for a null or empty list.
            if (foundItem == null)
                foundItem = list[0];

            return foundItem;
        }

        public static void MoveItemToPosition<T>(this List<T> list, T item, int newPos)
        {

            if (item == null)
                return;

            int oldIdx = list.IndexOf(item);
            if (oldIdx < 0)
                return;

            // newPos counts positions in the list after the item has been removed. For example,
            // moving a in [a, b, c, d] to 2 gives [b, c, a, d]. A newPos above the shortened count
            // makes Insert throw an ArgumentOutOfRangeException.
            list.RemoveAt(oldIdx);
            list.Insert(newPos, item);
        }

        public static void MoveItemToSamePosition<T>(this List<T> list, T item, List<T> listToGetThePositionFrom, T itemToGetThePositionFrom)
        {
            if (item == null || itemToGetThePositionFrom == null)
                return;

            // The index is read from the other list and applied to this one, so the item takes the
            // position its counterpart holds there.
            int pos = listToGetThePositionFrom.IndexOf(itemToGetThePositionFrom);
            if (pos < 0)
                return;

            list.MoveItemToPosition(item, pos);
        }

        public static void MoveItemTowardsBeginning<T>(this List<T> list, T item)
        {

            if (item == null)
                return;

            int idx = list.IndexOf(item);
            // Index 0 means the item is already first and -1 means it was not found; in both cases
            // the list stays unchanged.
            if (idx <= 0)
                return;

            list.RemoveAt(idx);
            list.Insert(idx - 1, item);
        }

        public static void MoveItemTowardsEnd<T>(this List<T> list, T item)
        {
            if (item == null)
                return;

            int idx = list.IndexOf(item);
            if (idx < 0 || idx >= list.Count - 1)
                return;

            list.RemoveAt(idx);
            list.Insert(idx + 1, item);
        }

        public static void Remove<T>(this List<T> fromList, List<T> itemsToRemove)
        {
            if (itemsToRemove == null)
                return;

            foreach (T item in itemsToRemove)
                fromList.Remove(item);
        }

        public static void Scramble<T>(this List<T> list)
        {
            // Items are drawn one at a time from the shrinking list and then put back in the order
            // drawn, so the same list instance ends up shuffled.
            List<T> shuffled = new List<T>();
            while (list.Count > 0)
            {
                int idx = FmRandom.Next(0, list.Count);
                shuffled.Add(list[idx]);
                list.RemoveAt(idx);
            }
            list.AddRange(shuffled);
        }

        public static T GetRandom<T>(this List<T> list)
            where T:class
        {
            if (list.Count == 0)
                return null;

            return list[FmRandom.Next(0, list.Count)];
        }

        public static List<T> GetRandom<T>(this List<T> list, int anzahl)
            where T : class
        {
            // Picks without repeats by drawing from a copy of the list. Asking for more items than
            // the list holds returns all of them in random order, and a count of zero or less
            // returns an empty list.
            List<T> copyList = new List<T>(list);
            List<T> randomList = new List<T>();

            for (int i = 0; i < anzahl; i++)
            {
                if (copyList.Count == 0)
                    break;

                T item = copyList[FmRandom.Next(0, copyList.Count)];
                copyList.Remove(item);
                randomList.Add(item);
            }
            return randomList;
        }

        

        public static string ToReverseString<T>(this List<T> list, string separator)
        {
            StringBuilder builder = new StringBuilder(string.Empty);

            bool notFirst = false;
            for (int i = list.Count - 1; i >= 0; --i)
            {
                // The separator goes before every item except the first one appended, which here
                // is the list's last item.
                if (notFirst != false)
                    builder.Append(separator);
                notFirst = true;
                builder.Append(list[i].ToString());
            }


            return builder.ToString();
        }

       /// <summary>
       /// List&lt;T&gt; has an instance Equals(object), which is chosen over this extension when
       /// the call is written as list1.Equals(list2), so this extension has to be called through
       /// the static class name. Order is ignored: the counts must match, and each item of list1
       /// must be contained in list2.
       /// </summary>
       public static bool Equals<T>(this List<T> list1, List<T> list2)
       {
           if (list1.Count != list2.Count)
                    return false;

           foreach (T item in list1)
           {
               if (!list2.Contains(item))
                   return false;
           }

           return true;
       }

        public static string ToString<T>(this List<T> list, string separator)
       {
           StringBuilder builder = new StringBuilder(string.Empty);

           bool notFirst = false;
           foreach (T item in list)
           {
               // A null separator joins the items with nothing between them.
               if (notFirst != false && separator != null)
                   builder.Append(separator);
               notFirst = true;
               builder.Append(item.ToString());
           }
           

           return builder.ToString();
       }

      


    }
    
}
