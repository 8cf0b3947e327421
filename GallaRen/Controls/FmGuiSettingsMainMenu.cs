/*
 * Builds the main menu background image path under the system control GUI folder; nothing is
 * loaded or cached here.
 */
using System.IO;

namespace GallaRen.Controls
{
    public class FmGuiSettingsMainMenu
    {
        private const string BackgroundImageFileName = "Startmenu.png";

        public static string BackgroundImagePath
        {
            get
            {
                return Path.Combine(FmGuiPath.SystemControlGuiPath, BackgroundImageFileName);
            }
        }
    }
}
