/*
 * Tests a user's Tagesprogramm: which game buttons the main window enables, the state each button
 * shows, how automatic programmes pick their games, when a programme counts as fulfilled and is
 * recorded, and how the edit dialog and its password gate behave. Most tests begin with
 * StartWithErika, which creates a second user and makes it current, because the standard user's
 * programme never runs. SetConfig saves and reloads the configuration, so tests read values back
 * from storage.
 */
extern alias Schrittfolge;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using GallaRen.Config;
using GallaRen.Controls;
using GallaRen.Data;
using Xunit;

namespace LorroMex.Tests
{
	public class TagesprogrammTests
	{
		/// <summary>
		/// Ids of all read definitions in ascending order; Enabled and States report buttons in
		/// this same order.
		/// </summary>
		private static readonly int[] all = { 1, 2, 3, 9, 10 };

		private static CsUser StartWithErika()
		{
			TestData.StartProgram();
			CsUser erika = FmGlobalUsers.Users.CreateNewUser("Erika");
			CsApplicationDataIO.ChangeUser(erika);
			return erika;
		}

		private static void SetConfig(Action<CsApplicationConfig> set)
		{
			set(CsApplicationConfig.Data);
			// The reload after saving makes the tests see the value as it was stored, as the check
			// of TagProgPflichtübungen shows.
			CsApplicationConfig.Data.Save();
			CsApplicationConfig.Load();
		}

		private static CsTagesprogramm TwoGames(CsUser user, bool autoStart = false)
		{
			// A hand-made programme with games 2 and 9 selected and all others locked; it is not
			// Active, so callers either switch it on or pass autoStart.
			user.Tagesprogramm = new CsTagesprogramm { AutomatischErstellen = false, AutomatischStarten = autoStart, LockNonselectedGames = true, SelectedGames = new ArrayList { 2, 9 } };
			return user.Tagesprogramm;
		}

		private static int[] Enabled(FmMainForm form)
		{
			// Each button's Tag holds its CsGameDefinition, from which the enabled ids are read.
			return ((FmGameButtonsPanel)form.GameButtons).GameButtons.Where(b => b.Enabled).Select(b => ((CsGameDefinition)b.Tag).Id).ToArray();
		}

		private static MenuButtonState[] States()
		{
			return all.Select(FmGameButtonsPanel.GetButtonState).ToArray();
		}

		private static void Play(CsUser user, int gameId, bool success, DateTime? date = null)
		{
			// Date defaults to now; a past date lets a test add a result from another day.
			CsPlayDataQuery.AddResult(CsGameDefinitionCollection.Find(gameId), new CsPlayDataBase(user.Id) { Successful = success, Date = date ?? DateTime.Now });
		}

		/// <summary>
		/// Main window → Anwender... → Bearbeiten → Tagesprogramm: the way the program opens the dialog.
		/// </summary>
		private static void EditProgramme(FmMainForm form, CsUser user, Action<Form> answer)
		{
			// The lambdas answer the modal dialogs in the order they open: the user list, the
			// user's edit dialog, then the programme dialog, which is given to answer.
			Dialogs.Answer(() => form.Press("buttonUser"), users => {
				users.Find<ListBox>("listBoxUser").SelectedItem = user;
				users.Press("buttonEdit");
				users.Press("buttonOK");
			}, edit => {
				edit.Press("buttonTagesprogramm");
				edit.Press("buttonOK");
			}, answer);
		}

		[Fact]
		public void SwitchedOnWithTwoExercisesTheMainWindowOffersOnlyThoseAlsoAfterARestart()
		{
			CsUser erika = StartWithErika();
			using (var form = new FmMainForm()) {
				form.Show();
				Assert.Equal(all, Enabled(form));
				EditProgramme(form, erika, dlg => {
					dlg.Find<CheckBox>("checkBoxAutoErstellen").Checked = false;
					var list = dlg.Find<CheckedListBox>("listBoxÜbungen");
					Assert.True(list.Enabled);
					// Item indexes 1 and 4 stand for games 2 and 10, as the enabled ids asserted
					// after the dialog confirm.
					list.SetItemChecked(1, true);
					list.SetItemChecked(4, true);
					dlg.Find<CheckBox>("checkBoxLock").Checked = true;
					dlg.Find<CheckBox>("checkBoxAutoStart").Checked = true;
					Assert.True(dlg.Find<CheckBox>("checkBoxAktiv").Enabled);
					dlg.Find<CheckBox>("checkBoxAktiv").Checked = true;
					dlg.Press("buttonOK");
				});
				Assert.Equal(new[] { 2, 10 }, Enabled(form));
				// Only the selected games show Offen; the locked, unselected ones stay in
				// Grundstellung.
				Assert.Equal(new[] { MenuButtonState.Grundstellung, MenuButtonState.Offen, MenuButtonState.Grundstellung, MenuButtonState.Grundstellung, MenuButtonState.Offen }, States());
			}
			// A reload and a new main window must give the same enabled buttons, so the programme
			// was stored with the user.
			CsApplicationDataIO.Load();
			using (var form = new FmMainForm())
				Assert.Equal(new[] { 2, 10 }, Enabled(form));
		}

		[Fact]
		public void AutomaticProgrammesHoldTheRequiredAndDistinctRandomGamesAndStartOnlyIfConfigured()
		{
			CsUser erika = StartWithErika();
			SetConfig(c => { c.TagProgPflichtübungen = new List<int> { 9 }; c.TagProgAnzahlÜbungen = 3; });
			Assert.Equal(new[] { 9 }, CsApplicationConfig.Data.TagProgPflichtübungen);
			// Twenty rounds, because the games besides the required one are chosen at random.
			for (int i = 0; i < 20; i++) {
				var programm = new CsTagesprogramm { Active = true };
				int[] games = programm.SelectedGames.Cast<int>().ToArray();
				// The required game 9 comes first, and the three games are distinct known ids.
				Assert.Equal(9, games[0]);
				Assert.Equal(3, games.Distinct().Count(id => all.Contains(id)));
			}
			SetConfig(c => c.TagProgAnzahlÜbungen = 9);
			// Asking for nine games when only five definitions exist yields each of the five once.
			Assert.Equal(all, new CsTagesprogramm { Active = true }.SelectedGames.Cast<int>().OrderBy(id => id));

			SetConfig(c => c.TagProgAnzahlÜbungen = 2);
			erika.Tagesprogramm = new CsTagesprogramm { LockNonselectedGames = true };
			using (var form = new FmMainForm())
				Assert.Equal(all, Enabled(form));
			erika.Tagesprogramm.AutomatischStarten = true;
			using (var form = new FmMainForm()) {
				Assert.True(erika.Tagesprogramm.IsAutoStarted);
				// With automatic start on, the new main window starts the programme, and only its
				// two chosen games stay enabled.
				Assert.Equal(erika.Tagesprogramm.SelectedGames.Cast<int>().OrderBy(id => id), Enabled(form));
				Assert.Equal(2, Enabled(form).Length);
				// The standard user's programme never runs.
				CsUser standard = FmGlobalUsers.Users.FirstUser;
				standard.Tagesprogramm = new CsTagesprogramm { AutomatischStarten = true, LockNonselectedGames = true };
				CsApplicationDataIO.ChangeUser(standard);
				Assert.False(form.CheckTagesprogramm());
				// The buttons reflect the user change only after UpdateButtonStatus.
				form.GameButtons.UpdateButtonStatus();
				Assert.Equal(all, Enabled(form));
			}
		}

		[Fact]
		public void PlayingTheExercisesMarksThemDoneAndFulfilsAndRecordsTheProgramme()
		{
			CsUser erika = StartWithErika();
			using (var form = new FmMainForm()) {
				form.Show();
				// Without automatic start the programme is off at start; it is switched on here.
				TwoGames(erika).Active = true;
				// Game 9 succeeded only yesterday, so it stays Offen; game 2 played today counts
				// as Ok although it failed, since success is not forced here.
				Play(erika, 9, true, DateTime.Today.AddDays(-1));
				Play(erika, 2, false);
				form.GameButtons.UpdateButtonStatus();
				Assert.Equal(new[] { 2, 9 }, Enabled(form));
				Assert.Equal(MenuButtonState.Ok, FmGameButtonsPanel.GetButtonState(2));
				Assert.Equal(MenuButtonState.Offen, FmGameButtonsPanel.GetButtonState(9));
				// With game 9 still open, the programme is not yet fulfilled.
				Assert.False(form.CheckTagesprogramm());

				Play(erika, 9, false);
				// Under the test host the plug-in is not beside Application.ExecutablePath; the referenced one stands in.
				CsGameDefinitionCollection.Find(9).LoadedAssembly = typeof(Schrittfolge::LorroMex.Game.GameController).Assembly;
				// Index 3 is game 9 in the ascending id order of the buttons.
				Button button9 = ((FmGameButtonsPanel)form.GameButtons).GameButtons.ElementAt(3);
				// The game's window is closed unplayed; the main window then finds the programme fulfilled.
				Dialogs.Answer(() => button9.PerformClick(), game => {
					Assert.IsAssignableFrom<GallaRenGameForm>(game);
					game.Close();
				}, message => message.Close());
				// Once fulfilled, the programme is switched off, every button is enabled again and
				// every state is reset.
				Assert.False(erika.Tagesprogramm.Active);
				Assert.Equal(all, Enabled(form));
				Assert.All(States(), state => Assert.Equal(MenuButtonState.Grundstellung, state));
			}
			CsApplicationDataIO.Load();
			// After the reload one fulfilment is found, dated today with count 1, so it was stored
			// with the user.
			CsTagesAuswertungsEntry entry = FmGlobalUsers.GetUserObject(erika.Id).ErfüllteTagesprogramme.Single();
			Assert.Equal(DateTime.Today, entry.Date);
			Assert.Equal(1, entry.AnzahlTagesprogramme);
		}

		[Fact]
		public void WithForceSuccessOnlyASuccessfulGameCounts()
		{
			CsUser erika = StartWithErika();
			SetConfig(c => c.TagProgForceSuccess = true);
			using (var form = new FmMainForm()) {
				TwoGames(erika).Active = true;
				Play(erika, 2, false);
				Play(erika, 9, true);
				// With success forced, a failed play leaves its game Begonnen instead of Ok.
				Assert.Equal(MenuButtonState.Begonnen, FmGameButtonsPanel.GetButtonState(2));
				Assert.Equal(MenuButtonState.Ok, FmGameButtonsPanel.GetButtonState(9));
				Assert.False(form.CheckTagesprogramm());
				Assert.Empty(erika.ErfüllteTagesprogramme);

				// A later success completes the programme: CheckTagesprogramm returns true and
				// records one fulfilment.
				Play(erika, 2, true);
				Assert.Equal(MenuButtonState.Ok, FmGameButtonsPanel.GetButtonState(2));
				Assert.True(form.CheckTagesprogramm());
				Assert.Equal(1, erika.ErfüllteTagesprogramme.Single().AnzahlTagesprogramme);
			}
		}

		[Fact]
		public void SwitchingTheProgrammeOffFreesAllButtons()
		{
			CsUser erika = StartWithErika();
			TwoGames(erika, true);
			using (var form = new FmMainForm()) {
				form.Show();
				Assert.Equal(new[] { 2, 9 }, Enabled(form));
				// An automatically started programme may be switched off only once its automatic start is.
				EditProgramme(form, erika, dlg => {
					Assert.False(dlg.Find<CheckBox>("checkBoxAktiv").Enabled);
					dlg.Find<CheckBox>("checkBoxAutoStart").Checked = false;
					dlg.Press("buttonOK");
				});
				// Turning automatic start off does not end the running programme; its games stay
				// locked until Active is cleared.
				Assert.Equal(new[] { 2, 9 }, Enabled(form));
				EditProgramme(form, erika, dlg => {
					dlg.Find<CheckBox>("checkBoxAktiv").Checked = false;
					dlg.Press("buttonOK");
				});
				// Clearing Active enables every button and resets every state.
				Assert.Equal(all, Enabled(form));
				Assert.All(States(), state => Assert.Equal(MenuButtonState.Grundstellung, state));
			}
		}

		[Fact]
		public void WithPasswordProtectionTheDialogOpensOnlyAfterTheAdminPassword()
		{
			CsUser erika = StartWithErika();
			// An admin password with delete protection switched on also guards the programme
			// dialog.
			SetConfig(c => { c.Password = "Admin"; c.PwdDeleteUserProtection = true; });
			bool unlocked = false;
			Dialogs.Answer(() => CsTagesprogrammDlg.ShowTagesprogrammDlg(erika, ref unlocked), pwd => {
				// A wrong password closes with a message, leaves unlocked false and never opens
				// the programme dialog.
				pwd.Type("textBoxPwd", "Rose");
				pwd.Press("buttonOK");
			}, message => message.Close());
			Assert.False(unlocked);
			Dialogs.Answer(() => CsTagesprogrammDlg.ShowTagesprogrammDlg(erika, ref unlocked), pwd => {
				// The admin password matches regardless of case, and the ref flag passes the
				// unlock back to the caller.
				pwd.Type("textBoxPwd", "admin");
				pwd.Press("buttonOK");
			}, dlg => {
				dlg.Find<CheckBox>("checkBoxAutoStart").Checked = true;
				dlg.Press("buttonOK");
			});
			Assert.True(unlocked && erika.Tagesprogramm.AutomatischStarten);
		}
	}
}
