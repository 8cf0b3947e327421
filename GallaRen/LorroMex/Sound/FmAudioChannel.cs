using System;

using GallaRen.Natives;

using LorroMex.Helper;

namespace LorroMex.Sound
{
  /// <summary>
  /// Ein Ausgabekanal: spielt einen Sound zur Zeit (auch in Schleife), unabhängig von den anderen Kanälen
  /// </summary>
  public class FmAudioChannel
  {
    readonly FmAudioDevice device = new FmAudioDevice();
    readonly object sync = new object();
    int playId;
    bool playing;

    public bool IsFinished()
    {
      return !playing;
    }

    internal void Play(string path, bool loop, float volume, Callback finished)
    {
      lock (sync)
      {
        Stop();
        Start(playId, path, loop, volume, finished);
      }
    }

    void Start(int id, string path, bool loop, float volume, Callback finished)
    {
      device.Play(path, volume, () => Ended(id, path, loop, volume, finished));
      playing = true;
    }

    /// <summary>
    /// Vom Gerät gemeldetes Ende; zählt nur, wenn der Kanal seitdem nicht gestoppt oder neu gestartet wurde
    /// </summary>
    void Ended(int id, string path, bool loop, float volume, Callback finished)
    {
      lock (sync)
      {
        if (id != playId)
          return;
        if (loop)
        {
          Start(id, path, loop, volume, finished);
          return;
        }
        playing = false;
      }
      if (finished != null)
        finished();
    }

    internal void Stop()
    {
      lock (sync)
      {
        playId++;
        playing = false;
        device.Stop();
      }
    }
  }
}
