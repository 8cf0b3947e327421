using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace GallaRen.Controls {
    /// <summary>
    /// Bitmaps im schnell zu zeichnenden Bildschirmformat (32 bpp PArgb)
    /// </summary>
    public static class CsBitmapHelper {
        /// <summary>
        /// Kopie des Bildes im Bildschirmformat; mit scaleToControl auf die Client-Größe des Controls skaliert
        /// (mit keepAspectRatio zentriert und unverzerrt). disposeSource gibt das Original frei.
        /// </summary>
        public static Image CreateCompatibleBitmap(Control control, Image image, bool highQuality = true, bool scaleToControl = false,
            bool keepAspectRatio = false, bool disposeSource = false) {
            Size size = scaleToControl && control.ClientSize.Width > 0 && control.ClientSize.Height > 0 ? control.ClientSize : image.Size;
            Rectangle dest = new Rectangle(Point.Empty, size);
            if (keepAspectRatio) {
                float f = Math.Min((float)size.Width / image.Width, (float)size.Height / image.Height);
                dest = new Rectangle((int)(size.Width - image.Width * f) / 2, (int)(size.Height - image.Height * f) / 2, (int)(image.Width * f), (int)(image.Height * f));
            }
            Bitmap bmp = new Bitmap(size.Width, size.Height, PixelFormat.Format32bppPArgb);
            using (Graphics g = Graphics.FromImage(bmp)) {
                g.InterpolationMode = highQuality ? InterpolationMode.HighQualityBicubic : InterpolationMode.NearestNeighbor;
                g.PixelOffsetMode = PixelOffsetMode.HighQuality;
                g.DrawImage(image, dest);
            }
            if (disposeSource)
                image.Dispose();
            return bmp;
        }
    }
}
