/*
 * Supplies the footer's user text colour and two images from the system control GUI folder, both
 * loaded through GuiBitmapCache.
 */
using System.IO;
using System.Drawing;
using GallaRen.Caching;

namespace GallaRen.Controls
{
    public class FmGuiSettingsFormFooter
    {
        public Color UserTextColor { get; } = Color.DimGray;

        public Image FooterImage
        {
            get
            {
                // Each read returns a separate Bitmap, either a clone of the cached one or a fresh
                // load, so disposing it leaves the cache untouched.
                return GuiBitmapCache.GetBitmap(Path.Combine(FmGuiPath.SystemControlGuiPath, "Titelzeile.jpg"));
            }
        }

        public Image UserLabelImage
        {
            get
            {
                return GuiBitmapCache.GetBitmap(Path.Combine(FmGuiPath.SystemControlGuiPath, "UserBackground.jpg"));
            }
        }
    }
}
