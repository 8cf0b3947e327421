/*
 * Shows a modal dialog with the new access number and expiry date. A print button sends the same
 * details to PrintAccountInfo, and OK closes the dialog.
 */
using System.Drawing;
using System.Windows.Forms;
using GallaRen.Controls;
using GallaRen.Data;

namespace RenreVio
{
  /// <summary>
  /// Meldet den neu angelegten Zugang mit seiner Zugangsnummer; die Angaben lassen sich drucken.
  /// </summary>
  public class AccountCreatedForm: CsPopupDlg
  {
    public static void Show(CsUser user, LocalAccount account)
    {
      // The using statement disposes the form and its added controls after the modal dialog
      // returns.
      using (AccountCreatedForm form=new AccountCreatedForm { HeaderText="Online-Zugang angelegt", ClientSize=new Size(400, 200) })
      {
        form.Controls.Add(new Label
        {
          Name="labelInfo", Location=new Point(20, 50), Size=new Size(360, 100),
          Text=string.Format("Der Online-Zugang für '{0}' ist angelegt.\n\nZugangsnummer: {1}\nGültig bis: {2:d}\n\nBitte notieren Sie sich die Zugangsnummer und Ihr Kennwort.", user.Name, account.UserId, account.ExpiryDate)
        });
        Button buttonPrint=new Button { Name="buttonPrint", Text="Drucken...", Location=new Point(205, 160) };
        // Printing leaves the dialog open; only OK closes it.
        buttonPrint.Click+=(sender, e) => PrintAccountInfo.Run(user, account);
        form.Controls.Add(buttonPrint);
        Button buttonOK=new Button { Name="buttonOK", Text="OK", DialogResult=DialogResult.OK, Location=new Point(300, 160) };
        form.Controls.Add(buttonOK);
        // Enter confirms the dialog through the OK button.
        form.AcceptButton=buttonOK;
        form.ShowDialog();
      }
    }
  }
}
