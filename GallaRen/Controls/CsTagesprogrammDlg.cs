using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

using GallaRen.Config;
using GallaRen.Data;
using GallaRen.Security;

namespace GallaRen.Controls
{
  /// <summary>
  /// Schaltet das Tagesprogramm eines Anwenders ein oder aus und wählt seine Übungen; automatisch
  /// zusammengestellt besteht es aus den Pflichtübungen und zufälligen Übungen (CsApplicationConfig.TagProg*).
  /// </summary>
  public class CsTagesprogrammDlg : CsPopupDlg
  {
    private readonly CheckBox checkBoxAktiv = NewCheckBox("checkBoxAktiv", "Tagesprogramm jetzt aktiv", 55);
    private readonly CheckBox checkBoxAutoStart = NewCheckBox("checkBoxAutoStart", "Beim Start automatisch aktivieren", 80);
    private readonly CheckBox checkBoxLock = NewCheckBox("checkBoxLock", "Nur die Übungen des Tagesprogramms freigeben", 105);
    private readonly CheckBox checkBoxAutoErstellen = NewCheckBox("checkBoxAutoErstellen", "Übungen automatisch zusammenstellen", 130);
    private readonly CheckedListBox listBoxÜbungen = new CheckedListBox { Name = "listBoxÜbungen", Location = new Point(20, 160), Size = new Size(380, 110), CheckOnClick = true };

    /// <summary>
    /// Ist der Passwortschutz eingestellt und nicht schon entsperrt, erst nach dem Passwort
    /// (EsPasswordTypes.DeleteUser); übernimmt die Eingaben nur bei OK und speichert sie.
    /// </summary>
    public static void ShowTagesprogrammDlg(CsUser user, ref Boolean pwdProtectionUnlocked)
    {
      if (CsApplicationConfig.Data.PwdDeleteUserProtection && !pwdProtectionUnlocked)
      {
        if (!CsPwdDlg.Check(EsPasswordTypes.DeleteUser))
          return;
        pwdProtectionUnlocked = true;
      }
      CsTagesprogramm programm = user.Tagesprogramm ?? (user.Tagesprogramm = new CsTagesprogramm());
      using (CsTagesprogrammDlg dlg = new CsTagesprogrammDlg())
      {
        dlg.HeaderText = "Tagesprogramm für " + user.Name;
        dlg.checkBoxAktiv.Checked = programm.Active;
        // Ein- und ausschalten lässt sich nur das Programm des aktuellen Anwenders.
        dlg.checkBoxAktiv.Enabled = user == FmGlobalUsers.CurrentUser && CsTagesprogramm.TagesprogrammActiveStateMayChange;
        dlg.checkBoxAutoStart.Checked = programm.AutomatischStarten;
        dlg.checkBoxLock.Checked = programm.LockNonselectedGames;
        dlg.checkBoxAutoErstellen.Checked = programm.AutomatischErstellen;
        foreach (CsGameDefinition def in CsGameDefinitionCollection.All)
          dlg.listBoxÜbungen.Items.Add(def, programm.IsSelected(def.Id));
        if (dlg.ShowDialog() != DialogResult.OK)
          return;
        programm.AutomatischStarten = dlg.checkBoxAutoStart.Checked;
        programm.LockNonselectedGames = dlg.checkBoxLock.Checked;
        programm.AutomatischErstellen = dlg.checkBoxAutoErstellen.Checked;
        programm.SelectedGames = new ArrayList();
        foreach (CsGameDefinition def in dlg.listBoxÜbungen.CheckedItems)
          programm.SelectedGames.Add(def.Id);
        // Jedes Einschalten stellt ein automatisches Programm neu zusammen, daher nur bei Änderung.
        if (programm.Active != dlg.checkBoxAktiv.Checked)
          programm.Active = dlg.checkBoxAktiv.Checked;
        user.SettingsHaveChanged();
      }
    }

    private static CheckBox NewCheckBox(string name, string text, int y)
    {
      return new CheckBox { Name = name, Text = text, Location = new Point(20, y), AutoSize = true };
    }

    public CsTagesprogrammDlg()
    {
      ClientSize = new Size(420, 320);
      checkBoxAutoErstellen.CheckedChanged += (sender, e) => listBoxÜbungen.Enabled = !checkBoxAutoErstellen.Checked;
      Controls.AddRange(new Control[] { checkBoxAktiv, checkBoxAutoStart, checkBoxLock, checkBoxAutoErstellen, listBoxÜbungen });
      CsPwdDlg.AddButtons(this, 285);
    }
  }
}
