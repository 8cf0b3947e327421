using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace GallaRen.Caching
{
	/// <summary>
	/// Lädt Bitmaps nur einmal von der Festplatte (nach dem Vorbild von GuiBitmapCache). Alle Anfragen
	/// nach demselben Pfad bekommen dieselbe Instanz; Dispose gibt alle geladenen Bilder frei.
	/// </summary>
	public class FmBitmapCache : IDisposable
	{
		private Dictionary<string, Bitmap> bitmaps = new Dictionary<string, Bitmap>();

		public Bitmap GetCachedBitmap(string path)
		{
			Bitmap bmp;
			if (bitmaps.TryGetValue(path, out bmp))
				return bmp;
			if (!File.Exists(path))
				throw new FileNotFoundException(String.Format("Bilddatei {0} existiert nicht!", path), path);
			bmp = new Bitmap(path);
			bitmaps[path] = bmp;
			return bmp;
		}

		public void Dispose()
		{
			foreach (Bitmap bmp in bitmaps.Values)
				bmp.Dispose();
			bitmaps.Clear();
		}
	}
}
