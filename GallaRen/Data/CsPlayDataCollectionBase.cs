/*
 * Holds play results of type CsPlayDataBase in an untyped ArrayList and answers per-user,
 * per-variation queries over them: counts, success percentages, newest and first entries,
 * highscore lists, and per-day or per-period aggregates for statistics charts. Most queries filter
 * entries through the entry's own Check, CheckUser, CheckVariation and CheckSuccess methods and
 * rank them with CompareTo, so the meaning of bigger or better comes from the entry type. Backward
 * scans treat the end of the list as its newest end, so their results depend on entries being
 * appended in date order. Averaging and maximum methods build new objects through GetResultObject
 * or Clone, while the highscore and lookup methods hand out the stored instances themselves.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using GallaRen.Config;
using LorroMex.Helper;

namespace GallaRen.Data
{
    /// <summary>
    /// Diese Klasse ist eine Kollektion von CsPlayDataBase-Objekten
    /// </summary>
    [Serializable]
    public class CsPlayDataCollectionBase
        : ArrayList
    {
        public CsPlayDataCollectionBase()
            : base()
        {
        }

        /// <summary>
        /// Counts the entries of one user and variation over the whole history by passing
        /// CsStatConst.SinceEver on to the narrower overloads.
        /// </summary>
        public Int32 GetNumEntries(String userID, Int32 variationId)
        {
            return GetNumEntries(userID, variationId, CsStatConst.SinceEver);
        }

        /// <summary>
        /// The start is measured back from the current moment, not from midnight: a Since of one
        /// day at 15:00 counts entries from 15:00 yesterday on.
        /// </summary>
        public Int32 GetNumEntries(String UserID, Int32 variationId, TimeSpan Since)
        {
            return GetNumEntries(UserID, variationId, DateTime.Now - Since);
        }

        /// <summary>
        /// Counts all results, successful or not, with level -1 passed on.
        /// </summary>
        public Int32 GetNumEntries(String UserID, Int32 variationId, DateTime Since)
        {
            return GetNumEntries(UserID, variationId, Since, false, -1);
        }

        /// <summary>
        /// Fills in CsStatConst.UntilEver as the end of the range; every shorter overload ends up
        /// here.
        /// </summary>
        public Int32 GetNumEntries(String userID, Int32 variationId, DateTime since, Boolean onlySuccessful, int level)
        {
            return GetNumEntries(userID, variationId, since, CsStatConst.UntilEver, onlySuccessful, level);
        }

        // based on results
        public Int32 GetNumEntries(String userID, Int32 variationId, DateTime from, DateTime until, Boolean onlySuccessful, Int32 level)
        {
            // Each entry decides for itself, through Check, whether it matches variation, user,
            // success flag, level and date range; an empty collection gives 0.
            Int32 count = 0;
            this.ForEach(entry =>
            {
                if (entry.Check(variationId, userID, onlySuccessful, level, from, until))
                    count++;
            });

            return count;
        }

        /// <summary>
        /// Callback for ForEach, which receives each element already cast to CsPlayDataBase.
        /// </summary>
        private delegate void ForEachPlayDataDelegate(CsPlayDataBase entry);

        /// <summary>
        /// Walks the list by index in stored order; an element that is not a CsPlayDataBase makes
        /// the cast throw InvalidCastException.
        /// </summary>
        private void ForEach(ForEachPlayDataDelegate runThrough)
        {
            for (Int32 i = 0; i < this.Count; i++)
                runThrough((CsPlayDataBase)this[i]);
        }

        // based on days
        public Int32 GetNumEntries()
        {
            // Counts every stored entry, regardless of user, variation or date.
            return this.Count;
        }

        /// <summary>
        /// Prozentsatz überstandener Spiele überhaupt
        /// </summary>
        public float GetPercentSuccessfulEntries(String userID, int variationId)
        {
            return GetPercentSuccessfulEntries(userID, variationId, CsStatConst.SinceEver);
        }

        /// <summary>
        /// Prozentsatz überstandener Spiele im angegebenen Zeitraum
        /// </summary>
        public float GetPercentSuccessfulEntries(String userID, int variationId, TimeSpan since)
        {
            return GetPercentSuccessfulEntries(userID, variationId, DateTime.Now - since);
        }

        /// <summary>
        /// Prozentsatz überstandener Spiele ab angegebenen Datum
        /// </summary>
        public float GetPercentSuccessfulEntries(String userID, int variationId, DateTime from)
        {
            return GetPercentSuccessfulEntries(userID, variationId, from, CsStatConst.UntilEver);
        }

        public float GetPercentSuccessfulEntries(String userID, int variationId, DateTime from, DateTime until)
        {
            // Two full passes over the list, first all matching results and then only the
            // successful ones, both held as float so the division below keeps fractions.
            float total = this.GetNumEntries(userID, variationId, from, until, false, -1);
            float successfulOnes = this.GetNumEntries(userID, variationId, from, until, true, -1);

            // With no matching entries the result is 0, the same value as when none of them
            // succeeded.
            if (total == 0)
                return 0;

            // Example: 3 successful out of 8 entries gives 3 * 100 / 8 = 37.5.
            return (successfulOnes * 100) / total;
        }

        /// <summary>
        /// Zeit seit dem letzten gespeicherten Datensatz
        /// </summary>
        public TimeSpan GetNotPlayedDuration(String UserID, int variationId)
        {
            // Uses the last matching entry in list order as the newest one.
            CsPlayDataBase newestEntry = GetNewestSavedPlayData(UserID, variationId);

            // No entry for this user and variation yields TimeSpan.Zero, the same value as an
            // entry saved right now.
            if (newestEntry == null)
                return TimeSpan.Zero;

            return DateTime.Now - newestEntry.Date;
        }

        public CsPlayDataBase GetNewestSavedPlayData(String UserID, int variationId)
        {
            // Scans from the end, so among several matching entries the one stored last wins; null
            // if none match.
            for (Int32 i = this.Count - 1; i >= 0; i--)
            {
                CsPlayDataBase data = (CsPlayDataBase)this[i];

                if (data.CheckUser(UserID) && data.CheckVariation(variationId))
                {
                    return data;
                }
            } return null;
        }

        /// <summary>
        /// zaehlt rueckwaerts bis sich level oder successful aendern
        /// </summary>
        public Int32 GetNumberOfLastLevelResults(String UserID, int variationId, Int32 Level, Boolean Successful)
        {
            // Entries of other users or variations are skipped without ending the run; only a
            // matching entry with a different level or success flag stops it.
            Int32 count = 0;

            for (Int32 i = this.Count - 1; i >= 0; i--)
            {
                CsPlayDataBase data = (CsPlayDataBase)this[i];

                if (data.CheckUser(UserID) && data.CheckVariation(variationId))
                {
                    // Example: newest matching entries level 4 successful, level 4 successful,
                    // then level 3; for Level 4 and Successful true the count is 2. If the newest
                    // matching entry already differs, the result is 0.
                    if (data.Level != Level || data.Successful != Successful)
                        break;

                    count++;
                }
            } 

            return count;
        }

        /// <summary>
        /// gibt den letzten erfolgreichen Datentisatz zurück
        /// </summary>
        public CsPlayDataBase GetNewestSuccessfulPlayData(String userID, int variationId)
        {
            // Same backward scan as GetNewestSavedPlayData, limited to successful entries.
            for (Int32 i = this.Count - 1; i >= 0; i--)
            {
                CsPlayDataBase data = (CsPlayDataBase)this[i];

                if (data.Successful && data.CheckUser(userID) && data.CheckVariation(variationId))
                    return data;
            }
            return null;
        }

        /// <summary>
        /// Gibt den ersten Datensatz zurück
        /// </summary>
        public CsPlayDataBase GetFirstPlayData(String UserID, int variationId)
        {
            // Forward scan: returns the first matching entry in list order, or null.
            for (Int32 i = 0; i < this.Count; i++)
            {
                CsPlayDataBase data = (CsPlayDataBase)this[i];

                if (data.CheckUser(UserID) && data.CheckVariation(variationId))
                {
                    return data;
                }
            } return null;
        }

        /// <summary>
        /// gibt den ersten erfolgreichen Datentisatz zurück
        /// </summary>
        public CsPlayDataBase GetFirstSuccessfulPlayData(String UserID, int variationId)
        {
            for (Int32 i = 0; i < this.Count; i++)
            {
                CsPlayDataBase data = (CsPlayDataBase)this[i];

                if (data.Successful && data.CheckUser(UserID) && data.CheckVariation(variationId))
                {
                    return data;
                }
            } return null;
        }

        public Int32 GetNumSuccessfulEntries(String userID, DateTime since)
        {
            // Counts successful results of all variations through CsGameVariation.AllVariationsId,
            // at level -1 and up to CsStatConst.UntilEver.
            return this.GetNumEntries(userID, CsGameVariation.AllVariationsId, since, true, -1);
        }

        public void DeleteUser(String userID)
        {
            // Removes from the end so that RemoveAt never shifts an index the loop still has to
            // visit.
            for (Int32 i = this.Count - 1; i >= 0; i--)
                if (((CsPlayDataBase)this[i]).UserID == userID)
                    this.RemoveAt(i);
        }

        public void ChangeUserId(String orgId, String newId)
        {
            // Changes the stored entries in place; entries with any other UserID stay untouched.
            this.ForEach(delegate(CsPlayDataBase result)
            {
                if (result.UserID == orgId)
                    result.UserID = newId;
            });
        }

        #region Highscore List

        public CsPlayDataBase GetSmallestPlayData(String UserID, int variationId, Boolean onlySuccess)
        {
            // The seed is the first matching entry in list order; without one the method returns
            // null and skips the scan.
            CsPlayDataBase smallestEntry = null;

            if (onlySuccess)
                smallestEntry = GetFirstSuccessfulPlayData(UserID, variationId);
            else
                smallestEntry = GetFirstPlayData(UserID, variationId);

            if (smallestEntry == null)
                return null;

            // Only a strictly smaller entry by CompareTo replaces the current one, so among equal
            // smallest entries the earliest in the list is returned.
            foreach (CsPlayDataBase entry in this)
                if (entry.CheckUser(UserID) && entry.CheckSuccess(onlySuccess) && entry.CheckVariation(variationId))
                    if (entry.CompareTo(smallestEntry) < 0)
                        smallestEntry = entry;

            return smallestEntry;
        }

        public CsPlayDataBase GetBiggestPlayData(String UserID, int variationId, Boolean onlySuccess)
        {
            // Mirror of GetSmallestPlayData: seeded the same way, and among equal biggest entries
            // the earliest one is kept.
            CsPlayDataBase biggestEntry = null;

            if (onlySuccess)
                biggestEntry = GetFirstSuccessfulPlayData(UserID, variationId);
            else
                biggestEntry = GetFirstPlayData(UserID, variationId);

            if (biggestEntry == null)
                return null;

            foreach (CsPlayDataBase entry in this)
                if (entry.CheckUser(UserID) && entry.CheckSuccess(onlySuccess) && entry.CheckVariation(variationId))
                    if (entry.CompareTo(biggestEntry) > 0)
                        biggestEntry = entry;

            return biggestEntry;
        }

        /// <summary>
        /// gibt die besten levellänger oder dauer Datensätze in der Sammlung aus
        /// </summary>
        public CsPlayDataCollectionBase GetHighscores(String UserID, int variationId, Boolean onlySuccess)
        {
            // DateTime.MinValue as start date lets every date pass the filter.
            return GetHighscores(UserID, variationId, DateTime.MinValue, onlySuccess);
        }

        /// <summary>
        /// gibt die besten levellänger oder dauer Datensätze in der Sammlung aus
        /// </summary>
        public CsPlayDataCollectionBase GetHighscores(String userID, int variationId, DateTime startDate, Boolean onlySuccess)
        {
            CsPlayDataCollectionBase newResults = new CsPlayDataCollectionBase();
            CsPlayDataCollectionBase results = new CsPlayDataCollectionBase();

            // Collects matching entries at level -1; Sort then orders them ascending by their own
            // CompareTo.
            foreach (CsPlayDataBase entry in this)
                if (entry.Check(variationId, userID, onlySuccess, -1, startDate))
                    results.Add(entry);
            results.Sort();

            // Copies from the end, so the result runs from biggest to smallest and stops at
            // HighscoreListSize entries; with 12 matches and a size of 10, indices 11 down to 2
            // are copied and the two smallest drop out.
            for (Int32 i = results.Count - 1; i >= 0 && newResults.Count < CsApplicationConfig.Data.HighscoreListSize; i--)
                newResults.Add(results[i]);

            // The returned collection holds the stored entry objects, not copies.
            return newResults;
        }

        // gibt zurück ob entry in highscore list is
        public Boolean IsOnHighscoreList(String userID, CsPlayDataBase result, int variationId, Boolean onlySuccess)
        {
            // GetHighscoreIndex yields -1 when the entry is not among the kept highscores.
            return GetHighscoreIndex(userID, result, variationId, onlySuccess) >= 0;
        }

        public Int32 GetHighscoreIndex(String userID, CsPlayDataBase entry, int variationId, Boolean onlySuccess)
        {
            // Builds the list over the whole history and finds the entry by IndexOf, which goes
            // through the entry's Equals; index 0 is the best entry.
            return GetHighscores(userID, variationId, onlySuccess).IndexOf(entry);
        }

        /// <summary>
        /// gibt zurück ob genug Daten vorliegen um Highscoreliste anzuzeigen
        /// </summary>
        public Boolean EnoughEntriesToShowTheHighscoreList(String userID, int variationId, Boolean onlySuccess)
        {
            // Counts only entries that made it into the highscore list, so the count never exceeds
            // HighscoreListSize.
            return GetHighscores(userID, variationId, onlySuccess).Count
                >= CsApplicationConfig.Data.NumGamesBeforeHighscore;
        }
        #endregion

        #region Statistikdiagramm
        /// <summary>
        /// gibt den Mittelwert der Ergebnisse des Tages Date aus
        /// </summary>
        public CsPlayDataBase GetMiddleValue(DateTime Date, int variationId, String UserID, Boolean onlySuccess)
        {
            Int32 count = 0;
            CsPlayDataBase value = null;

            foreach (CsPlayDataBase result in this)
            {
                // The accumulator is an empty object of the first element's type, created even if
                // that element does not match; an empty collection therefore returns null.
                if (value == null)
                    value = result.GetResultObject();

                if (result.CheckUser(UserID))
                    if (result.Date.Date == Date.Date && result.CheckVariation(variationId) && result.CheckSuccess(onlySuccess))
                    {
                        // Add sums the matching result into the accumulator, and count feeds the
                        // Div below that turns the sum into a mean.
                        value.Add(result); count++;
                    }
            }
            if (value == null)
                return null;

            value.Div(count);
            // The returned object carries the requested day and user, not those of any stored
            // entry.
            value.Date = Date;
            value.UserID = UserID;
            return value;
        }

        /// <summary>
        /// gibt den Maximalwert des Tages date zurück
        /// </summary>
        public CsPlayDataBase GetMaxValue(DateTime date, String userID, int variationId, Boolean onlySuccess)
        {
            CsPlayDataBase maxValue = null;

            foreach (CsPlayDataBase result in this)
            {
                if (result.CheckUser(userID))
                    if (result.Date.Date == date.Date && result.CheckSuccess(onlySuccess) && result.CheckVariation(variationId))
                        if (((maxValue == null) || (maxValue.CompareTo(result) < 0)))
                        {
                            maxValue = result.Clone();
                            // Date is set to the date argument including its time of day.
                            maxValue.Date = date;
                            maxValue.UserID = result.UserID;
                        }
            }

            return maxValue;
        }

        public CsPlayDataBase GetMaxValueInPeriod(DateTime since, String UserID, int variationId, Boolean onlySuccess)
        {
            CsPlayDataBase maxValue = null;

            foreach (CsPlayDataBase result in this)
            {
                if (result.CheckUser(UserID))
                    if (result.Date.Date >= since.Date && result.CheckSuccess(onlySuccess) && result.CheckVariation(variationId))
                        if ((maxValue == null) || (maxValue.CompareTo(result) < 0))
                        {
                            maxValue = result.Clone();
                            // The clone is stamped with since, not with its own date.
                            maxValue.Date = since;
                            maxValue.UserID = result.UserID;
                        }
            }

            return maxValue;
        }
        #endregion

        public CsPlayDataBase GetValueForLevelComputing(string userID, int variationId, out Int32 successPercent)
        {
            // successPercent stays 0 whenever null is returned.
            successPercent = 0;
            CsPlayDataBase result = GetNewestSavedPlayData(userID, variationId);
            if (result == null)
                return null;

            // Prozentsatz erfüllter bei letzter Runde
            successPercent = (Int32)this.GetPercentSuccessfulEntries(userID, variationId, result.Date.Date);
            return result;
        }

        #region Aggegated value
        public CsPlayDataCollectionBase GetMiddleValues(Int32 variation, String userId, DateTime startDate, EFmResultCollectMode mode, Boolean onlySuccess)
        {
            // Groups matching results into buckets keyed by GetDateKey(mode); the SortedDictionary
            // yields the buckets in ascending key order.
            SortedDictionary<Int32, CsPlayDataBase> buckets = new SortedDictionary<Int32, CsPlayDataBase>();
            foreach (CsPlayDataBase result in this)
                if (result.Check(variation, userId, onlySuccess, -1, startDate, CsStatConst.UntilEver))
                {
                    Int32 key = result.GetDateKey(mode);

                    CsPlayDataBase entry = null;
                    // selbst wenn vorhanden noch ein Datum drauf!
                    if (!buckets.ContainsKey(key))
                    {
                        // A new bucket starts as an empty result object of the entry's type, with
                        // Counter 1 for its first member.
                        entry = result.GetResultObject();
                        buckets.Add(key, entry);
                        entry.Counter = 1;
                    }
                    else
                    {
                        entry = buckets[key];
                        entry.Counter++;
                    }

                    // Overwritten for every member, so each bucket ends up with the date of its
                    // last member in list order.
                    entry.Date = result.Date;
                    entry.UserID = userId;
                    entry.Mode = mode;
                    // Add sums the result into the bucket object.
                    entry.Add(result);
                }

            CsPlayDataCollectionBase newResults = new CsPlayDataCollectionBase();
            foreach (CsPlayDataBase entry in buckets.Values)
            {
                // Div by Counter turns each sum into a mean: three results in one bucket are
                // summed, then divided by 3.
                entry.Div(entry.Counter);
                newResults.Add(entry);
            }
            return newResults;
        }

        internal CsPlayDataCollectionBase GetIndividualAggregatedValues(Int32 variation, String userId,
            DateTime startDate, EFmResultCollectMode mode, Boolean onlySuccess,
            List<CsResultDescription> valueDescription)
        {
            // Same bucketing as GetMiddleValues, but members are merged through
            // CombineForAggregation and closed through FinishAggregation, both of which receive
            // valueDescription.
            SortedDictionary<Int32, CsPlayDataBase> buckets = new SortedDictionary<Int32, CsPlayDataBase>();
            foreach (CsPlayDataBase result in this)
                if (result.Check(variation, userId, onlySuccess, -1, startDate, CsStatConst.UntilEver))
                {
                    Int32 key = result.GetDateKey(mode);

                    CsPlayDataBase entry = null;
                    // selbst wenn vorhanden noch ein Datum drauf!
                    if (!buckets.ContainsKey(key))
                    {
                        entry = result.GetResultObject();
                        buckets.Add(key, entry);
                        entry.Counter = 1;
                    }
                    else
                    {
                        entry = buckets[key];
                        entry.Counter++;
                    }
                    
                    entry.Date = result.Date;
                    entry.UserID = userId;
                    entry.Mode = mode;
                    entry.CombineForAggregation(result, valueDescription);
                }

            CsPlayDataCollectionBase newResults = new CsPlayDataCollectionBase();
            foreach (CsPlayDataBase entry in buckets.Values)
            {
                // FinishAggregation gets the number of members collected in this bucket.
                entry.FinishAggregation(entry.Counter, valueDescription);
                newResults.Add(entry);
            }
            return newResults;
        }       

        public CsPlayDataCollectionBase GetMaxValues(Int32 variation, string userId, DateTime startDate,
            EFmResultCollectMode mode, Boolean onlySuccess)
        {
            // Keeps the biggest result per date bucket by CompareTo, always as a clone, so stored
            // entries are never changed.
            SortedDictionary<Int32, CsPlayDataBase> buckets = new SortedDictionary<Int32, CsPlayDataBase>();
            foreach (CsPlayDataBase result in this)
                if (result.Check(variation, userId, onlySuccess, -1, startDate, CsStatConst.UntilEver))
                {
                    Int32 key = result.GetDateKey(mode);

                    CsPlayDataBase entry = null;
                    // selbst wenn vorhanden noch ein Datum drauf!
                    if (!buckets.ContainsKey(key))
                    {
                        // Unlike the averaging methods, a bucket starts as a full clone, so its
                        // Date stays the date of the kept maximum.
                        entry = result.Clone();
                        buckets.Add(key, entry);
                        entry.Counter = 1;
                    }
                    else
                    {
                        entry = buckets[key];
                        entry.Counter++;
                        // erhöhen wenn neuer Wert größer ist
                        if (entry.CompareTo(result) < 0)
                        {
                            // The bucket is replaced by a clone of the bigger result and the
                            // member count is carried over; on ties the earlier result stays.
                            buckets[key] = result.Clone();
                            buckets[key].Counter = entry.Counter;
                        }
                    }
                }

            CsPlayDataCollectionBase newResults = new CsPlayDataCollectionBase();
            // Values come out in ascending key order.
            newResults.AddRange(buckets.Values);
            return newResults;
        }
        #endregion

        internal void DeleteAllButThisUser(string userId)
        {
            // Backward removal as in DeleteUser, keeping only entries whose UserID equals userId.
            for (int i = this.Count - 1; i >= 0; i--)
                if ((this[i] as CsPlayDataBase).UserID != userId)
                    this.RemoveAt(i);
        }

        internal void ImportPlayData(CsPlayDataCollectionBase importPlayData, string userId)
        {
            // Merges importPlayData into this collection through MergeSortedLists with three
            // delegates; the first rewrites each imported entry's UserID to userId and returns
            // true.
            this.MergeSortedLists(importPlayData, delegate(Object entry)
                { ((CsPlayDataBase)entry).UserID = userId; return true; },
                delegate(Object item1, Object item2)
                {
                    CsPlayDataBase left = (CsPlayDataBase)item1;
                    CsPlayDataBase right = (CsPlayDataBase)item2;
                    // Orders by Date; on equal dates a left entry of another user sorts first,
                    // otherwise the two count as identical.
                    int result = left.Date.CompareTo(right.Date);
                    if (result != 0)
                        return result;
                    if (left.UserID != userId)
                        return -1;
                    return 0;
                }, delegate(Object item1, Object item2)
                {
                    return item1; // identisch, also nimm erstes Element
                });
        }
    }
}
