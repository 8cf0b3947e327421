/*
 * Draws a heading label with an optional rule along its bottom edge and sizes its own height from
 * the font and the line width. Setting LineWidth recomputes the height at once, and every paint
 * repeats that before drawing the text and the rule. The new BackColor, ForeColor and TextAlign
 * only attach designer defaults that match the values the constructor sets.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;
using System.ComponentModel;
using System.Timers;
using LorroMex.Helper;
using LorroMex.Logging;
using LorroMex.Sound;

namespace GallaRen.Controls {
    /// <summary>
    /// Übershrifts Label mit Trennlinie
    /// </summary>
    public class CsHeaderLabel : System.Windows.Forms.Label {
        /// <summary>
        /// Breite der Trennlinie (0 = keine Linie)
        /// </summary>
        [DefaultValue(standardLineWidth)]
        public int LineWidth {
            get { return lineWidth; }
            set {
                lineWidth = value;
                SetHeight();
                Invalidate();
            }
        }

        /// <summary>
        /// Farbe der Trennlinie
        /// </summary>
        [DefaultValue(typeof( Color ), standardLineColorName )]
        public Color LineColor {
            get { return lineColor; }
            set {
                lineColor = value;
                Invalidate();
            }
        }

        [DefaultValue(typeof(Color), standardBackColorName)]
        public new Color BackColor {
            get { return base.BackColor; }
            set { base.BackColor = value; }
        }

        [DefaultValue(typeof(Color), standardTextColorName)]
        public new Color ForeColor {
            get { return base.ForeColor; }
            set { base.ForeColor = value; }
        }

        [DefaultValue(typeof(ContentAlignment), "TopLeft")]
        public new ContentAlignment TextAlign {
            get { return base.TextAlign; }
            set { base.TextAlign = value; }
        }
            #region member
        const string standardBackColorName = "SteelBlue";
        static Color standardBackColor = Color.FromName(standardBackColorName);
        const string standardTextColorName = "White";
        static Color standardTextColor = Color.FromName(standardTextColorName);
        Color lineColor = standardLineColor;
        const string standardLineColorName = "SteelBlue";
        static Color standardLineColor = Color.FromName(standardLineColorName);

        const int standardLineWidth = 0;

        int lineWidth;
        #endregion "member



        #region forms generated code
        public CsHeaderLabel()
            : base() {
            InitializeComponent();

            // Runs after InitializeComponent, so TopLeft replaces the MiddleLeft set there.
            TextAlign = ContentAlignment.TopLeft;
            BackColor = standardBackColor;
            ForeColor = standardTextColor;
        }

        private void InitializeComponent() {
            this.SuspendLayout();

            this.TextAlign = ContentAlignment.MiddleLeft;

            this.ResumeLayout(false);
        }
        #endregion "Forms generated code

        protected override void OnPaint(PaintEventArgs e) {
            SetCorrectValues();

            base.OnPaint(e);

            if (lineWidth > 0) {
                using (Pen p = new Pen(lineColor, lineWidth)) {
                    // The line's y sits half a pen width above the bottom, so the whole stroke
                    // stays inside the control: width 4 is drawn at Height - 2.
                    e.Graphics.DrawLine(
                        p,
                        0, this.Height - lineWidth / 2f,
                        this.Width, this.Height - lineWidth / 2f);
                }
            }
        }

        private void SetCorrectValues() {
            SetHeight();
            // Only in the designer: a freshly dropped label gets placeholder text and a width of
            // at least 200.
            if (this.DesignMode) {
                this.AutoSize = false;
                if (this.Text == "csHeaderLabel1")
                    Text = "Überschrift";
                if (Width < 200)
                    Width = 200;
            }
        }

        private void SetHeight() {
            // Adds 2 pixels of gap whenever a line is drawn, then the line, the font's line height
            // and 5 pixels. Example: font height 15.6 with LineWidth 0 gives 0 + 0 + 15 + 5 = 20;
            // with LineWidth 3 it gives 2 + 3 + 15 + 5 = 25.
            int newHeight = Math.Min(1, LineWidth) * 2 + LineWidth + (int)this.Font.GetHeight() + 5;
            if (Height != newHeight)
                this.Height = newHeight;
        }

    }
}
