/*
 * Per-object layout state made of a selection flag and a bounds rectangle.
 */
using System.Drawing;

namespace GallaRen.Layout
{
	public interface IFmLayoutData
	{
		bool IsSelected { get; set; }
		Rectangle Bounds { get; set; }
	}
}
