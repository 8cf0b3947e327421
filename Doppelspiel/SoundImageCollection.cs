using System.Collections.Generic;
using System.IO;
using System.Linq;
using LorroMex.Helper;

namespace LorroMex.Game
{
    /// <summary>
    /// Alle Tiere eines Sets. Der Set-Ordner enthält die Liste Set.txt, je Zeile
    /// "Name;Bilddatei;Geräuschdatei" (Geräusch relativ zum Set-Ordner).
    /// </summary>
    public class SoundImageCollection : List<SoundImage>
    {
        public void Read(string setFolder)
        {
            Clear();
            foreach (string line in File.ReadAllLines(Path.Combine(setFolder, "Set.txt")))
            {
                string[] parts = line.Split(';');
                if (parts.Length == 3)
                    Add(new SoundImage(parts[0], parts[1], Path.Combine(setFolder, parts[2])));
            }
        }

        /// <summary>
        /// count verschiedene Tiere in zufälliger Reihenfolge.
        /// </summary>
        public List<SoundImage> GetSoundImages(int count)
        {
            return this.OrderBy(s => FmRandom.Next(1000)).Take(count).ToList();
        }

        /// <summary>
        /// Ein zufälliges Tier, das nicht in exclude steht (null, wenn es keines gibt).
        /// </summary>
        public SoundImage GetSoundImage(List<SoundImage> exclude)
        {
            List<SoundImage> rest = FindAll(s => !exclude.Contains(s));
            return rest.Count == 0 ? null : rest[FmRandom.Next(rest.Count)];
        }
    }
}
