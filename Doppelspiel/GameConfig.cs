/*
 * Holds the settings for this game: the exercise duration in seconds and whether buttons use
 * different colors, stored under the fixed config name passed to the CsGameConfig base, optionally
 * for one user id.
 */
using GallaRen.Config;

namespace LorroMex.Game
{
    public class GameConfig : CsGameConfig
    {
        static string configName = "Doppelspiel";
        
        int übungsdauerInSekunden = StandardÜbungsdauerInSekunden;
        bool useDifferentButtonColors = true;
        
        /// <summary>
        /// This is a mutable static that each instance's field initializer reads, so changing it
        /// affects only configs created afterwards.
        /// </summary>
        public static int StandardÜbungsdauerInSekunden = 240;

        public GameConfig(string userId) : base(configName, userId)
        {
        }

        public GameConfig() : base(configName)
        {
        }

        public int ÜbungsdauerInSekunden
        {
            get { return übungsdauerInSekunden; }
            set { übungsdauerInSekunden = value; }
        }

        public bool UseDifferentButtonColors
        {
            get { return useDifferentButtonColors; }
            set { useDifferentButtonColors = value; }
        }
    }
}
