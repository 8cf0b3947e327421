/*
 * Font resize modes; None comes first, so it has value 0 and is the default.
 */
namespace GallaRen.Controls
{
    public enum EsFontResizeMode { None, ShrinkOnly, ShrinkAndGrow, Bounds }
}
