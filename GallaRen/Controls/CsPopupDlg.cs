using System;
using System.Drawing;
using System.Windows.Forms;
using LorroMex.Sound;

namespace GallaRen.Controls
{
	/// <summary>
	/// Die Basis der Dialoge: Kopfzeile, gesprochene Hilfe und beim Schließen das Anhalten der
	/// Klänge.
	/// </summary>
	public class CsPopupDlg : Form
	{
		private readonly Label header = new Label { Dock = DockStyle.Top, Height = 40, Font = new Font(FontFamily.GenericSansSerif, 12f), Padding = new Padding(10) };

		public string HeaderText
		{
			get { return header.Text; }
			set { Text = header.Text = value; }
		}

		/// <summary>
		/// Der Dialog schließt sich wie Abbrechen, wenn die Zeit einer Übung abläuft.
		/// </summary>
		public bool CancelOnTimeLimit { get; set; }
		public bool CreateSpeechCollectionAndExplanation { get; set; }
		public CsSpeechCollection SpeechCol { get; set; }
		public CsHelpPlayer Help { get; set; } = new CsHelpPlayer();
		public bool StopSoundQueueOnClose { get; set; } = true;

		public CsPopupDlg()
		{
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			MaximizeBox = MinimizeBox = ShowInTaskbar = false;
			Controls.Add(header);
		}

		public void StopAllTimer()
		{
			Help?.Stop();
		}

		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			StopAllTimer();
			if (StopSoundQueueOnClose)
				FmAudioQueue.Stop();
			base.OnFormClosed(e);
		}
	}
}
