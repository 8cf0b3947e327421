/*
 * Computes holiday and season dates for the current year as static properties; each one reads the
 * year from DateTime.Today again on every access, and nothing is cached. The movable feasts derive
 * from Ostern by fixed day offsets, the Advent Sundays from VierterAdvent in whole weeks, and the
 * rest are fixed calendar days.
 */
using System;

namespace GallaRen.Controls {
    /// <summary>
    /// Fest- und Jahreszeitentage des laufenden Jahres
    /// </summary>
    public static class CsCalendar {
        static int Jahr { get { return DateTime.Today.Year; } }

        /// <summary>
        /// Ostersonntag nach der Gaußschen Osterformel (gregorianisch)
        /// </summary>
        public static DateTime Ostern {
            get {
                int a = Jahr % 19, b = Jahr / 100, c = Jahr % 100, d = b / 4, e = b % 4, f = (b + 8) / 25, g = (b - f + 1) / 3;
                int h = (19 * a + b - d - g + 15) % 30, i = c / 4, k = c % 4, l = (32 + 2 * e + 2 * i - h - k) % 7, m = (a + 11 * h + 22 * l) / 451;
                // tag holds month and day together: month = tag / 31, day = tag % 31 + 1. For
                // example, tag = 143 gives 143 / 31 = 4 and 143 % 31 = 19, so April 20; tag = 114
                // gives March 22.
                int tag = h + l - 7 * m + 114;
                return new DateTime(Jahr, tag / 31, tag % 31 + 1);
            }
        }
        public static DateTime Aschermittwoch { get { return Ostern.AddDays(-46); } }
        public static DateTime Karfreitag { get { return Ostern.AddDays(-2); } }
        public static DateTime Ostermontag { get { return Ostern.AddDays(1); } }
        public static DateTime Pfingstsonntag { get { return Ostern.AddDays(49); } }
        public static DateTime Pfingstmontag { get { return Ostern.AddDays(50); } }

        /// <summary>
        /// Der letzte Sonntag vor dem 25. Dezember
        /// </summary>
        public static DateTime VierterAdvent {
            get {
                // DayOfWeek counts Sunday as 0, so subtracting it steps back to the Sunday on or
                // before 24 December: a Wednesday (3) gives the 21st, and a Sunday gives the 24th
                // itself.
                DateTime d = new DateTime(Jahr, 12, 24);
                return d.AddDays(-(int)d.DayOfWeek);
            }
        }
        public static DateTime DritterAdvent { get { return VierterAdvent.AddDays(-7); } }
        public static DateTime ZweiterAdvent { get { return VierterAdvent.AddDays(-14); } }
        public static DateTime ErsterAdvent { get { return VierterAdvent.AddDays(-21); } }
        public static DateTime Nikolaus { get { return new DateTime(Jahr, 12, 6); } }
        public static DateTime Weihnachten { get { return new DateTime(Jahr, 12, 24); } }
        public static DateTime Sylvester { get { return new DateTime(Jahr, 12, 31); } }
        /// <summary>
        /// The season starts are fixed dates; they are not computed from the actual equinox or
        /// solstice.
        /// </summary>
        public static DateTime Fruehlingsanfang { get { return new DateTime(Jahr, 3, 20); } }
        public static DateTime Sommeranfang { get { return new DateTime(Jahr, 6, 21); } }
        public static DateTime Herbstanfang { get { return new DateTime(Jahr, 9, 23); } }
        public static DateTime Winteranfang { get { return new DateTime(Jahr, 12, 21); } }

        /// <summary>
        /// Only the date parts are compared, so any time of day on either argument is ignored.
        /// </summary>
        public static bool DateIsEqual(DateTime a, DateTime b) {
            return a.Date == b.Date;
        }
    }
}
