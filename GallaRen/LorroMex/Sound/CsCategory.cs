using System;
using System.Collections;
using System.Collections.Generic;

using LorroMex.Helper;

namespace LorroMex.Sound
{
  /// <summary>
  /// Eine Sprachkategorie (Id) mit mehreren gleichwertigen Einträgen; abgespielt wird reihum zufällig einer,
  /// der noch nicht dran war
  /// </summary>
  [Serializable()]
  public class CsCategory
  {
    public string Id { get; set; }

    public List<CsSpeechEntry> Entries { get; set; } = new List<CsSpeechEntry>();

    /// <summary>
    /// Liefert die Wave-Datei eines Eintrags (null, wenn es keinen gibt) und dessen Text
    /// </summary>
    public string GetWaveFile(ref string entryText)
    {
      if (Entries.Count == 0)
        return null;
      List<CsSpeechEntry> unused = Entries.FindAll(e => !e.Used);
      if (unused.Count == 0)
      {
        Entries.ForEach(e => e.Used = false);
        unused = Entries;
      }
      CsSpeechEntry entry = unused[FmRandom.Next(unused.Count)];
      entry.Used = true;
      entryText = entry.Text;
      return entry.WaveFile;
    }

    public void GetAllSpeechEntries(ArrayList speechEntries)
    {
      speechEntries.AddRange(Entries);
    }
  }
}
