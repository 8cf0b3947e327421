using System;

using LorroMex.Helper;

namespace LorroMex.Sound
{
  /// <summary>
  /// Spielt Sounddateien (WAV, OGG) auf Kanälen ab: Schleife, Lautstärke und Rückruf am Ende
  /// </summary>
  public static class FmAudioPlayer
  {
    public static void Play(string path)
    {
      Play(EFmAudioChannel.Default, path);
    }

    public static void Play(EFmAudioChannel channel, string path, bool loop = false)
    {
      Play(FmStandardAudioChannel.Get(channel), path, loop, 1, null, true);
    }

    /// <summary>
    /// Ersetzt, was der Kanal gerade spielt; finished kommt (in einem Pool-Thread) am Ende, nicht nach Stop()
    /// </summary>
    public static void Play(FmAudioChannel channel, string path, bool loop, float volume, Callback finished, bool logErrors)
    {
      try
      {
        channel.Play(path, loop, volume, finished);
      }
      catch (Exception ex)
      {
        if (logErrors)
          FmExceptionHandling.LogException(ex, "Kann Sound nicht abspielen: " + path);
      }
    }

    public static void Stop(EFmAudioChannel channel)
    {
      Stop(FmStandardAudioChannel.Get(channel));
    }

    public static void Stop(FmAudioChannel channel)
    {
      channel.Stop();
    }

    public static bool IsPlaying(FmAudioChannel channel)
    {
      return channel != null && !channel.IsFinished();
    }
  }
}
