using System;
using System.Windows.Forms;

namespace LorroMex.Helper
{
	/// <summary>
	/// Fragt, ob eine laufende Übung mit Zeitvorgabe abgebrochen werden soll.
	/// </summary>
	public static class FmGameInterruptQuestion
	{
		/// <returns>true, wenn die Übung abgebrochen werden soll</returns>
		public static bool Ask(DateTime start, int durationInSeconds)
		{
			int rest = Math.Max(0, durationInSeconds - (int)(DateTime.Now - start).TotalSeconds);
			string text = (durationInSeconds > 0 ? string.Format("Die Übung läuft noch {0} Sekunden. ", rest) : "") + "Wollen Sie die Übung wirklich abbrechen?";
			return MessageBox.Show(text, "Übung abbrechen", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
		}
	}
}
