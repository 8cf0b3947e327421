using System;
using System.IO;
using GallaRen.Config;
using LorroMex.Helper;

namespace GallaRen.Data
{
    /// <summary>
    /// Liest und speichert CsPlayState im Zustandsverzeichnis des Anwenders (eine Datei je Variation).
    /// </summary>
    public static class CsPlayStateQuery
    {
        public static CsPlayState FindOrCreateNewPlayState(Int32 gameId, String userId, Int32 variationId)
        {
            String path = GetFilePath(gameId, userId, variationId);
            CsPlayState state = null;
            // A missing file, an unreadable file, or a file of another type all give a new state
            // carrying the three ids.
            if (File.Exists(path))
                state = FmXmlSerializer.Deserialize(path, typeof(CsPlayState)) as CsPlayState;
            return state ?? new CsPlayState { GameId = gameId, UserId = userId, VariationId = variationId };
        }

        public static Boolean Save(CsPlayState state)
        {
            // The path comes from the state's own ids, so changing them saves the state to a
            // different file.
            String path = GetFilePath(state.GameId, state.UserId, state.VariationId);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            return FmXmlSerializer.Serialize(path, state);
        }

        private static String GetFilePath(Int32 gameId, String userId, Int32 variationId)
        {
            // One file per variation; variation 2 gives "PlayState2.xml".
            return CsGameDefinitionPath.CreateUserStateFilePath(CsGameDefinitionCollection.Find(gameId),
                userId, "PlayState" + variationId + ".xml");
        }
    }
}
