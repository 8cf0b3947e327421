/*
 * Checks the online rules against a local HTTP server that answers a single request. Answer points
 * the configured RenreVio URL at a free loopback port and answers one request on a thread with the
 * given status and headers. CheckChain runs the delete request through the response checks and
 * turns any exception into text with HandleException. The shared errors field collects messages
 * between calls and is reset where a test compares only new text. The validator and account tests
 * need no server.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using CsWeb;
using GallaRen.Data;
using RenreVio;
using Xunit;

namespace LorroMex.Tests
{
	/// <summary>
	/// The rules the online jobs rest on: the answer checks, the date parsing, the validators and
	/// the account analysis.
	/// </summary>
	public class OnlineRulesTests
	{
		/// <summary>
		/// xUnit creates a new instance for each test, so these messages do not carry over from one
		/// test to another.
		/// </summary>
		private readonly RenreVioResult errors = new RenreVioResult();

		/// <summary>Answers one request with the given status and headers (name, value, ...).</summary>
		private static Thread Answer(int status, params string[] headers)
		{
			TestData.StartProgram();
			// Binds to port 0 only to learn a free port, then stops so the HttpListener can use
			// that port.
			var free = new TcpListener(IPAddress.Loopback, 0);
			free.Start();
			int port = ((IPEndPoint)free.LocalEndpoint).Port;
			free.Stop();
			CsApplicationConfig.Data.RenreVioUrl = "http://127.0.0.1:" + port + "/";
			var listener = new HttpListener();
			listener.Prefixes.Add(CsApplicationConfig.Data.RenreVioUrl);
			listener.Start();
			var thread = new Thread(() => {
				HttpListenerContext context = listener.GetContext();
				context.Response.StatusCode = status;
				// headers holds name and value pairs, so i steps by two.
				for (int i = 0; i < headers.Length; i += 2)
					context.Response.AddHeader(headers[i], headers[i + 1]);
				context.Response.Close();
				// The listener closes after the one request, so each Answer serves exactly one
				// call.
				listener.Close();
			});
			thread.Start();
			return thread;
		}

		private void CheckChain(int status, string expected, params string[] headers)
		{
			Thread server = Answer(status, headers);
			var request = new RenreVioHttpRequest();
			// The whole chain runs inside Record.Exception, so a throwing check is captured
			// instead of failing the test.
			Exception ex = Record.Exception(() => request.CreateRequest(PhpScripts.DeleteData).PostData(new PostParameter(ApiConfig.PhpKey))
				.CreateResponse().ExtractHeaders(errors).CheckUserError().CheckResponseStatusErrorHeaderAndOkHeader("Löschen"));
			request.Dispose();
			// Join waits up to 5 seconds, so the server thread has answered and closed before the
			// next Answer.
			Assert.True(server.Join(5000));
			if (expected == null) {
				Assert.Null(ex);
				return;
			}
			// Reset drops what the chain added, so only the text from HandleException is compared.
			errors.Reset();
			RenreVioHttpRequest.HandleException(ex, errors, "allgemein");
			Assert.Equal(expected, errors.ToString());
		}

		[Fact]
		public void TheAnswerChecksOfTheRequest()
		{
			// With OK and a URL-encoded Message header the chain succeeds, and the decoded message
			// ends up in errors.
			CheckChain(200, null, "OK", "1", "Message", "Hinweis%20f%C3%BCr%20Sie");
			Assert.Equal("Hinweis für Sie", errors.ToString());
			// A UserError header is shown decoded; a plain Error header, a missing OK header or
			// status 500 each produce the general text passed to HandleException.
			CheckChain(200, "Falsches Kennwort", "UserError", "Falsches%20Kennwort", "OK", "1");
			CheckChain(200, "allgemein", "Error", "kaputt", "OK", "1");
			CheckChain(200, "allgemein");
			CheckChain(500, "allgemein", "OK", "1");
			Assert.Equal("Die Datenübertragung wurde abgebrochen", Handled(new CsHttpCanceledException()));
			Assert.StartsWith("Die Aktion konnte nicht innerhalb", Handled(new WebException("", WebExceptionStatus.Timeout)));
		}

		private static string Handled(Exception ex)
		{
			var result = new RenreVioResult();
			RenreVioHttpRequest.HandleException(ex, result, "allgemein");
			return result.ToString();
		}

		[Fact]
		public void TheFileDateIsReadDayFirstAndEmptyMeansNoData()
		{
			// The URL-encoded FileDate is read day first; an empty value still succeeds and gives
			// DateTime.MinValue.
			Answer(200, "FileDate", "05.03.2024%2014%3A07%3A09");
			Assert.True(FileManager.GetPlayDataFileDate(ApiConfig.ProductCode, "1", errors, out DateTime date));
			Assert.Equal(new DateTime(2024, 3, 5, 14, 7, 9), date);
			Answer(200, "FileDate", "");
			Assert.True(FileManager.GetPlayDataFileDate(ApiConfig.ProductCode, "1", errors, out date));
			Assert.Equal(DateTime.MinValue, date);
			// A year-first date and a missing header both fail, and each adds the same message,
			// hence its two copies below.
			Answer(200, "FileDate", "2024-03-05");
			Assert.False(FileManager.GetPlayDataFileDate(ApiConfig.ProductCode, "1", errors, out date));
			Answer(200);
			Assert.False(FileManager.GetPlayDataFileDate(ApiConfig.ProductCode, "1", errors, out date));
			Assert.Equal("Bei der Ermittlung des letzten Speicherdatums ist ein Fehler aufgetreten.\n\nBei der Ermittlung des letzten Speicherdatums ist ein Fehler aufgetreten.", errors.ToString());
		}

		[Fact]
		public void PasswordAndEMailValidators()
		{
			// Each bad password adds its own message: empty, fewer than 5 characters, and
			// containing a space.
			foreach (var pwd in new[] { "", "abcd", "abc def" })
				Assert.False(PasswordValidator.Validate(pwd, errors));
			Assert.True(PasswordValidator.Validate("abcde", errors));
			Assert.Equal("Das Kennwort darf nicht leer sein!\n\nDas Kennwort muss mindestens 5 Zeichen lang sein.\n\nDas Kennwort darf keine Leerzeichen enthalten.", errors.ToString());

			// An empty address and an address with surrounding spaces are both accepted.
			Assert.True(EMailValidator.Validate("", errors));
			Assert.True(EMailValidator.Validate(" max.muster@localhost ", errors));
			errors.Reset();
			// Each of these addresses fails CsMailAdressValidater's check.
			foreach (var mail in new[] { "max", "max@", "mäx@localhost", "max muster@localhost", "max@local..host" })
				Assert.False(CsMailAdressValidater.Validate(mail));
			// A well-formed address whose domain is not reachable is rejected with a message that
			// names the domain.
			Assert.False(EMailValidator.Validate("max@nirgendwo.invalid", errors));
			Assert.StartsWith("Die in der E-Mail-Adresse angegebene Domain 'nirgendwo.invalid' ist nicht erreichbar.", errors.ToString());
			// GetDomain takes the part after the last @ and returns null when there is none.
			Assert.Equal("localhost", CsMailAdressValidater.GetDomain("a@b@localhost"));
			Assert.Null(CsMailAdressValidater.GetDomain("ab"));
		}

		[Fact]
		public void TheAccountAnalysis()
		{
			// An account that is not deleted, not locked and expires tomorrow passes all three
			// checks without adding a message.
			var account = new Account { UserId = "7", ExpiryDate = DateTime.Now.AddDays(1) };
			Assert.True(LocalAccountAnalysis.CheckDeleted(account, errors) && LocalAccountAnalysis.CheckLocked(account, errors) && LocalAccountAnalysis.CheckExpired(account, errors));
			Assert.True(errors.IsEmpty);
			// A LocalAccount that is deleted, locked with a reason and long expired fails each
			// check, and each adds its message in call order, with the date formatted by the short
			// pattern "d".
			account = new LocalAccount { UserId = "7", IsDeleted = true, IsLocked = true, LockReason = "Grund", ExpiryDate = new DateTime(2020, 1, 2) };
			Assert.False(LocalAccountAnalysis.CheckDeleted(account, errors));
			Assert.False(LocalAccountAnalysis.CheckLocked(account, errors));
			Assert.False(LocalAccountAnalysis.CheckExpired(account, errors));
			Assert.Equal("Der Online-Zugang '7' wurde gelöscht.\n\nDer Online-Zugang '7' ist gesperrt. Grund\n\nDer Online-Zugang '7' ist seit dem "
				+ new DateTime(2020, 1, 2).ToString("d") + " abgelaufen. Mit einem neuen Gutschein lässt er sich verlängern.", errors.ToString());
		}
	}
}
