/*
 * Settings page that copies a GameConfig into its controls and reads them back. ConfigToForm and
 * FormToConfig each let the base class handle its part first. They then move the level limits
 * through the level limit control, and the result-details and dark-border flags through a check
 * box and a true/false combo box. The components container made in InitializeComponent is released
 * in Dispose.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using GallaRen;
using GallaRen.Config;

namespace LorroMex.Game
{
    public class GameConfigControl : CsGameConfigControl
    {
        private System.ComponentModel.IContainer components = null;
        private GallaRen.Controls.CsLevelLimitControl levelLimitControl;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.ColorDialog colorDialog1;
        private GallaRen.Controls.CsHeaderLabel csHeaderLabelOtherSettings;
        private System.Windows.Forms.Panel panelOtherSettings;
        private System.Windows.Forms.CheckBox checkBoxShowResultDetails;
        /// <summary>
        /// Shows true as "schwarz" and false as "hell", so SelectedBoolValue reads and writes the
        /// DarkBorder setting directly as a bool.
        /// </summary>
        private GallaRen.Controls.FmBoolComboBox comboBoxDarkBorder;
        private System.Windows.Forms.Label labelDarkBorder;

        public GameConfigControl()
            : base()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Konfigurationsdaten in Oberfläche anzeigen
        /// </summary>
        public override void ConfigToForm(CsGameDefinition gameDefinition, CsGameConfig config)
        {
            base.ConfigToForm(gameDefinition, config);

            GameConfig gameConfig = config as GameConfig;
            checkBoxShowResultDetails.Checked = gameConfig.ShowResultDetails;
            comboBoxDarkBorder.SelectedBoolValue = gameConfig.DarkBorder;

            // Hands the level limit control the config together with the full level list from
            // LevelParameter.GetAllLevel().
            levelLimitControl.ConfigToControl(config, LevelParameter.GetAllLevel());
        }


        /// <summary>
        /// "Config schreiben" (Daten aus Oberfläche Config übertragen)
        /// </summary>
        public override void FormToConfig(CsGameConfig config)
        {
            base.FormToConfig(config);

            levelLimitControl.ControlToConfig(config);

            GameConfig gameConfig = config as GameConfig;
            gameConfig.ShowResultDetails = checkBoxShowResultDetails.Checked;

            gameConfig.DarkBorder = comboBoxDarkBorder.SelectedBoolValue;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The components container is created first because the tool tip and the combo box are
        /// registered with it and are released through it in Dispose.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.levelLimitControl = new GallaRen.Controls.CsLevelLimitControl();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.colorDialog1 = new System.Windows.Forms.ColorDialog();
            this.csHeaderLabelOtherSettings = new GallaRen.Controls.CsHeaderLabel();
            this.panelOtherSettings = new System.Windows.Forms.Panel();
            this.checkBoxShowResultDetails = new System.Windows.Forms.CheckBox();
            this.comboBoxDarkBorder = new GallaRen.Controls.FmBoolComboBox(this.components);
            this.labelDarkBorder = new System.Windows.Forms.Label();
            this.panelOtherSettings.SuspendLayout();
            this.SuspendLayout();
            // 
            // levelLimitControl
            // 
            this.levelLimitControl.Dock = System.Windows.Forms.DockStyle.Top;
            this.levelLimitControl.Font = new System.Drawing.Font("Microsoft Sans Serif", 12.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.levelLimitControl.Location = new System.Drawing.Point(0, 15);
            this.levelLimitControl.Name = "levelLimitControl";
            this.levelLimitControl.Size = new System.Drawing.Size(489, 148);
            this.levelLimitControl.TabIndex = 1;
            // 
            // colorDialog1
            // 
            this.colorDialog1.AnyColor = true;
            this.colorDialog1.FullOpen = true;
            // 
            // csHeaderLabelOtherSettings
            // 
            this.csHeaderLabelOtherSettings.Dock = System.Windows.Forms.DockStyle.Top;
            this.csHeaderLabelOtherSettings.Location = new System.Drawing.Point(0, 0);
            this.csHeaderLabelOtherSettings.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.csHeaderLabelOtherSettings.Name = "csHeaderLabelOtherSettings";
            this.csHeaderLabelOtherSettings.Size = new System.Drawing.Size(489, 24);
            this.csHeaderLabelOtherSettings.TabIndex = 0;
            this.csHeaderLabelOtherSettings.Text = "Sonstige Einstellungen";
            this.csHeaderLabelOtherSettings.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            // 
            // panelOtherSettings
            // 
            this.panelOtherSettings.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.panelOtherSettings.Controls.Add(this.labelDarkBorder);
            this.panelOtherSettings.Controls.Add(this.comboBoxDarkBorder);
            this.panelOtherSettings.Controls.Add(this.checkBoxShowResultDetails);
            this.panelOtherSettings.Controls.Add(this.csHeaderLabelOtherSettings);
            this.panelOtherSettings.Location = new System.Drawing.Point(0, 176);
            this.panelOtherSettings.Margin = new System.Windows.Forms.Padding(5);
            this.panelOtherSettings.Name = "panelOtherSettings";
            this.panelOtherSettings.Size = new System.Drawing.Size(489, 116);
            this.panelOtherSettings.TabIndex = 3;
            // 
            // checkBoxShowResultDetails
            // 
            this.checkBoxShowResultDetails.AutoSize = true;
            this.checkBoxShowResultDetails.Location = new System.Drawing.Point(27, 45);
            this.checkBoxShowResultDetails.Name = "checkBoxShowResultDetails";
            this.checkBoxShowResultDetails.Size = new System.Drawing.Size(411, 24);
            this.checkBoxShowResultDetails.TabIndex = 1;
            this.checkBoxShowResultDetails.Text = "Detailinfos zum Ergebnis anzeigen (Lerndauer, ...)?";
            this.checkBoxShowResultDetails.UseVisualStyleBackColor = true;
            // 
            // comboBoxDarkBorder
            // 
            this.comboBoxDarkBorder.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxDarkBorder.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.comboBoxDarkBorder.FormattingEnabled = true;
            this.comboBoxDarkBorder.ItemFalseValue = "hell";
            this.comboBoxDarkBorder.Items.AddRange(new object[] {
            "schwarz",
            "hell"});
            this.comboBoxDarkBorder.ItemTrueValue = "schwarz";
            this.comboBoxDarkBorder.Location = new System.Drawing.Point(257, 79);
            this.comboBoxDarkBorder.Name = "comboBoxDarkBorder";
            this.comboBoxDarkBorder.SelectedBoolValue = false;
            this.comboBoxDarkBorder.Size = new System.Drawing.Size(232, 28);
            this.comboBoxDarkBorder.TabIndex = 2;
            // 
            // labelDarkBorder
            // 
            this.labelDarkBorder.AutoSize = true;
            this.labelDarkBorder.Location = new System.Drawing.Point(23, 82);
            this.labelDarkBorder.Name = "labelDarkBorder";
            this.labelDarkBorder.Size = new System.Drawing.Size(235, 20);
            this.labelDarkBorder.TabIndex = 3;
            this.labelDarkBorder.Text = "Die Farbe für den Bildrand ist ";
            // 
            // GameConfigControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.panelOtherSettings);
            this.Controls.Add(this.levelLimitControl);
            this.Margin = new System.Windows.Forms.Padding(5);
            this.Name = "GameConfigControl";
            this.Padding = new System.Windows.Forms.Padding(0, 15, 0, 0);
            this.Size = new System.Drawing.Size(489, 300);
            this.panelOtherSettings.ResumeLayout(false);
            this.panelOtherSettings.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
