using System.Drawing;
using System.IO;
using GallaRen.Caching;

namespace LorroMex.Game
{
    /// <summary>
    /// Ein Würfel auf dem Spielfeld: Farbe (0..5), Augenzahl (1..6) und Kantenlänge in Pixeln.
    /// Das Bild heißt Farbname + Augenzahl + ".png", z.B. "rot3.png".
    /// </summary>
    public class Wuerfel
    {
        /// <summary>
        /// Dateinamen-Präfix je Farbe, Index = Farbe
        /// </summary>
        public static string[] ColorNames = { "weiss", "rot", "gelb", "gruen", "blau", "schwarz" };

        /// <summary>
        /// Für "Die Augen der {0} Würfel ...", Index = Farbe
        /// </summary>
        public static string[] ColornameDescriptionsPlural = { "weißen", "roten", "gelben", "grünen", "blauen", "schwarzen" };

        private static FmBitmapCache bitmapCache = new FmBitmapCache();

        public int Color { get; private set; }
        public int Value { get; private set; }
        public int Size { get; private set; }
        public Bitmap Image { get; private set; }

        public Wuerfel(string imageDirectory, int color, int number, int size)
        {
            Color = color;
            Value = number;
            Size = size;
            Image = bitmapCache.GetCachedBitmap(Path.Combine(imageDirectory, string.Format("{0}{1}.png", ColorNames[color], number)));
        }
    }
}
