/*
 * Shows a modal message in a dialog that grows in height with the wrapped text and is disposed
 * once it closes.
 */
using System.Drawing;
using System.Windows.Forms;

namespace GallaRen.Controls
{
	/// <summary>
	/// Eine Meldung mit Titel und OK-Knopf.
	/// </summary>
	public static class CsMessageDlg
	{
		public static void Show(string title, string text)
		{
			using (var dlg = new CsPopupDlg { HeaderText = title, ClientSize = new Size(360, 140) }) {
				var label = new Label { Text = text, Dock = DockStyle.Fill, Padding = new Padding(10) };
				// The text is measured at 340 px, which is the client width minus the label
				// padding; only the height beyond 40 px is added.
				dlg.Height += System.Math.Max(0, TextRenderer.MeasureText(text, label.Font, new Size(340, 0), TextFormatFlags.WordBreak).Height - 40);
				dlg.Controls.Add(label);
				label.BringToFront();
				dlg.Controls.Add(new CsStdButton { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom });
				dlg.ShowDialog();
			}
		}
	}
}
