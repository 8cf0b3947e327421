/*
 * Holds the Wuerfelmix exercise settings, registered with the base config under one fixed name,
 * optionally for a given user id. It stores the training length, whether the time limit applies,
 * the dice shape, and two rule flags that depend on each other.
 */
using GallaRen.Config;

namespace LorroMex.Game
{
    public class GameConfig:CsGameConfig
    {
        public static int StandardÜbungsdauerInSekunden = 150; // standard length of difficulty training in seconds/Reaction done for max points.
        static string configName="Wuerfelmix";
        /// <summary>
        /// The field initializer copies the static default when each instance is built, so changing
        /// the static later only affects configs created afterwards.
        /// </summary>
        private int übungsdauerInSekunden=StandardÜbungsdauerInSekunden; // duration of difficulty training
        private bool showOneTimeRule=false;

        public int ÜbungsdauerInSekunden
        {
            get { return übungsdauerInSekunden; }
            set { übungsdauerInSekunden = value; }
        }

        private bool useTimeLimit=true;

        public bool UseTimeLimit
        {
            get { return useTimeLimit; }
            set { useTimeLimit = value; }
        }

        public enum DiceShapes { Flat = 0, ThreeD = 1, GeometricShape = 2 };
        private DiceShapes selectedShape = DiceShapes.ThreeD;
        public DiceShapes SelectedShape
        {
            get { return selectedShape; }
            set { selectedShape = value; }
        }

        public bool ShowOneTimeRule
        {
            // Reads true only when both flags are set, so turning off UseRules hides the one-time
            // rule even if showOneTimeRule is stored as true.
            get { return showOneTimeRule&&useRules; }
            set { showOneTimeRule = value; }
        }

        private bool useRules=true;

        public bool UseRules
        {
            get { return useRules; }
            set { useRules = value; }
        }


        public GameConfig(string userId)
            : base(configName, userId)
        {
        }

        public GameConfig()
            : base(configName)
        {
        }
    }
}
