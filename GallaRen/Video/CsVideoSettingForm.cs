/*
 * Modal dialog for one user's video settings. Show copies the settings into the controls and
 * writes them back only when the dialog ends with OK.
 */
using System.Drawing;
using System.Windows.Forms;
using GallaRen.Controls;

namespace GallaRen.Video
{
	/// <summary>
	/// Bearbeitet die Video-Einstellungen eines Anwenders.
	/// </summary>
	public class CsVideoSettingForm : CsPopupDlg
	{
		private readonly CheckBox checkBoxAbspielen = new CheckBox { Name = "checkBoxAbspielen", Text = "Video abspielen", Location = new Point(20, 60), AutoSize = true };
		private readonly NumericUpDown numericLautstärke = new NumericUpDown { Name = "numericLautstärke", Location = new Point(120, 95), Width = 60 };

		/// <summary>
		/// Übernimmt die Eingaben nur bei OK in die Einstellungen und gibt dann true zurück.
		/// </summary>
		public static bool Show(CsVideoSettings settings, string userName)
		{
			using (var form = new CsVideoSettingForm()) {
				form.HeaderText = "Video-Einstellungen für " + userName;
				form.checkBoxAbspielen.Checked = settings.VideoAbspielen;
				// The Value setter throws outside the control's range, here the NumericUpDown
				// default of 0 to 100.
				form.numericLautstärke.Value = settings.Lautstärke;
				if (form.ShowDialog() != DialogResult.OK)
					return false;
				settings.VideoAbspielen = form.checkBoxAbspielen.Checked;
				// Value is a decimal; the cast drops any fractional part, which the default of no
				// decimal places does not produce.
				settings.Lautstärke = (int)form.numericLautstärke.Value;
				return true;
			}
		}

		public CsVideoSettingForm()
		{
			ClientSize = new Size(360, 180);
			Controls.Add(checkBoxAbspielen);
			Controls.Add(new Label { Text = "Lautstärke:", Location = new Point(20, 97), AutoSize = true });
			Controls.Add(numericLautstärke);
			CsPwdDlg.AddButtons(this, 140);
		}
	}
}
