using GallaRen.Controls;

namespace LorroMex.Tests
{
	/// <summary>
	/// Das Fenster der Testübung: zählt die Hinweise auf den Statistikknopf und reicht die Knöpfe
	/// der Fußleiste heraus.
	/// </summary>
	public class ResultsTestView : GallaRenGameForm
	{
		public int StatistikHints { get; private set; }
		public CsStdButton ButtonHighscore { get { return buttonHighscore; } }
		public CsStdButton ButtonStatistic { get { return buttonStatistic; } }

		public override void ShowStatistikButtonHint()
		{
			StatistikHints++;
			base.ShowStatistikButtonHint();
		}
	}
}
