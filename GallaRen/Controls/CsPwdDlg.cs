using System.Drawing;
using System.Windows.Forms;

using Controls;
using GallaRen.Data;
using GallaRen.Security;

namespace GallaRen.Controls
{
  /// <summary>
  /// Fragt ein Passwort ab und prüft es mit CsFm3Password.IsPasswordCorrect; ein falsches
  /// Passwort wird gemeldet.
  /// </summary>
  public class CsPwdDlg : CsPopupDlg
  {
    private readonly TextBox textBoxPwd = new TextBox { Name = "textBoxPwd", UseSystemPasswordChar = true, Location = new Point(20, 60), Width = 240 };

    public static bool Check(EsPasswordTypes allowedPasswords)
    {
      return Check(allowedPasswords, out CsUser user);
    }

    /// <summary>
    /// user ist der Anwender, dem das Passwort gehört (IsPasswordCorrect macht ihn dann zum
    /// aktuellen Anwender), sonst null.
    /// </summary>
    public static bool Check(EsPasswordTypes allowedPasswords, out CsUser user)
    {
      user = null;
      using (CsPwdDlg dlg = new CsPwdDlg())
      {
        if (dlg.ShowDialog() != DialogResult.OK)
          return false;
        if (CsFm3Password.IsPasswordCorrect(dlg.textBoxPwd.Text, allowedPasswords, out user))
          return true;
      }
      CsMessageDlg.Show(AssemblyResource.CsPwdDlg_WrongPwdMsgTitle, AssemblyResource.CsPwdDlg_WrongPwd);
      return false;
    }

    public CsPwdDlg()
    {
      HeaderText = "Passwort eingeben";
      ClientSize = new Size(280, 140);
      Controls.Add(textBoxPwd);
      AddButtons(this, 100);
    }

    /// <summary>
    /// Fügt unten rechts OK und Abbrechen an; gibt den OK-Knopf zurück.
    /// </summary>
    internal static Button AddButtons(Form form, int y)
    {
      Button buttonOK = new Button { Name = "buttonOK", Text = "OK", DialogResult = DialogResult.OK, Location = new Point(form.ClientSize.Width - 180, y) };
      Button buttonCancel = new Button { Name = "buttonCancel", Text = "Abbrechen", DialogResult = DialogResult.Cancel, Location = new Point(form.ClientSize.Width - 95, y) };
      form.Controls.Add(buttonOK);
      form.Controls.Add(buttonCancel);
      form.AcceptButton = buttonOK;
      form.CancelButton = buttonCancel;
      return buttonOK;
    }
  }
}
