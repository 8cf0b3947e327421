/*
 * Keeps one named settings object in two layers of files named configName plus ".valcol": a common
 * file and, only when a user directory is given, a per-user file. Loading first resets every
 * property to the values of a freshly created instance of the runtime type, then overlays the
 * common file and, if present, the user file. Saving writes only the values that AddDifferences
 * finds against a baseline, and deletes the target file when nothing is found. The user baseline
 * is the defaults overlaid with the common file, so the user file records only how the user
 * departs from the common settings.
 */
using System;
using System.IO;
using LorroMex.Helper;

namespace GallaRen.Config
{
  public class CsConfig
  {
    /// <summary>
    /// Shared with CsGameDefinitionPath through GetConfigFileExtension, so both build the same file
    /// names.
    /// </summary>
    private static string configFileExtension = ".valcol";
    private string configName;
    private string commonDirectory;
    private string userDirectory;
    private string commonPath;
    private string userPath;

    public CsConfig(string configName, string commonDirectory, string userDirectory)
    {
      this.configName = configName;
      this.commonDirectory = commonDirectory;
      this.userDirectory = userDirectory;
      this.commonPath = Path.Combine(commonDirectory, configName + configFileExtension);
      // A null userPath marks a config without a user layer: LoadUserSettings then reads only the
      // common file and SaveAsUserSettings throws.
      if (userDirectory != null) {
        this.userPath = Path.Combine(userDirectory, configName + configFileExtension);
      }
    }

    public void LoadUserSettings()
    {
      // Resetting first makes properties absent from both files end at their defaults instead of
      // keeping values from an earlier load.
      this.ResetValues();
      if (userPath != null) {
        // The common file is applied before the user file, so user values win; missing files are
        // tolerated (true).
        CsValueCollectionIO.GetObjectFromFile(commonPath, userPath, this, true);
      } else {
        CsValueCollectionIO.GetObjectFromFile(commonPath, this, true);
      }
    }

    public void LoadCommonSettings()
    {
			ResetValues();
			CsValueCollectionIO.GetObjectFromFile(commonPath, this, true);
    }

    public void SaveAsCommonSettings()
    {
      // Activator.CreateInstance needs a parameterless constructor on the runtime type; that fresh
      // instance supplies the default values.
      CsConfig defaultValues = (CsConfig)Activator.CreateInstance(this.GetType());
      CsValueCollection values = new CsValueCollection();
      values.AddDifferences(defaultValues, this);
      if (values.IsEmpty) {
        FileIO.DeleteFile(commonPath);
      } else {
        CsValueCollectionIO.Serialize(values, commonPath);
      }
    }

    public void ResetValues()
    {
      // All properties of a fresh instance are copied onto this object, whatever was set before.
      CsConfig defaultValues = (CsConfig)Activator.CreateInstance(this.GetType());
      CsValueCollection values = new CsValueCollection();
      values.AddObjectProperties(defaultValues);
      values.GetObject(this);
    }

    public void SaveAsUserSettings()
    {
      CsConfig defaultValues = (CsConfig)Activator.CreateInstance(this.GetType());
      if (userPath == null) {
        throw new Exception("SaveAsUserSettings: Es wurde kein User-Verzeichnis gesetzt!");
      }
      // Example: default MaxLevel 3, common file 5, user value 5; the baseline becomes 5, no
      // difference is found and the user file is deleted.
      if (File.Exists(commonPath)) {
        CsValueCollection valCol = CsValueCollectionIO.Deserialize(commonPath);
				valCol.GetObject(defaultValues);

			}
			CsValueCollection values = new CsValueCollection();
      values.AddDifferences(defaultValues, this);
      if (values.IsEmpty) {
        FileIO.DeleteFile(userPath);
      } else {
        CsValueCollectionIO.Serialize(values, userPath);
      }
    }

    internal static string GetConfigFileExtension()
    {
      return configFileExtension;
    }

    internal string TestGetUserPath()
    {
      return this.userPath;
    }

    internal string TestGetCommonPath()
    {
      return this.commonPath;
    }
  }
}
