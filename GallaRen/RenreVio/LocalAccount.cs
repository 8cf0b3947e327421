using System;
using System.Collections.Generic;

namespace RenreVio
{
  /// <summary>
  /// Der Online-Zugang eines Anwenderprofils, wie er beim Anwender gespeichert ist: der letzte
  /// Zustand vom Server, das kodierte Kennwort (CsPassword.Encode) und die Daten des Abgleichs.
  /// </summary>
  [Serializable]
  public class LocalAccount: Account
  {
    public string EncodedPwd { get; set; }
    /// <summary>Vom Anwender selbst angelegt oder verbunden; nur dann fragt der Abgleich den Server.</summary>
    public bool ActivatedByUser { get; set; }
    /// <summary>Datum der Spieldaten auf dem Server; MinValue: keine.</summary>
    public DateTime ServerFileDate { get; set; }
    public DateTime LastStateUpdated { get; set; }
    /// <summary>Die Übungen (Ids), deren Ergebnisse beim Laden übernommen werden; leer: alle.</summary>
    public List<int> ImportFilter { get; set; }=new List<int>();

    public void FillFrom(Account account)
    {
      UserId=account.UserId;
      EMail=account.EMail;
      AccessMode=account.AccessMode;
      ExpiryDate=account.ExpiryDate;
      IsLocked=account.IsLocked;
      LockReason=account.LockReason;
      IsDeleted=account.IsDeleted;
    }
  }
}
