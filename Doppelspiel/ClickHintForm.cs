/*
 * A modal hint dialog that shows a picture from the form's resources over a background image, with
 * one button that closes it. The button is both AcceptButton and CancelButton, so Enter and Escape
 * also close the dialog.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GallaRen.Controls;
using GallaRen;
using GallaRen.Config;

namespace LorroMex.Game
{
    public class ClickHintForm : CsPopupDlg
    {
        private IContainer components;
        private CsStdButton ButtonClose;
        private PictureBox pictureBox1;

        public ClickHintForm()
        {
            InitializeComponent();
        }

        private void ButtonClose_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }

        public static void ShowHint()
        {
            ClickHintForm clickHintForm = new ClickHintForm();
            clickHintForm.ShowDialog();
            // ShowDialog blocks until the form closes. A form shown modally is only hidden when it
            // closes, not disposed, so it is released here.
            clickHintForm.Dispose();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ClickHintForm));
            this.ButtonClose = new CsStdButton(this.components);
            this.pictureBox1 = new PictureBox();
            ((ISupportInitialize)this.pictureBox1).BeginInit();
            this.SuspendLayout();
            // 
            // ButtonClose
            // 
            this.ButtonClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.ButtonClose.BackColor = Color.Transparent;
            this.ButtonClose.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.ButtonClose.Location = new Point(242, 365);
            this.ButtonClose.Name = "ButtonClose";
            this.ButtonClose.Size = new Size(169, 47);
            this.ButtonClose.TabIndex = 2;
            this.ButtonClose.Text = "&Weiter";
            this.ButtonClose.UseVisualStyleBackColor = true;
            this.ButtonClose.Click += new System.EventHandler(this.ButtonClose_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackgroundImage = ((Image)(resources.GetObject("pictureBox1.BackgroundImage")));
            this.pictureBox1.BackgroundImageLayout = ImageLayout.None;
            this.pictureBox1.Location = new Point(22, 66);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new Size(379, 277);
            this.pictureBox1.SizeMode = PictureBoxSizeMode.AutoSize;
            this.pictureBox1.TabIndex = 3;
            this.pictureBox1.TabStop = false;
            // 
            // ClickHintForm
            // 
            this.AcceptButton = this.ButtonClose;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackgroundImage = ((Image)(resources.GetObject("$this.BackgroundImage")));
            this.CancelButton = this.ButtonClose;
            this.ClientSize = new Size(423, 424);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.ButtonClose);
            this.HeaderText = "Hinweis";
            this.Name = "ClickHintForm";
            this.Controls.SetChildIndex(this.ButtonClose, 0);
            this.Controls.SetChildIndex(this.pictureBox1, 0);
            ((ISupportInitialize)this.pictureBox1).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
