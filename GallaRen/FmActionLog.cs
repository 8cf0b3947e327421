using System;
using System.Collections.Generic;
using System.IO;
using GallaRen.Config;
using GallaRen.Data;
using LorroMex.Helper;

namespace GallaRen
{
  /// <summary>
  /// Protokoll der Aktionen (Anzahl, letzter Lauf, zugehörige Anwenderaktionen) im
  /// Anwenderdatenordner. Ob ein Eintrag je Übung und je Anwender gilt, bestimmt der
  /// EFmActionAdminMode der Aktion in der laufenden Ausgabe.
  /// </summary>
  [Serializable]
  public class FmActionLog
  {
    public List<FmActionLogEntry> Entries { get; set; } = new List<FmActionLogEntry>();

    public static string FilePath
    {
      get { return Path.Combine(FmInstPath.UserDataRootPath, "Aktionen.xml"); }
    }

    public static FmActionLog Load()
    {
      return (File.Exists(FilePath) ? (FmActionLog)FmXmlSerializer.Deserialize(FilePath, typeof(FmActionLog)) : null) ?? new FmActionLog();
    }

    public void Save()
    {
      FileIO.CreateDirectory(FmInstPath.UserDataRootPath);
      FmXmlSerializer.Serialize(FilePath, this);
    }

    public FmActionLogEntry GetActionLogEntry(FmAction action, int gameId)
    {
      return GetEntry(action.Id, action.AdminMode, gameId, EFmActionAdminMode.GameSpecific);
    }

    public FmActionLogEntry GetGroupLogEntry(FmAction action, int gameId)
    {
      return GetEntry(action.GroupId, action.AdminMode, gameId, EFmActionAdminMode.GameSpecificGroup);
    }

    private FmActionLogEntry GetEntry(int id, EFmActionAdminMode mode, int gameId, EFmActionAdminMode gameFlag)
    {
      EFmActionAdminMode userFlag = FmLicenseMode.IsProVersion ? EFmActionAdminMode.UserSpecificInProVersion : EFmActionAdminMode.UserSpecificInHomeVersion;
      string key = string.Format("{0}{1}/{2}/{3}", gameFlag == EFmActionAdminMode.GameSpecific ? "A" : "G", id, (mode & gameFlag) != 0 ? gameId.ToString() : "", (mode & userFlag) != 0 ? FmGlobalUsers.CurrentUserId : "");
      FmActionLogEntry entry = Entries.Find(e => e.Key == key);
      if (entry == null)
        Entries.Add(entry = new FmActionLogEntry { Key = key });
      return entry;
    }

    /// <summary>
    /// Führt die Aktionen aus, die zu Kontext und Ausgabe passen und deren Bedingungen erfüllt
    /// sind, zählt sie und speichert das Protokoll.
    /// </summary>
    public static void Run(FmActionContext context, int gameId, params FmAction[] actions)
    {
      FmActionLog log = Load();
      EFmActionRunEnvironment environment = FmLicenseMode.IsProVersion ? EFmActionRunEnvironment.ProVersion : EFmActionRunEnvironment.HomeVersion;
      foreach (FmAction action in actions) {
        if ((action.ValidGameContext != FmActionContext.Undefined && action.ValidGameContext != context)
          || (action.RunEnvironment & environment) == 0 || !action.CheckRunConditions(context, log, gameId))
          continue;
        action.Run();
        foreach (FmActionLogEntry entry in new[] { log.GetActionLogEntry(action, gameId), log.GetGroupLogEntry(action, gameId) }) {
          entry.Count++;
          if (action.ShouldSaveLastRunDate)
            entry.LastRun = DateTime.Now;
        }
      }
      log.Save();
    }

    /// <summary>
    /// Der Anwender hat selbst getan, worauf die Aktion hinweist (z.B. den Knopf geklickt).
    /// </summary>
    public static void AddRelatedUserAction(FmAction action, int gameId)
    {
      FmActionLog log = Load();
      foreach (FmActionLogEntry entry in new[] { log.GetActionLogEntry(action, gameId), log.GetGroupLogEntry(action, gameId) }) {
        entry.NumRelatedUserActions++;
        entry.LastRelatedUserAction = DateTime.Now;
      }
      log.Save();
    }
  }
}
