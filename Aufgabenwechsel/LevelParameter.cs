/*
 * Defines the Aufgabenwechsel levels as one static collection. It is built on the first
 * GetAllLevel call and returned unchanged afterwards. Each level adds a game mode to the base
 * level data, plus the number of tasks after which the task text and the order hint are hidden,
 * and a points factor.
 */
using LorroMex.Helper;

namespace LorroMex.Game
{
    public class LevelParameter : FmLevelParameter
    {
        private static FmLevelParameterCollection collection = null;
        public static FmLevelParameterCollection GetAllLevel()
        {
            // Later calls return the same instance, so changes made to it by any caller affect all
            // callers.
            if (collection != null)
                return collection;
            collection = new FmLevelParameterCollection();
            // Beschreibung, Basislevel, Erfolge vor Aufstieg, Misserfolge vor Abstieg, Spielart,
            // Aufgaben mit Aufgabentext, Aufgaben mit Reihenfolgehinweis, Punktefaktor.
            collection.Add(new LevelParameter("nur Aufgabe A", false, 1, 1, EsGameMode.OnlyTaskA, 999, 0, 0.5f));
            collection.Add(new LevelParameter("nur Aufgabe B", false, 1, 1, EsGameMode.OnlyTaskB, 999, 0, 0.6f));
            // This is the only entry marked as base level. Across the four alternating levels the
            // text count drops 999, 10, 10, 4 and the order hint count drops 999, 999, 10, 4,
            // while the points factor rises from 0.8 to 1.4.
            collection.Add(new LevelParameter("abwechselnd, mit Hinweisen", true, 2, 2, EsGameMode.Alternate, 999, 999, 0.8f));
            collection.Add(new LevelParameter("abwechselnd, Reihenfolge angezeigt", false, 2, 2, EsGameMode.Alternate, 10, 999, 1.0f));
            collection.Add(new LevelParameter("abwechselnd, kurze Hinweise", false, 2, 2, EsGameMode.Alternate, 10, 10, 1.2f));
            collection.Add(new LevelParameter("abwechselnd, ohne Hinweise", false, 3, 2, EsGameMode.Alternate, 4, 4, 1.4f));
            collection.Add(new LevelParameter("gemischt", false, 3, 2, EsGameMode.Mixed, 999, 0, 1.6f));
            return collection;
        }

        public LevelParameter(string levelDescription, bool defaultLevel, int anzahlErfolgeBevorAufstieg, int anzahlMisserfolgeBevorAbstieg,
            EsGameMode gameMode, int numTasksBeforeHidingTheText, int numTasksBeforeHidingTheOrderHint, float levelFactor)
            : base(levelDescription, defaultLevel, anzahlErfolgeBevorAufstieg, anzahlMisserfolgeBevorAbstieg)
        {
            GameMode = gameMode;
            NumTasksBeforeHidingTheText = numTasksBeforeHidingTheText;
            NumTasksBeforeHidingTheOrderHint = numTasksBeforeHidingTheOrderHint;
            LevelFactor = levelFactor;
        }

        public EsGameMode GameMode { get; set; }
        public int NumTasksBeforeHidingTheText { get; set; }
        public int NumTasksBeforeHidingTheOrderHint { get; set; }
        /// <summary>
        /// Faktor, mit dem GameResults die Punkte dieses Levels gewichtet.
        /// </summary>
        public float LevelFactor { get; set; }

        /// <summary>
        /// The level number is shown one higher and with two digits; for Level 0 the text is "01.
        /// nur Aufgabe A".
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0}. {1}", (Level + 1).ToString("00"), LevelDescription);
        }
    }
}
