/*
 * Gives popup forms a fixed text colour and a background image path; the image is only located,
 * never loaded.
 */
using System.Drawing;
using System.IO;

namespace GallaRen.Controls
{
    public class FmGuiSettingsPopupForm
    {
        public static Color TextColor { get; } = Color.Navy;

        public static string BackgroundImagePath
        {
            get
            {
                return Path.Combine(FmGuiPath.SystemControlGuiPath, "Popup.jpg");
            }
        }
    }
}
