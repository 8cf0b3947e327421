namespace RenreVio
{
  /// <summary>
  /// Art der Datenladefunktion von der Website
  /// </summary>
  public enum OnlineDataLoadMode
  {
    // Kein automatisches Laden der Daten beim Programmstart.
    None,
    // Kein automatisches Laden der Daten beim Programmstart, aber Moeglichtkeit des Ladens auf Anwender-Wunsch
    Manual,
    // Automatisches Laden der Daten beim Programmstart.
    Automatic,
    // Nach Laden der Daten beim Programmstart fragen.
    Ask
  }
}
