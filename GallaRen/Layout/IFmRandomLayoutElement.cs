/*
 * Layout element contract that pairs a size with a placement rectangle.
 */
using System.Drawing;

namespace GallaRen.Layout
{
    public interface IFmRandomLayoutElement
	{
		Size ElementSize { get; set; }
		Rectangle ElementRect { get; set; }
	}
}
