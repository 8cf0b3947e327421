using System.Collections.Generic;
using System.IO;
using System.Text;

namespace CsWeb
{
  /// <summary>
  /// Der Rumpf eines multipart/form-data-Uploads: die Formularfelder und eine Datei.
  /// </summary>
  public class CsFileUploadData
  {
    private readonly string filePath, fileFieldName, contentType;
    private readonly IDictionary<string, string> formFields;

    /// <param name="contentType">null: application/octet-stream.</param>
    public CsFileUploadData(string filePath, IDictionary<string, string> formFields, string fileFieldName, string contentType)
    {
      this.filePath=filePath;
      this.formFields=formFields;
      this.fileFieldName=fileFieldName;
      this.contentType=contentType ?? "application/octet-stream";
    }

    public byte[] GetBody(string boundary)
    {
      StringBuilder head=new StringBuilder();
      foreach (KeyValuePair<string, string> field in formFields)
        head.AppendFormat("--{0}\r\nContent-Disposition: form-data; name=\"{1}\"\r\n\r\n{2}\r\n", boundary, field.Key, field.Value);
      head.AppendFormat("--{0}\r\nContent-Disposition: form-data; name=\"{1}\"; filename=\"{2}\"\r\nContent-Type: {3}\r\n\r\n", boundary, fileFieldName, Path.GetFileName(filePath), contentType);
      MemoryStream body=new MemoryStream();
      byte[] bytes=Encoding.UTF8.GetBytes(head.ToString());
      body.Write(bytes, 0, bytes.Length);
      bytes=File.ReadAllBytes(filePath);
      body.Write(bytes, 0, bytes.Length);
      bytes=Encoding.UTF8.GetBytes("\r\n--"+boundary+"--\r\n");
      body.Write(bytes, 0, bytes.Length);
      return body.ToArray();
    }
  }
}
