/*
 * Tests the result rules of CsPlayDataCollectionBase and of the action log on collections built in
 * memory, without opening a window. Result builds one CsPlayResultPoints whose first value is its
 * points, and Collection wraps several into a collection. The tests read highscores, aggregates,
 * filters, merges and CSV lines from these collections and compare them with hand-worked numbers.
 * The hint tests prepare an FmActionLog for each check and ask the hint whether it would run after
 * a finished game.
 */
using System;
using System.IO;
using System.Linq;
using GallaRen;
using GallaRen.Config;
using GallaRen.Data;
using GallaRen.Export;
using Xunit;

namespace LorroMex.Tests
{
	/// <summary>
	/// Die Regeln unter den Ergebnissen: Bestenliste, Zusammenfassung nach Tag, Woche und Monat,
	/// Filter, Zusammenführen, CSV-Format, Hinweisbedingungen und die Ergebnisbeschreibungen.
	/// </summary>
	public class ResultsRulesTests
	{
		/// <summary>
		/// Defaults give a successful result for user 1, variation 0, at level 0. Index 0 holds the
		/// points, which the tests read back through Points.
		/// </summary>
		private static CsPlayResultPoints Result(DateTime date, int points, string user = "1", int variation = 0, bool success = true, float level = 0)
		{
			CsPlayResultPoints result = new CsPlayResultPoints(user) { Date = date, Variation = variation, Successful = success, FloatLevel = level };
			result[0] = points;
			return result;
		}

		private static CsPlayDataCollectionBase Collection(params CsPlayDataBase[] entries)
		{
			CsPlayDataCollectionBase results = new CsPlayDataCollectionBase();
			results.AddRange(entries);
			return results;
		}

		[Fact]
		public void HighscoreListHoldsTheBestResultsOfUserAndVariationUpToTheListSize()
		{
			TestData.StartProgram();
			// With a list size of 3 and at least 3 games required, user 1's five variation-0
			// results are enough, but user 2's single result is not.
			CsApplicationConfig.Data.HighscoreListSize = 3;
			CsApplicationConfig.Data.NumGamesBeforeHighscore = 3;
			DateTime d = new DateTime(2024, 5, 1);
			CsPlayResultPoints low = Result(d, 5), best = Result(d, 90);
			var results = Collection(Result(d, 40), low, best, Result(d, 60), Result(d, 99, "2"), Result(d, 95, "1", 1), Result(d, 70, "1", 0, false));

			// User 1's top three in variation 0 are 90, 70, 60. Passing true drops the
			// unsuccessful 70 so 40 moves up. Variation -1 pulls in the 95 from variation 1.
			Assert.Equal(new[] { 90, 70, 60 }, results.GetHighscores("1", 0, false).Cast<CsPlayResultPoints>().Select(r => r.Points));
			Assert.Equal(new[] { 90, 60, 40 }, results.GetHighscores("1", 0, true).Cast<CsPlayResultPoints>().Select(r => r.Points));
			Assert.Equal(new[] { 95, 90, 70 }, results.GetHighscores("1", -1, false).Cast<CsPlayResultPoints>().Select(r => r.Points));
			Assert.Equal(0, results.GetHighscoreIndex("1", best, 0, false));
			Assert.False(results.IsOnHighscoreList("1", low, 0, false));
			Assert.True(results.EnoughEntriesToShowTheHighscoreList("1", 0, false));
			Assert.False(results.EnoughEntriesToShowTheHighscoreList("2", 0, false));
			// A definition that allows all variations together gets AllVariationsId; otherwise the
			// requested variation 2 is kept.
			Assert.Equal(CsGameVariation.AllVariationsId, CsGameVariationList.GetForHighscore(new CsGameDefinition { MayAllVariationsBeShownTogether = true }, 2));
			Assert.Equal(2, CsGameVariationList.GetForHighscore(new CsGameDefinition(), 2));
		}

		[Fact]
		public void AggregationGroupsByDayWeekAndMonth()
		{
			// Sunday 31 March and Monday 1 April fall into different weeks but March 25 to 31 is one.
			var results = Collection(Result(new DateTime(2024, 3, 25, 9, 0, 0), 10), Result(new DateTime(2024, 3, 31, 9, 0, 0), 30),
				Result(new DateTime(2024, 3, 31, 18, 0, 0), 50), Result(new DateTime(2024, 4, 1, 9, 0, 0), 70), Result(new DateTime(2024, 3, 31), 1000, "2"));
			Func<CsPlayDataCollectionBase, int[]> points = c => c.Cast<CsPlayResultPoints>().Select(r => r.Points).ToArray();

			// User 2's 1000 never counts. By day, March 31 averages 30 and 50 to 40, and its
			// maximum is 50.
			Assert.Equal(new[] { 10, 40, 70 }, points(results.GetMiddleValues(-1, "1", CsStatConst.SinceEver, EFmResultCollectMode.Days, false)));
			Assert.Equal(new[] { 10, 50, 70 }, points(results.GetMaxValues(-1, "1", CsStatConst.SinceEver, EFmResultCollectMode.Days, false)));
			// The week of March 25 averages 10, 30 and 50 to 30 and counts three results. April 1
			// starts the next week.
			Assert.Equal(new[] { 30, 70 }, points(results.GetMiddleValues(-1, "1", CsStatConst.SinceEver, EFmResultCollectMode.Weeks, false)));
			Assert.Equal(new[] { 3, 1 }, results.GetMiddleValues(-1, "1", CsStatConst.SinceEver, EFmResultCollectMode.Weeks, false).Cast<CsPlayDataBase>().Select(r => r.Counter));
			Assert.Equal(new[] { 30, 70 }, points(results.GetMiddleValues(-1, "1", CsStatConst.SinceEver, EFmResultCollectMode.Months, false)));
			Assert.Equal(new[] { 50, 70 }, points(results.GetMaxValues(-1, "1", CsStatConst.SinceEver, EFmResultCollectMode.Months, false)));
			// Counting from April 1 leaves only the 70.
			Assert.Equal(new[] { 70 }, points(results.GetMiddleValues(-1, "1", new DateTime(2024, 4, 1), EFmResultCollectMode.Months, false)));
		}

		[Fact]
		public void AWeekIsKeyedByItsMondayAlsoAcrossTheYearsEnd()
		{
			// The week key is the date of the week's Monday as yyyymmdd, so keys sort by time.
			Func<DateTime, int> week = d => Result(d, 0).GetDateKey(EFmResultCollectMode.Weeks);
			// Tuesday 30 December 2025 and Friday 2 January 2026 share the Monday of 29 December
			// 2025, so a week that spans the year's end stays one group.
			Assert.Equal(20251229, week(new DateTime(2025, 12, 30)));
			Assert.Equal(20251229, week(new DateTime(2026, 1, 2)));
			Assert.Equal(20261228, week(new DateTime(2027, 1, 1)));
			Assert.True(week(new DateTime(2027, 1, 1)) < week(new DateTime(2027, 1, 4)));
			// A Sunday belongs to the week of the Monday before it.
			Assert.Equal(20240325, week(new DateTime(2024, 3, 31)));
			var results = Collection(Result(new DateTime(2025, 12, 30, 9, 0, 0), 10), Result(new DateTime(2025, 12, 30, 18, 0, 0), 20), Result(new DateTime(2026, 1, 2), 30));
			Assert.Equal(3, results.GetMiddleValues(-1, "1", CsStatConst.SinceEver, EFmResultCollectMode.Weeks, false).Cast<CsPlayDataBase>().Single().Counter);
		}

		[Fact]
		public void FiltersSelectByUserVariationSuccessLevelAndTime()
		{
			DateTime d = new DateTime(2024, 5, 1, 12, 0, 0);
			var results = Collection(Result(d, 1), Result(d.AddDays(1), 2, "1", 1), Result(d.AddDays(2), 3, "1", 0, false, 2), Result(d.AddDays(3), 4, "2"));

			// A null user counts all users, and variation -1 counts all variations.
			Assert.Equal(4, results.GetNumEntries(null, -1));
			Assert.Equal(3, results.GetNumEntries("1", -1));
			Assert.Equal(2, results.GetNumEntries("1", 0));
			Assert.Equal(2, results.GetNumEntries("1", -1, CsStatConst.SinceEver, true, 0));
			// The end lies one tick before the second result at noon of the next day, so only the
			// first result is in range.
			Assert.Equal(1, results.GetNumEntries("1", -1, d, d.AddDays(1).AddTicks(-1), false, -1));
			// The last argument selects a level: only the unsuccessful result stored at level 2
			// matches.
			Assert.Equal(1, results.GetNumEntries("1", -1, CsStatConst.SinceEver, false, 2));
			// One of user 1's two variation-0 results is successful, which gives 50 percent.
			Assert.Equal(50f, results.GetPercentSuccessfulEntries("1", 0));
			// The newest result counts even though it is unsuccessful. The newest successful one
			// is the older 2.
			Assert.Equal(3, ((CsPlayResultPoints)results.GetNewestSavedPlayData("1", -1)).Points);
			Assert.Equal(2, ((CsPlayResultPoints)results.GetNewestSuccessfulPlayData("1", -1)).Points);
		}

		[Fact]
		public void ImportPlayDataMergesByDateReassignsTheUserAndSkipsDuplicates()
		{
			DateTime d = new DateTime(2024, 5, 1);
			var results = Collection(Result(d, 1), Result(d.AddDays(1), 2, "2"), Result(d.AddDays(3), 4));
			var import = Collection(Result(d, 1, "x"), Result(d.AddDays(1), 20, "x"), Result(d.AddDays(2), 3, "x"), Result(d.AddDays(4), 5, "x"));

			// ImportPlayData is internal.
			typeof(CsPlayDataCollectionBase).GetMethod("ImportPlayData", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(results, new object[] { import, "1" });
			// Imported results take user 1. The import's first entry equals the existing 1:1 and
			// is skipped. The rest are placed by date, so 1:20 lands after 2:2 of the same day.
			Assert.Equal(new[] { "1:1", "2:2", "1:20", "1:3", "1:4", "1:5" }, results.Cast<CsPlayResultPoints>().Select(r => r.UserID + ":" + r.Points));
		}

		[Fact]
		public void CsvFormatHasOneColumnPerResultDescriptionAndAppendsWithoutHeader()
		{
			TestData.StartProgram();
			CsGameDefinition def = ResultsTestGame.CreateDefinition();
			DateTime d = new DateTime(2024, 5, 1, 8, 5, 0);
			// Result a is unsuccessful, at level 0.04, with an error rate of 12.345. Result b
			// belongs to user 9.
			CsPlayResultPoints a = Result(d, 12, "1", 0, false, 0.04f), b = Result(d.AddHours(1), 7, "9");
			a[1] = 12.345f;
			var results = Collection(a, b);
			string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".csv");
			using (var writer = new StreamWriter(file)) {
				// The first call writes the header and all results. The second appends only user
				// 9's row, without a header.
				CsCsvExportLogic.Export(writer, results, def, null, true);
				CsCsvExportLogic.Export(writer, results, def, "9", false);
			}
			// Level is written one higher with one digit, so 0.04 and 0 both show as 1. The error
			// rate keeps one digit (12.345 becomes 12.3), an unset value shows as 0, and user 9's
			// name column is empty.
			Assert.Equal(new[] {
				"Anwender;Datum;Uhrzeit;Level;Erfolgreich;Punkte;Fehlerquote;Bemerkung",
				"Anwender 1;" + d.ToShortDateString() + ";" + d.ToShortTimeString() + ";1;nein;12;" + (12.3).ToString() + ";",
				";" + d.ToShortDateString() + ";" + d.AddHours(1).ToShortTimeString() + ";1;ja;7;0;",
				";" + d.ToShortDateString() + ";" + d.AddHours(1).ToShortTimeString() + ";1;ja;7;0;" }, File.ReadAllLines(file));
			Assert.Equal("LorroMex-Ergebnistest.csv", CsCsvExportLogic.GetExportFileName(def));
			// With a user given, the file name gains that user's display name between the product
			// and the game.
			Assert.Equal("LorroMex-Anwender 1-Ergebnistest.csv", CsCsvExportLogic.GetExportFileName(def, "1"));
			File.Delete(file);
		}

		[Fact]
		public void StatisticsButtonHintConditionsFollowThePreparedActionLog()
		{
			TestData.StartProgram();
			CsGameDefinition def = ResultsTestGame.CreateDefinition();
			CsGameDefinitionCollection.All.Add(def);
			var hint = new ActionStatistikButtonHint(null, null);
			Func<Action<FmActionLog>, bool> check = prepare => {
				var log = new FmActionLog();
				prepare(log);
				return hint.CheckRunConditions(FmActionContext.GameFinished, log, def.Id);
			};
			for (int i = 0; i < 7; i++)
				CsPlayDataQuery.AddResult(def, Result(DateTime.Now.AddDays(-6), i));
			Assert.False(check(log => { }));  // 7 games only
			CsPlayDataQuery.AddResult(def, Result(DateTime.Now, 7));
			Assert.True(check(log => { }));
			// A group run half an hour ago blocks the hint; one two hours ago does not.
			Assert.False(check(log => log.GetGroupLogEntry(hint, def.Id).LastRun = DateTime.Now.AddMinutes(-30)));
			Assert.True(check(log => log.GetGroupLogEntry(hint, def.Id).LastRun = DateTime.Now.AddHours(-2)));
			// Three earlier runs, a run four days ago, three related user actions, or a related
			// action two days ago each block the hint. A run five days ago does not.
			Assert.False(check(log => log.GetActionLogEntry(hint, def.Id).Count = 3));
			Assert.False(check(log => log.GetActionLogEntry(hint, def.Id).LastRun = DateTime.Now.AddDays(-4)));
			Assert.True(check(log => log.GetActionLogEntry(hint, def.Id).LastRun = DateTime.Now.AddDays(-5)));
			Assert.False(check(log => log.GetActionLogEntry(hint, def.Id).NumRelatedUserActions = 3));
			Assert.False(check(log => log.GetActionLogEntry(hint, def.Id).LastRelatedUserAction = DateTime.Now.AddDays(-2)));
			def.ShowStatistic = false;
			Assert.False(check(log => { }));

			// Not on the first training day of the user.
			CsGameDefinition fresh = ResultsTestGame.CreateDefinition();
			// A different Id and base name keep this game's eight results, all from today, apart
			// from def's results.
			fresh.Id = 78;
			fresh.FileSystemBaseName = "Ergebnistest2";
			CsGameDefinitionCollection.All.Add(fresh);
			for (int i = 0; i < 8; i++)
				CsPlayDataQuery.AddResult(fresh, Result(DateTime.Now, i));
			Assert.False(hint.CheckRunConditions(FmActionContext.GameFinished, new FmActionLog(), fresh.Id));
		}

		[Fact]
		public void HighscoreVariationHintConditionsFollowThePreparedActionLog()
		{
			TestData.StartProgram();
			CsGameDefinition def = new CsGameDefinition { Id = 5, HasVariations = true };
			var hint = new ActionHighscoreVariationHint(null, def);
			// Each check sets the related user actions, the earlier runs and the days since the
			// last related action. Three related actions are needed. After one run, two days are
			// too few and three are enough. A fourth run is refused even after 20 days.
			Func<int, int, int, bool> check = (related, count, daysAgo) => {
				var log = new FmActionLog();
				log.GetActionLogEntry(hint, def.Id).NumRelatedUserActions = related;
				log.GetActionLogEntry(hint, def.Id).Count = count;
				log.GetGroupLogEntry(hint, def.Id).LastRelatedUserAction = DateTime.Now.AddDays(-daysAgo);
				return hint.CheckRunConditions(FmActionContext.GameFinished, log, def.Id);
			};
			Assert.False(check(2, 0, 0));
			Assert.True(check(3, 0, 0));
			Assert.False(check(3, 1, 2));
			Assert.True(check(3, 1, 3));
			Assert.True(check(5, 3, 9));
			Assert.False(check(5, 4, 20));
			def.MayAllVariationsBeShownTogether = true;
			// When all variations can be shown together, the hint is not given.
			Assert.False(check(3, 0, 0));
		}

		[Fact]
		public void ActionLogCountsRunsAndUserActionsAndIsKeptInTheUserDataFolder()
		{
			TestData.StartProgram();
			int runs = 0;
			// action is set to null first so the run-condition lambda can refer to it.
			FmActionLamda action = null;
			action = new FmActionLamda(1, 2, EFmActionAdminMode.UserSpecific | EFmActionAdminMode.GameSpecific, EFmActionRunEnvironment.Everywhere,
				null, (context, log, gameId) => log.GetActionLogEntry(action, gameId).Count < 2, () => runs++) { ShouldSaveLastRunDate = true, ValidGameContext = FmActionContext.GameFinished };
			// The AppStart call does not run because ValidGameContext is GameFinished. Game 4 runs
			// twice, and its third call fails Count < 2. Game 5 keeps its own count, so there are
			// three runs in all.
			FmActionLog.Run(FmActionContext.AppStart, 4, action);
			FmActionLog.Run(FmActionContext.GameFinished, 4, action);
			FmActionLog.Run(FmActionContext.GameFinished, 4, action);
			FmActionLog.Run(FmActionContext.GameFinished, 4, action);
			FmActionLog.Run(FmActionContext.GameFinished, 5, action);
			FmActionLog.AddRelatedUserAction(action, 4);
			Assert.Equal(3, runs);
			Assert.True(File.Exists(FmActionLog.FilePath));
			FmActionLog saved = FmActionLog.Load();
			Assert.Equal(2, saved.GetActionLogEntry(action, 4).Count);
			Assert.Equal(1, saved.GetActionLogEntry(action, 5).Count);
			Assert.Equal(3, saved.GetGroupLogEntry(action, 4).Count);
			Assert.Equal(1, saved.GetActionLogEntry(action, 4).NumRelatedUserActions);
			// ShouldSaveLastRunDate makes the log keep today's run date.
			Assert.Equal(DateTime.Today, saved.GetActionLogEntry(action, 4).LastRun.Date);
		}

		[Fact]
		public void DefinitionsListTheResultDescriptionsInStoringOrder()
		{
			TestData.StartProgram();
			foreach (CsGameDefinition def in CsGameDefinitionCollection.All)
				Assert.Equal(Enumerable.Range(0, def.ResultsDescriptions.Count), def.ResultsDescriptions.Select(r => r.Index));
			Assert.Equal(new[] { "Punkte", "Fehlerquote (%)", "Aufgaben" }, CsGameDefinitionCollection.Find(10).ResultsDescriptions.Select(r => r.Name));
			Assert.Equal(new[] { 6, 6, 8, 5, 3 }, CsGameDefinitionCollection.All.Select(d => d.ResultsDescriptions.Count));
		}
	}
}
