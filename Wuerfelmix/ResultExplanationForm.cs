/*
 * Builds a popup that shows, for each rule, the values of the dice of that rule's colour, their
 * sum and the rule's text, followed by the total of those sums. Each value comes from
 * Rule.GetWuerfelValueFromRule, called once per die of the matching colour. The text goes into one
 * auto-sized label with a single button that closes the window. The window size is derived from
 * the label's preferred size after its text is set, and the button is then placed from the
 * resulting client size.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using GallaRen.Controls;

namespace LorroMex.Game
{
    /// <summary>
    /// Erklärt nach einer falschen Eingabe das richtige Ergebnis: je Farbe die Werte der Würfel nach
    /// ihrer Regel, deren Summe und das Gesamtergebnis.
    /// </summary>
    public class ResultExplanationForm : CsPopupDlg
    {
        private IContainer components = new Container();

        public ResultExplanationForm(Rule[] rules, List<Wuerfel> wuerfel)
        {
            StringBuilder sb = new StringBuilder();
            int summe = 0;
            foreach (Rule rule in rules)
            {
                List<string> werte = new List<string>();
                int teilsumme = 0;
                foreach (Wuerfel w in wuerfel)
                {
                    if (w.Color != rule.Color)
                        continue;
                    int wert = rule.GetWuerfelValueFromRule(w);
                    werte.Add(wert.ToString());
                    teilsumme += wert;
                }
                // A rule whose colour has no die on the board produces no line and adds nothing to
                // the total.
                if (werte.Count == 0)
                    continue;
                sb.AppendFormat("Die {0} Würfel: {1} = {2}\n    ({3})\n\n", Wuerfel.ColornameDescriptionsPlural[rule.Color],
                    string.Join(" + ", werte.ToArray()), teilsumme, rule);
                summe += teilsumme;
            }
            sb.AppendFormat("Richtig ist: {0}", summe);

            Label label = new Label();
            label.Font = new Font("Microsoft Sans Serif", 12F);
            label.BackColor = Color.Transparent;
            // A height of 0 leaves the height unlimited, so the text wraps at 640 pixels and the
            // label grows downward.
            label.MaximumSize = new Size(640, 0);
            label.AutoSize = true;
            label.Location = new Point(20, 60);
            label.Text = sb.ToString();
            Controls.Add(label);

            CsStdButton button = new CsStdButton(components);
            button.Text = "&Weiter";
            button.Size = new Size(169, 47);
            button.Click += delegate { Close(); };
            Controls.Add(button);
            AcceptButton = button;
            // Enter and Escape both close the window through the same button.
            CancelButton = button;

            Size textSize = label.PreferredSize;
            // Example: a text 300 wide and 200 high gives 460 x 350, because the width is at least
            // 420 plus 20 pixels on each side, and the extra 150 covers the label's start at y 60
            // and the button below it.
            ClientSize = new Size(Math.Max(textSize.Width, 420) + 40, textSize.Height + 150);
            // The button sits 20 pixels from the right and bottom edges: 189 is its 169 width plus
            // 20, and 67 is its 47 height plus 20.
            button.Location = new Point(ClientSize.Width - 189, ClientSize.Height - 67);
            HeaderText = "Auflösung";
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
