namespace LorroMex
{
  /// <summary>
  /// Programmweite Namensbestandteile
  /// </summary>
  public static class AppConfig
  {
    /// <summary>
    /// Generation des Programms, ersetzt den Platzhalter "#v" in Datei- und Schlüsselnamen
    /// </summary>
    const string Version = "3";

    public static string ReplaceAppName(string text)
    {
      return text.Replace("#v", Version);
    }
  }
}
