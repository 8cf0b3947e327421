/*
 * Fetches the user's zipped play data, unpacks it next to the zip and merges each file into the
 * stored results of the exercise named by its file name. The temporary files are removed whether
 * the import succeeds or fails. The account's server date and the application data are written
 * only after all files were merged.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using GallaRen.Config;
using GallaRen.Controls;
using GallaRen.Data;
using LorroMex.Helper;

namespace RenreVio
{
  /// <summary>
  /// Lädt die Spieldaten vom Server (siehe UploadGameData) und mischt sie in die Ergebnisse des
  /// Anwenders; gleiche Ergebnisse (gleiche Zeit) bleiben einmal.
  /// </summary>
  public class DownloadGameData: RenreVioApiBase
  {
    /// <param name="importFilter">Die Übungen (Ids), die übernommen werden; leer: alle.</param>
    public static bool Run(CsUser user, List<int> importFilter, bool showMessages)
    {
      LocalAccount account=AccountTranslator.GetAccount(user);
      DateTime date=DateTime.MinValue;
      // RunAction returns null when the download fails, after it has shown the messages; date
      // receives the server's file date.
      string zip=RunAction("Daten werden vom Server geladen", Errors, () => FileManager.DownloadPlayDataFile(ApiConfig.ProductCode, account.UserId, out date, Errors));
      if (zip==null) return false;
      string dir=zip+".dir";
      try
      {
        // A leftover directory is removed first, because ExtractToDirectory fails on files that
        // already exist.
        if (Directory.Exists(dir)) Directory.Delete(dir, true);
        ZipFile.ExtractToDirectory(zip, dir);
        foreach (string file in Directory.GetFiles(dir, "*.xml"))
        {
          int id;
          // Non-numeric file names and ids without a definition are skipped; for example, 12.xml
          // goes to exercise 12.
          CsGameDefinition def=int.TryParse(Path.GetFileNameWithoutExtension(file), out id) ? CsGameDefinitionCollection.Find(id) : null;
          if (def==null || (importFilter!=null && importFilter.Count>0 && !importFilter.Contains(id))) continue;
          CsPlayDataCollectionBase imported=new CsPlayDataCollectionBase(), results=CsPlayDataQuery.GetResults(def);
          imported.AddRange((CsPlayDataBase[])FmXmlSerializer.Deserialize(file, typeof(CsPlayDataBase[])));
          results.ImportPlayData(imported, user.Id);
          CsPlayDataQuery.Save(def, results);
        }
      }
      catch (Exception ex)
      {
        FmExceptionHandling.LogException(ex, "Spieldaten vom Server übernehmen");
        CsMessageDlg.Show("Daten laden", "Die Daten vom Server konnten nicht übernommen werden.");
        // A failure aborts the rest of the import, but exercises saved before it stay saved.
        return false;
      }
      finally
      {
        if (Directory.Exists(dir)) Directory.Delete(dir, true);
        File.Delete(zip);
      }
      account.ServerFileDate=date;
      CsApplicationDataIO.Save(CsApplicationData.Data);
      if (showMessages) CsMessageDlg.Show("Daten laden", "Die Ergebnisse vom Server wurden übernommen.");
      return true;
    }
  }
}
