/*
 * Flags that decide how an action's log entries are keyed; UserSpecific and Global each combine a
 * Pro bit and a Home bit.
 */
using System;

namespace GallaRen
{
    [Flags]
    public enum EFmActionAdminMode { GameSpecific = 0x00000001, UserSpecificInProVersion = 0x00000002, UserSpecificInHomeVersion = 0x00000004, UserSpecific = 0x00000006, GlobalInProVersion = 0x00000008, GlobalInHomeVersion = 0x00000010, Global = 0x00000018, GameSpecificGroup = 0x00000020 }
}
