/*
 * Five panel layout modes; Fixed comes first, so it has value 0 and is the default.
 */
namespace GallaRen.Controls
{
    public enum PanelLayoutMode
    {
        Fixed, Floating, FloatingFill, Fill, FixedCenter
    }
}
