namespace LorroMex
{
	/// <summary>
	/// Name und Generation des Programms für Datei- und Schlüsselnamen.
	/// </summary>
	public static class AppConfig
	{
		public const string AppKuerzel = "LorroMex";
		public const string AppGeneration = "3";

		/// <summary>
		/// Ersetzt den Platzhalter #v durch die Programmgeneration.
		/// </summary>
		public static string ReplaceAppName(string text)
		{
			return text.Replace("#v", AppGeneration);
		}
	}
}
