/*
 * Static drawing helpers for custom controls. One paints a background image by the WinForms
 * ImageLayout rules inside a clip; the other maps a ContentAlignment to TextRenderer flags for
 * word-wrapped text.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace GallaRen.Controls {
    /// <summary>
    /// Zeichenhilfen für eigene Controls
    /// </summary>
    public static class CsControlPainter {
        /// <summary>
        /// Zeichnet ein Hintergrundbild wie ein Control mit BackgroundImageLayout, beschnitten auf clipRect
        /// </summary>
        public static void DrawBackgroundImage(Graphics g, Image image, Color backColor, ImageLayout layout, Rectangle bounds, Rectangle clipRect) {
            // The saved state is restored on both exit paths, so the caller's clip and transform
            // survive the call.
            GraphicsState state = g.Save();
            g.SetClip(Rectangle.Intersect(bounds, clipRect));
            if (backColor.A != 0)
                using (Brush b = new SolidBrush(backColor))
                    g.FillRectangle(b, bounds);
            Rectangle dest = new Rectangle(bounds.Location, image.Size);
            switch (layout) {
                case ImageLayout.Tile:
                    using (TextureBrush brush = new TextureBrush(image)) {
                        // Shifting the texture anchors the first tile at the top-left corner of
                        // bounds rather than at the surface origin.
                        brush.TranslateTransform(bounds.X, bounds.Y);
                        g.FillRectangle(brush, bounds);
                    }
                    g.Restore(state);
                    return;
                case ImageLayout.Center:
                    // The offset is negative when the image is larger than bounds; the clip then
                    // cuts off the overflow.
                    dest.Offset((bounds.Width - image.Width) / 2, (bounds.Height - image.Height) / 2);
                    break;
                case ImageLayout.Stretch:
                    dest = bounds;
                    break;
                case ImageLayout.Zoom:
                    // The image is scaled to fit, keeping its proportions, and then centered. For
                    // example, bounds of 200x100 with a 100x100 image give f = min(2, 1) = 1, a
                    // size of 100x100 and an offset of (50, 0).
                    float f = Math.Min((float)bounds.Width / image.Width, (float)bounds.Height / image.Height);
                    dest.Size = new Size((int)(image.Width * f), (int)(image.Height * f));
                    dest.Offset((bounds.Width - dest.Width) / 2, (bounds.Height - dest.Height) / 2);
                    break;
            }
            // None, and any layout not handled above, draws the image unscaled at the top-left
            // corner of bounds.
            g.DrawImage(image, dest);
            g.Restore(state);
        }

        /// <summary>
        /// Schreibt den Text im Rechteck mit der Ausrichtung align (Zeilenumbruch an Wortgrenzen)
        /// </summary>
        public static void PaintText(Graphics g, Rectangle rect, string text, Font font, Color color, ContentAlignment align) {
            int a = (int)align;
            // ContentAlignment uses one bit per cell: 0x1/0x2/0x4 for the top row, 0x10/0x20/0x40
            // for the middle and 0x100/0x200/0x400 for the bottom. The masks 0x222 and 0x444 pick
            // the center and right columns. For example, MiddleRight (0x40) gives Right and
            // VerticalCenter.
            TextFormatFlags flags = TextFormatFlags.WordBreak
                | ((a & 0x222) != 0 ? TextFormatFlags.HorizontalCenter : (a & 0x444) != 0 ? TextFormatFlags.Right : TextFormatFlags.Left)
                | (a < 0x10 ? TextFormatFlags.Top : a < 0x100 ? TextFormatFlags.VerticalCenter : TextFormatFlags.Bottom);
            TextRenderer.DrawText(g, text, font, rect, color, flags);
        }
    }
}
