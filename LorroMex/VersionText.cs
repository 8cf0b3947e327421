/*
 * Builds a version label from local version info, license mode, client-server mode and screen DPI,
 * and writes it into the given control.
 */
using System;
using System.Windows.Forms;
using LorroMex.Helper;

namespace LorroMex
{
    public class VersionText
    {
        //##################################################################################
        public static void Show(Control label)
        {
            string version = "??";

            try
            {
                // If Read gives no VersionsInfo, the text becomes "????" plus the license suffix,
                // such as "???? - Home".
                if (GallaRen.Version.VersionsInfoLocal.Read() is GallaRen.Version.VersionsInfo versionsInfo)
                    version = "Version " + versionsInfo.VersionsText;
                else
                    version += "??";

                if (GallaRen.Config.FmLicenseMode.IsProVersion)
                    version += " - Pro";
                else
                    version += " - Home";
            }
            catch (Exception ex)
            {
                FmExceptionHandling.LogException(ex, "Kann Versionsinfo nicht einlesen!");
                // On failure the text gains another "??", but the NC and DPI suffixes are still
                // added below.
                version += "??";
            }

            if (GallaRen.Data.FmClientServerMode.IsActive)
                version += " NC";

            var graphics = label.CreateGraphics();
            // Only a non-96 DPI is shown, for example " - 120 DPI".
            if (graphics.DpiX != 96)
                version = version + " - " + graphics.DpiX + " DPI";
            graphics.Dispose();

            label.Text = version;
        }
    }
}
