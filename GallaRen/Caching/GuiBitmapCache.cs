using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using GallaRen.Controls;

namespace GallaRen.Caching
{
    /// <summary>
    /// Diese Klasse kapselt das Laden von Bitmaps und deren Cachen. 
    /// So ist sichergestellt, dass die Images nur einmal von der Festplatte geladen werden müssen.
    /// Mit dieser Technik ist es außerdem machbar die Classen, die Grafiken laden, statisch zu initialisieren
    /// </summary>
    internal class GuiBitmapCache
    {
        private static Dictionary<string, Bitmap> bitmaps = new Dictionary<string, Bitmap>();

        /// <summary>
        /// Funktion, die die Grafik läd und die Cache Logik kapselt
        /// </summary>
        /// <param name="path">Dateiname der Grafik</param>
        /// <returns>Grafikhandle, welches genutzt werden kann</returns>
        public static Bitmap GetBitmap(string path)
        {
            // The key is lower-cased, so paths differing only in letter case share one cache
            // entry; the file itself is still opened by this lower-cased path.
            path = path.ToLower();

            if (bitmaps.ContainsKey(path))
            {
                // Callers always get a clone, never the cached instance, so disposing the returned
                // bitmap leaves the cache intact.
                return (Bitmap)bitmaps[path].Clone();
            }
            else
            {
                if (!File.Exists(path))
                {
                    throw new Exception(String.Format("Bilddatei {0} existiert nicht!", path));
                }

                Bitmap bmp;

                try
                {
                    bmp = new Bitmap(path);
                }
                catch (Exception e)
                {
                    String errMsg = String.Format("Fehler beim Einlesen der Button-Grafik '{0}' ", path);
                    throw new Exception(errMsg, e);
                }

                // In the development environment nothing is cached and the freshly loaded bitmap
                // is returned without cloning, so image edits show up without a restart.
                if (RunningInDevStudio.Check)
                {
                    // Beim Entwickeln wird kein Caching betrieben!
                    // Ansonsten werden aenderungen an der GUI erst nach einem Neustart der Devstudio
                    // sichtbar - dank Caching.
                    return bmp;
                }

                // The cache keeps the original and hands out a clone; entries are never removed.
                bitmaps[path] = bmp;

                return (Bitmap)bmp.Clone();
            }
        }
    }
}
