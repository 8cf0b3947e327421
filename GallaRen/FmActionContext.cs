using System;

namespace GallaRen
{
    [SerializableAttribute()]
    public enum FmActionContext
    {
        /// <summary>
        /// Keine besondere Umgebung der Aktion definiert
        /// </summary>
        Undefined = 0,
        /// <summary>
        /// Nur wenn die Anwendung startet wird die Aktion durchgeführt
        /// </summary>
        AppStart,
        /// <summary>
        /// Dieses Aktion wird gestartet, wenn das Spiel geladen wird
        /// </summary>
        GameLoaded,
        /// <summary>
        /// Dieses Aktion wird gestartet, wenn das Spiel beendet wird
        /// </summary>
        GameFinished,
        /// <summary>
        /// Dieses Aktion wird gestartet wenn eine neue Variation gestartet wird
        /// </summary>
        VariationChanged
    }
}
