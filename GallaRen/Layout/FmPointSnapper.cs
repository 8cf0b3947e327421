using System.Collections.Generic;
using System.Drawing;

namespace GallaRen.Layout
{
	/// <summary>
	/// Rastet Punkte an den nächstgelegenen Snap-Punkt ein.
	/// </summary>
	public static class FmPointSnapper
	{
		/// <summary>
		/// Gibt den nächsten Snap-Punkt zurück, der höchstens <code>maxDist</code> von <code>p</code> entfernt ist,
		/// sonst <code>p</code> selbst; <code>snapped</code> sagt, ob eingerastet wurde.
		/// </summary>
		public static Point SnapToPoints(Point p, List<Point> points, int maxDist, out bool snapped)
		{
			Point best = p;
			long bestDist = (long)maxDist * maxDist;
			snapped = false;
			foreach (Point sp in points)
			{
				long dx = sp.X - p.X, dy = sp.Y - p.Y, dist = dx * dx + dy * dy;
				if (dist <= bestDist)
				{
					best = sp;
					bestDist = dist;
					snapped = true;
				}
			}
			return best;
		}
	}
}
