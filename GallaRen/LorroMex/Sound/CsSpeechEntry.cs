/*
 * Serializable record for one speech line: display text, a used flag, an optional wave file name,
 * and text-to-speech settings given as a voice flag and a speed. New entries default to TTS with a
 * male voice at speed 0 and start unused. The static helper derives the file name of a wave's
 * alternative variant, which CsSpeechCollection tries first for users with AnredeMitDu set.
 */
using System;
using System.IO;

namespace LorroMex.Sound
{
  [Serializable()]
  public class CsSpeechEntry
  {
    private string text;
    private bool used;
    private string waveFile;

    /// <summary>
    /// Speach created by Text? Alternativ: gesprochenes Wave verwenden.
    /// </summary>
    private bool byTTS;

    /// <summary>
    /// Stimme bei TTS: Mann oder Frau
    /// </summary>
    private bool maleVoice;

    /// <summary>
    /// Geschwindigkeit der Stimme
    /// </summary>
    private int voiceSpeed;

    #region constructor
    public CsSpeechEntry()
    {
      Init();
    }
    #endregion

    #region Helper
    /// <summary>
    /// Inserts "_d" before the extension and drops any directory part: "sub\\hallo.wav" gives
    /// "hallo_d.wav" and "hallo" gives "hallo_d". Null or empty input yields "".
    /// </summary>
    static public string GetWaveFileForAnredeDu(string waveFile)
    {
      if (string.IsNullOrEmpty(waveFile))
        return "";

      return string.Format("{0}_d{1}",
        Path.GetFileNameWithoutExtension(waveFile),
        Path.GetExtension(waveFile));
    }

    private void Init()
    {
      ByTTS = true;
      Used = false;
      maleVoice = true;
      voiceSpeed = 0;
    }
    #endregion

    #region Properties
    public string Text
    {
      get { return text; }
      set { text = value; }
    }
    public bool Used
    {
      get { return used; }
      set { used = value; }
    }
    public string WaveFile
    {
      get { return waveFile; }
      set { waveFile = value; }
    }
    public bool ByTTS
    {
      get { return byTTS; }
      set { byTTS = value; }
    }
    public bool MaleVoice
    {
      get { return maleVoice; }
      set { maleVoice = value; }
    }
    public int VoiceSpeed
    {
      get { return voiceSpeed; }
      set { voiceSpeed = value; }
    }
    #endregion
  }
}
