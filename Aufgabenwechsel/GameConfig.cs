/*
 * Holds the Aufgabenwechsel settings under the config name given to the base class: how many
 * tasks, how many training tasks per rule, and the picture set number.
 */
namespace LorroMex.Game
{
    public class GameConfig : GallaRen.Config.CsGameConfig
    {
        private static string configName = "Aufgabenwechsel";

        /// <summary>
        /// The default comes from the static StandardAnzahlAufgaben when the object is constructed,
        /// so changing that static beforehand changes the default of later configs.
        /// </summary>
        private int anzahlAufgaben = StandardAnzahlAufgaben;

        public int AnzahlAufgaben
        {
            get { return anzahlAufgaben; }
            set { anzahlAufgaben = value; }
        }

        private int anzahlTrainingsaufgaben = 20;

        public int AnzahlTrainingsaufgaben
        {
            get { return anzahlTrainingsaufgaben; }
            set { anzahlTrainingsaufgaben = value; }
        }

        private int setNumber;

        public int SetNumber
        {
            get { return setNumber; }
            // Setting SetNumber also writes ConfiguredVariationId, so the chosen set becomes the
            // configured variation of the base config.
            set { ConfiguredVariationId = value; setNumber = value; }
        }

	    public GameConfig(string userId) : base(configName, userId)
        {
	    }
        public GameConfig()
            : base(configName) { }


        public static int StandardAnzahlAufgaben = 50;
    }
}
