using System;
using System.Drawing;
using System.Windows.Forms;

namespace GallaRen.Controls {
    /// <summary>
    /// Passt die Schriftgröße eines Controls an seinen Textbereich an (IFmControlTextRect, sonst die Client-Fläche);
    /// bei IsActive automatisch nach Größen-, Text- und Schriftänderungen
    /// </summary>
    public class CsFontResizer {
        readonly Control control;
        bool resizing;
        bool isActive;

        /// <summary>Automatisch anpassen? (Einschalten passt sofort an)</summary>
        public bool IsActive {
            get { return isActive; }
            set {
                isActive = value;
                Resize(BaseFont, false, 0);
            }
        }
        public bool ShouldFontGrow { get; set; }
        public bool AllowWordBreak { get; set; }
        /// <summary>Rand vom Textbereich (in %)</summary>
        public int BorderInPercent { get; set; }
        /// <summary>Die zuletzt von außen gesetzte Schrift, Ausgang jeder Anpassung</summary>
        public Font BaseFont { get; private set; }

        public CsFontResizer(Control control) {
            this.control = control;
            BaseFont = control.Font;
            control.FontChanged += (s, e) => {
                if (!resizing)
                    BaseFont = control.Font;
                Resize(BaseFont, false, 0);
            };
            control.SizeChanged += (s, e) => Resize(BaseFont, false, 0);
            control.TextChanged += (s, e) => Resize(BaseFont, false, 0);
        }

        /// <summary>
        /// Setzt die größte passende Schrift (ab font, höchstens maxFontSize wenn > 0; wachsen nur mit ShouldFontGrow).
        /// Ohne force nur, wenn IsActive.
        /// </summary>
        public void Resize(Font font, bool force, int maxFontSize) {
            if (resizing || !(IsActive || force) || control.Width <= 0 || control.Height <= 0)
                return;
            IFmControlTextRect textRect = control as IFmControlTextRect;
            Rectangle rect = textRect != null ? textRect.GetTextRect() : control.ClientRectangle;
            rect.Inflate(-rect.Width * BorderInPercent / 100, -rect.Height * BorderInPercent / 100);
            int max = ShouldFontGrow ? Math.Max(rect.Height, 1) : (int)font.Size;
            if (maxFontSize > 0)
                max = Math.Min(max, maxFontSize);
            int lo = 1;
            while (lo < max) {
                int mid = (lo + max + 1) / 2;
                if (Fits(font, mid, rect))
                    lo = mid;
                else
                    max = mid - 1;
            }
            resizing = true;
            control.Font = new Font(font.FontFamily, lo, font.Style);
            resizing = false;
        }

        bool Fits(Font font, int size, Rectangle rect) {
            TextFormatFlags flags = AllowWordBreak ? TextFormatFlags.WordBreak : TextFormatFlags.Default;
            using (Font f = new Font(font.FontFamily, size, font.Style)) {
                Size s = TextRenderer.MeasureText(control.Text.Replace("\\n", "\n"), f, new Size(rect.Width, 100000), flags);
                return s.Width <= rect.Width && s.Height <= rect.Height;
            }
        }
    }
}
