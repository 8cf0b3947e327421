namespace LorroMex.Helper
{
	/// <summary>
	/// Was Hinweise nach einer Übung vom Übungsfenster brauchen.
	/// </summary>
	public interface IFmGameView
	{
		/// <summary>
		/// Weist auf den Knopf der Statistik hin.
		/// </summary>
		void ShowStatistikButtonHint();
	}
}
