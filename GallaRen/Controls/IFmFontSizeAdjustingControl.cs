/*
 * Contract for a control that exposes its text and font size, which can be set directly or
 * adjusted against an integer maxFontSize.
 */
namespace GallaRen.Controls
{
    public interface IFmFontSizeAdjustingControl
    {
        float FontSize { get; }
        string Text { get; }
        void AdjustFontSize(int maxFontSize);
        void SetFontSize(float newSize);
    }
}
