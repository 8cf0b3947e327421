using LorroMex.Helper;

namespace LorroMex.Game
{
    /// <summary>
    /// Ein Level der Schrittfolge: die Anzahl der Schritte je Aufgabe (die fünf Pflichtschritte
    /// sind immer dabei).
    /// </summary>
    public class LevelParameter : FmLevelParameter
    {
        private static FmLevelParameterCollection collection = null;
        public static FmLevelParameterCollection GetAllLevel()
        {
            if (collection != null)
                return collection;
            collection = new FmLevelParameterCollection();
            // Von 5 bis 15 Schritten; Level 0 ist das Basislevel.
            for (int numEntries = 5; numEntries <= 15; numEntries++)
                collection.Add(new LevelParameter("", numEntries == 5, 1, 2, numEntries));
            return collection;
        }

        public LevelParameter(string levelDescription, bool defaultLevel, int anzahlErfolgeBevorAufstieg, int anzahlMisserfolgeBevorAbstieg, int numEntries)
            : base(levelDescription, defaultLevel, anzahlErfolgeBevorAufstieg, anzahlMisserfolgeBevorAbstieg)
        {
            NumEntries = numEntries;
        }

        public int NumEntries { get; set; }

        public override string ToString()
        {
            return string.Format("{0}. {1} Schritte", (Level + 1).ToString("00"), NumEntries);
        }
    }
}
