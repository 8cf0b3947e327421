/*
 * Contract for a control that reports a single text rectangle.
 */
using System.Drawing;


namespace GallaRen.Controls
{
    public interface IFmControlTextRect
    {
        Rectangle GetTextRect();
    }
}
