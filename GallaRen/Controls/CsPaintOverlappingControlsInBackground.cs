using System.Drawing;
using System.Windows.Forms;

namespace GallaRen.Controls {
    /// <summary>
    /// Scheinbare Transparenz über anderen Controls: zeichnet die Geschwister-Controls, die unter dem Control liegen,
    /// in dessen Hintergrund
    /// </summary>
    public static class CsPaintOverlappingControlsInBackground {
        public static void Run(Control control, PaintEventArgs e) {
            Control parent = control.Parent;
            if (parent == null)
                return;
            // Controls[0] liegt oben: von hinten nach vorn bis unter das Control zeichnen
            for (int i = parent.Controls.Count - 1; i > parent.Controls.GetChildIndex(control); i--) {
                Control c = parent.Controls[i];
                if (!c.Visible || c.Width <= 0 || c.Height <= 0 || !c.Bounds.IntersectsWith(control.Bounds))
                    continue;
                using (Bitmap bmp = new Bitmap(c.Width, c.Height)) {
                    c.DrawToBitmap(bmp, new Rectangle(Point.Empty, c.Size));
                    e.Graphics.DrawImage(bmp, c.Left - control.Left, c.Top - control.Top);
                }
            }
        }
    }
}
