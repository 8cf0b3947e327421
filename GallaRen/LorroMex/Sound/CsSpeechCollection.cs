using System;
using System.Collections;
using System.IO;

using GallaRen.Data;

using LorroMex.Helper;

namespace LorroMex.Sound
{
  [Serializable()]
  [System.Xml.Serialization.XmlInclude(typeof(CsCategory))]
  public class CsSpeechCollection
  {
    public static readonly string FileExt = AppConfig.ReplaceAppName(".sclx3");

    private string waveDirectory;

    /// <summary>
    /// Returns wave directory for packet associated Wave-Files (waveFile name without any directory information)
    /// </summary>
    public string WaveDirectory
    {
      get { return waveDirectory; }
      set
      {
        if (value == null || value.Length == 0)
          value = ".";

        waveDirectory = value.TrimEnd("\\".ToCharArray());
      }
    }

    /// <summary>
    /// Main Collection (acccessed via serialization/deserialization)
    /// </summary>
    private ArrayList categoryCollection;

    /// <summary>
    /// Collection of CsCategory
    /// </summary>
    public ArrayList CategoryCollection
    {
      get { return categoryCollection; }
      set { categoryCollection = value; }
    }

    #region EnqueueWave()
    /// <summary>
    /// Enqueue a wave to be played without probability
    /// </summary>
    public void EnqueueWave(string id)
    {
      string entryText = string.Empty;
      string waveFile = GetWave(id, ref entryText);
      if (waveFile != null)
        FmAudioQueue.EnqueueWave(waveFile);
    }

    public void EnqueueWave(string id, EsCommonAudioClips alternativeSound)
    {
      if (FmGlobalUsers.CurrentUserAnwenderWillSprachkommentare)
      {
        EnqueueWave(id);
      }
      else
      {
        FmCommonAudioClips.Enqueue(alternativeSound);
      }
    }

    /// <summary>
    /// Enqueue a wave to be played with probablity [0...100] (100: always play wave, 0: never play wave)
    /// </summary>
    /// <param name="id">Id of speech text to be played</param>
    /// <param name="wahrscheinlichkeit">wahrscheinlichkeit int [0...100]</param>
    /// <returns>true if wave was played, false otherwise</returns>
    public bool EnqueueWave(string id, int wahrscheinlichkeit)
    {
      if (FmRandom.Next(100) < wahrscheinlichkeit)
      {
        EnqueueWave(id);
        return true;
      }
      return false;
    }

    public bool EnqueueWave(string id, int wahrscheinlichkeit, EsCommonAudioClips alternativeSound)
    {
      if (FmGlobalUsers.CurrentUserAnwenderWillSprachkommentare)
      {
        return EnqueueWave(id, wahrscheinlichkeit);
      }
      else
      {
        FmCommonAudioClips.Enqueue(alternativeSound);
      }
      return true;
    }
    #endregion

    #region PlayImmediate()
    /// <summary>
    /// Play speech immediatly (overrides any other sound played)
    /// </summary>
    /// <param name="id"></param>
    public void PlayImmediate(string id, EsCommonAudioClips alternativeSound)
    {
      if (FmGlobalUsers.CurrentUserAnwenderWillSprachkommentare)
        PlayImmediate(id);
      else
        FmCommonAudioClips.PlayImmediate(alternativeSound);
    }

    /// <summary>
    /// Play speech immediatly (overrides any other sound played)
    /// </summary>
    /// <param name="id"></param>
    public void PlayImmediate(string id)
    {
      string entryText = string.Empty;
      string waveFile = GetWave(id, ref entryText);
      if (waveFile != null)
        FmAudioQueue.PlayImmediate(waveFile);
    }
    #endregion

    /// <summary>
    /// Enqueue silence in queue
    /// </summary>
    /// <param name="duration"></param>
    public void EnqueueSilence(int duration)
    {
      FmAudioQueue.EnqueueSilence(duration);
    }

    public CsSpeechCollection()
    {
      waveDirectory = ".";
      Init();
    }
    public CsSpeechCollection(string waveDir)
    {
      WaveDirectory = waveDir;
      Init();
    }

    private void Init()
    {
      this.categoryCollection = new ArrayList();
    }

    public bool ToFile(string path)
    {
      return FmBinarySerializer.Serialize(path, this);
    }
    
    public bool ToXmlFile(string path)
    {
      return FmXmlSerializer.Serialize(path, this);
    }

    /// <summary>
    /// Returns a new created spech collection from file (binary or xml)
    /// </summary>
    /// <param name="path"></param>
    /// <returns></returns>
    public static CsSpeechCollection FromFile(string path)
    {
      CsSpeechCollection collection = (CsSpeechCollection)FmXmlSerializer.Deserialize(path, typeof(CsSpeechCollection));
      if (collection != null)
        collection.SetWaveDirectory(path);

      if (collection == null)
      {
        collection = (CsSpeechCollection)FmBinarySerializer.Deserialize(path);
        if (collection != null)
          collection.SetWaveDirectory(path);
      }
      return collection;
    }

    public static CsSpeechCollection FromXMLFile(string path)
    {
      CsSpeechCollection collection = (CsSpeechCollection)Helper.FmXmlSerializer.Deserialize(path, typeof(CsSpeechCollection));
      if (collection != null)
        collection.SetWaveDirectory(path);

      return collection;
    }

    #region waveFile Verzeichnisse erkennen
    string GetWavePath(string waveFile, string directory, CsUser user)
    {
      string wavePath;

      if (user != null && user.AnredeMitDu)
      {
        string duVersion = CsSpeechEntry.GetWaveFileForAnredeDu(waveFile);
        wavePath = Path.Combine(directory, duVersion);
        if (File.Exists(wavePath))
          return wavePath;

        // test mit ohne file extension
        string pathWOext = GetPathWithoutExtension(wavePath);
        if (File.Exists(pathWOext))
          return pathWOext;
      }

      wavePath = Path.Combine(directory, waveFile);
      if (File.Exists(wavePath))
        return wavePath;

      return GetPathWithoutExtension(wavePath);
    }

    private string GetPathWithoutExtension(string path)
    {
      return Path.Combine(Path.GetDirectoryName(path), Path.GetFileNameWithoutExtension(path));
    }

    /// <summary>
    /// Used by FromFile()
    /// Sets WaveDirectory from filePath
    /// </summary>
    /// <param name="filePath"></param>
    private void SetWaveDirectory(string filePath)
    {
      waveDirectory = Path.GetDirectoryName(Path.GetFullPath(filePath));
    }

    #endregion

    public string GetWave(string id)
    {
      string entryText = string.Empty;
      return GetWave(id, ref entryText);
    }

    /// <summary>
    /// Gets complete path with waveFile from category collection, returns null if sound not found
    /// </summary>
    private string GetWave(string id, ref string entryText)
    {
      foreach (CsCategory cat in categoryCollection)
      {
        if (cat.Id.ToUpper() == id.ToUpper())
        {
          string waveFile = cat.GetWaveFile(ref entryText);
          if (waveFile == null)
            return null;

          return GetWavePath(waveFile, WaveDirectory, FmGlobalUsers.CurrentUser);
        }
      }
      return null;
    }

    #region Spracheintrag Access
    /// <summary>
    /// For tests and SpeechCollection Editor
    /// </summary>
    /// <returns></returns>
    public ArrayList GetAllSpeechEntries()
    {
      ArrayList speechEntries = new ArrayList();
      foreach (CsCategory cat in categoryCollection)
      {
        cat.GetAllSpeechEntries(speechEntries);
      }
      return speechEntries;
    }
    #endregion
  }
}
