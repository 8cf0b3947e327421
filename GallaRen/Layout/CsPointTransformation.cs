using System.Drawing;
using System.Windows.Forms;

namespace GallaRen.Layout
{
	/// <summary>
	/// Rechnet Punkte zwischen den Koordinaten verschiedener Controls um.
	/// </summary>
	public static class CsPointTransformation
	{
		/// <summary>
		/// Rechnet den Punkt <code>p</code> aus den Client-Koordinaten von <code>from</code> in die von <code>to</code> um.
		/// </summary>
		public static Point TransformPointBetweenControls(Point p, Control from, Control to)
		{
			return to.PointToClient(from.PointToScreen(p));
		}
	}
}
