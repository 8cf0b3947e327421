using System;

namespace GallaRen
{
  /// <summary>
  /// Was über eine Aktion oder Gruppe gemerkt wird; Key nennt Id, Übung und Anwender.
  /// </summary>
  [Serializable]
  public class FmActionLogEntry
  {
    public string Key { get; set; }
    public int Count { get; set; }
    public DateTime LastRun { get; set; }
    public int NumRelatedUserActions { get; set; }
    public DateTime LastRelatedUserAction { get; set; }
  }
}
