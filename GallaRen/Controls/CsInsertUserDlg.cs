/*
 * Shows a popup dialog that either creates a new user or edits an existing one. Callers go through
 * ChangeUserSettings, or InsertUser for a new user, which first applies the licence limit and the
 * DeleteUser password and then shows the dialog. The constructor's DataToControl fills the
 * controls from the user, or from a fresh CsUser with its own Id. On OK, ControlToData checks the
 * name, copies the controls back and inserts a new user; the dialog closes with OK only if that
 * succeeds. The password, video, schedule and online account buttons work on the same user object
 * at once, outside ControlToData. The unlock flag is passed in before ShowDialog and read back
 * afterwards.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using RenreVio;
using LorroMex.Helper;

using GallaRen.Config;
using GallaRen.Data;
using GallaRen.Security;
using GallaRen.Video;

namespace GallaRen.Controls
{
  /// <summary>
  /// Popup dialog bound to one CsUser for its whole lifetime; the static methods are the entry
  /// points that apply the checks before showing it.
  /// </summary>
  public class CsInsertUserDlg : CsPopupDlg
  {
    #region variables
    private CheckBox checkBoxAnwenderWillFeedbackBeiLevelwechsel;
    private CheckBox checkBoxAnwenderWillSprachkommentare;
    private CheckBox checkBoxFeedbackInTextform;
    private CheckBox checkBoxOnlyTexthelp;
    private ComboBox comboBox1;
    private CsStdButton buttonCancel;
    private CsStdButton buttonOK;
    private CsStdButton buttonOnlineAccount;
    private CsStdButton buttonPassword;
    private CsStdButton buttonTagesprogramm;
    private Label label2;
    private Label labelOnlineState;
    private Label labelPassword;
    private IContainer components;
    private GroupBox groupBox1;
    private Label label1;
    private TextBox textBoxUser;
    private ToolTip toolTip1;
    /// <summary>
    /// Never null after construction: it is either the passed user or a new one. ControlToData and
    /// every sub-dialog work on this object.
    /// </summary>
    private CsUser user;
    /// <summary>
    /// True only when the dialog was opened with null. It decides between inserting and changing in
    /// place, and hides the schedule and online account buttons.
    /// </summary>
    private Boolean isNewUser;
    private CsStdButton buttonVideo;
    private CheckBox checkBoxAnwenderWillFeedbackBeiPersönlicherBestleistung;
    /// <summary>
    /// Holds the caller's ref flag while the dialog is open. ButtonTagesprogramm_Click may set it,
    /// and ChangeUserSettings reads it back.
    /// </summary>
    private Boolean pwdProtectionUnlocked;

    private ArrayList UserList => CsApplicationData.Data.UserCollection;

    public Boolean PwdProtectionUnlocked
    {
      get => pwdProtectionUnlocked;
      set => pwdProtectionUnlocked = value;
    }
    #endregion

    #region public static 
    /// <summary>
    /// Has the same licence and password checks and the same return value as ChangeUserSettings
    /// with a null user.
    /// </summary>
    public static bool InsertUser(ref Boolean pwdProtectionUnlocked)
    { // Erfassung/Bearbeitung eines Anwenders
      return ChangeUserSettings(null, ref pwdProtectionUnlocked);
    }

    /// <summary>
    /// A null userToChange opens the dialog for a new user. Returns true only when the dialog ends
    /// with OK.
    /// </summary>
    public static bool ChangeUserSettings(CsUser userToChange, ref Boolean pwdProtectionUnlocked)
    {
      // The licence limit applies only when adding a user (userToChange is null). Demo and home
      // versions refuse; any other licence only logs the limit and continues.
      if (userToChange == null && FmGlobalUsers.NumRealUser >= FmLicenseGlobal.MaxAllowedUser)
      {
        if (FmLicenseGlobal.IsVorführversion)
        {
          CsMessageDlg.Show(
            "Vorführversion",
            "In der Vorführversion-Version kann \n" +
            "maximal 1 Anwender verwaltet werden!");
          return false;
        }

        if (FmLicenseMode.IsHomeVersion)
        {
          CsMessageDlg.Show(
            "Home-Version",
            $"In der Home-Version können \n" +
            $"maximal {FmLicenseGlobal.MaxAllowedUser} Anwender verwaltet werden!");
          return false;
        }

        FmLogging.WriteLine($"*** Die Anzahl der Anwender ist auf {FmLicenseGlobal.MaxAllowedUser} Anwender begrenzt. Grund: unbekannt!");
      }

      // Runs after the licence check, so a refused licence never prompts for a password.
      if (!TestPwd(ref pwdProtectionUnlocked))
        return false;

      CsInsertUserDlg dlg = new CsInsertUserDlg(userToChange);
      dlg.PwdProtectionUnlocked = pwdProtectionUnlocked;
      DialogResult result = dlg.ShowDialog();
      // Copied back whatever the result, so a password entered inside the dialog still counts for
      // the caller after Cancel.
      pwdProtectionUnlocked = dlg.PwdProtectionUnlocked;
      // A form shown with ShowDialog is not disposed on close, so it is disposed here.
      dlg.Dispose();
      return result == DialogResult.OK;
    }

    /// <summary>
    /// Asks for the DeleteUser password only when that protection is configured and not yet
    /// unlocked. Success sets the ref flag, so later calls with the same flag do not ask again.
    /// </summary>
    private static bool TestPwd(ref Boolean pwdProtectionUnlocked)
    {
      if (CsApplicationConfig.Data.PwdDeleteUserProtection &&
          !pwdProtectionUnlocked)
      {
        if (!CsPwdDlg.Check(EsPasswordTypes.DeleteUser))
          return false;

        pwdProtectionUnlocked = true;
      }

      return true;
    }
    #endregion

    #region constructor/destructor
    /// <summary>
    /// InitializeComponent must run first, because DataToControl writes to controls that it
    /// creates.
    /// </summary>
    public CsInsertUserDlg(CsUser userToChange)
    {
      //
      // Erforderlich für Windows Form-Designer-Unterstützung
      //
      InitializeComponent();
      DataToControl(userToChange);
    }

    /// <summary>
    /// Disposing components also disposes the tooltip and every CsStdButton created with that
    /// container.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }
    #endregion

    #region private
    /// <summary>
    /// Texts, positions and the two comboBox1 items come from the resources. Only buttonCancel has
    /// a DialogResult, so OK closes the dialog only through ButtonOK_Click; AcceptButton routes
    /// Enter there.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CsInsertUserDlg));
      this.buttonOK = new CsStdButton(this.components);
      this.buttonCancel = new CsStdButton(this.components);
      this.groupBox1 = new System.Windows.Forms.GroupBox();
      this.textBoxUser = new System.Windows.Forms.TextBox();
      this.label1 = new System.Windows.Forms.Label();
      this.label2 = new System.Windows.Forms.Label();
      this.comboBox1 = new System.Windows.Forms.ComboBox();
      this.buttonTagesprogramm = new CsStdButton(this.components);
      this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
      this.buttonPassword = new CsStdButton(this.components);
      this.checkBoxAnwenderWillSprachkommentare = new System.Windows.Forms.CheckBox();
      this.checkBoxFeedbackInTextform = new System.Windows.Forms.CheckBox();
      this.checkBoxOnlyTexthelp = new System.Windows.Forms.CheckBox();
      this.checkBoxAnwenderWillFeedbackBeiLevelwechsel = new System.Windows.Forms.CheckBox();
      this.buttonOnlineAccount = new CsStdButton(this.components);
      this.buttonVideo = new CsStdButton(this.components);
      this.labelPassword = new System.Windows.Forms.Label();
      this.labelOnlineState = new System.Windows.Forms.Label();
      this.checkBoxAnwenderWillFeedbackBeiPersönlicherBestleistung = new System.Windows.Forms.CheckBox();
      this.SuspendLayout();
      // 
      // buttonOK
      // 
      resources.ApplyResources(this.buttonOK, "buttonOK");
      this.buttonOK.BackColor = System.Drawing.Color.Transparent;
      this.buttonOK.ForeColor = System.Drawing.Color.Black;
      this.buttonOK.Name = "buttonOK";
      this.toolTip1.SetToolTip(this.buttonOK, resources.GetString("buttonOK.ToolTip"));
      this.buttonOK.UseVisualStyleBackColor = false;
      this.buttonOK.Click += new System.EventHandler(this.ButtonOK_Click);
      // 
      // buttonCancel
      // 
      resources.ApplyResources(this.buttonCancel, "buttonCancel");
      this.buttonCancel.BackColor = System.Drawing.Color.Transparent;
      this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.buttonCancel.ForeColor = System.Drawing.Color.Black;
      this.buttonCancel.Name = "buttonCancel";
      this.toolTip1.SetToolTip(this.buttonCancel, resources.GetString("buttonCancel.ToolTip"));
      this.buttonCancel.UseVisualStyleBackColor = false;
      this.buttonCancel.Click += new System.EventHandler(this.ButtonCancel_Click);
      // 
      // groupBox1
      // 
      resources.ApplyResources(this.groupBox1, "groupBox1");
      this.groupBox1.BackColor = System.Drawing.Color.Transparent;
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.TabStop = false;
      // 
      // textBoxUser
      // 
      resources.ApplyResources(this.textBoxUser, "textBoxUser");
      this.textBoxUser.Name = "textBoxUser";
      this.toolTip1.SetToolTip(this.textBoxUser, resources.GetString("textBoxUser.ToolTip"));
      this.textBoxUser.TextChanged += new System.EventHandler(this.TextBoxUser_TextChanged);
      // 
      // label1
      // 
      this.label1.BackColor = System.Drawing.Color.Transparent;
      resources.ApplyResources(this.label1, "label1");
      this.label1.Name = "label1";
      // 
      // label2
      // 
      this.label2.BackColor = System.Drawing.Color.Transparent;
      resources.ApplyResources(this.label2, "label2");
      this.label2.Name = "label2";
      // 
      // comboBox1
      // 
      resources.ApplyResources(this.comboBox1, "comboBox1");
      this.comboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.comboBox1.FormattingEnabled = true;
      this.comboBox1.Items.AddRange(new object[] {
            resources.GetString("comboBox1.Items"),
            resources.GetString("comboBox1.Items1")});
      this.comboBox1.Name = "comboBox1";
      this.toolTip1.SetToolTip(this.comboBox1, resources.GetString("comboBox1.ToolTip"));
      // 
      // buttonTagesprogramm
      // 
      resources.ApplyResources(this.buttonTagesprogramm, "buttonTagesprogramm");
      this.buttonTagesprogramm.BackColor = System.Drawing.Color.Transparent;
      this.buttonTagesprogramm.ForeColor = System.Drawing.Color.Black;
      this.buttonTagesprogramm.Name = "buttonTagesprogramm";
      this.buttonTagesprogramm.TabStop = false;
      this.toolTip1.SetToolTip(this.buttonTagesprogramm, resources.GetString("buttonTagesprogramm.ToolTip"));
      this.buttonTagesprogramm.UseVisualStyleBackColor = false;
      this.buttonTagesprogramm.Click += new System.EventHandler(this.ButtonTagesprogramm_Click);
      // 
      // buttonPassword
      // 
      resources.ApplyResources(this.buttonPassword, "buttonPassword");
      this.buttonPassword.BackColor = System.Drawing.Color.Transparent;
      this.buttonPassword.ForeColor = System.Drawing.Color.Black;
      this.buttonPassword.Name = "buttonPassword";
      this.toolTip1.SetToolTip(this.buttonPassword, resources.GetString("buttonPassword.ToolTip"));
      this.buttonPassword.UseVisualStyleBackColor = false;
      this.buttonPassword.Click += new System.EventHandler(this.ButtonPassword_Click);
      // 
      // checkBoxAnwenderWillSprachkommentare
      // 
      resources.ApplyResources(this.checkBoxAnwenderWillSprachkommentare, "checkBoxAnwenderWillSprachkommentare");
      this.checkBoxAnwenderWillSprachkommentare.BackColor = System.Drawing.Color.Transparent;
      this.checkBoxAnwenderWillSprachkommentare.Name = "checkBoxAnwenderWillSprachkommentare";
      this.toolTip1.SetToolTip(this.checkBoxAnwenderWillSprachkommentare, resources.GetString("checkBoxAnwenderWillSprachkommentare.ToolTip"));
      this.checkBoxAnwenderWillSprachkommentare.UseVisualStyleBackColor = false;
      this.checkBoxAnwenderWillSprachkommentare.CheckedChanged += new System.EventHandler(this.CheckBoxAnwenderWillSprachkommentare_CheckedChanged);
      // 
      // checkBoxFeedbackInTextform
      // 
      resources.ApplyResources(this.checkBoxFeedbackInTextform, "checkBoxFeedbackInTextform");
      this.checkBoxFeedbackInTextform.BackColor = System.Drawing.Color.Transparent;
      this.checkBoxFeedbackInTextform.Name = "checkBoxFeedbackInTextform";
      this.toolTip1.SetToolTip(this.checkBoxFeedbackInTextform, resources.GetString("checkBoxFeedbackInTextform.ToolTip"));
      this.checkBoxFeedbackInTextform.UseVisualStyleBackColor = false;
      // 
      // checkBoxOnlyTexthelp
      // 
      resources.ApplyResources(this.checkBoxOnlyTexthelp, "checkBoxOnlyTexthelp");
      this.checkBoxOnlyTexthelp.BackColor = System.Drawing.Color.Transparent;
      this.checkBoxOnlyTexthelp.Name = "checkBoxOnlyTexthelp";
      this.toolTip1.SetToolTip(this.checkBoxOnlyTexthelp, resources.GetString("checkBoxOnlyTexthelp.ToolTip"));
      this.checkBoxOnlyTexthelp.UseVisualStyleBackColor = false;
      // 
      // checkBoxAnwenderWillFeedbackBeiLevelwechsel
      // 
      resources.ApplyResources(this.checkBoxAnwenderWillFeedbackBeiLevelwechsel, "checkBoxAnwenderWillFeedbackBeiLevelwechsel");
      this.checkBoxAnwenderWillFeedbackBeiLevelwechsel.BackColor = System.Drawing.Color.Transparent;
      this.checkBoxAnwenderWillFeedbackBeiLevelwechsel.Name = "checkBoxAnwenderWillFeedbackBeiLevelwechsel";
      this.toolTip1.SetToolTip(this.checkBoxAnwenderWillFeedbackBeiLevelwechsel, resources.GetString("checkBoxAnwenderWillFeedbackBeiLevelwechsel.ToolTip"));
      this.checkBoxAnwenderWillFeedbackBeiLevelwechsel.UseVisualStyleBackColor = false;
      // 
      // buttonOnlineAccount
      // 
      resources.ApplyResources(this.buttonOnlineAccount, "buttonOnlineAccount");
      this.buttonOnlineAccount.BackColor = System.Drawing.Color.Transparent;
      this.buttonOnlineAccount.ForeColor = System.Drawing.Color.Black;
      this.buttonOnlineAccount.Name = "buttonOnlineAccount";
      this.toolTip1.SetToolTip(this.buttonOnlineAccount, resources.GetString("buttonOnlineAccount.ToolTip"));
      this.buttonOnlineAccount.UseVisualStyleBackColor = false;
      this.buttonOnlineAccount.Click += new System.EventHandler(this.ButtonOnlineAccount_Click);
      // 
      // buttonVideo
      // 
      resources.ApplyResources(this.buttonVideo, "buttonVideo");
      this.buttonVideo.BackColor = System.Drawing.Color.Transparent;
      this.buttonVideo.ForeColor = System.Drawing.Color.Black;
      this.buttonVideo.Name = "buttonVideo";
      this.buttonVideo.TabStop = false;
      this.toolTip1.SetToolTip(this.buttonVideo, resources.GetString("buttonVideo.ToolTip"));
      this.buttonVideo.UseVisualStyleBackColor = false;
      this.buttonVideo.Click += new System.EventHandler(this.ButtonVideo_Click);
      // 
      // labelPassword
      // 
      resources.ApplyResources(this.labelPassword, "labelPassword");
      this.labelPassword.BackColor = System.Drawing.Color.Transparent;
      this.labelPassword.Name = "labelPassword";
      // 
      // labelOnlineState
      // 
      resources.ApplyResources(this.labelOnlineState, "labelOnlineState");
      this.labelOnlineState.BackColor = System.Drawing.Color.Transparent;
      this.labelOnlineState.Name = "labelOnlineState";
      // 
      // checkBoxAnwenderWillFeedbackBeiPersönlicherBestleistung
      // 
      resources.ApplyResources(this.checkBoxAnwenderWillFeedbackBeiPersönlicherBestleistung, "checkBoxAnwenderWillFeedbackBeiPersönlicherBestleistung");
      this.checkBoxAnwenderWillFeedbackBeiPersönlicherBestleistung.BackColor = System.Drawing.Color.Transparent;
      this.checkBoxAnwenderWillFeedbackBeiPersönlicherBestleistung.Name = "checkBoxAnwenderWillFeedbackBeiPersönlicherBestleistung";
      this.toolTip1.SetToolTip(this.checkBoxAnwenderWillFeedbackBeiPersönlicherBestleistung, resources.GetString("checkBoxAnwenderWillFeedbackBeiPersönlicherBestleistung.ToolTip"));
      this.checkBoxAnwenderWillFeedbackBeiPersönlicherBestleistung.UseVisualStyleBackColor = false;
      // 
      // CsInsertUserDlg
      // 
      this.AcceptButton = this.buttonOK;
      resources.ApplyResources(this, "$this");
      this.CancelButton = this.buttonCancel;
      this.CancelOnTimeLimit = false;
      this.Controls.Add(this.checkBoxAnwenderWillFeedbackBeiPersönlicherBestleistung);
      this.Controls.Add(this.buttonVideo);
      this.Controls.Add(this.labelOnlineState);
      this.Controls.Add(this.buttonOnlineAccount);
      this.Controls.Add(this.checkBoxAnwenderWillFeedbackBeiLevelwechsel);
      this.Controls.Add(this.checkBoxOnlyTexthelp);
      this.Controls.Add(this.checkBoxFeedbackInTextform);
      this.Controls.Add(this.checkBoxAnwenderWillSprachkommentare);
      this.Controls.Add(this.labelPassword);
      this.Controls.Add(this.buttonPassword);
      this.Controls.Add(this.buttonTagesprogramm);
      this.Controls.Add(this.comboBox1);
      this.Controls.Add(this.label2);
      this.Controls.Add(this.label1);
      this.Controls.Add(this.textBoxUser);
      this.Controls.Add(this.buttonOK);
      this.Controls.Add(this.buttonCancel);
      this.Controls.Add(this.groupBox1);
      this.CreateSpeechCollectionAndExplanation = false;
      this.HeaderText = "Anwender erfassen";
      this.Name = "CsInsertUserDlg";
      this.Controls.SetChildIndex(this.groupBox1, 0);
      this.Controls.SetChildIndex(this.buttonCancel, 0);
      this.Controls.SetChildIndex(this.buttonOK, 0);
      this.Controls.SetChildIndex(this.textBoxUser, 0);
      this.Controls.SetChildIndex(this.label1, 0);
      this.Controls.SetChildIndex(this.label2, 0);
      this.Controls.SetChildIndex(this.comboBox1, 0);
      this.Controls.SetChildIndex(this.buttonTagesprogramm, 0);
      this.Controls.SetChildIndex(this.buttonPassword, 0);
      this.Controls.SetChildIndex(this.labelPassword, 0);
      this.Controls.SetChildIndex(this.checkBoxAnwenderWillSprachkommentare, 0);
      this.Controls.SetChildIndex(this.checkBoxFeedbackInTextform, 0);
      this.Controls.SetChildIndex(this.checkBoxOnlyTexthelp, 0);
      this.Controls.SetChildIndex(this.checkBoxAnwenderWillFeedbackBeiLevelwechsel, 0);
      this.Controls.SetChildIndex(this.buttonOnlineAccount, 0);
      this.Controls.SetChildIndex(this.labelOnlineState, 0);
      this.Controls.SetChildIndex(this.buttonVideo, 0);
      this.Controls.SetChildIndex(this.checkBoxAnwenderWillFeedbackBeiPersönlicherBestleistung, 0);
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    private void SetAnredeComboBox(CsUser user)
    {
      // Index 0 and 1 must match the item order in comboBox1 and the test in ControlToData.
      if (user == null || !user.AnredeMitDu)
        comboBox1.SelectedIndex = 0; // Sie
      else
        comboBox1.SelectedIndex = 1; // Du
    }

    /// <summary>
    /// Called again after the password dialog, because that dialog may change HasPassword.
    /// </summary>
    private void ShowPasswordLabel()
    {
      labelPassword.Visible = user != null && user.HasPassword;
    }

    /// <summary>
    /// Reads both user and isNewUser, so it only works after DataToControl has set them. With
    /// SupportRenreVio off, both controls are hidden and no account lookup is made.
    /// </summary>
    private void ShowOnlineState()
    {
      Boolean showLabel = CsApplicationConfig.Data.SupportRenreVio;

      // The account button is hidden for new users. The label stays visible only if an account
      // exists.
      buttonOnlineAccount.Visible = showLabel && !isNewUser;
      labelOnlineState.Visible = showLabel;
      if (!showLabel)
        return;

      LocalAccount account = AccountTranslator.GetAccount(user);

      if (account != null)
      {
        // The text is the access number, then a comma, then the short explanation of the access
        // mode.
        labelOnlineState.Text =
          "Online-Zugangsnummer: " + account.UserId + ", " +
          OnlineAccessModeExplanator.ExplainShort(account.AccessMode);
        labelOnlineState.Visible = true;
      }
      else
        labelOnlineState.Visible = false;
    }

    /// <summary>
    /// ButtonOnlineAccount_Click also calls this with the current user. That button is visible only
    /// for existing users, so a rerun keeps isNewUser false.
    /// </summary>
    private void DataToControl(CsUser userToChange)
    { // baut die Controls entsprechend der Vorgabe auf
      this.user = userToChange;
      // isNewUser is fixed before user is replaced, so the rest of the dialog can rely on user
      // never being null.
      this.isNewUser = (userToChange == null);

      if (isNewUser)
      { // default-Werte
        this.user = new CsUser();
        this.user.CreateId();

        HeaderText = "Neuen Anwender anlegen";
      }
      else
      { // die bisherigen Werte aus dem Objekt holen
        HeaderText = "Einstellungen anpassen";
        // Only an existing user's name is loaded; a new user starts with whatever text the
        // designer resources set.
        this.textBoxUser.Text = userToChange.Name;
      }

      this.checkBoxAnwenderWillSprachkommentare.Checked = this.user.AnwenderWillSprachkommentare;
      this.checkBoxFeedbackInTextform.Checked = user.AnwenderWillKomentareInTextform;
      this.checkBoxOnlyTexthelp.Checked = this.user.AnwenderWillHilfeInTextform;
      this.checkBoxAnwenderWillFeedbackBeiLevelwechsel.Checked = user.AnwenderWillFeedbackBeiLevelwechsel;
      this.checkBoxAnwenderWillFeedbackBeiPersönlicherBestleistung.Checked = user.AnwenderWillFeedbackBeiPersönlicherBestleistung;
      // CheckedChanged fires only on a change, so the dependent check box is set here as well.
      CheckBoxAnwenderWillSprachkommentare_CheckedChanged(this, EventArgs.Empty);

      // Passes userToChange, not user, so a new user always starts with index 0.
      SetAnredeComboBox(userToChange);
      ShowPasswordLabel();
      ShowOnlineState();

      // The password button needs both a configured password and permission for user passwords.
      buttonPassword.Visible = CsApplicationConfig.Data.IsPwdConfigured && CsApplicationConfig.Data.PwdAllowUserPwd;
      // Hidden for a new user, who is not yet in the user collection.
      buttonTagesprogramm.Visible = !isNewUser;
    }

    /// <summary>
    /// Returns true only after the name check, the duplicate check, the copy of every control and,
    /// for a new user, a successful insert. Example: user A keeps its own name, the lookup returns
    /// A with the same Id, and saving goes on. A new user typing that name is refused.
    /// </summary>
    private Boolean ControlToData()
    {
      // The trimmed text is written back so the stored and shown names match. An empty name keeps
      // the dialog open.
      textBoxUser.Text = textBoxUser.Text.Trim();
      if (textBoxUser.Text.Length == 0)
        return false;

      // The lookup gets the upper-cased name.
      CsUser existingUser = FmGlobalUsers.FindUserByName(textBoxUser.Text.ToUpper().Trim());

      if (existingUser != null)
      { // User mit gleichem Namen ist bereits vorhanden
        // A match with the same Id is the user being edited keeping its own name, which is
        // allowed.
        if (isNewUser || user.Id != existingUser.Id)
        { // nicht der User selbst, der überschrieben wird
          // With no speech collection, a message box reports the duplicate instead.
          if (SpeechCol != null)
            SpeechCol.EnqueueWave("DuplicateUser");
          else
            CsMessageDlg.Show(
              "Name schon vorhanden", 
              "Ein Anwender mit diesem Namen ist bereits vorhanden.\nBitte geben Sie einen anderen Namen ein.");

          return false; // es gibt Ihn bereits
        }
      }

      // Nothing is written before this point, so a refused name leaves the user object unchanged.
      user.Name =  textBoxUser.Text;
      user.AnredeMitDu = comboBox1.SelectedIndex == 1;

      user.AnwenderWillSprachkommentare = this.checkBoxAnwenderWillSprachkommentare.Checked;
      user.AnwenderWillKomentareInTextform = checkBoxFeedbackInTextform.Checked;
      user.AnwenderWillHilfeInTextform = this.checkBoxOnlyTexthelp.Checked;
      user.AnwenderWillFeedbackBeiLevelwechsel = checkBoxAnwenderWillFeedbackBeiLevelwechsel.Checked;
      user.AnwenderWillFeedbackBeiPersönlicherBestleistung = checkBoxAnwenderWillFeedbackBeiPersönlicherBestleistung.Checked;
      user.SettingsHaveChanged();

      // Only new users are inserted; existing ones were changed in place above. If insertion
      // fails, ControlToData returns false and the dialog stays open.
      if (isNewUser && !CsApplicationDataIO.InsertNewUser(user))
        return false;

      return true;
    }

    /// <summary>
    /// Passes the name currently typed, not user.Name, which for a new user is still unset at this
    /// point.
    /// </summary>
    private void EditVideoSettings()
    {
      CsVideoSettings vSettings = CsVideoSettingsTranslator.Get(user);

      // Users without stored video settings start from defaults. Settings are stored only when the
      // form is confirmed.
      if (vSettings == null)
        vSettings = new CsVideoSettings();

      if(CsVideoSettingForm.Show(vSettings, textBoxUser.Text))
      {
        CsVideoSettingsTranslator.Set(user, vSettings);
        user.VideoPlayed = false;
        user.SettingsHaveChanged();
      }
    }
    #endregion

    #region events

    /// <summary>
    /// Has the same effect as Esc through CancelButton. Nothing from the controls is copied to
    /// user, but changes already made through the sub-dialogs remain.
    /// </summary>
    private void ButtonCancel_Click(object sender, EventArgs e)
    {
      DialogResult = DialogResult.Cancel;
      Close();
    }

    /// <summary>
    /// The dialog stays open when ControlToData fails, so the name can be corrected.
    /// </summary>
    private void ButtonOK_Click(object sender, EventArgs e)
    {
      if (!ControlToData())
        return;

      DialogResult = DialogResult.OK;
      Close();
    }

    /// <summary>
    /// Example: typing a single space gives a length of 1. It is trimmed to empty, setting Text
    /// raises this event again, and OK is disabled.
    /// </summary>
    private void TextBoxUser_TextChanged(object sender, EventArgs e)
    {
      StopAllTimer();

      // Only a one-character text is trimmed, so a space typed first is dropped and OK stays
      // disabled. Longer names are trimmed in ControlToData.
      if (textBoxUser.Text.Length == 1)
        textBoxUser.Text = textBoxUser.Text.Trim();

      if (textBoxUser.Text.Length == 0)
        buttonOK.Enabled = false;
      else
        buttonOK.Enabled = true;
    }

    private void ButtonTagesprogramm_Click(object sender, EventArgs e)
    {
      // Passes this dialog's own flag, so an unlock there holds for later calls from this dialog.
      CsTagesprogrammDlg.ShowTagesprogrammDlg(user, ref pwdProtectionUnlocked);
    }

    /// <summary>
    /// The password dialog changes user directly, whatever the outcome of this dialog.
    /// </summary>
    private void ButtonPassword_Click(object sender, EventArgs e)
    {
      CsPwdInsertDlg dlg = new CsPwdInsertDlg(user);

      dlg.ShowDialog();
      dlg.Dispose();

      ShowPasswordLabel();
    }

    private void CheckBoxAnwenderWillSprachkommentare_CheckedChanged(object sender, EventArgs e)
    {
      // Feedback on level change can only be chosen while voice comments are checked.
      checkBoxAnwenderWillFeedbackBeiLevelwechsel.Enabled =
        checkBoxAnwenderWillSprachkommentare.Checked;
    }

    /// <summary>
    /// The account dialog can change the account linked to user, so the online state is read again
    /// afterwards.
    /// </summary>
    private void ButtonOnlineAccount_Click(object sender, EventArgs e)
    {
      ShowAccountInfo.Run(user);
      // Reloads every control from user, including the name and check boxes, to show the changed
      // account state.
      DataToControl(user);
    }

    /// <summary>
    /// Video settings are stored on user as soon as the video form is confirmed, independent of OK
    /// or Cancel here.
    /// </summary>
    private void ButtonVideo_Click(object sender, EventArgs e)
    {
      EditVideoSettings();
    }
    #endregion
  }
}
