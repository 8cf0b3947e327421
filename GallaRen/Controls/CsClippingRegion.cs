using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace GallaRen.Controls {
    /// <summary>
    /// Fensterregion aus den nicht transparenten Pixeln eines Bildes
    /// </summary>
    public static class CsClippingRegion {
        /// <summary>
        /// Transparent ist ein Pixel mit Alpha 0 oder der Farbe transparent. Ohne hasHole wird je Zeile nur
        /// außen beschnitten (vom ersten bis zum letzten sichtbaren Pixel), mit hasHole auch innen.
        /// </summary>
        public static Region Create(Control control, Image image, Color transparent, bool hasHole) {
            Bitmap bmp = image as Bitmap ?? new Bitmap(image);
            int width = Math.Min(bmp.Width, control.Width), height = Math.Min(bmp.Height, control.Height);
            using (GraphicsPath path = new GraphicsPath()) {
                for (int y = 0; y < height; y++) {
                    int start = -1, last = -1;
                    for (int x = 0; x <= width; x++) {
                        Color c = x < width ? bmp.GetPixel(x, y) : Color.Empty;
                        bool visible = x < width && c.A != 0 && c.ToArgb() != transparent.ToArgb();
                        if (visible && start < 0)
                            start = x;
                        if (visible)
                            last = x;
                        if (start >= 0 && (x == width || (!visible && hasHole))) {
                            path.AddRectangle(new Rectangle(start, y, last - start + 1, 1));
                            start = -1;
                        }
                    }
                }
                if (bmp != image)
                    bmp.Dispose();
                return new Region(path);
            }
        }
    }
}
