/*
 * Loads the shared speech collection lazily from Speech/SpeechCol in the common sound directory.
 * It plays an entry by its enum name. If the file is missing or the entry has no wave, it plays
 * the fallback clip through FmCommonAudioClips instead.
 */
using System.IO;
using GallaRen.Controls;

namespace LorroMex.Sound
{
  /// <summary>
  /// Die gemeinsamen Sprachtexte aller Übungen (Speech/SpeechCol in den gemeinsamen Klängen);
  /// ohne Sprachkommentare oder ohne Eintrag erklingt der Ersatzklang.
  /// </summary>
  public static class FmCommonSpeechCollection
  {
    /// <summary>
    /// Cached after the first successful load; stays null while the file is missing.
    /// </summary>
    private static CsSpeechCollection collection;

    private static CsSpeechCollection Collection
    {
      get
      {
        string file = Path.Combine(Path.Combine(FmGamePath.SystemCommonSoundsPath, "Speech"), "SpeechCol" + CsSpeechCollection.FileExt);
        // A missing file is checked again on every access, so a file that appears later is still
        // picked up.
        if (collection == null && File.Exists(file))
          collection = CsSpeechCollection.FromFile(file);
        return collection;
      }
    }

    public static void Enqueue(EsCommonSpeechEntries entry, EsCommonAudioClips alternativeSound)
    {
      // The entry is looked up by its enum name. Without a collection or a wave for that entry,
      // the fallback clip is queued instead.
      if (Collection == null || Collection.GetWave(entry.ToString()) == null)
        FmCommonAudioClips.Enqueue(alternativeSound);
      else
        Collection.EnqueueWave(entry.ToString(), alternativeSound);
    }

    /// <summary>
    /// Same fallback rule as Enqueue, but the sound plays immediately.
    /// </summary>
    public static void PlayImmediate(EsCommonSpeechEntries entry, EsCommonAudioClips alternativeSound)
    {
      if (Collection == null || Collection.GetWave(entry.ToString()) == null)
        FmCommonAudioClips.PlayImmediate(alternativeSound);
      else
        Collection.PlayImmediate(entry.ToString(), alternativeSound);
    }
  }
}
