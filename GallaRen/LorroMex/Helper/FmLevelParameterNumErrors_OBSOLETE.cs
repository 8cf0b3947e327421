/*
 * A level that changes on an error count per round instead of on counted successes and failures.
 * The game level class reads its two thresholds.
 */
using System;

namespace LorroMex.Helper
{
    public class FmLevelParameterNumErrors_OBSOLETE : FmLevelParameter
    {
        #region attributes
        private int anzahlFehlerFürAufstieg;
        private int anzahlFehlerFürAbstieg;
        #endregion

        /// <summary>
        /// The base success and failure counts are fixed at 1; only the two error thresholds vary
        /// per level.
        /// </summary>
        public FmLevelParameterNumErrors_OBSOLETE(string levelDescription, bool defaultLevel,
            int AnzahlFehlerFürAufstieg, int AnzahlFehlerFürAbstieg) :
            base(levelDescription, defaultLevel, 1, 1)
        {
			anzahlFehlerFürAbstieg = AnzahlFehlerFürAbstieg;
		    this.AnzahlFehlerFürAufstieg = AnzahlFehlerFürAufstieg;
        }

        /// <summary>
        /// A round with at most this many errors raises the level.
        /// </summary>
        public int AnzahlFehlerFürAufstieg
        {
            get { return anzahlFehlerFürAufstieg; }
            set { anzahlFehlerFürAufstieg = value; }
        }
        /// <summary>
        /// A round with at least this many errors lowers the level.
        /// </summary>
        public int AnzahlFehlerFürAbstieg
        {
            get { return anzahlFehlerFürAbstieg; }
            set { anzahlFehlerFürAbstieg = value; }
        }
    }
}
