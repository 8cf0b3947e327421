/*
 * A statistics dialog for one user and one game. The mode and variation combo boxes both call
 * Fill, which queries the results and play times again, rebuilds the columns for the chosen mode
 * and lists one row per result or per period. The summary line always shows totals for the
 * variation, whatever the mode, and the export button passes the game and user to the CSV export.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using GallaRen.Config;
using GallaRen.Data;
using GallaRen.Export;
using LorroMex.Helper;

namespace GallaRen.Controls
{
	/// <summary>
	/// Die Ergebnisse eines Anwenders in einer Übung: einzeln oder je Tag, Woche und Monat
	/// zusammengefasst, mit Anzahl und Übungszeit; Export als CSV-Datei.
	/// </summary>
	public class CsStatisticDlg : CsPopupDlg
	{
		/// <summary>
		/// modeNames and collectModes are parallel arrays indexed by Mode.SelectedIndex; the entry
		/// for single results (index 0) is never used for grouping.
		/// </summary>
		private static readonly string[] modeNames = { "Einzelergebnisse", "Tagesmittelwerte", "Tagesbestwerte", "Wochenmittelwerte", "Monatsmittelwerte" };
		private static readonly EFmResultCollectMode[] collectModes = { EFmResultCollectMode.Days, EFmResultCollectMode.Days, EFmResultCollectMode.Days, EFmResultCollectMode.Weeks, EFmResultCollectMode.Months };
		private readonly CsGameDefinition gameDef;
		private readonly string userId;

		public ComboBox Mode { get; } = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(10, 6), Width = 170 };
		public ComboBox Variation { get; } = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(190, 6), Width = 170 };
		public CsStdButton ButtonExport { get; } = new CsStdButton { Text = "Export (CSV)", Location = new Point(370, 4), Size = new Size(110, 28) };
		public ListView List { get; } = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true };
		public Label Summary { get; } = new Label { Dock = DockStyle.Bottom, Height = 30, Padding = new Padding(10, 5, 0, 0) };

		public CsStatisticDlg(CsGameDefinition gameDef, string userId)
		{
			this.gameDef = gameDef;
			this.userId = userId;
			HeaderText = "Statistik: " + gameDef.DisplayName;
			ClientSize = new Size(700, 460);
			Panel top = new Panel { Dock = DockStyle.Top, Height = 36 };
			top.Controls.AddRange(new Control[] { Mode, Variation, ButtonExport });
			Mode.Items.AddRange(modeNames);
			Variation.Items.AddRange(CsGameVariationList.GetVariations(gameDef, true).ToArray());
			// This is set before the handlers are attached, so it does not call Fill.
			Variation.SelectedIndex = 0;
			Variation.Visible = gameDef.HasVariations;
			Controls.AddRange(new Control[] { top, List, Summary, new CsStdButton { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom, Height = 30 } });
			top.BringToFront();
			// The list is brought to the front last, so it docks after the header, panel, summary
			// and button and fills the remaining space.
			List.BringToFront();
			Mode.SelectedIndexChanged += (sender, e) => Fill();
			Variation.SelectedIndexChanged += (sender, e) => Fill();
			ButtonExport.Click += (sender, e) => CsCsvExportGui.Export(gameDef, userId);
			// The handlers are attached by now, so this selection triggers the first Fill.
			Mode.SelectedIndex = 0;
		}

		/// <summary>
		/// Zeigt die Ergebnisse in der gewählten Zusammenfassung; eine Spalte je Ergebnisbeschreibung.
		/// </summary>
		public void Fill()
		{
			CsPlayDataCollectionBase results = CsPlayDataQuery.GetResults(gameDef);
			CsPlayTimeCollection times = CsPlayDataQuery.GetPlayTimes(gameDef);
			// Any selection that is not a CsGameVariation counts as all variations.
			int variation = Variation.SelectedItem is CsGameVariation ? ((CsGameVariation)Variation.SelectedItem).Id : CsGameVariation.AllVariationsId;
			int mode = Mode.SelectedIndex;
			EFmResultCollectMode collect = collectModes[mode];
			CsPlayDataCollectionBase rows = new CsPlayDataCollectionBase();
			// Mode 0 lists each matching single result, mode 2 the best value per period, and
			// modes 1, 3 and 4 the mean per period.
			if (mode == 0) {
				foreach (CsPlayDataBase entry in results)
					if (entry.Check(variation, userId, false, -1, CsStatConst.SinceEver))
						rows.Add(entry);
			} else if (mode == 2) {
				rows = results.GetMaxValues(variation, userId, CsStatConst.SinceEver, collect, false);
			} else {
				rows = results.GetMiddleValues(variation, userId, CsStatConst.SinceEver, collect, false);
			}
			List.BeginUpdate();
			List.Items.Clear();
			// The columns are rebuilt on every fill because single results and grouped periods
			// need different columns.
			List.Columns.Clear();
			List.Columns.Add(mode == 0 ? "Datum" : "Zeitraum", 130);
			List.Columns.Add("Level", 50);
			if (mode == 0) {
				List.Columns.Add("Erfolgreich", 70);
			} else {
				List.Columns.Add("Übungen", 60);
				List.Columns.Add("Übungszeit", 80);
			}
			foreach (CsResultDescription desc in gameDef.ResultsDescriptions)
				List.Columns.Add(desc.Name, 90);
			foreach (CsPlayDataBase entry in rows) {
				List<string> cells = new List<string>();
				if (mode == 0) {
					cells.Add(entry.Date.ToShortDateShortTimeString());
					cells.Add(Math.Round(entry.FloatLevel + 1, 1).ToString());
					cells.Add(entry.Successful ? "ja" : "nein");
				} else {
					DateTime from = entry.Date.Date;
					if (collect == EFmResultCollectMode.Weeks)
						from = from.AddDays(-(((int)from.DayOfWeek + 6) % 7));
					if (collect == EFmResultCollectMode.Months)
						from = new DateTime(from.Year, from.Month, 1);
					// until is the exclusive end of the period: for a week starting Monday the
					// 3rd, it is Monday the 10th.
					DateTime until = collect == EFmResultCollectMode.Months ? from.AddMonths(1) : from.AddDays(collect == EFmResultCollectMode.Weeks ? 7 : 1);
					cells.Add(collect == EFmResultCollectMode.Days ? from.ToShortDateString() : collect == EFmResultCollectMode.Weeks ? "Woche ab " + from.ToShortDateString() : from.ToString("MMMM yyyy"));
					cells.Add(Math.Round(entry.FloatLevel + 1, 1).ToString());
					// Entries are counted up to one tick before until, which is the end of the
					// period's last day. Play time gets that last day itself as its end; for the
					// week above, that is the 9th.
					cells.Add(results.GetNumEntries(userId, variation, from, until.AddTicks(-1), false, -1).ToString());
					cells.Add(FormatTime(times.GetPlayTime(userId, from, until.AddDays(-1))));
				}
				foreach (CsResultDescription desc in gameDef.ResultsDescriptions)
					cells.Add(Math.Round(entry.GetStatisticValue(desc.Index), desc.NumDigits).ToString());
				List.Items.Add(new ListViewItem(cells.ToArray()));
			}
			List.EndUpdate();
			Summary.Text = string.Format("Anzahl der Übungen: {0}        Übungszeit insgesamt: {1}", results.GetNumEntries(userId, variation), FormatTime(times.GetPlayTime(userId)));
		}

		public static string FormatTime(TimeSpan time)
		{
			// Hours are shown as a running total past 24: 26 h 5 min 7 s gives 26:05:07. The colon
			// is escaped because it is a literal inside the custom TimeSpan format.
			return string.Format("{0}:{1:mm\\:ss}", (int)time.TotalHours, time);
		}
	}
}
