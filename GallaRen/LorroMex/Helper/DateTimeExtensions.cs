using System;

namespace LorroMex.Helper
{
	public static class DateTimeExtensions
	{
		public static string ToShortDateShortTimeString(this DateTime date)
		{
			return date.ToShortDateString() + " " + date.ToShortTimeString();
		}

		/// <summary>
		/// Sortierbar und ohne ':' , damit der Text in Dateinamen stehen kann.
		/// </summary>
		public static string ToSortableDateTimeString(this DateTime date)
		{
			return date.ToString("yyyy-MM-dd_HH-mm-ss");
		}

		/// <summary>
		/// Liegt das Datum mindestens so viele Kalendertage zurück? (DateTime.MinValue: immer)
		/// </summary>
		public static bool IsAtLeastNumDaysOld(this DateTime date, int days)
		{
			return (DateTime.Today - date.Date).TotalDays >= days;
		}

		public static bool IsAtLeastNumHoursOld(this DateTime date, int hours)
		{
			return (DateTime.Now - date).TotalHours >= hours;
		}
	}
}
