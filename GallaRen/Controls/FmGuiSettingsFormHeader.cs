/*
 * Supplies the header text colour and title-bar image, fetched through GuiBitmapCache from the
 * same file the footer image uses.
 */
using System.Drawing;
using System.IO;
using GallaRen.Caching;

namespace GallaRen.Controls
{
    public class FmGuiSettingsFormHeader
    {
        public Color TextColor { get; } = Color.Navy;

        public Image HeaderImage
        {
            get
            {
                return GuiBitmapCache.GetBitmap(Path.Combine(FmGuiPath.SystemControlGuiPath, "Titelzeile.jpg"));
            }
        }
    }
}
