namespace GallaRen.Data
{
    /// <summary>
    /// Default is the first member and so the value of an unset field.
    /// </summary>
    public enum EFmResultTransformType { Default, SecondsAsMinutesAndSeconds }
}
