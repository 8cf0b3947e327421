// Stand-in for the server of the online account (RenreVio's PHP scripts): an HTTP server on
// 127.0.0.1 that does the work of every script the client calls, in memory. Accounts are created
// from a coupon (each coupon once) and read; a user's play data file per product is stored,
// returned, dated, named and deleted; password, e-mail, access mode, coupon, deletion, password
// reset and account info mails (printed and kept in Mails). Answers go in URL-encoded response
// headers: "UserError" for a refusal, "Error" for a fault, "OK" when done.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using GallaRen.Security;
using RenreVio;

namespace LorroMex.Stubs
{
	/// <summary>
	/// One background thread takes requests from the HttpListener one at a time and passes each to
	/// Handle. Handle checks the Api field and runs Answer under the accounts lock, which Lock from
	/// the console also takes. It maps an ArgumentException to a UserError header and any other
	/// exception to an Error header. Answer chooses its work by the file name of the request path,
	/// without extension. Accounts, stored files and unused coupons live only in this object's
	/// dictionaries and set, and are gone when the process ends.
	/// </summary>
	public class RenreVioServerStub : IDisposable
	{
		private class StubAccount
		{
			public string Id, Pwd, EMail, LockReason;
			public OnlineAccessMode Mode = OnlineAccessMode.ReadAndWrite;
			public DateTime Expiry;
			public bool Locked, Deleted;
		}

		private class StubFile
		{
			public byte[] Data;
			public string Name;
			public DateTime Date;
		}

		private static readonly Encoding Latin1 = Encoding.GetEncoding(28591);
		private readonly HttpListener listener = new HttpListener();
		private readonly Dictionary<string, StubAccount> accounts = new Dictionary<string, StubAccount>();
		private readonly Dictionary<string, StubFile> files = new Dictionary<string, StubFile>();
		private readonly HashSet<string> coupons;

		/// <summary>The mails the server would have sent, as "address: text".</summary>
		public List<string> Mails { get; } = new List<string>();

		public RenreVioServerStub(int port, params string[] coupons)
		{
			this.coupons = new HashSet<string>(coupons);
			listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", port));
			listener.Start();
			new Thread(() => {
				try {
					while (true) {
						HttpListenerContext context = listener.GetContext();
						try {
							Handle(context);
						} catch (Exception ex) {
							Console.WriteLine(ex.Message);
						}
					}
				} catch (Exception) {
					// listener stopped
				}
			}) { IsBackground = true }.Start();
		}

		public bool Lock(string id, string reason)
		{
			lock (accounts) {
				if (!accounts.TryGetValue(id, out StubAccount a))
					return false;
				a.Locked = true;
				a.LockReason = reason;
				return true;
			}
		}

		public void Dispose()
		{
			listener.Close();
		}

		private void Handle(HttpListenerContext context)
		{
			HttpListenerResponse response = context.Response;
			string script = Path.GetFileNameWithoutExtension(context.Request.Url.AbsolutePath), answer = "OK";
			try {
				NameValueCollection form = ReadForm(context.Request, out StubFile upload);
				if (form["Api"] != ApiConfig.PhpKey)
					throw new InvalidOperationException("Falscher API-Schlüssel");
				byte[] data;
				lock (accounts)
					data = Answer(script, form, upload, response);
				Header(response, "OK", "1");
				if (data != null) {
					response.ContentLength64 = data.Length;
					response.OutputStream.Write(data, 0, data.Length);
				}
			} catch (ArgumentException ex) {
				Header(response, "UserError", answer = ex.Message);
			} catch (Exception ex) {
				Header(response, "Error", answer = ex.Message);
			}
			Console.WriteLine("{0:T} {1}: {2}", DateTime.Now, script, answer);
			response.Close();
		}

		/// <summary>
		/// Returns the body to send, if any. Refusals are thrown as ArgumentException, their text
		/// goes to the user.
		/// </summary>
		private byte[] Answer(string script, NameValueCollection form, StubFile upload, HttpListenerResponse response)
		{
			string id = form["UserId"], key = form["ProductCode"] + "/" + id;
			files.TryGetValue(key, out StubFile file);
			StubAccount a;
			switch (script) {
				case "CreateAccount":
					if (!coupons.Remove(form["Coupon"] ?? ""))
						throw new ArgumentException(string.Format("Der Gutschein '{0}' ist ungültig oder schon eingelöst.", form["Coupon"]));
					a = new StubAccount { Id = (100001 + accounts.Count).ToString(), Pwd = form["Pwd"], EMail = form["EMail"], Expiry = DateTime.Now.AddYears(1) };
					accounts[a.Id] = a;
					Header(response, "UserId", a.Id);
					break;
				case "GetAccount":
					a = Find(id, null, false);
					Header(response, "EMail", a.EMail);
					Header(response, "AccessMode", a.Mode.ToString());
					Header(response, "ExpiryDate", Date(a.Expiry));
					Header(response, "Locked", a.Locked ? "1" : "0");
					Header(response, "LockReason", a.LockReason);
					Header(response, "Deleted", a.Deleted ? "1" : "0");
					break;
				case "ChangePwd":
					Find(id, form["Pwd"]).Pwd = form["NewPwd"];
					break;
				case "ChangeEMail":
					Find(id, form["Pwd"]).EMail = form["EMail"];
					break;
				case "ChangeSettings":
					Find(id, form["Pwd"]).Mode = (OnlineAccessMode)Enum.Parse(typeof(OnlineAccessMode), form["AccessMode"]);
					break;
				case "ConvertCoupon":
					a = Find(id, form["Pwd"]);
					if (!coupons.Remove(form["Coupon"] ?? ""))
						throw new ArgumentException(string.Format("Der Gutschein '{0}' ist ungültig oder schon eingelöst.", form["Coupon"]));
					a.Expiry = (a.Expiry > DateTime.Now ? a.Expiry : DateTime.Now).AddYears(1);
					break;
				case "KillAccount":
					Find(id, form["Pwd"]).Deleted = true;
					DeleteFiles(id);
					break;
				case "ResetPassword":
					a = Find(id, null);
					string pwd = Guid.NewGuid().ToString("N").Substring(0, 8);
					a.Pwd = CsPassword.Encode(pwd);
					Mail(a, "Ihr neues Kennwort: " + pwd);
					break;
				case "EMailAccountInfo":
					a = Find(id, null);
					Mail(a, string.Format("Zugangsnummer {0}, gültig bis {1:d}", a.Id, a.Expiry));
					break;
				case "UploadPlayData":
					a = Find(id, form["Pwd"]);
					if (a.Mode == OnlineAccessMode.ReadOnly || a.Expiry < DateTime.Now)
						throw new ArgumentException("Mit diesem Online-Zugang lassen sich keine Daten speichern.");
					if (upload == null)
						throw new InvalidOperationException("Keine Datei empfangen");
					files[key] = upload;
					Header(response, "FileDate", Date(upload.Date));
					break;
				case "DownloadPlayData":
					if (Find(id, null).Mode == OnlineAccessMode.WriteOnly)
						throw new ArgumentException("Mit diesem Online-Zugang lassen sich keine Daten laden.");
					if (file == null) {
						Header(response, "NoData", "1");
						break;
					}
					Header(response, "DataSend", "1");
					Header(response, "FileDate", Date(file.Date));
					response.ContentType = "application/zip";
					return file.Data;
				case "DeleteData":
					Find(id, form["Pwd"]);
					DeleteFiles(id);
					break;
				case "GetFileName":
					Find(id, null, false);
					Header(response, "FileName", file?.Name ?? "");
					break;
				case "GetPlayDataUploadDate":
					Find(id, null, false);
					Header(response, "FileDate", file == null ? "" : Date(file.Date));
					break;
				default:
					response.StatusCode = 404;
					throw new InvalidOperationException("Unbekanntes Skript");
			}
			return null;
		}

		/// <summary>
		/// GetAccount and the file name and date read any existing account (usable false); every
		/// other script needs one that is neither deleted nor locked, and with pwd the encoded
		/// password.
		/// </summary>
		private StubAccount Find(string id, string pwd, bool usable = true)
		{
			if (id == null || !accounts.TryGetValue(id, out StubAccount a))
				throw new ArgumentException(string.Format("Den Online-Zugang '{0}' gibt es nicht.", id));
			if (usable && (a.Deleted || a.Locked))
				throw new ArgumentException(string.Format("Der Online-Zugang '{0}' ist {1}.", id, a.Deleted ? "gelöscht" : "gesperrt"));
			if (pwd != null && pwd != a.Pwd)
				throw new ArgumentException("Das Kennwort ist falsch.");
			return a;
		}

		private void DeleteFiles(string id)
		{
			foreach (string key in files.Keys.Where(k => k.EndsWith("/" + id)).ToList())
				files.Remove(key);
		}

		private void Mail(StubAccount a, string text)
		{
			if (string.IsNullOrEmpty(a.EMail))
				throw new ArgumentException("Zu diesem Online-Zugang ist keine E-Mail-Adresse hinterlegt.");
			Mails.Add(a.EMail + ": " + text);
			Console.WriteLine("Mail an {0}: {1}", a.EMail, text);
		}

		private static string Date(DateTime date)
		{
			return date.ToString("dd.MM.yyyy HH:mm:ss", CultureInfo.InvariantCulture);
		}

		private static void Header(HttpListenerResponse response, string name, string value)
		{
			response.AddHeader(name, Uri.EscapeDataString(value ?? ""));
		}

		/// <summary>
		/// The fields of a urlencoded or multipart form; a multipart file part comes back as upload.
		/// </summary>
		private static NameValueCollection ReadForm(HttpListenerRequest request, out StubFile upload)
		{
			upload = null;
			MemoryStream body = new MemoryStream();
			request.InputStream.CopyTo(body);
			string text = Latin1.GetString(body.ToArray());
			Match boundary = Regex.Match(request.ContentType ?? "", "boundary=(.+)$");
			if (!boundary.Success)
				return HttpUtility.ParseQueryString(Encoding.UTF8.GetString(body.ToArray()));
			NameValueCollection form = new NameValueCollection();
			foreach (string part in text.Split(new[] { "--" + boundary.Groups[1].Value }, StringSplitOptions.None)) {
				int start = part.IndexOf("\r\n\r\n");
				if (start < 0)
					continue;
				string head = part.Substring(0, start), content = part.Substring(start + 4, part.Length - start - 6);
				Match fileName = Regex.Match(head, "filename=\"([^\"]*)\"");
				if (fileName.Success)
					upload = new StubFile { Data = Latin1.GetBytes(content), Name = fileName.Groups[1].Value, Date = DateTime.Now };
				else
					form[Regex.Match(head, "; name=\"([^\"]*)\"").Groups[1].Value] = Encoding.UTF8.GetString(Latin1.GetBytes(content));
			}
			return form;
		}
	}
}
