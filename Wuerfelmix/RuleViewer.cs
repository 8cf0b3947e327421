/*
 * Keeps the rule array passed to Populate and a filtered list of the rules to draw, and paints the
 * images of the filtered list left to right in equal slots. At most Rule.NumDifferentRules images
 * are painted. GetIconRectangle supplies the layout both for painting and for GetRuleIconCenter,
 * so callers get the centre of the slot an image is drawn in.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace LorroMex.Game
{
    /// <summary>
    /// Zeigt die Bilder der geltenden Zählregeln nebeneinander in sechs gleich breiten Feldern.
    /// Die Regel "zählt einfach" (RuleNum 0) wird nur gezeigt, wenn showOneTimeCount gesetzt ist.
    /// </summary>
    public class RuleViewer : UserControl
    {
        private Rule[] rules = new Rule[0];
        private List<Rule> shownRules = new List<Rule>();

        public Rule[] Rules
        {
            get { return rules; }
        }

        public RuleViewer()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.ResizeRedraw, true);
            DoubleBuffered = true;
        }

        public void Populate(Rule[] rules, bool showOneTimeCount)
        {
            this.rules = rules;
            shownRules.Clear();
            foreach (Rule r in rules)
                if (r != null && r.Show && (r.RuleNum != 0 || showOneTimeCount))
                    shownRules.Add(r);
            Invalidate();
        }

        /// <summary>
        /// Mittelpunkt des i-ten Feldes (0..5) relativ zum RuleViewer
        /// </summary>
        public Point GetRuleIconCenter(int i)
        {
            Rectangle r = GetIconRectangle(i);
            return new Point(r.Left + r.Width / 2, r.Top + r.Height / 2);
        }

        private Rectangle GetIconRectangle(int i)
        {
            // Example with NumDifferentRules of 6, a width of 600 and a height of 80: slots are
            // 100 wide, icons 74, and the first icon's top-left is (13, 3).
            int slot = Width / Rule.NumDifferentRules;
            int size = Math.Min(slot, Height) - 6;
            return new Rectangle(i * slot + (slot - size) / 2, (Height - size) / 2, size, size);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            for (int i = 0; i < shownRules.Count && i < Rule.NumDifferentRules; i++)
                if (shownRules[i].Image != null)
                    e.Graphics.DrawImage(shownRules[i].Image, GetIconRectangle(i));
        }
    }
}
