/*
 * Maps a common clip to "<enum name>.wav" in the shared sound directory. It either queues the file
 * or plays it right away. The value None skips playback in every method.
 */
using System.IO;

using GallaRen.Controls;

namespace LorroMex.Sound
{
  /// <summary>
  /// Die Standardklänge: Datei "&lt;Name&gt;.wav" im gemeinsamen Sound-Verzeichnis; None spielt nichts
  /// </summary>
  public static class FmCommonAudioClips
  {
    static string GetFile(EsCommonAudioClips clip)
    {
      // A clip named Foo becomes Foo.wav, because the enum's ToString yields its name.
      return Path.Combine(FmGamePath.SystemCommonSoundsPath, clip + ".wav");
    }

    public static void Enqueue(EsCommonAudioClips clip)
    {
      if (clip != EsCommonAudioClips.None)
        FmAudioQueue.EnqueueWave(GetFile(clip));
    }

    public static void PlayImmediate(EsCommonAudioClips clip)
    {
      if (clip != EsCommonAudioClips.None)
        FmAudioQueue.PlayImmediate(GetFile(clip));
    }

    /// <summary>
    /// Replaces whatever is playing on the given standard channel, without looping, at full volume.
    /// </summary>
    public static void PlayImmediate(EFmAudioChannel channel, EsCommonAudioClips clip)
    {
      if (clip != EsCommonAudioClips.None)
        FmAudioPlayer.Play(channel, GetFile(clip));
    }
  }
}
