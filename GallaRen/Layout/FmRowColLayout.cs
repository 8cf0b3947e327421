using System.Collections.Generic;
using System.Drawing;

namespace GallaRen.Layout
{
	/// <summary>
	/// Ordnet gleich große Objekte in Zeilen und Spalten an; <code>border</code> ist der Abstand zwischen den Objekten und zum Rand.
	/// </summary>
	public static class FmRowColLayout
	{
		/// <summary>
		/// Anzahl der Spalten, wenn <code>count</code> Objekte auf <code>numRows</code> Zeilen verteilt werden.
		/// </summary>
		public static int GetNumColumns(int count, int numRows)
		{
			return numRows <= 0 ? count : (count + numRows - 1) / numRows;
		}

		/// <summary>
		/// Sucht die Zeilenzahl, bei der die Objekte (im Seitenverhältnis von <code>idealSize</code>) am größten werden.
		/// </summary>
		public static int ComputeOptimizedNumRows(Size idealSize, Size area, int count, int border)
		{
			int bestRows = 1, bestWidth = -1;
			for (int rows = 1; rows <= count; rows++)
			{
				int width = ComputeObjectSize(idealSize, area, count, rows, border).Width;
				if (width > bestWidth)
				{
					bestWidth = width;
					bestRows = rows;
				}
			}
			return bestRows;
		}

		/// <summary>
		/// Größte Objektgröße im Seitenverhältnis von <code>idealSize</code>, mit der <code>count</code> Objekte auf
		/// <code>numRows</code> Zeilen in <code>area</code> passen.
		/// </summary>
		public static Size ComputeObjectSize(Size idealSize, Size area, int count, int numRows, int border)
		{
			int cols = GetNumColumns(count, numRows);
			var cell = new Size((area.Width - (cols + 1) * border) / cols, (area.Height - (numRows + 1) * border) / numRows);
			return FmScaling.FitSize(idealSize, cell, 0, true);
		}

		/// <summary>
		/// Setzt die Objekte zeilenweise mit der Größe <code>objectSize</code>, als Block in <code>area</code> zentriert.
		/// </summary>
		public static void SetObjectPositions(List<IFmLayoutObject> objects, Size objectSize, Size area, int numRows, int border)
		{
			int cols = GetNumColumns(objects.Count, numRows);
			int x0 = (area.Width - cols * objectSize.Width - (cols - 1) * border) / 2;
			int y0 = (area.Height - numRows * objectSize.Height - (numRows - 1) * border) / 2;
			for (int i = 0; i < objects.Count; i++)
			{
				objects[i].LayoutData.Bounds = new Rectangle(x0 + i % cols * (objectSize.Width + border),
					y0 + i / cols * (objectSize.Height + border), objectSize.Width, objectSize.Height);
			}
		}
	}
}
