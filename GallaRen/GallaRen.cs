using System;

namespace GallaRen
{
    /// <summary>
    /// Everywhere sets more bits than the three named environments, so a test for any single
    /// environment succeeds against it.
    /// </summary>
    [Flags]
    public enum EFmActionRunEnvironment { Everywhere = 0x77,  ProVersion = 0x1, HomeVersion = 0x2,  ClientServer = 0x4}

    /// <summary>
    /// UserSpecific and Global are combinations of their Pro and Home bits.
    /// </summary>
    [Flags]
    public enum EFmActionAdminMode { GameSpecific = 0x00000001, UserSpecificInProVersion = 0x00000002, UserSpecificInHomeVersion = 0x00000004, UserSpecific = 0x00000006, GlobalInProVersion = 0x00000008, GlobalInHomeVersion = 0x00000010, Global = 0x00000018, GameSpecificGroup = 0x00000020 }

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
