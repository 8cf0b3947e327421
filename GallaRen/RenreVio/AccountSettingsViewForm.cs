/*
 * Shows a profile's online account state, queried from the server whenever the form opens and
 * after each action. Each AccountAction value gets a button that runs Execute. Execute performs
 * the action through AccountManager, a wizard or the upload and download helpers, then calls
 * ShowState again. Dropping or deleting the account unlinks it from the profile, saves, and closes
 * the form instead.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using GallaRen.Controls;
using GallaRen.Data;
using GallaRen.Security;

namespace RenreVio
{
  /// <summary>
  /// Zeigt den Zustand des Online-Zugangs eines Profils (beim Öffnen und nach jeder Aktion vom
  /// Server abgefragt) und bietet die Aktionen von AccountAction an.
  /// </summary>
  public class AccountSettingsViewForm: CsPopupDlg
  {
    /// <summary>
    /// Indexed by (int)action, so the order and count must match the AccountAction values. An enum
    /// value beyond the 13 texts would throw while the buttons are built.
    /// </summary>
    private static readonly string[] actionTexts=
    {
      "Verbindung lösen", "Gutschein einlösen", "Kennwort ändern", "E-Mail ändern", "Datenzugriff ändern",
      "Kennwort hier löschen", "Serverdaten löschen", "Daten speichern", "Daten laden",
      "Zugang löschen", "Zugangsdaten drucken", "Zugangsdaten mailen", "Kennwort zurücksetzen"
    };
    private readonly CsUser user;
    private readonly Label labelState=new Label { Name="labelState", Location=new Point(20, 50), Size=new Size(560, 130) };

    public static void Show(CsUser user)
    {
      using (AccountSettingsViewForm form=new AccountSettingsViewForm(user))
        form.ShowDialog();
    }

    private AccountSettingsViewForm(CsUser user)
    {
      this.user=user;
      HeaderText="Online-Zugang von "+user.Name;
      ClientSize=new Size(600, 340);
      Controls.Add(labelState);
      FlowLayoutPanel panel=new FlowLayoutPanel { Location=new Point(15, 185), Size=new Size(580, 150) };
      // One button per enum value, in enum order, flows into the panel; the close button comes
      // last.
      foreach (AccountAction action in Enum.GetValues(typeof(AccountAction)))
      {
        Button button=new Button { Name="button"+action, Text=actionTexts[(int)action], Size=new Size(138, 30) };
        // Each lambda captures its own foreach variable, so each button runs its own action.
        button.Click+=(sender, e) => Execute(action);
        panel.Controls.Add(button);
      }
      // DialogResult Cancel closes the modal dialog. CancelButton also maps Esc to it.
      Button buttonClose=new Button { Name="buttonClose", Text="Schließen", Size=new Size(138, 30), DialogResult=DialogResult.Cancel };
      panel.Controls.Add(buttonClose);
      CancelButton=buttonClose;
      Controls.Add(panel);
      // The first query runs in the constructor, so the server is contacted before the dialog
      // appears.
      ShowState();
    }

    /// <summary>
    /// Looked up again on every use. After SetAccount(user, null), it returns whatever the
    /// translator gives for the unlinked profile.
    /// </summary>
    private LocalAccount Account => AccountTranslator.GetAccount(user);

    /// <summary>Fragt den Zustand beim Server ab, speichert ihn und zeigt ihn an.</summary>
    private void ShowState()
    {
      LocalAccount account=Account;
      // A profile without an account leaves the label empty and saves nothing.
      if (account==null) return;
      RenreVioResult errors=new RenreVioResult();
      // Uses its own error result rather than the shared one. The label then shows the stored
      // values, whether or not the query succeeded.
      RenreVioApiBase.RunAction("Zustand wird abgefragt", errors, () => { UpdateLocalAccountState.Run(user, ApiConfig.ProductCode, errors); return true; });
      // Saving after the query keeps the refreshed state, and any earlier local change such as a
      // cleared password, across restarts.
      CsApplicationDataIO.Save(CsApplicationData.Data);
      // The state text takes the first match in the order deleted, locked (with reason), expired,
      // fine. A ServerFileDate of DateTime.MinValue is shown as having no data on the server.
      labelState.Text=string.Format("Zugangsnummer: {0}\nE-Mail-Adresse: {1}\nDatenzugriff: {2}\nGültig bis: {3:d}\nZustand: {4}\nDaten auf dem Server: {5}\nZuletzt abgefragt: {6:g}",
        account.UserId, account.EMail, OnlineAccessModeExplanator.ExplainShort(account.AccessMode), account.ExpiryDate,
        account.IsDeleted ? "gelöscht" : account.IsLocked ? "gesperrt " + account.LockReason : account.ExpiryDate<DateTime.Now ? "abgelaufen" : "in Ordnung",
        account.ServerFileDate==DateTime.MinValue ? "keine" : account.ServerFileDate.ToString("g"), account.LastStateUpdated);
    }

    private void Execute(AccountAction action)
    {
      LocalAccount account=Account;
      RenreVioResult errors=RenreVioApiBase.Errors;
      switch (action)
      {
        // Returns without ShowState, because Drop closes the form.
        case AccountAction.DropAccountConnection:
          if (!CsYesNoMessageDlg.Show(Text, "Soll die Verbindung dieses Profils zum Online-Zugang gelöst werden?", false)) return;
          Drop();
          return;
        case AccountAction.ConvertCoupon:
          Wizard(WizardTask.ConvertCoupon, d => AccountManager.ConvertCoupon(account, d.CouponId, errors));
          break;
        case AccountAction.ChangePassword:
          Wizard(WizardTask.ChangePwd, d =>
          {
            if (!AccountManager.ChangePassword(account, d.NewPwd, errors)) return false;
            // The stored password changes only after the server has accepted the new one, so later
            // calls authenticate with the password the server now expects.
            account.EncodedPwd=CsPassword.Encode(d.NewPwd);
            return true;
          });
          break;
        case AccountAction.ChangeEMail:
          Wizard(WizardTask.ChangeEMail, d => AccountManager.ChangeEMail(account, d.EMail, errors));
          break;
        case AccountAction.ChangeSettings:
          Wizard(WizardTask.ChangeSettings, d => AccountManager.ChangeSettings(account, d.AccessMode, errors));
          break;
        case AccountAction.DeleteLocalPassword:
          // Clears only the local copy, with no server call. The ShowState that follows saves the
          // change.
          account.EncodedPwd=null;
          break;
        case AccountAction.DeleteDataFromServer:
          // Ask runs first; a refusal skips the server call because of the short-circuit &&.
          if (Ask("Sollen Ihre Daten auf dem Server gelöscht werden?") && Run(() => FileManager.DeletePlayData(account.UserId, account.EncodedPwd, errors)))
            CsMessageDlg.Show(Text, "Ihre Daten auf dem Server sind gelöscht.");
          break;
        case AccountAction.SaveData:
          UploadGameData.Run(user, true);
          break;
        case AccountAction.LoadData:
          DownloadGameData.Run(user, account.ImportFilter, true);
          break;
        case AccountAction.DeleteOnlineAccount:
          // The profile is unlinked only if the server deletion succeeded. Otherwise the code
          // falls through to ShowState.
          if (!Ask("Soll der Online-Zugang mit allen Daten auf dem Server gelöscht werden?") || !Run(() => AccountManager.KillAccount(account, errors))) break;
          Drop();
          return;
        case AccountAction.PrintAccountInfo:
          // Prints from the local data and skips the refresh.
          PrintAccountInfo.Run(user, account);
          return;
        case AccountAction.EMailAccountInfo:
          if (Run(() => AccountManager.EMailAccountInfo(account, errors)))
            CsMessageDlg.Show(Text, "Die Zugangsdaten wurden an die E-Mail-Adresse des Zugangs geschickt.");
          break;
        case AccountAction.ResetPassword:
          if (Ask("Soll ein neues Kennwort an die E-Mail-Adresse des Zugangs geschickt werden?") && Run(() => AccountManager.ResetPassword(account, errors)))
            CsMessageDlg.Show(Text, "Das neue Kennwort wurde geschickt. Verbinden Sie das Profil damit neu.");
          break;
      }
      // Reached after every other action, including cancelled or failed ones, so the label always
      // shows the server's latest state.
      ShowState();
    }

    private bool Ask(string question)
    {
      return CsYesNoMessageDlg.Show(Text, question, false);
    }

    private bool Run(Func<bool> action)
    {
      return RenreVioApiBase.RunAction("Verbindung zum Server", RenreVioApiBase.Errors, action);
    }

    /// <summary>
    /// Builds wizard data for the task. When the wizard's confirming event fires, it runs the
    /// server action and sets Cancel if the action fails.
    /// </summary>
    private void Wizard(WizardTask task, Func<WizardData, bool> action)
    {
      WizardData data=RenreVioApiBase.CreateWizardData(user, task);
      AccountWizard.Show(data, this, e => e.Cancel=!Run(() => action(data)));
    }

    /// <summary>
    /// Removes the link between profile and account, saves that, and closes the dialog.
    /// </summary>
    private void Drop()
    {
      AccountTranslator.SetAccount(user, null);
      CsApplicationDataIO.Save(CsApplicationData.Data);
      Close();
    }
  }
}
