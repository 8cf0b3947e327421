/*
 * Three separate checks of an account state. Each adds a message only when it fails and returns
 * false in that case.
 */
using System;

namespace RenreVio
{
  /// <summary>
  /// Prüfungen eines Zugangs; true: in Ordnung, sonst steht die Meldung in errors.
  /// </summary>
  public static class LocalAccountAnalysis
  {
    public static bool CheckDeleted(Account account, RenreVioResult errors)
    {
      if (account.IsDeleted) errors.Add("Der Online-Zugang '{0}' wurde gelöscht.", account.UserId);
      return !account.IsDeleted;
    }

    public static bool CheckLocked(Account account, RenreVioResult errors)
    {
      if (account.IsLocked) errors.Add("Der Online-Zugang '{0}' ist gesperrt. {1}", account.UserId, account.LockReason);
      return !account.IsLocked;
    }

    public static bool CheckExpired(Account account, RenreVioResult errors)
    {
      // Only a date strictly before DateTime.Now fails, so an expiry exactly at the current moment
      // still passes.
      bool expired=account.ExpiryDate<DateTime.Now;
      if (expired) errors.Add("Der Online-Zugang '{0}' ist seit dem {1:d} abgelaufen. Mit einem neuen Gutschein lässt er sich verlängern.", account.UserId, account.ExpiryDate);
      return !expired;
    }
  }
}
