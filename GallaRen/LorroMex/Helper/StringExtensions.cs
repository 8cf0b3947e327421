using System.IO;
using System.Linq;

namespace LorroMex.Helper
{
	public static class StringExtensions
	{
		/// <summary>
		/// Entfernt alle Zeichen, die in Datei- oder Verzeichnisnamen nicht erlaubt sind.
		/// </summary>
		public static string RemoveInvalidPathChars(this string text)
		{
			char[] invalid = Path.GetInvalidFileNameChars().Concat(new[] { '\\', '/', ':', '*', '?', '"', '<', '>', '|' }).ToArray();
			return new string(text.Where(c => !invalid.Contains(c)).ToArray());
		}

		/// <summary>
		/// Hängt value mit dem Trenner an; ein leerer Text bekommt keinen Trenner.
		/// </summary>
		public static string Append(this string text, string separator, object value)
		{
			return string.IsNullOrEmpty(text) ? "" + value : text + separator + value;
		}
	}
}
