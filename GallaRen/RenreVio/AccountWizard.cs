/*
 * Runs the online-account dialog as a single panel whose content is rebuilt for the current
 * data.Task. ShowPage clears the panel and then either shows the two choice buttons or lays out,
 * from the fields table, only the inputs whose task mask matches the task. Next either turns the
 * choice into CreateAccount or ConnectAccount and rebuilds the page, or copies the inputs into
 * data, checks them and calls onFinish. data is the caller's object and is changed in place, so
 * the caller reads the entered values from it afterwards.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using GallaRen.Controls;

namespace RenreVio
{
  /// <summary>
  /// Der Account-Assistent: bei WizardTask.NewAccount erst die Wahl (neuer Zugang mit Gutschein
  /// oder Verbindung mit einem bestehenden), dann die Eingaben der gewählten Aufgabe. Fertig prüft
  /// die Eingaben und ruft onFinish; setzt dieses Cancel, bleibt der Assistent offen.
  /// </summary>
  public class AccountWizard: CsPopupDlg
  {
    // Name, Beschriftung, die Aufgaben, bei denen das Feld erscheint
    private static readonly object[][] fields=
    {
      new object[] { "textBoxCoupon", "Gutschein-Nummer:", WizardTask.CreateAccount|WizardTask.ConvertCoupon },
      new object[] { "textBoxUserId", "Zugangsnummer:", WizardTask.ConnectAccount },
      new object[] { "textBoxPwd", "Kennwort:", WizardTask.ConnectAccount },
      new object[] { "textBoxNewPwd", "Neues Kennwort:", WizardTask.CreateAccount|WizardTask.ChangePwd },
      new object[] { "textBoxRepeat", "Wiederholung:", WizardTask.CreateAccount|WizardTask.ChangePwd },
      new object[] { "textBoxEMail", "E-Mail (freiwillig):", WizardTask.CreateAccount|WizardTask.ChangeEMail },
      new object[] { "comboBoxAccessMode", "Datenzugriff:", WizardTask.ChangeSettings }
    };
    private readonly WizardData data;
    private readonly Action<CsWizardEventArgs> onFinish;
    private readonly Panel page=new Panel { Location=new Point(0, 45), Size=new Size(400, 235) };
    private readonly Button buttonBack=new Button { Name="buttonBack", Text="< Zurück", Location=new Point(140, 285) };
    private readonly Button buttonNext=new Button { Name="buttonNext", Location=new Point(225, 285) };
    /// <summary>
    /// Inputs of the page now shown, by control name; Input and Next read only from here, so a
    /// field that is not on the page reads as null.
    /// </summary>
    private readonly Dictionary<string, Control> inputs=new Dictionary<string, Control>();
    /// <summary>
    /// Set only while the choice page is built; Next reads it only while Task is still NewAccount,
    /// which is exactly when it exists.
    /// </summary>
    private RadioButton radioNew;

    /// <summary>
    /// Shows the wizard modally; returns true only when Next closed it with OK, which needs passing
    /// checks and an onFinish that did not cancel.
    /// </summary>
    public static bool Show(WizardData data, IWin32Window owner, Action<CsWizardEventArgs> onFinish)
    {
      using (AccountWizard wizard=new AccountWizard(data, onFinish))
        return wizard.ShowDialog(owner)==DialogResult.OK;
    }

    private AccountWizard(WizardData data, Action<CsWizardEventArgs> onFinish)
    {
      this.data=data;
      this.onFinish=onFinish;
      HeaderText="Online-Zugang";
      ClientSize=new Size(400, 320);
      Controls.Add(page);
      Controls.Add(buttonBack);
      Controls.Add(buttonNext);
      Controls.Add(new Button { Name="buttonCancel", Text="Abbrechen", DialogResult=DialogResult.Cancel, Location=new Point(310, 285) });
      // Back returns to the choice page; the button is visible only on the CreateAccount and
      // ConnectAccount pages.
      buttonBack.Click+=(sender, e) => { data.Task=WizardTask.NewAccount; ShowPage(); };
      buttonNext.Click+=(sender, e) => Next();
      AcceptButton=buttonNext;
      ShowPage();
    }

    private void ShowPage()
    {
      page.Controls.Clear();
      inputs.Clear();
      bool choice=data.Task==WizardTask.NewAccount;
      buttonBack.Visible=data.Task==WizardTask.CreateAccount || data.Task==WizardTask.ConnectAccount;
      buttonNext.Text=choice ? "Weiter >" : "Fertig";
      if (choice)
      {
        radioNew=new RadioButton { Name="radioNew", Text="Einen neuen Online-Zugang mit einem Gutschein anlegen", Checked=true, Location=new Point(20, 20), Size=new Size(370, 40) };
        page.Controls.Add(radioNew);
        page.Controls.Add(new RadioButton { Name="radioConnect", Text="Dieses Profil mit einem bestehenden Online-Zugang verbinden", Location=new Point(20, 70), Size=new Size(370, 40) });
        return;
      }
      foreach (object[] field in fields)
      {
        // Task and the masks are combined as bit flags, so a field shows when it shares a bit with
        // the task; for ChangePwd these are the new password and its repeat.
        if ((data.Task & (WizardTask)field[2])==0) continue;
        string name=(string)field[0];
        // Rows are 32 pixels apart by the count of inputs placed so far: 15, 47, 79. The label
        // sits 3 pixels lower so it lines up with the box text.
        int y=15+32*inputs.Count;
        page.Controls.Add(new Label { Text=(string)field[1], Location=new Point(20, y+3), AutoSize=true });
        // Names containing Pwd or Repeat get masked text: the password, new password and repeat
        // boxes.
        Control input=new TextBox { UseSystemPasswordChar=name.Contains("Pwd") || name.Contains("Repeat") };
        if (name.StartsWith("combo"))
        {
          ComboBox combo=new ComboBox { DropDownStyle=ComboBoxStyle.DropDownList, FormattingEnabled=true };
          // The items stay enum values, so Next can cast SelectedItem back; Format only changes
          // the shown text to the short label.
          combo.Format+=(sender, e) => e.Value=OnlineAccessModeExplanator.ExplainShort((OnlineAccessMode)e.ListItem);
          foreach (object mode in Enum.GetValues(typeof(OnlineAccessMode))) combo.Items.Add(mode);
          combo.SelectedItem=data.Account.AccessMode;
          input=combo;
        }
        input.Name=name;
        input.Location=new Point(170, y);
        input.Width=210;
        page.Controls.Add(input);
        inputs[name]=input;
      }
      // The e-mail box starts with the stored address, so leaving it untouched keeps that address.
      if (inputs.ContainsKey("textBoxEMail")) inputs["textBoxEMail"].Text=data.Account.EMail;
    }

    /// <summary>
    /// Returns the trimmed text of a shown input, or null when the page has no such field; the
    /// checks in Next rely on null meaning the field was not asked for.
    /// </summary>
    private string Input(string name)
    {
      Control c;
      return inputs.TryGetValue(name, out c) ? c.Text.Trim() : null;
    }

    private void Next()
    {
      if (data.Task==WizardTask.NewAccount)
      {
        data.Task=radioNew.Checked ? WizardTask.CreateAccount : WizardTask.ConnectAccount;
        ShowPage();
        return;
      }
      // Every field is read, so data gets null for each field that is not on this page.
      data.CouponId=Input("textBoxCoupon");
      data.Pwd=Input("textBoxPwd");
      data.NewPwd=Input("textBoxNewPwd");
      data.EMail=Input("textBoxEMail");
      if (inputs.ContainsKey("comboBoxAccessMode")) data.AccessMode=(OnlineAccessMode)((ComboBox)inputs["comboBoxAccessMode"]).SelectedItem;
      // The account id is overwritten only on the ConnectAccount page; on other pages the check
      // below tests the id already stored.
      if (inputs.ContainsKey("textBoxUserId")) data.Account.UserId=Input("textBoxUserId");
      RenreVioResult errors=new RenreVioResult();
      // An empty string means the field was shown and left blank, while null means it was not on
      // the page.
      if (data.CouponId=="") errors.Add("Bitte geben Sie die Gutschein-Nummer ein.");
      if (data.Account.UserId=="") errors.Add("Bitte geben Sie die Zugangsnummer ein.");
      if (data.Pwd!=null) PasswordValidator.Validate(data.Pwd, errors);
      // The repeat is compared only after the new password passed PasswordValidator, so a rejected
      // password does not also report a mismatch.
      if (data.NewPwd!=null && PasswordValidator.Validate(data.NewPwd, errors) && data.NewPwd!=Input("textBoxRepeat"))
        errors.Add("Die beiden Kennwörter stimmen nicht überein.");
      if (data.EMail!=null) EMailValidator.Validate(data.EMail, errors);
      if (!errors.IsEmpty)
      {
        // All messages are shown together, and the page stays open with its entries for
        // correction.
        CsMessageDlg.Show(HeaderText, errors.ToString());
        return;
      }
      CsWizardEventArgs args=new CsWizardEventArgs();
      // A handler that sets Cancel keeps the dialog open with the entered values; without a
      // handler the dialog closes with OK.
      if (onFinish!=null) onFinish(args);
      if (!args.Cancel) DialogResult=DialogResult.OK;
    }
  }
}
