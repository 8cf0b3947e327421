/*
 * Holds one level's settings: its description, whether it is the base level, and how many
 * successes or failures change the level. Level and AllLevel stay unset until
 * FmLevelParameterCollection.Add assigns them.
 */
using System;

namespace LorroMex.Helper
{
    /// <summary>
    /// Basisklasse der Levelparameter eines Spiels; Level ist die Position in der
    /// FmLevelParameterCollection.
    /// </summary>
    public class FmLevelParameter
    {
        public FmLevelParameter(string levelDescription, bool defaultLevel,
            int anzahlErfolgeBevorAufstieg, int anzahlMisserfolgeBevorAbstieg)
        {
            LevelDescription = levelDescription;
            DefaultLevel = defaultLevel;
            AnzahlErfolgeBevorAufstieg = anzahlErfolgeBevorAufstieg;
            AnzahlMisserfolgeBevorAbstieg = anzahlMisserfolgeBevorAbstieg;
        }

        /// <summary>
        /// Set by FmLevelParameterCollection.Add to the list count before insertion, so the first
        /// added level gets 0 and the next gets 1.
        /// </summary>
        public int Level { get; set; }
        public string LevelDescription { get; set; }
        /// <summary>ist dies das Basislevel?</summary>
        public bool DefaultLevel { get; set; }
        public int AnzahlErfolgeBevorAufstieg { get; set; }
        public int AnzahlMisserfolgeBevorAbstieg { get; set; }
        /// <summary>
        /// Set by Add to the owning collection, which lets a level reach its neighbours.
        /// </summary>
        public FmLevelParameterCollection AllLevel { get; set; }
    }
}
