namespace GallaRen.Config
{
	/// <summary>
	/// Die geistigen Fähigkeiten, die eine Übung trainiert; das Hauptmenü filtert danach.
	/// </summary>
	public enum EsKognitiveLeistungen
	{
		Aufmerksamkeit,
		Gedächtnis,
		Konzentration,
		Wahrnehmung,
		Logik,
		Flexibilität
	}
}
