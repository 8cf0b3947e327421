using System;

namespace GallaRen.Data
{
    /// <summary>
    /// Gespeicherter Spielzustand eines Anwenders für ein Spiel und eine Variation.
    /// </summary>
    [Serializable]
    public class CsPlayState
    {
        public Int32 GameId { get; set; }
        public String UserId { get; set; }
        public Int32 VariationId { get; set; }
        /// <summary>
        /// Level für das nächste Spiel; -1 = nichts gespeichert
        /// </summary>
        public Int32 NextLevel { get; set; } = -1;
    }
}
