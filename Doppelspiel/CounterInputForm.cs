/*
 * Modal dialog shown at the end that asks how many bell sounds were heard. The OK button works in
 * two steps: the first press locks the input and shows whether the number matches, the second
 * closes the dialog. AskForNumBells returns the entered value in every case.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GallaRen.Controls;

namespace LorroMex.Game
{
    /// <summary>
    /// Fragt am Ende nach der Zahl der Glockentöne; nach der Eingabe zeigt es, ob sie stimmt.
    /// </summary>
    public class CounterInputForm : CsPopupDlg
    {
        private IContainer components = new Container();
        /// <summary>
        /// Accepts 0 to 99, since the minimum keeps NumericUpDown's default of 0.
        /// </summary>
        private readonly NumericUpDown input = new NumericUpDown { Maximum = 99, Font = new Font("Microsoft Sans Serif", 20F), Bounds = new Rectangle(20, 90, 90, 38) };

        public CounterInputForm(int numBellsPlayed)
        {
            Font font = new Font("Microsoft Sans Serif", 12F);
            Label label = new Label { Text = "Wie viele Glockentöne waren zu hören?", Font = font, BackColor = Color.Transparent, Bounds = new Rectangle(20, 55, 380, 28) };
            Label answer = new Label { Font = font, BackColor = Color.Transparent, Bounds = new Rectangle(125, 95, 280, 28) };
            CsStdButton button = new CsStdButton(components) { Text = "&OK", Size = new Size(169, 47), Location = new Point(231, 140) };
            button.Click += delegate
            {
                // Der erste Klick zeigt die richtige Zahl, der zweite schließt.
                if (!input.Enabled)
                {
                    Close();
                    return;
                }
                input.Enabled = false;
                // With 7 bells played and 5 entered, the label shows "Es waren 7."; with 7 entered
                // it shows "Richtig!".
                answer.Text = input.Value == numBellsPlayed ? "Richtig!" : string.Format("Es waren {0}.", numBellsPlayed);
                button.Text = "&Weiter";
            };
            Controls.AddRange(new Control[] { label, input, answer, button });
            // Enter triggers the same two-step click as the button.
            AcceptButton = button;
            ClientSize = new Size(420, 200);
            HeaderText = "Glockentöne";
        }

        public static int AskForNumBells(int numBellsPlayed)
        {
            using (CounterInputForm form = new CounterInputForm(numBellsPlayed))
            {
                form.ShowDialog();
                // The value is read after ShowDialog returns but before the using block disposes
                // the form. Closing from the title bar without checking still returns whatever was
                // entered.
                return (int)form.input.Value;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // components owns the OK button, so it is disposed with the form.
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }
    }
}
