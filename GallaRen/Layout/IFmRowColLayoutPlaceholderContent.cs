/*
 * Contract whose members match Control's Bounds, Parent, Visible and Invalidate, so Control
 * subclasses already provide them.
 */
using System.Windows.Forms;
using System.Drawing;

namespace GallaRen.Layout
{
    public interface IFmRowColLayoutPlaceholderContent
	{
		Rectangle Bounds { get; set; }
		Control Parent { get; set; }
		bool Visible { get; set; }
		void Invalidate();
	}
}
