/*
 * Decides whether a restriction value holds at the current local time. None always passes.
 * Named-day values compare today with a date held by CsCalendar, and season values test ranges
 * between CsCalendar's season starts. Month, weekday and time-of-day values test fields of
 * DateTime.Now. GetRestrictionTable lists the enum names as rows of a one-column table.
 */
using System;
using System.Data;

using GallaRen.Controls;

namespace LorroMex.Sound
{
  public class CsRestriction
  {
    /// <summary>
    /// Returns true only if the restriction holds now; a single DateTime.Now snapshot is read, so
    /// every test in one call sees the same instant.
    /// </summary>
    static public bool TestRestriction(EsRestrictions Restriction)
    {
      // None means unrestricted, so it passes before the clock is read.
      if (Restriction == EsRestrictions.None)
        return true;

      DateTime now = DateTime.Now;

      switch (Restriction)
      {
        // Each named day passes when CsCalendar.DateIsEqual matches today against that day's
        // CsCalendar date.
        case EsRestrictions.Tage_Aschermittwoch:
          if (CsCalendar.DateIsEqual(now, CsCalendar.Aschermittwoch)) return true;
          break;
        case EsRestrictions.Tage_Weihnachten:
          if (CsCalendar.DateIsEqual(now, CsCalendar.Weihnachten)) return true;
          break;
        case EsRestrictions.Tage_ErsterAdvent:
          if (CsCalendar.DateIsEqual(now, CsCalendar.ErsterAdvent)) return true;
          break;
        case EsRestrictions.Tage_ZweiterAdvent:
          if (CsCalendar.DateIsEqual(now, CsCalendar.ZweiterAdvent)) return true;
          break;
        case EsRestrictions.Tage_DritterAdvent:
          if (CsCalendar.DateIsEqual(now, CsCalendar.DritterAdvent)) return true;
          break;
        case EsRestrictions.Tage_VierterAdvent:
          if (CsCalendar.DateIsEqual(now, CsCalendar.VierterAdvent)) return true;
          break;
        case EsRestrictions.Tage_Sylvester:
          if (CsCalendar.DateIsEqual(now, CsCalendar.Sylvester)) return true;
          break;
        case EsRestrictions.Tage_Karfreitag:
          if (CsCalendar.DateIsEqual(now, CsCalendar.Karfreitag)) return true;
          break;
        case EsRestrictions.Tage_Ostersonntag:
          if (CsCalendar.DateIsEqual(now, CsCalendar.Ostern)) return true;
          break;
        case EsRestrictions.Tage_Ostermontag:
          if (CsCalendar.DateIsEqual(now, CsCalendar.Ostermontag)) return true;
          break;
        case EsRestrictions.Tage_Pfingstsonntag:
          if (CsCalendar.DateIsEqual(now, CsCalendar.Pfingstsonntag)) return true;
          break;
        case EsRestrictions.Tage_Pfingstmontag:
          if (CsCalendar.DateIsEqual(now, CsCalendar.Pfingstmontag)) return true;
          break;
        case EsRestrictions.Tage_Fruehlingsanfang:
          if (CsCalendar.DateIsEqual(now, CsCalendar.Fruehlingsanfang)) return true;
          break;
        case EsRestrictions.Tage_Sommeranfang:
          if (CsCalendar.DateIsEqual(now, CsCalendar.Sommeranfang)) return true;
          break;
        case EsRestrictions.Tage_Herbstanfang:
          if (CsCalendar.DateIsEqual(now, CsCalendar.Herbstanfang)) return true;
          break;
        case EsRestrictions.Tage_Winteranfang:
          if (CsCalendar.DateIsEqual(now, CsCalendar.Winteranfang)) return true;
          break;
        case EsRestrictions.Tage_Nikolaus:
          if (CsCalendar.DateIsEqual(now, CsCalendar.Nikolaus)) return true;
          break;
        // DayOfYear counts from 1, so this covers 1 through 7 January.
        case EsRestrictions.Jahreszeit_Jahresanfang:
          if (now.DayOfYear <= 7) return true;
          break;
        // Strict comparisons on full DateTime values, so a moment exactly equal to a boundary
        // value belongs to neither neighbouring season.
        case EsRestrictions.Jahreszeit_Frühling:
          if (now > CsCalendar.Fruehlingsanfang && now < CsCalendar.Sommeranfang) return true;
          break;
        case EsRestrictions.Jahreszeit_Sommer:
          if (now > CsCalendar.Sommeranfang && now < CsCalendar.Herbstanfang) return true;
          break;
        case EsRestrictions.Jahreszeit_Herbst:
          if (now > CsCalendar.Herbstanfang && now < CsCalendar.Winteranfang) return true;
          break;
        // Winter spans the turn of the year, so it is the union of "after winter start" and
        // "before spring start" rather than a range between two dates.
        case EsRestrictions.Jahreszeit_Winter:
          if (now > CsCalendar.Winteranfang || now < CsCalendar.Fruehlingsanfang) return true;
          break;
        // DateTime.Month runs from 1 to 12, so each month value is a direct equality test.
        case EsRestrictions.Monat_Januar:
          if (now.Month == 1) return true;
          break;
        case EsRestrictions.Monat_Februar:
          if (now.Month == 2) return true;
          break;
        case EsRestrictions.Monat_Maerz:
          if (now.Month == 3) return true;
          break;
        case EsRestrictions.Monat_April:
          if (now.Month == 4) return true;
          break;
        case EsRestrictions.Monat_Mai:
          if (now.Month == 5) return true;
          break;
        case EsRestrictions.Monat_Juni:
          if (now.Month == 6) return true;
          break;
        case EsRestrictions.Monat_Juli:
          if (now.Month == 7) return true;
          break;
        case EsRestrictions.Monat_August:
          if (now.Month == 8) return true;
          break;
        case EsRestrictions.Monat_September:
          if (now.Month == 9) return true;
          break;
        case EsRestrictions.Monat_Oktober:
          if (now.Month == 10) return true;
          break;
        case EsRestrictions.Monat_November:
          if (now.Month == 11) return true;
          break;
        case EsRestrictions.Monat_Dezember:
          if (now.Month == 12) return true;
          break;
        case EsRestrictions.Wochentag_Montag:
          if (now.DayOfWeek == DayOfWeek.Monday) return true;
          break;
        case EsRestrictions.Wochentag_Dienstag:
          if (now.DayOfWeek == DayOfWeek.Tuesday) return true;
          break;
        case EsRestrictions.Wochentag_Mittwoch:
          if (now.DayOfWeek == DayOfWeek.Wednesday) return true;
          break;
        case EsRestrictions.Wochentag_Donnerstag:
          if (now.DayOfWeek == DayOfWeek.Thursday) return true;
          break;
        case EsRestrictions.Wochentag_Freitag:
          if (now.DayOfWeek == DayOfWeek.Friday) return true;
          break;
        case EsRestrictions.Wochentag_Samstag:
          if (now.DayOfWeek == DayOfWeek.Saturday) return true;
          break;
        case EsRestrictions.Wochentag_Sonntag:
          if (now.DayOfWeek == DayOfWeek.Sunday) return true;
          break;
        // The play-count and play-time values have no check here; they break out to the final
        // return false, so such a restriction never passes in this method.
        case EsRestrictions.NumPlayed_1:
          break;
        case EsRestrictions.NumPlayed_2To5:
          break;
        case EsRestrictions.NumPlayed_6To10:
          break;
        case EsRestrictions.NumPlayed_10To20:
          break;
        case EsRestrictions.NumPlayed_20To50:
          break;
        case EsRestrictions.NumPlayed_MoreThan50:
          break;
        case EsRestrictions.PlayTime_LessThan10:
          break;
        case EsRestrictions.PlayTime_10To20:
          break;
        case EsRestrictions.PlayTime_20To30:
          break;
        case EsRestrictions.PlayTime_30To45:
          break;
        case EsRestrictions.PlayTime_MoreThan45:
          break;
        case EsRestrictions.PlayTime_MoreThan60:
          break;
        case EsRestrictions.PlayTime_MoreThan90:
          break;
        case EsRestrictions.PlayTime_MoreThan120:
          break;
        // Early morning is 05:00 to 06:59. The windows are half-open on whole hours, e.g. 07:00
        // already counts as Morgen, not FrueherMorgen.
        case EsRestrictions.Tageszeit_FrueherMorgen:
          if (now.Hour >= 5 && now.Hour < 7) return true;
          break;
        case EsRestrictions.Tageszeit_Morgen:
          if (now.Hour >= 7 && now.Hour < 9) return true;
          break;
        case EsRestrictions.Tageszeit_Vormittag:
          if (now.Hour >= 9 && now.Hour < 11) return true;
          break;
        // Both minute bounds are inclusive, so 11:45:00 through 12:15:59 pass and 12:16 does not.
        case EsRestrictions.Tageszeit_HighNoon:
          if ((now.Hour == 11 && now.Minute >= 45) || (now.Hour == 12 && now.Minute <= 15)) return true;
          break;
        // Passes 14:00 through 16:30:59. Together with the other windows, 11:00–11:44, 12:16–13:59
        // and 16:31–17:59 match no time-of-day value.
        case EsRestrictions.Tageszeit_Nachmittag:
          if ((now.Hour >= 14 && now.Hour < 16) || (now.Hour == 16 && now.Minute <= 30)) return true;
          break;
        case EsRestrictions.Tageszeit_Abend:
          if (now.Hour >= 18 && now.Hour < 22) return true;
          break;
        // Night wraps midnight: 22:00–23:59, all of 00:00–03:59 (Hour <= 3), and 04:00–04:30:59.
        case EsRestrictions.Tageszeit_Nacht:
          if (now.Hour >= 22 || now.Hour <= 3 || (now.Hour == 4 && now.Minute <= 30)) return true;
          break;
        // Any value not listed above fails.
        default:
          return false;
      }
      return false;
    }

    /// <summary>
    /// Builds a table with a single column "Text" and one row per enum name, None included, in the
    /// order Enum.GetNames returns them, which is by underlying value.
    /// </summary>
    public static DataTable GetRestrictionTable()
    {
      DataTable dataTable = new DataTable();
      dataTable.Columns.Add("Text");
      string[] names = Enum.GetNames(typeof(EsRestrictions));
      foreach (string name in names)
      {
        dataTable.Rows.Add(new object[] { name });
      }
      return dataTable;
    }
  }
}
