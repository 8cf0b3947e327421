/*
 * Flags for where an action may run; Everywhere (0x77) contains all three single bits.
 */
using System;

namespace GallaRen
{
    [Flags]
    public enum EFmActionRunEnvironment { Everywhere = 0x77,  ProVersion = 0x1, HomeVersion = 0x2,  ClientServer = 0x4}
}
