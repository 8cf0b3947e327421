/*
 * Shared audio clip identifiers; None sits mid-list, so Ok, not None, has value 0.
 */
namespace LorroMex.Sound
{
    public enum EsCommonAudioClips { Ok, Error, Fertig, Hinweis, Click, Start, None, Right1, Error1, Pling1, Gong, ÜbungsEnde, Incorrect }
}
