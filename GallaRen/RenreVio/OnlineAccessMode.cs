namespace RenreVio
{
  /// <summary>
  /// Erlaubter Datenzugriff fuer den Online-Account
  /// </summary>
  public enum OnlineAccessMode
  {
    // Nur lesender Zugriff, kein Speichern der Daten auf der Website moeglich!
    ReadOnly,
    // Lesender und schreibender Zugriff, Speichern moeglich!
    ReadAndWrite,
    // Nur schreibender Zugriff, kein Laden der Daten von der Website moeglich!
    WriteOnly
  }
}
