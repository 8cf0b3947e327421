/*
 * Holds the settings of the Schrittfolge game on top of CsGameConfig: whether result details are
 * shown, which sequences may be drawn, and a scale factor for the question view.
 * SequenceTaskCreator.BuildTask reads the sequence settings. If UseSelectedSequences is true,
 * SelectedSequences goes to the sequence list filter and the two Bereich flags are ignored.
 * Otherwise only the two flags decide.
 */
using GallaRen.Config;


namespace LorroMex.Game
{
    public class GameConfig : CsGameConfig
    {
        /// <summary>
        /// Both constructors pass this name to the base class, so every instance uses the same
        /// config name.
        /// </summary>
        private static string configName = @"Schrittfolge";

        private bool showResultDetails = true;

        private bool includeBereichTechnik = true;
        private bool includeBereichHaushalt = true;
        /// <summary>
        /// Empty by default and read only when useSelectedSequences is true; its format is whatever
        /// SequenceList.Filter expects.
        /// </summary>
        private string selectedSequences = string.Empty;
        private bool useSelectedSequences = false;

        public bool ShowResultDetails
        {
            get
            {
                return showResultDetails;
            }

            set
            {
                showResultDetails = value;
            }
        }

        public bool IncludeBereichTechnik
        {
            get
            {
                return includeBereichTechnik;
            }

            set
            {
                includeBereichTechnik = value;
            }
        }

        public bool IncludeBereichHaushalt
        {
            get
            {
                return includeBereichHaushalt;
            }

            set
            {
                includeBereichHaushalt = value;
            }
        }

        public string SelectedSequences
        {
            get
            {
                return selectedSequences;
            }

            set
            {
                selectedSequences = value;
            }
        }

        public bool UseSelectedSequences
        {
            get
            {
                return useSelectedSequences;
            }

            set
            {
                useSelectedSequences = value;
            }
        }


        /// <summary>
        /// The initializer means a newly built config starts at 0.8.
        /// </summary>
        public float QuestionViewScaleFactor
        {
            get;
            set;
        } = 0.8f;

        #region Ctors

        /// <summary>
        /// Ctor. of class GameConfig
        /// </summary>
        /// <param name="userId">user id</param>
        public GameConfig(string userId)
            : base(configName, userId)
        {
        }

        /// <summary>
        /// Ctor. of class GameConfig
        /// </summary>
        public GameConfig()
            : base(configName)
        {
        }

        #endregion // Ctors
    }
}
