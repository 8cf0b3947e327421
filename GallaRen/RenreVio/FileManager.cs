/*
 * Transfers a profile's play data to and from the server through scripted POST requests, and
 * queries or deletes it there. Each method builds a PostParameter set that starts with the API
 * key, then sends it through a fresh RenreVioHttpRequest. It chains header extraction and status
 * checks, which throw on any problem. Every exception goes to RenreVioHttpRequest.HandleException,
 * which adds a message to errors, and the method returns false or null instead of throwing. Server
 * file dates come back as a FileDate header in a fixed German format and are parsed into a
 * DateTime.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using GallaRen.Data;
using CsWeb;
using LorroMex.Helper;

namespace RenreVio
{
  public class FileManager
  {
    /// <summary>
    /// Both in milliseconds, 90 s, replacing the 20 s default of RenreVioHttpRequest for file
    /// transfers.
    /// </summary>
    public const int PlayDataUploadTimeout=90000;
    public const int PlayDataDownloadTimeout=90000;
    
    /// <summary>
    /// serverFileDate is set to MinValue before the try, so it has a defined value when an
    /// exception returns false.
    /// </summary>
    public static bool UploadPlayDataFile(string productCode, string userId, string pwd, string uploadFilePath, out DateTime serverFileDate, RenreVioResult errors)
    {
      string scriptUrl=PhpScripts.UploadPlayData;
      string scriptDescription="Daten auf den Server hochladen";
      // The same name is sent as the FileName form field and used as the field name of the
      // uploaded file part.
      string fieldName="dataFile";
      serverFileDate=DateTime.MinValue;
      try
      {
        using (RenreVioHttpRequest request=new RenreVioHttpRequest())
        {
          request.Timeout=PlayDataUploadTimeout;
          PostParameter formData=new PostParameter(ApiConfig.PhpKey)
                                     .Add("UserId", userId)
                                     .Add("Pwd", pwd)
                                     .Add("ProductCode", productCode)
                                     .Add("FileName", fieldName);
          CsFileUploadData data=new CsFileUploadData(uploadFilePath, formData, fieldName, null);
          // Writing calls (upload, delete) use the AndOkHeader check variant, while the read-only
          // queries use the variant without it.
          request.CreateRequest(scriptUrl).PostData(data).CreateResponse()
                  .ExtractHeaders(errors)
                  .CheckUserError()
                  .CheckResponseStatusErrorHeaderAndOkHeader(scriptDescription);

          string fileDateString=request.GetRequestedHeader("FileDate", scriptDescription);
          serverFileDate=ParseDateString(fileDateString);
          return true;
        }
      }
      catch (Exception ex)
      {
        RenreVioHttpRequest.HandleException(ex, errors, "Bei der Übertragung Ihrer Daten auf den Server ist ein Fehler aufgetreten.");
        return false;
      }
    }

    /// <summary>
    /// Returns the local path of the downloaded zip file, or null if the server has no data or any
    /// step fails.
    /// </summary>
    public static string DownloadPlayDataFile(string productCode, string userId, out DateTime serverFileDate, RenreVioResult errors)
    {
      string scriptUrl=PhpScripts.DownloadPlayData;
      string scriptDescription="Daten vom Server laden";

      serverFileDate=DateTime.MinValue;
      try
      {
        using (RenreVioHttpRequest request=new RenreVioHttpRequest())
        {
          request.Timeout=PlayDataDownloadTimeout;
          PostParameter postData=new PostParameter(ApiConfig.PhpKey)
                                     .Add("UserId", userId)
                                     .Add("ProductCode", productCode);
          request.CreateRequest(scriptUrl).PostData(postData).CreateResponse()
                 .ExtractHeaders(errors)
                 .CheckUserError()
                 .CheckResponseStatusAndErrorHeader(scriptDescription);

          // A NoData header is an ordinary outcome: it adds an error that names the user id and
          // returns null without throwing.
          if (request.GetHeader("NoData")!=null)
          {
            errors.Add("Zu dem Online-Zugang '{0}' sind auf dem Server keine Daten gespeichert.", userId);
            return null;
          }
          // Without a DataSend header the method throws, and the catch block turns this into the
          // generic read error.
          if (request.GetHeader("DataSend")==null)
          {
            throw new Exception("Server hat keinen DataSend-Header geschickt: keine Daten vorhanden?");
          }

          // The file is written to the temp folder, named product code followed by user id, e.g.
          // "AB" and "x1" give "ABx1.zip".
          string userDataFilePath=CreateUserDataFilePath(userId, productCode);
          request.ReadFileResponse(userDataFilePath);
          
          string fileDateString=request.GetRequestedHeader("FileDate", scriptDescription);
          serverFileDate=ParseDateString(fileDateString);
          return userDataFilePath;
        }
      }
      catch (Exception ex)
      {
        RenreVioHttpRequest.HandleException(ex, errors, "Die Daten konnten nicht vom Server gelesen werden.");
        return null;
      }
    }
    
    /// <summary>
    /// Unlike the other calls, no product code is sent, and the default 20 s timeout applies.
    /// </summary>
    public static bool DeletePlayData(string userId, string pwd, RenreVioResult errors)
    {
      string scriptUrl=PhpScripts.DeleteData;
      string scriptDescription="Daten vom Server löschen";
      try
      {
        using (RenreVioHttpRequest request=new RenreVioHttpRequest())
        {
          PostParameter postData=new PostParameter(ApiConfig.PhpKey)
                                     .Add("UserId", userId)
                                     .Add("Pwd", pwd);
          request.CreateRequest(scriptUrl).PostData(postData).CreateResponse()
                 .ExtractHeaders(errors)
                 .CheckUserError()
                 .CheckResponseStatusErrorHeaderAndOkHeader(scriptDescription);
          return true;
        }
      }
      catch (Exception ex)
      {
        RenreVioHttpRequest.HandleException(ex, errors, "Die Daten konnten nicht vom Server entfernt werden.");
        return false;
      }
    }
    
    public static string GetPlayDataFileName(string productCode, string userId, RenreVioResult errors)
    {
      string scriptUrl=PhpScripts.GetFileName;
      string scriptDescription="Dateiname für die Anwenderdaten ermitteln";
      
      try
      {
        using (RenreVioHttpRequest request=new RenreVioHttpRequest())
        {
          PostParameter postData=new PostParameter(ApiConfig.PhpKey)
                                     .Add("UserId", userId)
                                     .Add("ProductCode", productCode);

          request.CreateRequest(scriptUrl).PostData(postData).CreateResponse()
                  .ExtractHeaders(errors)
                  .CheckUserError()
                  .CheckResponseStatusAndErrorHeader(scriptDescription);
          return request.GetRequestedHeader("FileName", scriptDescription);
        }
      }
      catch (Exception ex)
      {
        RenreVioHttpRequest.HandleException(ex, errors, "Bei der Ermittlung der Anwenderdaten auf dem Server ist ein Fehler aufgetreten.");
        return null;
      }
    }
    
    /// <summary>
    /// Unlike the other methods, errors comes before the out parameter. A result of true with
    /// MinValue means the server sent an empty date, which callers treat as no stored file.
    /// </summary>
    public static bool GetPlayDataFileDate(string productCode, string userId, RenreVioResult errors, out DateTime fileDate)
    {
      string scriptUrl=PhpScripts.GetPlayDataUploadDate;
      string scriptDescription="Letzte Speicherung der Anwenderdaten ermitteln";
      fileDate=DateTime.MinValue;
            
      try
      {
        using (RenreVioHttpRequest request=new RenreVioHttpRequest())
        {
          PostParameter postData=new PostParameter(ApiConfig.PhpKey)
                                     .Add("UserId", userId)
                                     .Add("ProductCode", productCode);
          request.CreateRequest(scriptUrl).PostData(postData).CreateResponse()
                  .ExtractHeaders(errors)
                  .CheckUserError()
                  .CheckResponseStatusAndErrorHeader(scriptDescription);
          string fileDateString=request.GetRequestedHeader("FileDate", scriptDescription);
          fileDate=ParseDateString(fileDateString);
          return true;
        }
      }
      catch (Exception ex)
      {
        RenreVioHttpRequest.HandleException(ex, errors, "Bei der Ermittlung des letzten Speicherdatums ist ein Fehler aufgetreten.");
        return false;
      }
    }

    #region Local stuff
    private static string CreateUserDataFilePath(string userId, string productCode)
    {
      return Path.Combine(Path.GetTempPath(), string.Format("{0}{1}.zip", productCode, userId));
    }

    /// <summary>
    /// Expects the form day.month.year hour:minute:second with two-digit fields, e.g. "dd.MM.yyyy
    /// HH:mm:ss". A null or empty string gives MinValue. A string in any other form makes
    /// ParseExact throw a FormatException, which the calling methods catch, so they return false or
    /// null.
    /// </summary>
    private static DateTime ParseDateString(string fileDateString)
    {
      if (!string.IsNullOrEmpty(fileDateString))
      {
        return DateTime.ParseExact(fileDateString, "dd.MM.yyyy HH:mm:ss", CultureInfo.CreateSpecificCulture("de-DE"));
      }
      return DateTime.MinValue;
    }
    #endregion Local stuff
  }
}
