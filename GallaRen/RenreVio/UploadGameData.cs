/*
 * Writes one XML file per exercise with only this user's results into a fresh temp directory, zips
 * it and uploads the zip. The temp directory goes once the upload returns. Only on success are the
 * server's file date and the application data stored.
 */
using System;
using System.IO;
using System.IO.Compression;
using GallaRen.Config;
using GallaRen.Controls;
using GallaRen.Data;
using LorroMex.Helper;

namespace RenreVio
{
  /// <summary>
  /// Speichert die Ergebnisse des Anwenders auf dem Server: je Übung eine Datei "&lt;Id&gt;.xml"
  /// mit seinen Ergebnissen, zusammen gezippt.
  /// </summary>
  public class UploadGameData: RenreVioApiBase
  {
    public static bool Run(CsUser user, bool showMessages)
    {
      LocalAccount account=AccountTranslator.GetAccount(user);
      // A GUID in the directory name keeps parallel or leftover runs apart.
      string dir=Path.Combine(Path.GetTempPath(), "RenreVio"+Guid.NewGuid().ToString("N"));
      // The zip sits beside the Daten folder, not inside it, so it does not pack itself.
      string zip=Path.Combine(dir, ApiConfig.ProductCode+"Daten.zip"), dataDir=Path.Combine(dir, "Daten");
      Directory.CreateDirectory(dataDir);
      foreach (CsGameDefinition def in CsGameDefinitionCollection.All)
      {
        CsPlayDataCollectionBase results=new CsPlayDataCollectionBase();
        results.AddRange(CsPlayDataQuery.GetResults(def));
        // Removes the results of other users; an exercise left with none gets no file.
        results.DeleteAllButThisUser(user.Id);
        if (results.Count>0) FmXmlSerializer.Serialize(Path.Combine(dataDir, def.Id+".xml"), results.ToArray(typeof(CsPlayDataBase)));
      }
      ZipFile.CreateFromDirectory(dataDir, zip);
      DateTime date=DateTime.MinValue;
      bool ok=RunAction("Daten werden auf dem Server gespeichert", Errors, () => FileManager.UploadPlayDataFile(ApiConfig.ProductCode, account.UserId, account.EncodedPwd, zip, out date, Errors));
      Directory.Delete(dir, true);
      if (!ok) return false;
      account.ServerFileDate=date;
      CsApplicationDataIO.Save(CsApplicationData.Data);
      if (showMessages) CsMessageDlg.Show("Daten speichern", "Ihre Ergebnisse wurden auf dem Server gespeichert.");
      return true;
    }
  }
}
