/*
 * Progress bar styles; Standard has value 0 and is the enum default.
 */
namespace GallaRen.Controls
{
    public enum EsProgressBarType { Standard, Gradient, ColorChange }
}
