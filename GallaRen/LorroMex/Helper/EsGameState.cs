namespace LorroMex.Helper
{
	/// <summary>
	/// Die Zustände einer Übung, nach denen die Ansicht ihre Knöpfe und Anzeigen schaltet.
	/// </summary>
	public enum EsGameState
	{
		Grundstellung,
		ShowHelp,
		ShowTaskHint,
		Running,
		AnzeigeEndergebnis
	}
}
