using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using GallaRen.Data;
using GallaRen.Game;
using LorroMex;
using LorroMex.Helper;
using LorroMex.Sound;

namespace GallaRen.Controls
{
	/// <summary>
	/// Die Basis der Übungsfenster: Fußleiste mit Levelauswahl, Knöpfe für Texthilfe und
	/// Einstellungen, gesprochene Hilfe und der Zeitgeber der automatischen Hilfe. Alle Wünsche
	/// des Anwenders gehen an den GameController.
	/// </summary>
	public class GallaRenGameForm : Form, IFmGameView
	{
		protected CsStdButton buttonTextHelp;
		protected CsStdButton buttonConfig;
		protected CsStdButton buttonHighscore;
		protected CsStdButton buttonStatistic;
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
			levelSelection = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(160, 18), Width = 180 };
			levelSelection.SelectedIndexChanged += LevelSelection_SelectedIndexChanged;
			Footer.Controls.Add(levelSelection);
			var buttonUser = new CsStdButton { Text = "Anwender", Location = new Point(350, 14), Size = new Size(100, 30) };
			buttonUser.Click += (sender, e) => GameController.RequestUserChanging();
			Footer.Controls.Add(buttonUser);
			buttonTextHelp = new CsStdButton { Text = "Text", Size = new Size(60, 30) };
			buttonTextHelp.Click += (sender, e) => GameController.RequestTextHelp();
			buttonConfig = new CsStdButton { Name = "buttonConfig", Text = "Einst.", Size = new Size(60, 30) };
			buttonConfig.Click += (sender, e) => GameController.RequestConfigView();
			buttonHighscore = new CsStdButton { Text = "Bestenliste", Location = new Point(460, 14), Size = new Size(90, 30) };
			buttonHighscore.Click += (sender, e) => GameController.RequestHighScoreView();
			buttonStatistic = new CsStdButton { Text = "Statistik", Location = new Point(560, 14), Size = new Size(90, 30) };
			buttonStatistic.Click += (sender, e) => GameController.RequestStatisticView();
			Footer.Controls.Add(buttonHighscore);
			Footer.Controls.Add(buttonStatistic);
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

		/// <summary>
		/// Zeigt mit einer Sprechblase auf den Knopf der Statistik.
		/// </summary>
		public virtual void ShowStatistikButtonHint()
		{
			new ToolTip { IsBalloon = true, ToolTipTitle = "Statistik" }.Show(FmDuSieText.Get(
				"Hier siehst du, wie sich deine Ergebnisse entwickeln.", "Hier sehen Sie, wie sich Ihre Ergebnisse entwickeln."),
				buttonStatistic, buttonStatistic.Width / 2, -60, 8000);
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
			buttonStatistic.Visible = GameController.GameDef.ShowStatistic;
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
