/*
 * Sums the play time of CsPlayTime entries per user over date ranges and returns per-day totals.
 * Each range is widened to whole days: its start to that day's midnight, and an end date, where
 * given, to the following midnight. Elements are cast to CsPlayTime in each loop, so the
 * collection must hold only that type. GetLastEntryFromToday also relies on entries being stored
 * in date order.
 */
using System;
using System.Collections;
using System.Xml.Serialization;

namespace GallaRen.Data
{
	/// <summary>
    /// Diese Klasse ist eine Kollektion von CsPlayTime-Objekten
    /// </summary>
    [Serializable]
	public class CsPlayTimeCollection
        : CsPlayDataCollectionBase
	{
        public CsPlayTimeCollection()
            : base()
        {
        }

        public TimeSpan GetPlayTime(String UserID)
        {
            // Now minus (Now minus 1 January 1980) lands on that day again, so this covers all
            // entries dated from then on.
            return GetPlayTime(UserID, DateTime.Now - new DateTime(1980, 1, 1));
        }

        public TimeSpan GetPlayTime(String UserID, TimeSpan Since)
        {
            // Example: a span of one day at 15:00 starts at 15:00 yesterday, which the next
            // overload moves back to yesterday's midnight.
            return GetPlayTime(UserID, DateTime.Now - Since);
        }

        public TimeSpan GetPlayTime(String UserID, DateTime Since)
        {
            TimeSpan result = TimeSpan.Zero;
            // The cutoff is the midnight that begins the day of Since.
            Since = Since.Date;
            foreach (CsPlayTime data in this)
                if (data.Date >= Since && data.UserID == UserID)
                    result += data.Duration;
            return result;
        }

        /// <summary>
        ///  gibt das letzte Datum des heutigen Tages zurück
        /// </summary>
        public CsPlayTime GetLastEntryFromToday(String UserID)
        {
            DateTime today = DateTime.Today;
            // Walks backward and returns the newest entry of UserID dated today, or null.
            for (Int32 i = this.Count - 1; i >= 0; i--)
            {
                CsPlayTime data = (CsPlayTime)this[i];
                if (data.UserID == UserID)
                {
                    if (data.Date.Date == today)
                        return data;
                }

                // The first entry of any user dated before today ends the scan, since in date
                // order nothing further back can be from today.
                if (data.Date < today)
                    break;
            }
            return null;
        }

        public TimeSpan GetPlayTime(String UserID, DateTime StartDatum, DateTime EndeDatum)
        {
            TimeSpan Time = TimeSpan.Zero;
            StartDatum = StartDatum.Date;
            // The end is the following midnight; an entry at exactly that moment belongs to the next
            // day, as in GetPlayDates.
            EndeDatum = EndeDatum.Date.AddDays(1);

            foreach (CsPlayTime Entry in this)
                if ((Entry.Date >= StartDatum) && (Entry.Date < EndeDatum))
                    if (Entry.UserID == UserID || UserID == null)
                        Time += Entry.Duration;

            return Time;
        }

        public Hashtable GetPlayDates(String UserId, DateTime StartDatum, DateTime EndeDatum)
        {
            StartDatum = StartDatum.Date;
            EndeDatum = EndeDatum.Date.AddDays(1);
            // Keys are days as DateTime at midnight and values their summed TimeSpan; days without
            // play get no key. Unlike GetPlayTime with an end date, a null UserId is no wildcard
            // here.
            Hashtable hash = new Hashtable();

            foreach (CsPlayTime Entry in this)
            {
                DateTime date = Entry.Date.Date;
                if (date >= StartDatum && date < EndeDatum && Entry.UserID == UserId)
                {
                    if (!hash.ContainsKey(date))
                        hash[date] = TimeSpan.Zero;
                    hash[date] = ((TimeSpan)hash[date]) + Entry.Duration;
                }
            }
            return hash;
        }
	}
}
