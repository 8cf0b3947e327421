/*
 * Lets a user set or clear a personal password. Clicking OK runs SetPassword, which trims both
 * entries, requires them to match and rejects a non-empty password that ExistsPassword reports for
 * this user. It then stores the password and calls SettingsHaveChanged. An error message keeps the
 * dialog open, and success closes it with OK.
 */
using System.Drawing;
using System.Windows.Forms;

using GallaRen.Data;

namespace GallaRen.Controls
{
  /// <summary>
  /// Setzt oder löscht das persönliche Passwort eines Anwenders.
  /// </summary>
  public class CsPwdInsertDlg : CsPopupDlg
  {
    private readonly TextBox textBoxPwd = new TextBox { Name = "textBoxPwd", UseSystemPasswordChar = true, Location = new Point(130, 60), Width = 170 };
    private readonly TextBox textBoxRepeat = new TextBox { Name = "textBoxRepeat", UseSystemPasswordChar = true, Location = new Point(130, 95), Width = 170 };

    public CsPwdInsertDlg(CsUser user)
    {
      HeaderText = "Passwort für " + user.Name;
      ClientSize = new Size(320, 180);
      Controls.Add(new Label { Text = "Passwort:", Location = new Point(20, 63), AutoSize = true });
      Controls.Add(textBoxPwd);
      Controls.Add(new Label { Text = "Wiederholung:", Location = new Point(20, 98), AutoSize = true });
      Controls.Add(textBoxRepeat);
      Controls.Add(new Label { Text = "Leer gelassen löscht es das Passwort.", Location = new Point(20, 125), AutoSize = true });
      Button buttonOK = CsPwdDlg.AddButtons(this, 145);
      // With DialogResult.None the button does not close the form by itself, so after a failed
      // check the entries stay in place for correction.
      buttonOK.DialogResult = DialogResult.None;
      buttonOK.Click += (sender, e) =>
      {
        string error = SetPassword(user, textBoxPwd.Text, textBoxRepeat.Text);
        if (error == null)
          DialogResult = DialogResult.OK;
        else
          CsMessageDlg.Show(HeaderText, error);
      };
    }

    /// <summary>
    /// Setzt das Passwort (leer löscht es) und speichert; gibt bei einer ungültigen Eingabe die
    /// Meldung zurück, sonst null.
    /// </summary>
    public static string SetPassword(CsUser user, string pwd, string repeat)
    {
      // Only the trimmed value is stored, so " abc " and "abc" match and are saved as "abc".
      // Whitespace alone becomes empty and so clears the password.
      pwd = pwd.Trim();
      if (pwd != repeat.Trim())
        return "Die beiden Eingaben stimmen nicht überein.";
      // FindUserByPassword ordnet ein Passwort genau einem Anwender zu.
      if (pwd.Length > 0 && FmGlobalUsers.Users.ExistsPassword(pwd, user))
        return "Dieses Passwort ist schon vergeben.";
      user.Password = pwd;
      user.SettingsHaveChanged();
      return null;
    }
  }
}
