/*
 * Runs the account wizard for a profile that has no online account yet, then either creates a new
 * online account or connects to an existing one. The wizard's finish callback does the server work
 * and can cancel the finish on failure. Only after a successful finish does Run branch on the task
 * the wizard ended with: a created account gets its info form, and a connected account gets a
 * success message and an offer to download its server data.
 */
using GallaRen.Controls;
using GallaRen.Data;
using GallaRen.Security;
using System;
using System.Windows.Forms;
using LorroMex.Helper;

namespace RenreVio
{
  public class CreateNewAccountOrConnectToAccount : RenreVioApiBase
  {
    #region Public interface
    
    /// <summary>
    /// The wizard starts with the NewAccount task and may change data.Task. After the wizard
    /// returns, only CreateAccount and ConnectAccount lead to further steps; any other task ends
    /// here.
    /// </summary>
    public static void Run(CsUser user)
    {
      WizardData data=CreateWizardData(user, WizardTask.NewAccount);
      // The callback runs when the wizard finishes and does all server calls; the account is
      // already stored locally by the time Show returns true.
      bool ok=AccountWizard.Show(data, null, e =>
      {
        WizardFinishedAction(e, data, user);
      });
    
      if (ok && data.Task==WizardTask.CreateAccount)
      {
        AccountCreatedForm.Show(user,data.Account);
        return;
      }
      
      if (ok && data.Task==WizardTask.ConnectAccount)
      {
        string msg=string.Format("Die Verbindung zum Online-Zugang\n\n '{0}'\n\nwurde erfolgreich hergestellt", data.Account.UserId);
          CsMessageDlg.Show("Online-Zugang", msg);
        DownloadData(user, data.Account);
      }
    }
    /// <summary>
    /// Setting e.Cancel on a failed create or connect cancels the finish, and the account is then
    /// neither assigned nor saved. For tasks other than CreateAccount or ConnectAccount, nothing is
    /// checked and the account is assigned and saved at once.
    /// </summary>
    private static void WizardFinishedAction(CsWizardEventArgs e, WizardData data, CsUser user)
    {
      if (data.Task==WizardTask.CreateAccount)
      {
        if (!CreateNewAccount(user, data))
        {
          e.Cancel=true;
          return;
        }
      }
      else if (data.Task==WizardTask.ConnectAccount)
      {
        if (!ConnectToExistingAccount(user, data))
        {
          e.Cancel=true;
          return;
        }
      }
      AccountTranslator.SetAccount(user, data.Account);
      CsApplicationDataIO.Save(CsApplicationData.Data);
    }
    #endregion Public interface

    #region Local stuff
    private static bool CreateNewAccount(CsUser user, WizardData data)
    {
      // The encoded password is stored before the server call, so data.Account holds it even when
      // creation then fails.
      data.Account.EncodedPwd=CsPassword.Encode(data.NewPwd);
      string userId=CreateAccount(data.CouponId, data.NewPwd, data.EMail);
      // A null user id from the server call means the account was not created; the errors are
      // already collected in Errors.
      if (userId==null) return false;
      Account account=GetAccount.Run(userId);
      if (account==null) return false;
      data.Account.FillFrom(account);
      return true;
    }

    /// <summary>
    /// Returns false for an unknown, deleted or locked account. An expired account only shows a
    /// message, and the connection still goes ahead.
    /// </summary>
    private static bool ConnectToExistingAccount(CsUser user, WizardData data)
    {
      Account acc=GetAccount.Run(data.Account.UserId);
      if (acc==null) return false;
      RenreVioResult errors=new RenreVioResult();
      if (!LocalAccountAnalysis.CheckDeleted(acc, errors)
          || !LocalAccountAnalysis.CheckLocked(acc, errors))
      {
        CsMessageDlg.Show("Online-Zugang", errors.ToString());
        return false;
      }
      
      if (!LocalAccountAnalysis.CheckExpired(acc, errors))
      {
        CsMessageDlg.Show("Online-Zugang", errors.ToString());
      }
      // An empty password keeps whatever EncodedPwd the local account already has.
      if (!string.IsNullOrEmpty(data.Pwd))
      {
        data.Account.EncodedPwd=CsPassword.Encode(data.Pwd);
      }
      data.Account.FillFrom(acc);
      return true;
    }

    /// <summary>
    /// Returns without prompting when the account is expired, write-only, the date query fails, or
    /// the server reports no stored file (date MinValue).
    /// </summary>
    private static void DownloadData(CsUser user, LocalAccount account)
    {
      RenreVioResult errors=new RenreVioResult();
      if (!LocalAccountAnalysis.CheckExpired(account, errors))
      {
        return;
      }

      if (account.AccessMode==OnlineAccessMode.WriteOnly) return;
      DateTime fileDate=DateTime.MinValue;
      if (!FileManager.GetPlayDataFileDate(ApiConfig.ProductCode, account.UserId, RenreVioApiBase.Errors, out fileDate)) return;
      if (fileDate==DateTime.MinValue) return;
      
      if (CsYesNoMessageDlg.Show("Daten abrufen", "Möchten Sie gleich die Daten vom Online-Zugang abrufen?", true))
      {
        DownloadGameData.Run(user, account.ImportFilter, true);
      }
    }
    
    /// <summary>
    /// The result of AccountManager.CreateAccount is passed through RunAction together with the
    /// progress text. The caller treats a null result as failure.
    /// </summary>
    private static string CreateAccount(string coupon, string plainPwd, string email)
    {
      return RunAction("Online-Zugang wird angelegt",
      Errors,
      delegate
      {
        return AccountManager.CreateAccount(coupon, plainPwd, email, Errors);
      });
    }
    #endregion Local stuff
  }
}
