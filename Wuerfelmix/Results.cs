using System.Windows.Forms;

namespace LorroMex.Game
{
    /// <summary>
    /// Zeigt das Gesamtergebnis einer Übung an.
    /// </summary>
    public class Results : UserControl
    {
        private Label label = new Label();

        public Results()
        {
            label.Dock = DockStyle.Fill;
            label.Padding = new Padding(20);
            Controls.Add(label);
        }

        public void DataToControl(GameResults gameResults)
        {
            // Die Level werden wie in der Levelauswahl ab 1 gezählt.
            string text = string.Format("Ergebnis\n\nPunkte: {0}\nAufgaben: {1}\nRichtig: {2}\nFalsch: {3}\nRichtig in Prozent: {4} %\n"
                + "Durchschnittliches Level: {5}\nHöchstes geschafftes Level: {6}",
                gameResults.Points, gameResults.NumTasks, gameResults.NumSuccess, gameResults.NumErrors, gameResults.PercentCorrectResults,
                gameResults.NumTasks > 0 ? gameResults.AverageLevel + 1 : 0, gameResults.NumSuccess > 0 ? gameResults.MaxSuccessLevel + 1 : 0);
            // Ohne Zeitbeschränkung ist die Dauer 1 und wird nicht gezeigt.
            if (gameResults.DurationInSeconds > 1)
                text += string.Format("\nÜbungsdauer: {0} Sekunden", gameResults.DurationInSeconds);
            label.Text = text;
        }
    }
}
