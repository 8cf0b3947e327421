/*
 * Wraps CsHttpRequest with the shared credentials, the CsProxy proxy and a 20 s timeout. It also
 * turns request exceptions into user-facing messages in a RenreVioResult.
 */
using System;
using System.Net;
using System.Threading;
using CsWeb;
using LorroMex.Helper;

namespace RenreVio
{
  public class RenreVioHttpRequest: CsHttpRequest
  {
    public RenreVioHttpRequest()
    {
      Credentials=RenreVioCredentials.Credentials;
      Proxy=CsProxy.Proxy;
      // 20 s in milliseconds; FileManager raises this to 90 s for uploads and downloads.
      Timeout=20*1000;
    }

    /// <summary>
    /// No exception is caught here and no headers are extracted into a result, so failures reach
    /// the caller as exceptions.
    /// </summary>
    public static void HandleCompleteRequestWithOKResponse(string scriptUrl, PostParameter postParameter,
                                                           string scriptDescription)
    {
      using (RenreVioHttpRequest request=new RenreVioHttpRequest())
      {
        request.CreateRequest(scriptUrl).PostData(postParameter).CreateResponse().CheckResponseStatusErrorHeaderAndOkHeader(scriptDescription);
      }
    }

    /// <summary>
    /// Thread aborts and WebException timeouts both add the same generic time-limit message. A user
    /// cancel adds a cancel message. A CsHttpUserErrorException passes its own message to the user.
    /// Anything else is logged with its stack and adds the caller's msg.
    /// </summary>
    public static void HandleException(Exception ex, RenreVioResult errors, string msg)
    {
      string genericError="Die Aktion konnte nicht innerhalb der zur Verfügung stehenden Zeit durchgeführt werden.";
      if (ex is ThreadAbortException)
      {
        string logMsg="Der Thread wurde beendet";
        FmLogging.WriteLine("{0}\n{1}", logMsg, msg);
        FmExceptionHandling.LogException(ex, logMsg);
        errors.Add(genericError);
      }
      else if (ex is CsHttpCanceledException)
      {
        FmLogging.WriteLine("Datenübertragung vom Anwender abgebrochen\n{0}", msg);
        errors.Add("Die Datenübertragung wurde abgebrochen");
      }
      else if (ex is CsHttpUserErrorException)
      {
        FmLogging.WriteLine("{0}\n{1}", msg, ex.Message);
        errors.Add(ex.Message);
      }
      else if (ex is WebException && ((WebException)ex).Status==WebExceptionStatus.Timeout)
      {
        FmLogging.WriteLine("TIMEOUT - HTTP-Request\n{0}\n{1}", msg, ex.Message);
        errors.Add(genericError);
      }
      else
      {
        FmExceptionHandling.LogException(ex, msg);
        errors.Add(msg);
      }
    }
  }
}
