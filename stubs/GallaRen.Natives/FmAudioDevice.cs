// Stand-in (stubs/) for the sound output device below LorroMex.Sound: it plays nothing. It reads the
// play length from the header of the file (WAV, Ogg Vorbis) and reports the end of play after that time.
using System;
using System.IO;
using System.Text;
using System.Threading;

namespace GallaRen.Natives
{
  public class FmAudioDevice
  {
    Timer timer;

    /// <summary>
    /// "Spielt" die Datei ab; onEnd läuft nach ihrer Länge in einem Pool-Thread. Ein neues Play ersetzt das alte.
    /// </summary>
    public void Play(string path, float volume, Action onEnd)
    {
      int length = GetLength(path);
      Stop();
      timer = new Timer(x => onEnd(), null, length, Timeout.Infinite);
    }

    public void Stop()
    {
      if (timer != null)
        timer.Dispose();
      timer = null;
    }

    /// <summary>
    /// Länge in ms aus dem Kopf: WAV Datengröße / Bytes pro Sekunde, Ogg Vorbis letzte Granule-Position / Abtastrate
    /// </summary>
    public static int GetLength(string path)
    {
      byte[] b = File.ReadAllBytes(path);
      string text = Encoding.ASCII.GetString(b);
      if (text.StartsWith("RIFF"))
      {
        long byteRate = 0, dataSize = 0;
        for (int p = 12; p + 8 <= b.Length; p += 8 + BitConverter.ToInt32(b, p + 4) + (BitConverter.ToInt32(b, p + 4) & 1))
        {
          if (text.Substring(p, 4) == "fmt ")
            byteRate = BitConverter.ToInt32(b, p + 16);
          else if (text.Substring(p, 4) == "data")
            dataSize = BitConverter.ToUInt32(b, p + 4);
        }
        return (int)(dataSize * 1000 / byteRate);
      }
      if (text.StartsWith("OggS"))
      {
        long rate = BitConverter.ToInt32(b, text.IndexOf("\x01vorbis") + 12);
        return (int)(BitConverter.ToInt64(b, text.LastIndexOf("OggS") + 6) * 1000 / rate);
      }
      throw new InvalidDataException("Unbekanntes Soundformat: " + path);
    }
  }
}
