namespace LorroMex.Sound
{
    /// <summary>
    /// Standard short sounds; None plays nothing.
    /// </summary>
    public enum EsCommonAudioClips { Ok, Error, Fertig, Hinweis, Click, Start, None }
}
