using System;

namespace GallaRen.Data
{
    /// <summary>
    /// AfterActualUnit lets the current unit finish before a time limit cancels.
    /// </summary>
    [Serializable]
    public enum EsTimeLimitCancelTolerance { None, AfterActualUnit }
}
