using System;

namespace GallaRen.Data
{
    /// <summary>
    /// Grenzen für Zeiträume der Statistik
    /// </summary>
    public static class CsStatConst
    {
        public static readonly DateTime SinceEver = DateTime.MinValue;
        public static readonly DateTime UntilEver = DateTime.MaxValue;
    }
}
