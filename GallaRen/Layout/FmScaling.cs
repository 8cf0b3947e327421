using System;
using System.Drawing;

namespace GallaRen.Layout
{
	/// <summary>
	/// Skaliert Größen unter Beibehaltung des Seitenverhältnisses.
	/// </summary>
	public static class FmScaling
	{
		/// <summary>
		/// Passt <code>size</code> mit gleichem Seitenverhältnis in <code>max</code> abzüglich <code>border</code> an jeder Seite ein.
		/// Ist <code>grow</code> false, wird nur verkleinert.
		/// </summary>
		public static Size FitSize(Size size, Size max, int border, bool grow)
		{
			if (size.Width <= 0 || size.Height <= 0)
			{
				return size;
			}
			double factor = Math.Min((double)(max.Width - 2 * border) / size.Width, (double)(max.Height - 2 * border) / size.Height);
			if (!grow && factor >= 1)
			{
				return size;
			}
			factor = Math.Max(factor, 0);
			return new Size((int)Math.Round(size.Width * factor), (int)Math.Round(size.Height * factor));
		}
	}
}
