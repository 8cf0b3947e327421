/*
 * Builds a popup with one row per shown rule, each row holding the rule's image at the left and
 * its text beside it. Rows are stacked 56 pixels apart starting at y 60, and a close button sits
 * under the last row, so the window height follows the number of rows.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GallaRen.Controls;

namespace LorroMex.Game
{
    /// <summary>
    /// Erklärt die gezeigten Zählregeln: je Regel ihr Bild und ihr Text.
    /// </summary>
    public class RuleExplanationForm : CsPopupDlg
    {
        private IContainer components = new Container();

        public RuleExplanationForm(Rule[] rules)
        {
            Font font = new Font("Microsoft Sans Serif", 12F);
            int y = 60;
            foreach (Rule rule in rules)
            {
                // Null entries and rules with Show false get no row, so y only advances for rows
                // that are actually drawn.
                if (rule == null || !rule.Show)
                    continue;
                PictureBox icon = new PictureBox();
                icon.Image = rule.Image;
                icon.SizeMode = PictureBoxSizeMode.Zoom;
                icon.Bounds = new Rectangle(20, y, 48, 48);
                Controls.Add(icon);
                Label label = new Label();
                label.Font = font;
                label.BackColor = Color.Transparent;
                label.TextAlign = ContentAlignment.MiddleLeft;
                label.Bounds = new Rectangle(80, y, 520, 48);
                label.Text = rule.ToString();
                Controls.Add(label);
                y += 56;
            }

            CsStdButton button = new CsStdButton(components);
            button.Text = "&Schließen";
            button.Size = new Size(169, 47);
            button.Location = new Point(431, y + 12);
            button.Click += delegate { Close(); };
            Controls.Add(button);
            AcceptButton = button;
            CancelButton = button;
            // Example: two rows leave y at 172, which puts the button at 184, its bottom at 231
            // and the client height at 251, 20 pixels below it.
            ClientSize = new Size(620, y + 79);
            HeaderText = "Zählregeln";
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
