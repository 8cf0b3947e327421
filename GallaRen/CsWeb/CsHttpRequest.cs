using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using LorroMex.Helper;

namespace CsWeb
{
  /// <summary>
  /// Ein HTTP-POST, dessen Aufrufe sich verketten lassen. Der Server antwortet in Kopfzeilen
  /// (URL-kodiert): "Message" (Hinweise), "UserError" (Ablehnung mit Text für den Anwender),
  /// "Error" (Fehler), "OK" (erledigt); nur eine Datei kommt im Rumpf.
  /// </summary>
  public class CsHttpRequest: IDisposable
  {
    private HttpWebRequest request;
    private HttpWebResponse response;

    public ICredentials Credentials { get; set; }
    public IWebProxy Proxy { get; set; }
    /// <summary>Millisekunden.</summary>
    public int Timeout { get; set; }=100000;

    /// <summary>
    /// Must be called first, because every later call in the chain uses the request created here.
    /// </summary>
    public CsHttpRequest CreateRequest(string url)
    {
      request=(HttpWebRequest)WebRequest.Create(url);
      request.Method="POST";
      request.Credentials=Credentials;
      request.Proxy=Proxy;
      // The same limit covers waiting for the response and each read or write on the request and
      // response streams.
      request.Timeout=request.ReadWriteTimeout=Timeout;
      return this;
    }

    public CsHttpRequest PostData(IDictionary<string, string> fields)
    {
      List<string> pairs=new List<string>();
      // Key and value are escaped separately, and a null value is sent empty: {a: "x y", b: null}
      // gives "a=x%20y&b=".
      foreach (KeyValuePair<string, string> p in fields) pairs.Add(Uri.EscapeDataString(p.Key)+"="+Uri.EscapeDataString(p.Value ?? ""));
      return Write("application/x-www-form-urlencoded", Encoding.UTF8.GetBytes(string.Join("&", pairs)));
    }

    public CsHttpRequest PostData(CsFileUploadData data)
    {
      // A new GUID per body keeps the boundary out of the file content: "----CsWeb" followed by 32
      // hex digits.
      string boundary="----CsWeb"+Guid.NewGuid().ToString("N");
      return Write("multipart/form-data; boundary="+boundary, data.GetBody(boundary));
    }

    private CsHttpRequest Write(string contentType, byte[] body)
    {
      request.ContentType=contentType;
      // The length must be set before the request stream is opened, and the whole body goes out in
      // one write.
      request.ContentLength=body.Length;
      using (Stream s=request.GetRequestStream()) s.Write(body, 0, body.Length);
      return this;
    }

    /// <summary>
    /// Auch eine Fehlerantwort (4xx/5xx) wird angenommen; ihr Status wird bei den Prüfungen gemeldet.
    /// </summary>
    public CsHttpRequest CreateResponse()
    {
      try
      {
        // Only WebExceptions that carry a response are caught; timeouts and connection failures
        // still throw.
        response=(HttpWebResponse)request.GetResponse();
      }
      catch (WebException ex) when (ex.Response!=null)
      {
        response=(HttpWebResponse)ex.Response;
      }
      return this;
    }

    public CsHttpRequest ExtractHeaders(FmMsgList errors)
    {
      string msg=GetHeader("Message");
      if (msg!=null) errors.Add(msg);
      return this;
    }

    public CsHttpRequest CheckUserError()
    {
      string msg=GetHeader("UserError");
      if (msg!=null) throw new CsHttpUserErrorException(msg);
      return this;
    }

    public CsHttpRequest CheckResponseStatusAndErrorHeader(string description)
    {
      // Any status other than 200 fails, including other 2xx codes.
      if (response.StatusCode!=HttpStatusCode.OK) throw new WebException(string.Format("{0}: HTTP-Status {1}", description, (int)response.StatusCode));
      string error=GetHeader("Error");
      if (error!=null) throw new Exception(description+": "+error);
      return this;
    }

    public CsHttpRequest CheckResponseStatusErrorHeaderAndOkHeader(string description)
    {
      // The order is status, then "Error", then "OK", which must be present.
      CheckResponseStatusAndErrorHeader(description).GetRequestedHeader("OK", description);
      return this;
    }

    /// <summary>null, wenn die Kopfzeile fehlt.</summary>
    public string GetHeader(string name)
    {
      string value=response.Headers[name];
      // Header values arrive URL-encoded and are decoded here.
      return value==null ? null : Uri.UnescapeDataString(value);
    }

    public string GetRequestedHeader(string name, string description)
    {
      string value=GetHeader(name);
      if (value==null) throw new Exception(string.Format("{0}: der Server hat die Angabe '{1}' nicht geschickt", description, name));
      return value;
    }

    public void ReadFileResponse(string path)
    {
      // File.Create overwrites an existing file at path.
      using (Stream s=response.GetResponseStream())
      using (FileStream f=File.Create(path)) s.CopyTo(f);
    }

    public void Dispose()
    {
      // Does nothing if no response was obtained.
      if (response!=null) response.Close();
    }
  }
}
