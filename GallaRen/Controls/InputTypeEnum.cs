using System;

namespace GallaRen.Controls
{
    /// <summary>
    /// All is zero, so it can never be found by a flag test; only added flags restrict input.
    /// </summary>
    [Flags]
    public enum InputTypeEnum
    {
        /// <summary>
        /// Nur wenn dieses Flag ergäntzt wird, sind weitere Eingaben zugelassen
        /// </summary>
        All = 0x00000000,
        Numeric = 0x00000001,
        Numbers = Numeric,
    }
}
