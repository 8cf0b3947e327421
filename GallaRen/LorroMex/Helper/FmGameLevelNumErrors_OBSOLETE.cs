/*
 * Moves the current level up or down by comparing an externally set error count with the
 * thresholds of the current level. NumErrors must be set before ComputeNextLevel runs. The current
 * level must be an FmLevelParameterNumErrors_OBSOLETE, or the cast throws.
 */
using System;

namespace LorroMex.Helper
{
    public class FmGameLevelNumErrors_OBSOLETE : FmGameLevel
    {
        public FmGameLevelNumErrors_OBSOLETE(int GameID) : base(GameID)
        {
        }

        /// <summary>
        /// The value -1 means "not set yet"; ComputeNextLevel throws while it is still -1.
        /// </summary>
        private int numErrors = -1;
        public int NumErrors
        {
            get { return numErrors; }
            set { numErrors = value; }
        }

        protected override FmLevelParameter ComputeNextLevel(int variationId,
            GallaRen.Config.FmLevelConfig levelConfig, GallaRen.Data.CsPlayDataBase lastResult)
        {
            if (NumErrors == -1)
                throw new Exception("Die Property 'NumErrors' wurde nicht gesetzt!");

            FmLevelParameterNumErrors_OBSOLETE lp = ((FmLevelParameterNumErrors_OBSOLETE)CurrentLevel);

			// Both checks run one after the other. With thresholds 0 and 3, a count of 0 raises
			// the level, 5 lowers it, and 1 or 2 leaves it unchanged.
			if (NumErrors <= lp.AnzahlFehlerFürAufstieg)
				IncreaseLevel(levelConfig);

			if (NumErrors >= lp.AnzahlFehlerFürAbstieg)
				DecreaseLevel(levelConfig);

            return CurrentLevel;
        }
    }
}
