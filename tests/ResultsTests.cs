/*
 * Runs the test game through FmMainForm and checks which result dialogs appear and what they show.
 * RunGame installs a script and starts ResultsDialogWatcher to record and close each popup. After
 * the game window closes, it rethrows any exception from the script. StartWithTestGame registers a
 * new test definition, and AddResult stores results directly so statistics can be checked without
 * playing. Several tests reload the saved FmActionLog to see how runs and button clicks were
 * counted.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GallaRen;
using GallaRen.Config;
using GallaRen.Controls;
using GallaRen.Data;
using GallaRen.Export;
using Xunit;

namespace LorroMex.Tests
{
	/// <summary>
	/// Die Jobs der Ergebnisse: Bestenliste nach einer Übung, Bestenliste und Statistik aus dem
	/// Übungsfenster, Gruppen und Übungszeit der Statistik, CSV-Export, Hinweis auf die Statistik.
	/// </summary>
	public class ResultsTests
	{
		/// <summary>
		/// Startet das Programm in einem neuen Ordner und die Testübung mit script über
		/// FmMainForm.RunGame; gibt die Dialoge zurück, die sich zeigten.
		/// </summary>
		public static List<CsPopupDlg> RunGame(CsGameDefinition def, Action<ResultsTestGame> script)
		{
			List<CsPopupDlg> dialogs = new List<CsPopupDlg>();
			ResultsTestGame.Script = script;
			// Error is cleared so a failure left over from an earlier run cannot fail this one.
			ResultsTestGame.Error = null;
			// Disposing the watcher's timer stops the polling once the game has returned.
			using (var watcher = ResultsDialogWatcher.Start(dialogs.Add))
			using (var form = new FmMainForm())
				Assert.Null(form.RunGame(def));
			if (ResultsTestGame.Error != null)
				throw new Exception("Script", ResultsTestGame.Error);
			return dialogs;
		}

		public static CsGameDefinition StartWithTestGame()
		{
			TestData.StartProgram();
			CsGameDefinition def = ResultsTestGame.CreateDefinition();
			CsGameDefinitionCollection.All.Add(def);
			return def;
		}

		public static CsPlayResultPoints AddResult(CsGameDefinition def, DateTime date, int points, float level = 0, string user = "1")
		{
			CsPlayResultPoints result = new CsPlayResultPoints(user) { Date = date, FloatLevel = level, Successful = true };
			result[0] = points;
			// The second value is a quarter of the points, so 30 points give an error rate of 7.5.
			result[1] = points / 4f;
			CsPlayDataQuery.AddResult(def, result);
			return result;
		}

		[Fact]
		public void HighscoreShowsAfterAGameWhenTheResultEntersTheListAndEnoughGamesWerePlayed()
		{
			CsGameDefinition def = StartWithTestGame();
			CsApplicationConfig.Data.HighscoreListSize = 3;
			CsApplicationConfig.Data.NumGamesBeforeHighscore = 3;
			var dialogs = RunGame(def, game => {
				foreach (int points in new[] { 50, 40, 60, 10, 45 })
					game.Play(points);
			});
			var highscores = dialogs.OfType<CsHighscoreDlg>().ToList();
			// 50 and 40: too few games; 60: first place; 10: not on the list; 45: third place.
			Assert.Equal(2, highscores.Count);
			// 60 is first at index 0 and 45 third at index 2. Column 3 of the last list reads 60,
			// 50, 45.
			Assert.Equal(new[] { 0, 2 }, highscores.Select(d => d.CurrentIndex));
			Assert.Equal(new[] { "60", "50", "45" }, highscores[1].List.Items.Cast<System.Windows.Forms.ListViewItem>().Select(i => i.SubItems[3].Text));
			Assert.Equal(5, CsPlayDataQuery.GetResults(def).Count);
		}

		[Fact]
		public void PlayTimeIsRecordedPerGameAndUser()
		{
			CsGameDefinition def = StartWithTestGame();
			// The first game sleeps 1100 ms, so user 1's total play time is at least one second;
			// user 2 has none.
			RunGame(def, game => { game.Play(10, 1100); game.Play(20); });
			CsPlayTimeCollection times = CsPlayDataQuery.GetPlayTimes(def);
			Assert.Equal(2, times.Count);
			Assert.All(times.Cast<CsPlayTime>(), t => Assert.Equal("1", t.UserID));
			Assert.True(times.GetPlayTime("1") >= TimeSpan.FromSeconds(1));
			Assert.Equal(TimeSpan.Zero, times.GetPlayTime("2"));
			Assert.True(File.Exists(CsGameDefinitionPath.GetGameStatisticFilePath(def, "PlayTime.xml")));
		}

		[Fact]
		public void HighscoreAndStatisticsOpenFromTheGameFormAndCountAsUserActions()
		{
			CsGameDefinition def = StartWithTestGame();
			AddResult(def, DateTime.Now.AddDays(-1), 30);
			var dialogs = RunGame(def, game => {
				Assert.True(game.GameView.Footer.Controls.Contains(game.GameView.ButtonHighscore));
				Assert.True(game.GameView.Footer.Controls.Contains(game.GameView.ButtonStatistic));
				game.GameView.ButtonHighscore.PerformClick();
				game.GameView.ButtonStatistic.PerformClick();
			});
			// Each click opens its dialog: the highscore shows yesterday's 30, and the statistic
			// lists that one result. Each click also counts one related user action for its hint.
			Assert.Equal(new[] { typeof(CsHighscoreDlg), typeof(CsStatisticDlg) }, dialogs.Select(d => d.GetType()));
			Assert.Equal("30", ((CsHighscoreDlg)dialogs[0]).List.Items[0].SubItems[3].Text);
			Assert.Equal(1, ((CsStatisticDlg)dialogs[1]).List.Items.Count);
			FmActionLog log = FmActionLog.Load();
			Assert.Equal(1, log.GetActionLogEntry(new ActionStatistikButtonHint(null, null), def.Id).NumRelatedUserActions);
			Assert.Equal(1, log.GetActionLogEntry(new ActionHighscoreVariationHint(null, def), def.Id).NumRelatedUserActions);
		}

		[Fact]
		public void HighscoreShowsTheVariationHintAfterTheThirdClick()
		{
			CsGameDefinition def = StartWithTestGame();
			def.HasVariations = true;
			def.Variations.Add(new CsGameVariation { Id = 0, Name = "Würfel" });
			var dialogs = RunGame(def, game => {
				for (int i = 0; i < 4; i++)
					game.GameView.ButtonHighscore.PerformClick();
			});
			// Only the third opening shows the hint that names the variation.
			Assert.Equal(new[] { false, false, true, false }, dialogs.Cast<CsHighscoreDlg>().Select(d => d.HintLabel.Text.Contains("'Würfel'")));
		}

		[Fact]
		public void StatisticsGroupByDayWeekAndMonthAndShowThePlayTime()
		{
			CsGameDefinition def = StartWithTestGame();
			DateTime monday = new DateTime(2024, 3, 4);
			AddResult(def, monday.AddHours(10), 10);
			// The noon result is stored at level 2. User 2's 99 stays out of user 1's statistic.
			// The play times add up to 60, 120 and 30 seconds.
			AddResult(def, monday.AddHours(12), 30, 2);
			AddResult(def, monday.AddDays(2).AddHours(9), 50);
			AddResult(def, new DateTime(2024, 4, 1, 9, 0, 0), 70);
			AddResult(def, monday.AddHours(11), 99, 0, "2");
			foreach (var t in new[] { Tuple.Create(monday.AddHours(12), 60), Tuple.Create(monday.AddDays(2).AddHours(9), 120), Tuple.Create(new DateTime(2024, 4, 1, 9, 0, 0), 30) })
				CsPlayDataQuery.AddPlayTime(def, new CsPlayTime("1") { Date = t.Item1, Duration = TimeSpan.FromSeconds(t.Item2) });

			using (var dlg = new CsStatisticDlg(def, "1")) {
				Func<int, string[][]> rows = mode => {
					dlg.Mode.SelectedIndex = mode;
					return dlg.List.Items.Cast<System.Windows.Forms.ListViewItem>().Select(i => i.SubItems.Cast<System.Windows.Forms.ListViewItem.ListViewSubItem>().Select(s => s.Text).ToArray()).ToArray();
				};
				// Single results: date, level, success, Punkte, Fehlerquote.
				var single = rows(0);
				Assert.Equal(4, single.Length);
				// Levels show one higher, so level 2 reads 3.
				Assert.Equal(new[] { "3", "ja", "30", (7.5).ToString() }, single[1].Skip(1));
				// Daily means: period, level, games, play time, values.
				Assert.Equal(new[] { monday.ToShortDateString(), "2", "2", "0:01:00", "20", "5" }, rows(1)[0]);
				Assert.Equal(new[] { "50", "70" }, rows(1).Skip(1).Select(r => r[4]));
				// This mode keeps each day's best result, so Monday shows 30.
				Assert.Equal(new[] { "30", "50", "70" }, rows(2).Select(r => r[4]));
				var weeks = rows(3);
				// The week of March 4 averages levels 0, 2, 0 to 0.67, shown as 1.7, and points
				// 10, 30, 50 to 30, over 180 seconds of play.
				Assert.Equal(new[] { "Woche ab " + monday.ToShortDateString(), (1.7).ToString(), "3", "0:03:00", "30", (7.5).ToString() }, weeks[0]);
				Assert.Equal("Woche ab " + new DateTime(2024, 4, 1).ToShortDateString(), weeks[1][0]);
				var months = rows(4);
				Assert.Equal(new[] { monday.ToString("MMMM yyyy"), "3", "0:03:00", "30" }, new[] { months[0][0], months[0][2], months[0][3], months[0][4] });
				// April holds one game, 30 seconds of play and 70 points.
				Assert.Equal(new[] { "1", "0:00:30", "70" }, months[1].Skip(2).Take(3));
				Assert.Contains("Anzahl der Übungen: 4", dlg.Summary.Text);
				// The summary adds all three play times: 60 + 120 + 30 seconds give 0:03:30.
				Assert.Contains("Übungszeit insgesamt: 0:03:30", dlg.Summary.Text);
			}
		}

		[Fact]
		public void CsvExportWritesTheFileIntoTheChosenFolder()
		{
			CsGameDefinition def = StartWithTestGame();
			DateTime date = new DateTime(2024, 3, 4, 10, 15, 0);
			AddResult(def, date, 10, 1.26f).Remarks = "mit Bildern";
			AddResult(def, date.AddDays(1), 20, 0, "2");
			string dir = Path.Combine(Path.GetTempPath(), "lorromex-csv-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);

			// Only user 1's result is written, into a file named after that user in the chosen
			// folder. Level 1.26 shows as 2.3.
			CsCsvExportLogic.Export(dir, def, "1", false);
			string file = Path.Combine(dir, "LorroMex-Anwender 1-Ergebnistest.csv");
			Assert.Equal(new[] {
				"Anwender;Datum;Uhrzeit;Level;Erfolgreich;Punkte;Fehlerquote;Bemerkung",
				"Anwender 1;" + date.ToShortDateString() + ";" + date.ToShortTimeString() + ";" + (2.3).ToString() + ";ja;10;" + (2.5).ToString() + ";mit Bildern" },
				File.ReadAllLines(file, System.Text.Encoding.Default));
			Directory.Delete(dir, true);
		}

		[Fact]
		public void StatisticsHintShowsAfterAGameWhenItsConditionsHold()
		{
			int hints = -1;
			RunGame(StartWithTestGame(), game => { game.Play(10); hints = game.GameView.StatistikHints; });
			// A single game on a new profile gets no hint.
			Assert.Equal(0, hints);

			CsGameDefinition def = StartWithTestGame();
			// A second fresh start adds eight earlier results from three days ago, which lets the
			// hint run after the next game.
			for (int i = 0; i < 8; i++)
				AddResult(def, DateTime.Now.AddDays(-3).AddMinutes(i), 10 + i);
			var counts = new List<int>();
			RunGame(def, game => {
				game.Play(5);
				counts.Add(game.GameView.StatistikHints);
				game.Play(6);
				counts.Add(game.GameView.StatistikHints);
			});
			// Shown after the first game; the second comes too soon after it.
			Assert.Equal(new[] { 1, 1 }, counts);
			FmActionLogEntry entry = FmActionLog.Load().GetActionLogEntry(new ActionStatistikButtonHint(null, null), def.Id);
			Assert.Equal(1, entry.Count);
			// The log shows one run, dated today.
			Assert.Equal(DateTime.Today, entry.LastRun.Date);
		}
	}
}
