using System;
using System.Drawing;
using System.Windows.Forms;

using Controls;
using GallaRen.Config;
using GallaRen.Data;
using GallaRen.Security;

namespace GallaRen.Controls
{
  /// <summary>
  /// Die Anwenderverwaltung: wählt den aktuellen Anwender (mit seinem Passwort, wenn er eines
  /// hat), legt Anwender an (CsInsertUserDlg), ändert ihre Einstellungen und löscht sie.
  /// </summary>
  public class CsUserDlg : CsPopupDlg
  {
    private readonly ListBox listBoxUser = new ListBox { Name = "listBoxUser", Location = new Point(20, 60), Size = new Size(240, 160), FormattingEnabled = true };
    private Boolean pwdProtectionUnlocked;
    private Boolean currentUserEdited;

    /// <summary>
    /// Zeigt den Dialog; true, wenn danach ein anderer Anwender aktuell ist oder die Einstellungen
    /// des aktuellen geändert wurden.
    /// </summary>
    public static bool ShowUserDlg()
    {
      string userId = FmGlobalUsers.CurrentUserId;
      using (CsUserDlg dlg = new CsUserDlg())
      {
        dlg.ShowDialog();
        return dlg.currentUserEdited || userId != FmGlobalUsers.CurrentUserId;
      }
    }

    public CsUserDlg()
    {
      HeaderText = AssemblyResource.CsUserDlg_SelectUserTitle;
      ClientSize = new Size(390, 280);
      // Bei HideOtherUsers zeigt GetUser statt der Namen der anderen Anwender "-".
      listBoxUser.Format += (sender, e) => e.Value = FmGlobalUsers.GetUser(((CsUser)e.ListItem).Id);
      listBoxUser.DoubleClick += (sender, e) => Choose();
      Controls.Add(listBoxUser);
      AddButton("buttonNew", "Neu...", 60, (sender, e) => { if (CsInsertUserDlg.InsertUser(ref pwdProtectionUnlocked)) FillList(); });
      AddButton("buttonEdit", "Bearbeiten...", 95, (sender, e) => Edit());
      AddButton("buttonDelete", "Löschen", 130, (sender, e) => { if (DeleteUser(SelectedUser, ref pwdProtectionUnlocked)) FillList(); });
      Button buttonOK = CsPwdDlg.AddButtons(this, 240);
      buttonOK.Text = "Auswählen";
      buttonOK.DialogResult = DialogResult.None;
      buttonOK.Click += (sender, e) => Choose();
      FillList();
    }

    private CsUser SelectedUser => listBoxUser.SelectedItem as CsUser;

    private void AddButton(string name, string text, int y, EventHandler click)
    {
      Button button = new Button { Name = name, Text = text, Location = new Point(275, y), Size = new Size(95, 25) };
      button.Click += click;
      Controls.Add(button);
    }

    private void FillList()
    {
      listBoxUser.Items.Clear();
      foreach (CsUser user in FmGlobalUsers.Users.UserCollection)
        listBoxUser.Items.Add(user);
      listBoxUser.SelectedItem = FmGlobalUsers.CurrentUser;
    }

    private void Choose()
    {
      if (SelectedUser != null && ChooseUser(SelectedUser))
        DialogResult = DialogResult.OK;
    }

    private void Edit()
    {
      CsUser user = SelectedUser;
      if (user == null || !CsInsertUserDlg.ChangeUserSettings(user, ref pwdProtectionUnlocked))
        return;
      currentUserEdited |= user == FmGlobalUsers.CurrentUser;
      FillList();
    }

    /// <summary>
    /// Macht den Anwender zum aktuellen; hat er ein Passwort, muss es (oder das Admin-Passwort)
    /// eingegeben werden. Das Passwort eines anderen Anwenders macht diesen zum aktuellen.
    /// </summary>
    public static bool ChooseUser(CsUser user)
    {
      CsUser owner = null;
      if (user.HasPassword && user != FmGlobalUsers.CurrentUser && !CsPwdDlg.Check(EsPasswordTypes.User, out owner))
        return false;
      if (owner == null)
        CsApplicationDataIO.ChangeUser(user);
      return FmGlobalUsers.CurrentUser == user;
    }

    /// <summary>
    /// Löscht einen Anwender (nicht den Standardanwender) nach Rückfrage mit seinem Ordner und
    /// seinen Ergebnissen (eine neue Anwender-Id erbt sie sonst, CsUser.CreateId); ist
    /// PwdDeleteUserProtection eingestellt, erst nach dem Passwort (EsPasswordTypes.DeleteUser).
    /// </summary>
    public static bool DeleteUser(CsUser user, ref Boolean pwdProtectionUnlocked)
    {
      if (user == null || user.IsStandardUser)
        return false;
      if (CsApplicationConfig.Data.PwdDeleteUserProtection && !pwdProtectionUnlocked)
      {
        if (!CsPwdDlg.Check(EsPasswordTypes.DeleteUser))
          return false;
        pwdProtectionUnlocked = true;
      }
      if (!CsYesNoMessageDlg.Show(AssemblyResource.CsUserDlg_DeleteUserTitle,
        AssemblyResource.CsUserDlg_DeleteUserText1 + user.Name + AssemblyResource.CsUserDlg_DeleteUserText2, false))
        return false;
      if (user == FmGlobalUsers.CurrentUser)
        CsApplicationDataIO.ChangeUser(FmGlobalUsers.Users.FirstUser);
      FmGlobalUsers.Users.RemoveUserFromUserlist(user.Id);
      FmGamePath.DeleteUserDirectory(user.Id);
      foreach (CsGameDefinition def in CsGameDefinitionCollection.All)
        CsPlayDataQuery.DeleteUser(def, user.Id);
      return CsApplicationDataIO.Save(CsApplicationData.Data);
    }
  }
}
