/*
 * Defines the picture-row levels, each a pair of picture count and extra-picture count, and builds
 * their list once. GetAllLevel fills a static collection on the first call and returns that same
 * collection afterwards.
 */
using LorroMex.Helper;

namespace LorroMex.Game
{
    /// <summary>
    /// Ein Level der Bilderreihe: die Anzahl der zu sortierenden Bilder und der Zusatzbilder,
    /// die beim Sortieren dazukommen.
    /// </summary>
    public class LevelParameter : FmLevelParameter
    {
        private static FmLevelParameterCollection collection = null;
        public static FmLevelParameterCollection GetAllLevel()
        {
            if (collection != null)
                return collection;
            // The loops give 6 × 3 = 18 levels, ordered by picture count and then by extras. Each
            // level rises after 1 success and falls after 2 failures.
            collection = new FmLevelParameterCollection();
            // Von 3 bis 8 Bildern mit je 0 bis 2 Zusatzbildern; Level 0 ist das Basislevel.
            for (int numSortImages = 3; numSortImages <= 8; numSortImages++)
                for (int numAdditionalImages = 0; numAdditionalImages <= 2; numAdditionalImages++)
                    collection.Add(new LevelParameter("", collection.NumLevel == 0, 1, 2, numSortImages, numAdditionalImages));
            return collection;
        }

        public LevelParameter(string levelDescription, bool defaultLevel, int anzahlErfolgeBevorAufstieg, int anzahlMisserfolgeBevorAbstieg, int numSortImages, int numAdditionalImages)
            : base(levelDescription, defaultLevel, anzahlErfolgeBevorAufstieg, anzahlMisserfolgeBevorAbstieg)
        {
            NumSortImages = numSortImages;
            NumAdditionalImages = numAdditionalImages;
        }

        public int NumSortImages { get; set; }
        public int NumAdditionalImages { get; set; }

        public override string ToString()
        {
            // Level is shown one-based with two digits, so Level 4 with 4 pictures and 1 extra
            // reads "05. 4 Bilder + 1".
            return string.Format("{0}. {1} Bilder + {2}", (Level + 1).ToString("00"), NumSortImages, NumAdditionalImages);
        }
    }
}
