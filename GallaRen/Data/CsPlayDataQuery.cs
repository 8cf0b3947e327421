using System;
using System.Collections.Generic;
using System.IO;
using GallaRen.Config;
using LorroMex.Helper;

namespace GallaRen.Data
{
    /// <summary>
    /// Lädt und speichert die Spielergebnisse eines Spiels (XML-Datei im Statistikverzeichnis
    /// dieses Computers). Jede Datei wird einmal geladen; alle Aufrufer erhalten dieselbe
    /// Sammlung, und AddResult ergänzt sie.
    /// </summary>
    public static class CsPlayDataQuery
    {
        private const String FileName = "Results.xml";
        private const String PlayTimeFileName = "PlayTime.xml";
        /// <summary>
        /// Keyed by full file path, filled on the first Load and never emptied, so later changes to
        /// a file by another process are not seen.
        /// </summary>
        private static Dictionary<String, CsPlayDataCollectionBase> loaded = new Dictionary<String, CsPlayDataCollectionBase>();

        public static CsPlayDataCollectionBase GetResults(Int32 gameId)
        {
            return GetResults(CsGameDefinitionCollection.Find(gameId));
        }

        public static CsPlayDataCollectionBase GetResults(CsGameDefinition def)
        {
            // The new empty collection is used only if this path is not cached yet.
            return Load(def, FileName, new CsPlayDataCollectionBase());
        }

        /// <summary>
        /// Die Spielzeiten (CsPlayTime) aller Anwender in dieser Übung.
        /// </summary>
        public static CsPlayTimeCollection GetPlayTimes(CsGameDefinition def)
        {
            // The cast holds because this path is cached only with the CsPlayTimeCollection passed
            // here.
            return (CsPlayTimeCollection)Load(def, PlayTimeFileName, new CsPlayTimeCollection());
        }

        public static Boolean AddPlayTime(CsGameDefinition def, CsPlayTime time)
        {
            CsPlayTimeCollection times = GetPlayTimes(def);
            times.Add(time);
            return Save(def, times, PlayTimeFileName);
        }

        private static CsPlayDataCollectionBase Load(CsGameDefinition def, String fileName, CsPlayDataCollectionBase results)
        {
            String path = CsGameDefinitionPath.GetGameStatisticFilePath(def, fileName);
            CsPlayDataCollectionBase loadedResults;
            // Returns the same instance on every call, so changes by one caller are visible to
            // all.
            if (loaded.TryGetValue(path, out loadedResults))
                return loadedResults;
            if (File.Exists(path))
            {
                // Stored as a CsPlayDataBase array; the derived types come through the XmlInclude
                // attributes on that class.
                CsPlayDataBase[] data = (CsPlayDataBase[])FmXmlSerializer.Deserialize(path, typeof(CsPlayDataBase[]));
                // A file that cannot be read gives an empty collection, which is cached like any
                // other.
                if (data != null)
                    results.AddRange(data);
            }
            loaded[path] = results;
            return results;
        }

        /// <summary>
        /// Hängt ein Ergebnis an und speichert alle Ergebnisse des Spiels.
        /// </summary>
        public static Boolean AddResult(CsGameDefinition def, CsPlayDataBase data)
        {
            CsPlayDataCollectionBase results = GetResults(def);
            // Added in memory before saving, so if Save returns false the result still stays in
            // the cached collection.
            results.Add(data);
            return Save(def, results);
        }

        /// <summary>
        /// Entfernt die Ergebnisse und Spielzeiten eines Anwenders aus dieser Übung.
        /// </summary>
        public static void DeleteUser(CsGameDefinition def, String userId)
        {
            DeleteUser(def, userId, GetResults(def), FileName);
            DeleteUser(def, userId, GetPlayTimes(def), PlayTimeFileName);
        }

        private static void DeleteUser(CsGameDefinition def, String userId, CsPlayDataCollectionBase data, String fileName)
        {
            int count = data.Count;
            data.DeleteUser(userId);
            // The file is written only if something was removed.
            if (data.Count != count)
                Save(def, data, fileName);
        }

        public static Boolean Save(CsGameDefinition def, CsPlayDataCollectionBase results)
        {
            return Save(def, results, FileName);
        }

        private static Boolean Save(CsGameDefinition def, CsPlayDataCollectionBase results, String fileName)
        {
            String path = CsGameDefinitionPath.GetGameStatisticFilePath(def, fileName);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // Written as a CsPlayDataBase array, the same type Load reads back.
            return FmXmlSerializer.Serialize(path, results.ToArray(typeof(CsPlayDataBase)));
        }

        /// <summary>
        /// userId null = alle Anwender, variationId -1 = alle Variationen
        /// </summary>
        public static Int32 GetNumPlayed(Int32 gameId, String userId, Int32 variationId)
        {
            return GetResults(gameId).GetNumEntries(userId, variationId);
        }

        /// <summary>
        /// Wurde das Spiel vor heute noch nie gespielt?
        /// </summary>
        public static Boolean IstErsterTrainingstag(String userId, Int32 gameId, Int32 variationId)
        {
            CsPlayDataBase first = GetResults(gameId).GetFirstPlayData(userId, variationId);
            // Also true when there is no entry at all or when the first entry is dated today or
            // later.
            return first == null || first.Date.Date >= DateTime.Today;
        }

        public static Boolean HatTrainiert(Int32 gameId, String userId, Int32 variationId, DateTime since)
        {
            return GetResults(gameId).GetNumEntries(userId, variationId, since) > 0;
        }

        public static Boolean HatErfolgreichTrainiert(Int32 gameId, String userId, Int32 variationId, DateTime since)
        {
            return GetResults(gameId).GetNumEntries(userId, variationId, since, true, -1) > 0;
        }
    }
}
