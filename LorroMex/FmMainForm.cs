using System;
using System.Drawing;
using System.Windows.Forms;
using GallaRen.Config;
using GallaRen.Controls;
using GallaRen.Data;
using GallaRen.Interfaces;
using LorroMex.Helper;

namespace LorroMex
{
	/// <summary>
	/// Das Hauptfenster: die Startknöpfe der Übungen, der aktuelle Anwender und die Version.
	/// </summary>
	public class FmMainForm : Form
	{
		private readonly Label labelUser = new Label { Dock = DockStyle.Top, Height = 30, Font = new Font(FontFamily.GenericSansSerif, 12f), Padding = new Padding(10, 5, 0, 0) };
		private readonly Label labelVersion = new Label { Dock = DockStyle.Bottom, Height = 22, Padding = new Padding(10, 0, 0, 0) };

		private CsUser shownUser;

		public IFmAllGameButtonsContainer GameButtons { get; private set; }

		public FmMainForm()
		{
			Text = "LorroMex";
			Size = new Size(820, 560);
			StartPosition = FormStartPosition.CenterScreen;
			var panel = new FmGameButtonsPanel { Dock = DockStyle.Fill };
			GameButtons = panel;
			Controls.Add(panel);
			Controls.Add(labelUser);
			Controls.Add(labelVersion);
			var buttonUser = new Button { Name = "buttonUser", Text = "Anwender...", Dock = DockStyle.Right, Width = 120 };
			buttonUser.Click += (sender, e) => ChangeUser();
			labelUser.Controls.Add(buttonUser);
			var buttonSelfTest = new Button { Name = "buttonSelfTest", Text = "Selbsttest...", Dock = DockStyle.Right, Width = 120 };
			buttonSelfTest.Click += (sender, e) => { using (var form = new FmTestForm()) form.ShowDialog(this); };
			labelUser.Controls.Add(buttonSelfTest);
			GameButtons.GameStarted += GameButtons_GameStarted;
			ShowUser();
			GameButtons.PopulateGameContainer(CsGameDefinitionCollection.All, null);
			VersionText.Show(labelVersion);
		}

		/// <summary>
		/// Zeigt den aktuellen Anwender; ist es ein anderer als zuvor, startet sein Tagesprogramm,
		/// wenn es so eingestellt ist.
		/// </summary>
		public void ShowUser()
		{
			CsUser user = FmGlobalUsers.CurrentUser;
			if (user != shownUser)
				user?.Tagesprogramm?.AutoActivateIfConfigured();
			shownUser = user;
			labelUser.Text = "Anwender: " + user?.Name;
		}

		/// <summary>
		/// Nach einer Übung: ist das Tagesprogramm damit erfüllt, wird das vermerkt (true).
		/// </summary>
		public bool CheckTagesprogramm()
		{
			ShowUser();
			return CsTagesprogramm.TagesprogrammIsRunning && shownUser.Tagesprogramm.CheckTagesprogrammErfüllt(shownUser);
		}

		/// <summary>
		/// Öffnet die Anwenderverwaltung und zeigt danach den aktuellen Anwender und seine Knöpfe.
		/// </summary>
		public void ChangeUser()
		{
			CsUserDlg.ShowUserDlg();
			ShowUser();
			GameButtons.UpdateButtonStatus();
		}

		private void GameButtons_GameStarted(CsGameDefinition gameDefinition)
		{
			string error = RunGame(gameDefinition);
			if (error != null)
				MessageBox.Show(this, error, gameDefinition.DisplayName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			if (CheckTagesprogramm())
				CsMessageDlg.Show("Tagesprogramm", FmDuSieText.Get("Du hast dein", "Sie haben Ihr") + " Tagesprogramm für heute erfüllt.");
			GameButtons.UpdateButtonStatus();
		}

		/// <summary>
		/// Lädt die Übungs-DLL, erzeugt das Spiel und startet es; gibt bei einem Fehler die
		/// Meldung zurück, sonst null.
		/// </summary>
		public string RunGame(CsGameDefinition def)
		{
			try {
				Type type = CsGameDefinitionIO.LoadGameAssembly(def).GetType(def.GameClassName, true);
				var game = (IGame)Activator.CreateInstance(type, def);
				game.Run();
				return null;
			} catch (Exception ex) {
				FmExceptionHandling.LogException(ex, "Kann die Übung " + def.DisplayName + " nicht starten");
				return (ex.InnerException ?? ex).Message;
			}
		}
	}
}
