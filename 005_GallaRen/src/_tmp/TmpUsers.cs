// TEMPORARY (until the real classes land from the framework, daily-programme and online-account work):
// only so that the user dialogs (CsInsertUserDlg, CsUserDlg) compile and run.
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GallaRen.Data;
using LorroMex.Sound;

namespace GallaRen.Controls
{
	public class CsPopupDlg : Form
	{
		private readonly Label header = new Label { Dock = DockStyle.Top, Height = 40, Font = new Font(FontFamily.GenericSansSerif, 12f), Padding = new Padding(10) };
		public CsPopupDlg() { FormBorderStyle = FormBorderStyle.FixedDialog; StartPosition = FormStartPosition.CenterScreen; MaximizeBox = MinimizeBox = ShowInTaskbar = false; Controls.Add(header); }
		public string HeaderText { get { return Text; } set { Text = header.Text = value; } }
		public bool CancelOnTimeLimit { get; set; }
		public bool CreateSpeechCollectionAndExplanation { get; set; }
		public CsSpeechCollection SpeechCol { get; set; }
		public void StopAllTimer() { }
	}
	public class CsStdButton : Button { public CsStdButton(IContainer container) { container.Add(this); } }
	public static class CsMessageDlg
	{
		public static void Show(string title, string text)
		{
			using (var dlg = new CsPopupDlg { HeaderText = title, ClientSize = new Size(360, 120) }) {
				dlg.Controls.Add(new Label { Text = text, Dock = DockStyle.Fill, Padding = new Padding(10) });
				dlg.Controls.Add(new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom });
				dlg.ShowDialog();
			}
		}
	}
	public static class TmpSpeechExtensions { public static void EnqueueWave(this CsSpeechCollection col, string id) { } }
	public static class CsTagesprogrammDlg { public static void ShowTagesprogrammDlg(CsUser user, ref bool pwdProtectionUnlocked) { } }
}
namespace RenreVio
{
	public class LocalAccount { public string UserId; public OnlineAccessMode AccessMode; }
	public static class AccountTranslator { public static LocalAccount GetAccount(CsUser user) { return null; } }
	public static class OnlineAccessModeExplanator { public static string ExplainShort(OnlineAccessMode mode) { return mode.ToString(); } }
	public static class ShowAccountInfo { public static void Run(CsUser user) { } }
}
