/*
 * Contract for objects that carry a settable IFmLayoutData instance.
 */
namespace GallaRen.Layout
{
    public interface IFmLayoutObject
	{
		IFmLayoutData LayoutData { get; set; }
	}
}
