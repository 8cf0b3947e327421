using GallaRen.Config;

namespace LorroMex.Game
{
    /// <summary>
    /// Settings stored under the fixed name "Bilderreihe", optionally per user.
    /// </summary>
    public class GameConfig : GallaRen.Config.CsGameConfig
    {
        private static string configName = "Bilderreihe";

        public GameConfig(string userId)
            : base(configName, userId)
        {
        }

        public GameConfig()
            : base(configName)
        {
        }

        /// <summary>
        /// Result details are shown unless the setting is turned off.
        /// </summary>
        private bool showResultDetails = true;
        public bool ShowResultDetails
        {
            get { return showResultDetails; }
            set { showResultDetails = value; }
        }

        /// <summary>
        /// soll die Farbe für den Rand von Bildern dunkel gewählt werden (Schriftfarbe)
        /// </summary>
        public bool DarkBorder { get; set; }
    }
}
