using System.Drawing;
using System.Windows.Forms;

namespace GallaRen.Controls
{
  /// <summary>
  /// Eine Ja/Nein-Frage; true bei Ja.
  /// </summary>
  public class CsYesNoMessageDlg : CsPopupDlg
  {
    public static bool Show(string title, string text, bool defaultYes)
    {
      using (CsYesNoMessageDlg dlg = new CsYesNoMessageDlg())
      {
        dlg.HeaderText = title;
        dlg.Controls.Add(new Label { Text = text, Location = new Point(20, 50), Size = new Size(340, 50) });
        Button buttonYes = CsPwdDlg.AddButtons(dlg, 110);
        Button buttonNo = (Button)dlg.CancelButton;
        buttonYes.Text = "Ja";
        buttonNo.Text = "Nein";
        dlg.ActiveControl = defaultYes ? buttonYes : buttonNo;
        return dlg.ShowDialog() == DialogResult.OK;
      }
    }

    private CsYesNoMessageDlg()
    {
      ClientSize = new Size(380, 150);
    }
  }
}
