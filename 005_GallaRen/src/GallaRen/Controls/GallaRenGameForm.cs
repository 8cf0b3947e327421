using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using GallaRen.Data;
using GallaRen.Game;
using LorroMex.Helper;
using LorroMex.Sound;

namespace GallaRen.Controls
{
	/// <summary>
	/// Die Basis der Übungsfenster: Fußleiste mit Levelauswahl, Knöpfe für Texthilfe und
	/// Einstellungen, gesprochene Hilfe und der Zeitgeber der automatischen Hilfe. Alle Wünsche
	/// des Anwenders gehen an den GameController.
	/// </summary>
	public class GallaRenGameForm : Form
	{
		protected CsStdButton buttonTextHelp;
		protected CsStdButton buttonConfig;
		private readonly ComboBox levelSelection;
		private bool settingLevels;

		public IGameController GameController { get; set; }
		public CsSpeechCollection SpeechCol { get; set; }
		public CsHelpPlayer Help { get; set; } = new CsHelpPlayer();
		public Timer TimerHelp { get; } = new Timer { Interval = 20000 };
		public Panel Footer { get; }

		public Control LevelSelection
		{
			get { return levelSelection; }
		}

		public GallaRenGameForm()
		{
			Footer = new Panel { Dock = DockStyle.Bottom, Height = 60, BackColor = Color.Transparent };
			levelSelection = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(10, 18), Width = 180 };
			levelSelection.SelectedIndexChanged += LevelSelection_SelectedIndexChanged;
			Footer.Controls.Add(levelSelection);
			buttonTextHelp = new CsStdButton { Text = "Text", Size = new Size(60, 30) };
			buttonTextHelp.Click += (sender, e) => GameController.RequestTextHelp();
			buttonConfig = new CsStdButton { Text = "Einst.", Size = new Size(60, 30) };
			buttonConfig.Click += (sender, e) => GameController.RequestConfigView();
			Controls.Add(buttonTextHelp);
			Controls.Add(buttonConfig);
			Controls.Add(Footer);
		}

		/// <summary>
		/// Füllt die Levelauswahl und zeigt das aktuelle Level, ohne einen Levelwechsel zu melden.
		/// </summary>
		public void ShowLevels(List<FmLevelParameter> levels, FmLevelParameter current)
		{
			settingLevels = true;
			if (levels != null && levelSelection.Items.Count != levels.Count) {
				levelSelection.Items.Clear();
				levelSelection.Items.AddRange(levels.ToArray());
			}
			levelSelection.SelectedItem = current;
			settingLevels = false;
		}

		private void LevelSelection_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (!settingLevels && levelSelection.SelectedItem is FmLevelParameter level)
				GameController.RequestManualLevelChange(level);
		}

		/// <summary>
		/// Liefert true und zeigt die Texthilfe, wenn der Anwender Hilfe in Textform will.
		/// </summary>
		public bool ShowTexthelpInsteadOfSpeech()
		{
			if (FmGlobalUsers.CurrentUser == null || !FmGlobalUsers.CurrentUser.AnwenderWillHilfeInTextform)
				return false;
			GameController.RequestTextHelp();
			return true;
		}

		public virtual void StopAllTimer(bool stopSound)
		{
			TimerHelp.Stop();
			Help?.Stop();
			if (stopSound)
				FmAudioQueue.Stop();
		}

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			buttonConfig.Visible = GameController.GameDef.HasConfiguration;
			GameController.RequestShowGameForTheFirstTime();
		}

		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			StopAllTimer(true);
			GameController.RequestGameViewClosed();
			base.OnFormClosed(e);
		}
	}
}
