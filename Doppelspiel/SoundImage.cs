namespace LorroMex.Game
{
    /// <summary>
    /// Ein Tier des Sets: Name, Bilddatei (im Bildverzeichnis) und Geräuschdatei. Aufgaben
    /// vergleichen Tiere nach Referenz.
    /// </summary>
    public class SoundImage
    {
        private readonly string soundFile;

        public string Name { get; private set; }
        public string ImageFile { get; private set; }

        public SoundImage(string name, string imageFile, string soundFile)
        {
            Name = name;
            ImageFile = imageFile;
            this.soundFile = soundFile;
        }

        /// <summary>
        /// Der volle Pfad der Geräuschdatei.
        /// </summary>
        public string GetSoundFile()
        {
            return soundFile;
        }
    }
}
