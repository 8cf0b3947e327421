namespace RenreVio
{
  /// <summary>
  /// Art der Datenspeicherfunktion auf der Website
  /// </summary>
  public enum OnlineDataSaveMode
  {
    /// <summary>
    /// Same order as OnlineDataLoadMode; values are positional.
    /// </summary>
    None,
    Manual,
    Automatic,
    Ask
  }
}
