/*
 * Tests user management: lookups by name and password, the order in which passwords are matched,
 * adding, changing, choosing and deleting users through their dialogs, and storing users with
 * their video settings. Each test starts the program in its own data folder. Dialogs.Answer
 * answers the dialogs in the order they open, with a closing step for each message box they raise.
 * The field unlocked is passed by ref to the dialog helpers and carries the admin unlock from one
 * call to the next within a test.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GallaRen.Config;
using GallaRen.Controls;
using GallaRen.Data;
using GallaRen.Security;
using GallaRen.Video;
using Xunit;

namespace LorroMex.Tests
{
	public class UserTests
	{
		/// <summary>
		/// xUnit creates a new instance for each test, so this starts false in every one.
		/// </summary>
		private bool unlocked;

		[Fact]
		public void UserLookupsAndTheOrderOfPasswordChecks()
		{
			TestData.StartProgram();
			CsUserCollection users = FmGlobalUsers.Users;
			CsUser standard = users.FirstUser, erika = users.CreateNewUser("Erika");
			erika.Password = "Rose";
			// Lookups by name and by password ignore case.
			Assert.Same(erika, users.FindUserByName("ERIKA"));
			Assert.Same(erika, users.FindUserByPassword("rOSE"));
			// ExistsPassword reports whether a user other than the given one has the password:
			// true when the standard user is excluded, false when the password's owner is.
			Assert.True(users.ExistsPassword("rose", standard));
			Assert.False(users.ExistsPassword("Rose", erika));
			// Only the added user counts as real; the standard user does not.
			Assert.Equal(1, users.NumRealUser);
			CsApplicationConfig.Data.HideOtherUsers = true;
			// With other users hidden, GetUser gives a dash for them, while the current standard
			// user's name still shows.
			Assert.Equal("-", users.GetUser(erika.Id));
			Assert.Equal("Anwender 1", users.GetUser(standard.Id));

			// A user's password comes first and makes its owner the current user; then the
			// current user's, the admin and the superuser password.
			CsApplicationConfig.Data.Password = "Admin";
			Assert.True(CsFm3Password.IsPasswordCorrect("ROSE", EsPasswordTypes.User, out CsUser owner));
			Assert.Same(erika, owner);
			Assert.Same(erika, FmGlobalUsers.CurrentUser);
			// For the current-user check the password still matches, but no owner is handed back.
			Assert.True(CsFm3Password.IsPasswordCorrect("rose", EsPasswordTypes.CurrentUser, out owner));
			Assert.Null(owner);
			Assert.True(CsFm3Password.IsPasswordCorrect("admin", EsPasswordTypes.DeleteUser, out owner));
			// A user's password does not pass the delete check; only the admin password does.
			Assert.False(CsFm3Password.IsPasswordCorrect("rose", EsPasswordTypes.DeleteUser, out owner));
			// A password that no one has fails for every type.
			Assert.False(CsFm3Password.IsPasswordCorrect("tulpe", EsPasswordTypes.All, out owner));
		}

		[Fact]
		public void AddingRefusesEmptyAndDuplicateNamesAndTheDemoRefusesASecondRealUser()
		{
			TestData.StartProgram();
			// The demo build is expected, which limits the number of real users.
			Assert.True(FmLicenseGlobal.IsVorführversion);
			bool added = false;
			Dialogs.Answer(() => added = CsInsertUserDlg.InsertUser(ref unlocked), f => {
				// OK with an empty name, and then with the standard user's name padded and in
				// another case, must leave the dialog open.
				f.Press("buttonOK");
				Assert.True(f.Visible);
				f.Type("textBoxUser", " anwender 1 ");
				f.Press("buttonOK");
				Assert.True(f.Visible);
				f.Type("textBoxUser", "Erika");
				f.Press("buttonOK");
			}, message => message.Close());
			Assert.True(added);
			Assert.Equal("Erika", FmGlobalUsers.Users.LastRealUser.Name);

			// A second insert is refused with a message, since the demo's limit of real users is
			// reached.
			Dialogs.Answer(() => added = CsInsertUserDlg.InsertUser(ref unlocked), message => message.Close());
			Assert.False(added);
			Assert.Equal(FmLicenseGlobal.MaxAllowedUser, FmGlobalUsers.NumRealUser);
		}

		[Fact]
		public void ChangedSettingsReachTheGameTextsAndTheGivenUnlockReachesTheDialog()
		{
			TestData.StartProgram();
			// The unlock passed in must reach the dialog's PwdProtectionUnlocked.
			unlocked = true;
			bool dialogUnlocked = false;
			Dialogs.Answer(() => CsInsertUserDlg.ChangeUserSettings(FmGlobalUsers.CurrentUser, ref unlocked), f => {
				dialogUnlocked = ((CsInsertUserDlg)f).PwdProtectionUnlocked;
				// Index 1 of this box selects the "du" form of address, as the FmDuSieText check
				// below confirms.
				f.Find<ComboBox>("comboBox1").SelectedIndex = 1;
				f.Find<CheckBox>("checkBoxAnwenderWillSprachkommentare").Checked = false;
				f.Press("buttonOK");
			});
			Assert.True(dialogUnlocked);
			Assert.Equal("du", FmDuSieText.Get("du", "Sie"));
			Assert.False(FmGlobalUsers.CurrentUserAnwenderWillSprachkommentare);
		}

		[Fact]
		public void AUserWithAPasswordIsChosenOnlyWithIt()
		{
			TestData.StartProgram();
			CsUser erika = FmGlobalUsers.Users.CreateNewUser("Erika");
			// A non-null result reports a refusal; here the two entries differ.
			Assert.NotNull(CsPwdInsertDlg.SetPassword(erika, "Rose", "Rosen"));
			Dialogs.Answer(() => new CsPwdInsertDlg(erika).ShowDialog(), f => {
				f.Type("textBoxPwd", "Rose");
				f.Type("textBoxRepeat", "Rose");
				f.Press("buttonOK");
			});
			Assert.Equal("Rose", erika.Password);
			// Matching entries are still refused when another user already has the password,
			// compared without case.
			Assert.NotNull(CsPwdInsertDlg.SetPassword(FmGlobalUsers.CurrentUser, "ROSE", "ROSE"));

			// A wrong password refuses the choice with a message and keeps the standard user
			// current.
			Dialogs.Answer(() => Assert.False(CsUserDlg.ChooseUser(erika)), f => {
				f.Type("textBoxPwd", "Tulpe");
				f.Press("buttonOK");
			}, message => message.Close());
			Assert.True(FmGlobalUsers.CurrentUser.IsStandardUser);
			Dialogs.Answer(() => Assert.True(CsUserDlg.ChooseUser(erika)), f => {
				// The right password in another case chooses the user.
				f.Type("textBoxPwd", "rose");
				f.Press("buttonOK");
			});
			Assert.Same(erika, FmGlobalUsers.CurrentUser);
		}

		[Fact]
		public void DeletingAUserNeedsTheAdminPasswordAndRemovesItsFolder()
		{
			TestData.StartProgram();
			CsApplicationConfig.Data.Password = "Admin";
			CsApplicationConfig.Data.PwdDeleteUserProtection = true;
			CsApplicationConfig.Data.Save();
			CsApplicationConfig.Load();
			CsUser erika = FmGlobalUsers.Users.CreateNewUser("Erika");
			erika.Password = "Rose";
			CsApplicationDataIO.ChangeUser(erika);
			// Changing to the user gives it a data folder named by its id under the user data base
			// path.
			string folder = Path.Combine(FmGamePath.UserDataBasePath, erika.Id);
			Assert.True(Directory.Exists(folder));
			CsGameDefinition game = CsGameDefinitionCollection.Find(10);
			CsPlayDataQuery.AddResult(game, new CsPlayDataBase(erika.Id));
			CsPlayDataQuery.AddResult(game, new CsPlayDataBase("1"));
			CsPlayDataQuery.AddPlayTime(game, new CsPlayTime(erika.Id) { Duration = TimeSpan.FromSeconds(4) });
			// One result and one play time each for the user and for id "1" show that deletion
			// removes only the user's own data.
			CsPlayDataQuery.AddPlayTime(game, new CsPlayTime("1") { Duration = TimeSpan.FromSeconds(5) });

			// With protection on, even the user's own password cannot delete it.
			Dialogs.Answer(() => Assert.False(CsUserDlg.DeleteUser(erika, ref unlocked)), f => {
				f.Type("textBoxPwd", "Rose");
				f.Press("buttonOK");
			}, message => message.Close());
			Dialogs.Answer(() => Assert.True(CsUserDlg.DeleteUser(erika, ref unlocked)), f => {
				f.Type("textBoxPwd", "admin");
				f.Press("buttonOK");
			}, question => question.Press("buttonOK"));
			Assert.True(unlocked);
			// The user, its folder, its results and its play times are gone, while id "1" keeps
			// its one result and its 5 seconds.
			Assert.Null(FmGlobalUsers.GetUserObject(erika.Id));
			Assert.True(FmGlobalUsers.CurrentUser.IsStandardUser);
			Assert.False(Directory.Exists(folder));
			Assert.Equal(0, CsPlayDataQuery.GetNumPlayed(10, erika.Id, -1));
			Assert.Equal(1, CsPlayDataQuery.GetNumPlayed(10, null, -1));
			Assert.Equal(TimeSpan.Zero, CsPlayDataQuery.GetPlayTimes(game).GetPlayTime(erika.Id));
			Assert.Equal(TimeSpan.FromSeconds(5), CsPlayDataQuery.GetPlayTimes(game).GetPlayTime("1"));
		}

		[Fact]
		public void UsersWithTheirVideoSettingsAreSavedAndReloaded()
		{
			TestData.StartProgram();
			CsUser erika = FmGlobalUsers.Users.CreateNewUser("Erika");
			Dialogs.Answer(() => CsInsertUserDlg.ChangeUserSettings(erika, ref unlocked), f => {
				// Pressing the video button opens the video dialog, which the next lambda answers.
				f.Press("buttonVideo");
				f.Press("buttonOK");
			}, video => {
				video.Find<CheckBox>("checkBoxAbspielen").Checked = false;
				video.Find<NumericUpDown>("numericLautstärke").Value = 30;
				video.Press("buttonOK");
			});
			CsPwdInsertDlg.SetPassword(erika, "Rose", "Rose");

			// After the reload, the password and the video settings come back from storage; the
			// standard user, which was never given any, gets null.
			CsApplicationDataIO.Load();
			CsUser loaded = FmGlobalUsers.Users.FindUserByName("ERIKA");
			Assert.Equal("Rose", loaded.Password);
			CsVideoSettings settings = CsVideoSettingsTranslator.Get(loaded);
			Assert.False(settings.VideoAbspielen);
			Assert.Equal(30, settings.Lautstärke);
			Assert.Null(CsVideoSettingsTranslator.Get(FmGlobalUsers.Users.FirstUser));
		}

		[Fact]
		public void TheMainWindowOpensTheUserDialogAndShowsTheChosenUser()
		{
			TestData.StartProgram();
			CsUser erika = FmGlobalUsers.Users.CreateNewUser("Erika");
			using (var form = new FmMainForm()) {
				form.Show();
				Dialogs.Answer(() => form.Press("buttonUser"), f => {
					f.Find<ListBox>("listBoxUser").SelectedItem = erika;
					f.Press("buttonOK");
				});
				Assert.Same(erika, FmGlobalUsers.CurrentUser);
				// The main window's first label names the chosen user.
				Assert.Equal("Anwender: Erika", form.Controls.OfType<Label>().First().Text);
			}
		}
	}
}
