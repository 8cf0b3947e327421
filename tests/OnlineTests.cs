/*
 * Drives the online account end to end against a RenreVioServerStub, which StartServer launches on
 * a loopback port and points the application config at. Each test wraps its work in a using block,
 * so the server is disposed when the test ends. Connect creates an account with a coupon and
 * attaches it to a profile, and AddResult stores play results. The tests then press buttons in the
 * account dialogs through Dialogs.Answer, whose handlers answer the forms in the order they open.
 * Assertions check the state label, the stored LocalAccount, and direct FileManager calls against
 * the server.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using GallaRen.Config;
using GallaRen.Controls;
using GallaRen.Data;
using GallaRen.Security;
using LorroMex.Helper;
using LorroMex.Stubs;
using RenreVio;
using Xunit;

namespace LorroMex.Tests
{
	/// <summary>
	/// The online account's jobs against the server stand-in, started in-process on a free port.
	/// </summary>
	public class OnlineTests
	{
		/// <summary>
		/// Passed by ref to CsInsertUserDlg.ChangeUserSettings. xUnit builds a new instance for
		/// each test, so this field and errors start fresh every time.
		/// </summary>
		private bool unlocked;
		/// <summary>
		/// Collects the server errors of the direct calls in one test. The exact-match assertion on
		/// the password message relies on the earlier calls of that test adding nothing.
		/// </summary>
		private readonly RenreVioResult errors = new RenreVioResult();

		public static RenreVioServerStub StartServer()
		{
			TestData.StartProgram();
			// Binding port 0 lets the system choose a free port. The listener is stopped again at
			// once so the server can bind that same port.
			var free = new TcpListener(IPAddress.Loopback, 0);
			free.Start();
			int port = ((IPEndPoint)free.LocalEndpoint).Port;
			free.Stop();
			// The config is written after StartProgram, so the application talks to the local
			// server at the chosen port.
			CsApplicationConfig.Data.SupportRenreVio = true;
			CsApplicationConfig.Data.RenreVioUrl = "http://127.0.0.1:" + port;
			// The two strings are the coupons the tests redeem: G-1 in Connect, and G-2 for the
			// second account in LockedAndDeletedAccountsAreRefused.
			return new RenreVioServerStub(port, "G-1", "G-2");
		}

		/// <summary>Creates an account on the server and connects the user's profile to it.</summary>
		private LocalAccount Connect(CsUser user, string coupon = "G-1")
		{
			// Every account gets the password geheim1 and the address erika@localhost, which later
			// assertions expect. The returned id is used to read the account back from the server
			// and fill the local copy.
			string id = AccountManager.CreateAccount(coupon, "geheim1", "erika@localhost", errors);
			// The password is kept only in encoded form, so the tests compare EncodedPwd with
			// CsPassword.Encode of the plain text.
			var account = new LocalAccount { ActivatedByUser = true, EncodedPwd = CsPassword.Encode("geheim1") };
			account.FillFrom(AccountManager.GetAccount(id, errors));
			AccountTranslator.SetAccount(user, account);
			return account;
		}

		private static void AddResult(CsUser user, int gameId, float level, DateTime date)
		{
			CsPlayDataQuery.AddResult(CsGameDefinitionCollection.Find(gameId), new CsPlayDataBase(user.Id) { FloatLevel = level, Date = date });
		}

		/// <summary>
		/// Reads the labelState text, which holds the lines the assertions search for, such as the
		/// e-mail address and the server data line.
		/// </summary>
		private static string State(Form view) => view.Find<Label>("labelState").Text;

		private static string Message(Form dialog) => string.Join("\n", dialog.Controls.OfType<Label>().Select(l => l.Text));

		[Fact]
		public void AnAccountIsCreatedFromTheUserDialogWithACouponAndShownInTheView()
		{
			using (StartServer()) {
				CsUser user = FmGlobalUsers.CurrentUser;
				string state = null;
				// Pressing buttonOnlineAccount returns only after the wizard and every dialog
				// after it are done. That is why the label check right after the press already
				// sees the new account.
				Dialogs.Answer(() => CsInsertUserDlg.ChangeUserSettings(user, ref unlocked), f => {
					Assert.False(f.Find<Label>("labelOnlineState").Visible);
					f.Press("buttonOnlineAccount");
					Assert.StartsWith("Online-Zugangsnummer: 100001, Laden und Speichern", f.Find<Label>("labelOnlineState").Text);
					f.Press("buttonOK");
				}, wizard => {
					wizard.Press("buttonNext");
					// The wizard is first given an invalid coupon and an unreachable mail domain.
					// Each Next is refused with its own message dialog until the input is
					// corrected.
					wizard.Type("textBoxCoupon", "G-9");
					wizard.Type("textBoxNewPwd", "geheim1");
					wizard.Type("textBoxRepeat", "geheim1");
					wizard.Type("textBoxEMail", "erika@nirgendwo.invalid");
					wizard.Press("buttonNext");
					wizard.Type("textBoxEMail", "erika@localhost");
					wizard.Press("buttonNext");
					// The corrected address passes, but coupon G-9 still blocks the step, so the
					// wizard stays open.
					Assert.True(wizard.Visible);
					wizard.Type("textBoxCoupon", "G-1");
					wizard.Press("buttonNext");
				}, badMail => {
					Assert.Contains("'nirgendwo.invalid' ist nicht erreichbar", Message(badMail));
					badMail.Close();
				}, badCoupon => {
					Assert.Contains("Der Gutschein 'G-9' ist ungültig", Message(badCoupon));
					badCoupon.Close();
				}, created => {
					Assert.Contains("Zugangsnummer: 100001", created.Find<Label>("labelInfo").Text);
					created.Press("buttonOK");
				}, view => {
					state = State(view);
					view.Close();
				});
				Assert.Contains("E-Mail-Adresse: erika@localhost", state);
				Assert.Contains("Zustand: in Ordnung", state);
				Assert.Contains("Daten auf dem Server: keine", state);
				// Reloading from the stored application data shows the account was saved with the
				// profile, not only held in memory.
				LocalAccount account = AccountTranslator.GetAccount(CsApplicationDataIO.Load().UserCollection.Cast<CsUser>().First());
				Assert.Equal("100001", account.UserId);
				Assert.Equal(CsPassword.Encode("geheim1"), account.EncodedPwd);
				Assert.Equal(DateTime.Today.AddYears(1), account.ExpiryDate.Date);
			}
		}

		[Fact]
		public void ASecondProfileIsConnectedAndOfferedTheDownloadWhichMergesTheResults()
		{
			using (StartServer()) {
				CsUser first = FmGlobalUsers.CurrentUser, second = FmGlobalUsers.Users.CreateNewUser("Erika");
				LocalAccount account = Connect(first);
				// Four results from yesterday at 9, 10, 11 and 12 o'clock. On game 1, the second
				// profile's own level 3 sits between the first profile's 2 and 5.
				DateTime day = DateTime.Today.AddDays(-1);
				AddResult(first, 1, 2, day.AddHours(9));
				AddResult(first, 9, 4, day.AddHours(10));
				AddResult(second, 1, 3, day.AddHours(11));
				AddResult(first, 1, 5, day.AddHours(12));
				// The upload sends the first profile's results to the server and sets the
				// account's ServerFileDate to today.
				Dialogs.Answer(() => Assert.True(UploadGameData.Run(first, true)), done => done.Close());
				Assert.Equal(DateTime.Now.Date, account.ServerFileDate.Date);

				Dialogs.Answer(() => ShowAccountInfo.Run(second), wizard => {
					wizard.Find<RadioButton>("radioConnect").Checked = true;
					wizard.Press("buttonNext");
					wizard.Type("textBoxUserId", account.UserId);
					wizard.Type("textBoxPwd", "geheim1");
					wizard.Press("buttonNext");
				}, connected => connected.Close(), offer => offer.Press("buttonOK"), done => done.Close(), view => view.Close());
				Assert.Equal(account.UserId, AccountTranslator.GetAccount(second).UserId);
				Assert.Equal(account.EncodedPwd, AccountTranslator.GetAccount(second).EncodedPwd);
				// Local function that returns the second profile's levels on one game in stored
				// order. After the download, game 1 reads 2, 3, 5: the downloaded results merged
				// by time with the profile's own 3.
				float[] levels(int game) => CsPlayDataQuery.GetResults(CsGameDefinitionCollection.Find(game)).Cast<CsPlayDataBase>()
					.Where(r => r.UserID == second.Id).Select(r => r.FloatLevel).ToArray();
				Assert.Equal(new float[] { 2, 3, 5 }, levels(1));
				Assert.Equal(new float[] { 4 }, levels(9));

				// Loading again from the account view keeps each result once.
				Dialogs.Answer(() => AccountSettingsViewForm.Show(second), view => {
					view.Press("buttonLoadData");
					view.Close();
				}, done => done.Close());
				Assert.Equal(new float[] { 2, 3, 5 }, levels(1));
			}
		}

		[Fact]
		public void TheViewDeletesTheDataOnTheServer()
		{
			using (StartServer()) {
				CsUser user = FmGlobalUsers.CurrentUser;
				LocalAccount account = Connect(user);
				AddResult(user, 1, 2, DateTime.Now);
				// A wrong password is refused. The upload of the test assembly's file fails, and
				// errors holds exactly the password message.
				Assert.True(FileManager.UploadPlayDataFile(ApiConfig.ProductCode, account.UserId, "falsch", typeof(OnlineTests).Assembly.Location, out DateTime date, errors) == false);
				Assert.Equal("Das Kennwort ist falsch.", errors.ToString());
				Dialogs.Answer(() => UploadGameData.Run(user, false));
				Assert.EndsWith("Daten.zip", FileManager.GetPlayDataFileName(ApiConfig.ProductCode, account.UserId, errors));
				string before = null, after = null;
				Dialogs.Answer(() => AccountSettingsViewForm.Show(user), view => {
					before = State(view);
					view.Press("buttonDeleteDataFromServer");
					after = State(view);
					view.Close();
				}, ask => ask.Press("buttonOK"), done => done.Close());
				Assert.DoesNotContain("Daten auf dem Server: keine", before);
				Assert.Contains("Daten auf dem Server: keine", after);
				// After the delete the server still answers, but it gives DateTime.MinValue as the
				// file date and has no file to download.
				Assert.True(FileManager.GetPlayDataFileDate(ApiConfig.ProductCode, account.UserId, errors, out date));
				Assert.Equal(DateTime.MinValue, date);
				Assert.Null(FileManager.DownloadPlayDataFile(ApiConfig.ProductCode, account.UserId, out date, errors));
			}
		}

		[Fact]
		public void PasswordAndEMailAreChangedFromTheView()
		{
			using (StartServer()) {
				CsUser user = FmGlobalUsers.CurrentUser;
				LocalAccount account = Connect(user);
				string state = null;
				Dialogs.Answer(() => AccountSettingsViewForm.Show(user), view => {
					view.Press("buttonChangePassword");
					view.Press("buttonChangeEMail");
					state = State(view);
					view.Close();
				}, pwd => {
					pwd.Type("textBoxNewPwd", "neues1");
					pwd.Type("textBoxRepeat", "neues2");
					pwd.Press("buttonNext");
					pwd.Type("textBoxRepeat", "neues1");
					pwd.Press("buttonNext");
				}, mismatch => {
					Assert.Contains("Die beiden Kennwörter stimmen nicht überein.", Message(mismatch));
					mismatch.Close();
				}, mail => {
					Assert.Equal("erika@localhost", mail.Find<TextBox>("textBoxEMail").Text);
					mail.Type("textBoxEMail", "max@localhost");
					mail.Press("buttonNext");
				});
				Assert.Contains("E-Mail-Adresse: max@localhost", state);
				Assert.Equal(CsPassword.Encode("neues1"), account.EncodedPwd);
				// Only the new encoded password is accepted by the server, so the change reached
				// the server and not only the local account.
				Assert.True(FileManager.DeletePlayData(account.UserId, CsPassword.Encode("neues1"), errors));
				Assert.False(FileManager.DeletePlayData(account.UserId, CsPassword.Encode("geheim1"), errors));
			}
		}

		[Fact]
		public void TheAccountInfoIsPrinted()
		{
			using (StartServer()) {
				CsUser user = FmGlobalUsers.CurrentUser;
				user.Name = "Jürgen";
				LocalAccount account = Connect(user);
				using (var page = new System.Drawing.Bitmap(850, 1100))
				using (var graphics = System.Drawing.Graphics.FromImage(page)) {
					var e = new System.Drawing.Printing.PrintPageEventArgs(graphics, new System.Drawing.Rectangle(100, 100, 650, 900), default, null);
					FmTextTemplate template = AccountPrinter.Print(user, account, e);
					Assert.Contains("Zugangsnummer: 100001", template.Text);
					Assert.Contains("Anwenderprofil: J\\u252?rgen", template.Text);
					Assert.Contains("E-Mail-Adresse: erika@localhost", template.Text);
					PrintAccountInfo.DrawPage(user, account, e);
					// DrawPage must leave at least one non-transparent pixel in the strip from x
					// 100 to 399 and y 100 to 119, at the top of the margin box.
					Assert.Contains(Enumerable.Range(100, 300).SelectMany(x => Enumerable.Range(100, 20).Select(y => page.GetPixel(x, y).A)), a => a != 0);
				}
			}
		}

		[Fact]
		public void TheLocalStateIsRefreshedFromTheServerAndLockedWhenItFails()
		{
			RenreVioServerStub server;
			CsUser user;
			LocalAccount account;
			using (server = StartServer()) {
				user = FmGlobalUsers.CurrentUser;
				account = Connect(user);
				AddResult(user, 1, 2, DateTime.Now);
				Assert.True(UploadGameData.Run(user, false));
				// Clearing the file date lets the later assertion show that
				// UpdateLocalAccountState read the date back from the server.
				account.ServerFileDate = DateTime.MinValue;
				server.Lock(account.UserId, "Zahlung fehlt");
				UpdateLocalAccountState.Run(user, ApiConfig.ProductCode);
				Assert.True(account.IsLocked);
				Assert.Equal("Zahlung fehlt", account.LockReason);
				Assert.Equal(DateTime.Today, account.ServerFileDate.Date);
				Assert.Equal(DateTime.Today, account.LastStateUpdated.Date);
			}
			// The server is already disposed here. With the lock cleared, the refresh call fails
			// and locks the account again, with the failed step as the reason.
			account.IsLocked = false;
			UpdateLocalAccountState.Run(user, new RenreVioResult());
			Assert.True(account.IsLocked);
			Assert.Equal("Beim Schritt 'Online-Zugang abfragen' ist ein Fehler aufgetreten.", account.LockReason);
		}

		[Fact]
		public void LockedAndDeletedAccountsAreRefused()
		{
			using (RenreVioServerStub server = StartServer()) {
				CsUser first = FmGlobalUsers.CurrentUser, second = FmGlobalUsers.Users.CreateNewUser("Erika");
				LocalAccount account = Connect(first);
				server.Lock(account.UserId, "");
				// The lambda captures the variable account. After account is reassigned below, the
				// same handler types the second account's id.
				Action<Form> connect = wizard => {
					wizard.Find<RadioButton>("radioConnect").Checked = true;
					wizard.Press("buttonNext");
					wizard.Type("textBoxUserId", account.UserId);
					wizard.Type("textBoxPwd", "geheim1");
					wizard.Press("buttonNext");
					// A refused connection keeps the wizard open, so the handler closes it itself.
					Assert.True(wizard.Visible);
					wizard.Close();
				};
				Dialogs.Answer(() => ShowAccountInfo.Run(second), connect, refused => {
					Assert.Contains("Der Online-Zugang '100001' ist gesperrt.", Message(refused));
					refused.Close();
				});
				Assert.Null(AccountTranslator.GetAccount(second));
				Dialogs.Answer(() => Assert.False(UploadGameData.Run(first, false)), refused => {
					Assert.Contains("Der Online-Zugang '100001' ist gesperrt.", Message(refused));
					refused.Close();
				});

				// A new account from the second coupon replaces the locked one on the first
				// profile. The last message shows it is numbered 100002.
				account = Connect(first, "G-2");
				Dialogs.Answer(() => AccountSettingsViewForm.Show(first), view => view.Press("buttonDeleteOnlineAccount"), ask => ask.Press("buttonOK"));
				Assert.Null(AccountTranslator.GetAccount(first));
				Dialogs.Answer(() => ShowAccountInfo.Run(second), connect, refused => {
					Assert.Contains("Der Online-Zugang '100002' wurde gelöscht.", Message(refused));
					refused.Close();
				});
			}
		}
	}
}
