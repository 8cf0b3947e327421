/*
 * A dialog that lists the current user's highscores for one game and variation, built once in the
 * constructor from CsPlayDataQuery. The entry equal to the passed result is highlighted and
 * scrolled into view when the dialog is shown, and ShowVariationHint can add a note below the
 * list.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using GallaRen.Config;
using GallaRen.Data;
using LorroMex;
using LorroMex.Helper;

namespace GallaRen.Controls
{
	/// <summary>
	/// Die Bestenliste des aktuellen Anwenders in einer Übung und Variation; das aktuelle Ergebnis
	/// ist markiert.
	/// </summary>
	public class CsHighscoreDlg : CsPopupDlg
	{
		private readonly CsGameDefinition gameDef;
		private readonly int variationId;

		public ListView List { get; } = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true };
		public Label HintLabel { get; } = new Label { Dock = DockStyle.Bottom, Height = 50, Padding = new Padding(10), ForeColor = Color.DarkBlue, Visible = false };

		/// <summary>
		/// Platz des aktuellen Ergebnisses (0 = der beste), -1: nicht auf der Liste.
		/// </summary>
		public int CurrentIndex { get; private set; }

		public CsHighscoreDlg(CsGameDefinition gameDef, CsPlayDataBase current, int variationId)
		{
			this.gameDef = gameDef;
			this.variationId = variationId;
			HeaderText = "Bestenliste: " + gameDef.DisplayName;
			ClientSize = new Size(460, 400);
			List.Columns.Add("Platz", 50);
			List.Columns.Add("Datum", 150);
			List.Columns.Add("Level", 60);
			// The result column is named after the first result description, or gets a generic
			// title when the game defines none.
			List.Columns.Add(gameDef.ResultsDescriptions.Count > 0 ? gameDef.ResultsDescriptions[0].Name : "Ergebnis", 100);
			CsPlayDataCollectionBase highscores = CsPlayDataQuery.GetResults(gameDef).GetHighscores(FmGlobalUsers.CurrentUserId, variationId, false);
			// IndexOf returns -1 when current is not in the list; then no row is highlighted and
			// OnShown does not scroll.
			CurrentIndex = highscores.IndexOf(current);
			for (int i = 0; i < highscores.Count; i++) {
				CsPlayDataBase entry = (CsPlayDataBase)highscores[i];
				ListViewItem item = List.Items.Add((i + 1).ToString());
				// Place and level are shown counting from 1, while stored levels count from 0.
				item.SubItems.AddRange(new[] { entry.Date.ToShortDateShortTimeString(), (entry.Level + 1).ToString(), entry.GetStatisticValue().ToString() });
				if (i == CurrentIndex) {
					item.BackColor = Color.Gold;
					item.Font = new Font(List.Font, FontStyle.Bold);
				}
			}
			Controls.Add(List);
			Controls.Add(HintLabel);
			Controls.Add(new CsStdButton { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom, Height = 30 });
			// Bringing the list to the front makes it dock last, so it fills the space left by the
			// header, the hint and the button.
			List.BringToFront();
		}

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			if (CurrentIndex >= 0)
				List.EnsureVisible(CurrentIndex);
		}

		/// <summary>
		/// Weist darauf hin, dass die Liste nur die Ergebnisse einer Variante zeigt.
		/// </summary>
		public void ShowVariationHint()
		{
			string variation = CsGameVariationList.GetText(gameDef, variationId);
			// The two texts differ only in informal versus formal address.
			HintLabel.Text = FmDuSieText.Get(
				string.Format("Die Bestenliste zeigt nur die Ergebnisse der Variante '{0}'. Eine andere Variante wählst du in den Einstellungen.", variation),
				string.Format("Die Bestenliste zeigt nur die Ergebnisse der Variante '{0}'. Eine andere Variante wählen Sie in den Einstellungen.", variation));
			HintLabel.Visible = true;
		}
	}
}
