/*
 * These tests drive the Aufgabenwechsel plug-in in two ways. Most open it from FmMainForm through
 * Play: a WinForms timer polls until the GameView is visible, lowers the task counts in its config
 * and runs the test body on the controller. The timer then closes the view so that RunGame
 * returns, and any failure is rethrown afterwards. AnswerAll plays a game to its end and records
 * one "phase[/Übung] rule" string per task, so tests can compare the order of phases and rules.
 * The later tests build GameTaskManager, TaskSet and GameResults directly, without a window, but
 * still call TestData.StartProgram first where game data is read.
 */
extern alias Aufgabenwechsel;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Aufgabenwechsel::LorroMex.Game;
using GallaRen.Config;
using GallaRen.Data;
using LorroMex.Helper;
using Xunit;

namespace LorroMex.Tests
{
	/// <summary>
	/// Aufgabenwechsel (001): the controller runs as the main window runs it (Run shows the view
	/// modally); the test acts once the view is shown and closes it.
	/// </summary>
	public class AufgabenwechselTests
	{
		/// <summary>
		/// Opens Aufgabenwechsel from the main window; once the view is shown, the job runs on its
		/// controller (with few tasks) and the view is closed. The test host's program folder is not
		/// bin/, so the definition is handed the plug-in the tests reference (the same bin/ file).
		/// </summary>
		private static CsGameDefinition Play(Action<GameController> job, int tasks = 8, int training = 2)
		{
			TestData.StartProgram();
			CsGameDefinition def = CsGameDefinitionCollection.Find(1);
			def.LoadedAssembly = typeof(GameController).Assembly;
			// An exception from the job is stored here rather than left to escape from the Tick
			// handler into the message loop of the modal view; it is rethrown after RunGame has
			// returned.
			Exception error = null;
			// The Tick handler runs on the UI thread inside the modal loop of RunGame, every 100
			// ms, so the job sees the view while it is shown.
			using (var timer = new System.Windows.Forms.Timer { Interval = 100 }) {
				timer.Tick += delegate {
					var view = Application.OpenForms.OfType<GameView>().FirstOrDefault();
					// Until the view exists and is visible, the tick returns and the timer polls
					// again.
					if (view == null || !view.Visible)
						return;
					// The timer is stopped before the job runs, so the job runs only once even
					// when it opens a modal dialog of its own, as EndAsksWhileRunningAndCloses
					// does, and the message loop keeps ticking.
					timer.Stop();
					try {
						var ctl = (GameController)view.GameController;
						var config = (GameConfig)ctl.Config;
						// The counts are set before the job presses Start, so with the defaults
						// every game has 8 counted tasks and 2 practice tasks per rule; the
						// expected sequences and totals below depend on these values.
						config.AnzahlAufgaben = tasks;
						config.AnzahlTrainingsaufgaben = training;
						job(ctl);
					} catch (Exception e) {
						error = e;
					}
					// The job may already have closed the view itself, for example with the End
					// button.
					if (!view.IsDisposed)
						view.Close();
				};
				timer.Start();
				// RunGame blocks until the view is closed; the test expects it to return null.
				using (var form = new FmMainForm())
					Assert.Null(form.RunGame(def));
			}
			if (error != null)
				throw new Exception(error.Message, error);
			return def;
		}

		/// <summary>
		/// Answers every task (right, unless wrong says otherwise) and lists phase, practice flag and rule.
		/// </summary>
		private static List<string> AnswerAll(GameController ctl, Func<SingleTask, bool> wrong = null)
		{
			var seen = new List<string>();
			// The loop ends as soon as the state leaves Running, for example when the end result
			// is shown.
			while (ctl.GameState == EsGameState.Running) {
				// The entry is recorded before answering, because RequestAnswer moves on to the
				// next task; a practice task of rule A in phase OnlyTaskA gives "OnlyTaskA/Übung
				// A", a counted one "Alternate B".
				seen.Add(ctl.CurrentPhase.Mode + (ctl.CurrentPhase.IsTraining ? "/Übung " : " ") + ctl.CurrentTask.TaskType.TaskTypeChar);
				bool w = wrong != null && wrong(ctl.CurrentTask);
				// The buttons are 1 and 2, so 3 minus the solution picks the other one: solution 1
				// gives 2, solution 2 gives 1.
				ctl.RequestAnswer(w ? 3 - ctl.CurrentTask.SolutionButtonNumber : ctl.CurrentTask.SolutionButtonNumber);
			}
			return seen;
		}

		private static IEnumerable<string> Texts(Control c)
		{
			// Depth-first over all nested controls, yielding each child's Text but not the root's
			// own; Contains on this list matches a whole text exactly.
			return c.Controls.Cast<Control>().SelectMany(x => new[] { x.Text }.Concat(Texts(x)));
		}

		[Fact]
		public void StartShowsPictureAndRuleAndTheButtonsFromTheRule()
		{
			Play(ctl => {
				ctl.RequestStartButtonClicked();
				Assert.Equal("Aufgabenwechsel", ctl.GameView.Text);
				Assert.Equal(EsGameState.Running, ctl.GameState);
				SingleTask task = ctl.CurrentTask;
				Assert.True(System.IO.File.Exists(task.ImageFilePath));
				Assert.NotNull(ctl.GameView.Controls.OfType<PictureBox>().Single().Image);
				// The whole label must match, including the double spaces around the slash.
				Assert.Contains("Aufgabe A:  rot (1)  /  blau (2)", Texts(ctl.GameView));
				Assert.Contains("rot (1)", Texts(ctl.GameView));
				Assert.Contains("blau (2)", Texts(ctl.GameView));
			});
		}

		[Fact]
		public void KeysOneAndTwoAreJudged()
		{
			Play(ctl => {
				ctl.RequestStartButtonClicked();
				// OnKeyDown is protected, so it is reached by reflection on the view's own type
				// and called with the event a real key press would produce.
				var key = ctl.GameView.GetType().GetMethod("OnKeyDown", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
				SingleTask first = ctl.CurrentTask;
				key.Invoke(ctl.GameView, new object[] { new KeyEventArgs(first.SolutionButtonNumber == 1 ? Keys.D1 : Keys.D2) });
				Assert.NotSame(first, ctl.CurrentTask);
				// Index 1 shows that the key consumed exactly one task.
				Assert.Equal(1, ctl.CurrentTask.TaskIndex);
			});
		}

		[Fact]
		public void PractiseAThenBThenAlternateAABB()
		{
			Play(ctl => {
				ctl.RequestStartButtonClicked();
				// With 2 practice tasks per rule, 12 entries are expected: two of A, two of B,
				// then 8 alternating tasks in pairs AABB.
				Assert.Equal(new[] { "OnlyTaskA/Übung A", "OnlyTaskA/Übung A", "OnlyTaskB/Übung B", "OnlyTaskB/Übung B",
					"Alternate A", "Alternate A", "Alternate B", "Alternate B", "Alternate A", "Alternate A", "Alternate B", "Alternate B" }, AnswerAll(ctl));
				// Practice is not counted.
				Assert.Equal(8, ctl.Results.NumTasks);
			});
		}

		[Fact]
		public void MixedLevelPlaysWithoutPractice()
		{
			Play(ctl => {
				// Single fails unless exactly one level has the Mixed mode.
				ctl.RequestManualLevelChange(LevelParameter.GetAllLevel().LevelCollection.Single(l => ((LevelParameter)l).GameMode == EsGameMode.Mixed));
				ctl.RequestStartButtonClicked();
				List<string> seen = AnswerAll(ctl);
				// Exactly the 8 counted tasks, and no entry carries the practice mark.
				Assert.Equal(8, seen.Count);
				Assert.All(seen, s => Assert.StartsWith("Mixed ", s));
			});
		}

		[Fact]
		public void WrongAnswerShowsTheSolution()
		{
			Play(ctl => {
				ctl.RequestStartButtonClicked();
				SingleTask task = ctl.CurrentTask;
				// 3 minus the solution gives the wrong button; the next right answer must take the
				// solution text away again.
				ctl.RequestAnswer(3 - task.SolutionButtonNumber);
				Assert.Contains("Falsch! Richtig war: " + task.SolutionText, Texts(ctl.GameView));
				ctl.RequestAnswer(ctl.CurrentTask.SolutionButtonNumber);
				Assert.DoesNotContain("Falsch! Richtig war: " + task.SolutionText, Texts(ctl.GameView));
			});
		}

		[Fact]
		public void HintShowsTheRuleAndCounts()
		{
			Play(ctl => {
				// The last Alternate level is chosen; the loop answers right through the practice
				// tasks up to counted task 5, where the test expects the rule to be hidden until a
				// hint is asked for.
				ctl.RequestManualLevelChange(LevelParameter.GetAllLevel().LevelCollection.Last(l => ((LevelParameter)l).GameMode == EsGameMode.Alternate));
				ctl.RequestStartButtonClicked();
				while (ctl.CurrentPhase.IsTraining || ctl.CurrentTask.TaskIndex < 5)
					ctl.RequestAnswer(ctl.CurrentTask.SolutionButtonNumber);
				Assert.DoesNotContain(ctl.CurrentTask.TaskType.ShortTaskDescription, Texts(ctl.GameView));
				ctl.RequestHint();
				Assert.Contains(ctl.CurrentTask.TaskType.ShortTaskDescription, Texts(ctl.GameView));
				Assert.Equal(1, ctl.Results.NumRequestedHints);
			});
		}

		[Fact]
		public void EndOfTasksShowsAndStoresTheResultAndTheNextLevel()
		{
			// The controller's level is read inside the job, where the controller is still live,
			// and compared after the view has closed.
			int level = -1;
			CsGameDefinition def = Play(ctl => {
				ctl.RequestStartButtonClicked();
				// Only counted task 6 is answered wrong, so one error in 8 tasks: r[1] is expected
				// to be 12.5, which is 1 of 8 as a percentage, and r[5] the 8 tasks.
				AnswerAll(ctl, t => t.TaskIndex == 6 && !ctl.CurrentPhase.IsTraining);
				Assert.Equal(EsGameState.AnzeigeEndergebnis, ctl.GameState);
				Assert.Contains(Texts(ctl.GameView), t => t.Contains("Aufgaben: 8") && t.Contains("Nächstes Level: " + ctl.CurrentLevelParameter));
				level = ctl.CurrentLevelParameter.Level;
			});
			CsPlayDataBase r = CsPlayDataQuery.GetResults(def).GetNewestSavedPlayData(FmGlobalUsers.CurrentUserId, 0);
			Assert.Equal(1, CsPlayDataQuery.GetResults(def).GetNumEntries());
			Assert.Equal(2, r.Level);
			Assert.Equal(0, r.Variation);
			Assert.False(r.Successful);
			Assert.Equal(12.5f, r[1]);
			Assert.Equal(8, r[5]);
			// The stored play state must name the same next level the controller showed at the
			// end.
			Assert.Equal(level, CsPlayStateQuery.FindOrCreateNewPlayState(1, FmGlobalUsers.CurrentUserId, 0).NextLevel);
		}

		[Fact]
		public void ChosenPictureSetIsKeptAndPlayed()
		{
			CsGameDefinition def = Play(ctl => {
				ctl.RequestSetChange(1);
				ctl.RequestStartButtonClicked();
				Assert.Equal("Grün oder Gelb", ctl.CurrentSet.Name);
			});
			// Reading the stored config after the view has closed shows that set 1 was saved as
			// the variation.
			Assert.Equal(1, FmReadGameConfig.Run(def, FmGlobalUsers.CurrentUserId).VariationId);
		}

		[Fact]
		public void HelpShowsAnExampleAndSpeaks()
		{
			Play(ctl => {
				ctl.RequestHelp();
				Assert.Equal(EsGameState.ShowHelp, ctl.GameState);
				Assert.True(ctl.GameView.Help.IsRunning);
				Assert.Contains(Texts(ctl.GameView), t => t.EndsWith("Aufgabe A: Welche Farbe hat das Bild?"));
			});
		}

		[Fact]
		public void EndAsksWhileRunningAndCloses()
		{
			Play(ctl => {
				ctl.RequestStartButtonClicked();
				string question = null;
				// RequestEndButtonClicked blocks in a modal question while a game runs; this
				// second timer finds any open form that is neither the view nor the main window,
				// keeps its caption and closes it so that the call returns.
				using (var timer = new System.Windows.Forms.Timer { Interval = 300 }) {
					timer.Tick += delegate {
						Form dlg = Application.OpenForms.Cast<Form>().FirstOrDefault(f => !(f is GameView) && !(f is FmMainForm));
						if (dlg != null) {
							timer.Stop();
							question = dlg.Text;
							dlg.Close();
						}
					};
					timer.Start();
					ctl.RequestEndButtonClicked();
				}
				Assert.Equal("Übung abbrechen", question);
				// Closing the question without confirming is expected to leave the view open; once
				// the game has ended, End closes it without asking.
				Assert.True(ctl.GameView.Visible);
				AnswerAll(ctl);
				ctl.RequestEndButtonClicked();
				Assert.False(ctl.GameView.Visible);
			});
		}

		[Fact]
		public void PhaseOrderPerGameMode()
		{
			TestData.StartProgram();
			TaskSet set = TaskSet.ReadSet(CsGameDefinitionPath.GetSystemGameDataPath(CsGameDefinitionCollection.Find(1)), 0);
			var config = new GameConfig { AnzahlAufgaben = 4, AnzahlTrainingsaufgaben = 2 };
			// Each call uses a fresh manager, records every NewPhase as "Mode[/Übung]:NumTasks"
			// and runs NextTask until it returns false. The expected results show practice phases,
			// 2 tasks each, only for Alternate with training on.
			Func<EsGameMode, bool, string> phases = (mode, training) => {
				var tm = new GameTaskManager();
				string s = "";
				tm.NewPhase += p => s += p.Mode + (p.IsTraining ? "/Übung" : "") + ":" + p.NumTasks + " ";
				tm.InitNewGame(set, new LevelParameter("", false, 1, 1, mode, 3, 3, 1f), config, training);
				while (tm.NextTask()) { }
				return s.Trim();
			};
			Assert.Equal("OnlyTaskA:4", phases(EsGameMode.OnlyTaskA, true));
			Assert.Equal("OnlyTaskB:4", phases(EsGameMode.OnlyTaskB, true));
			Assert.Equal("OnlyTaskA/Übung:2 OnlyTaskB/Übung:2 Alternate:4", phases(EsGameMode.Alternate, true));
			Assert.Equal("Alternate:4", phases(EsGameMode.Alternate, false));
			Assert.Equal("Mixed:4", phases(EsGameMode.Mixed, true));

			var alt = new GamePhase(EsGameMode.Alternate, false, 8, 0, 0);
			// A fresh manager per index shows that the rule follows from the task index alone:
			// indexes 0 and 1 give A, 2 and 3 give B, then the pattern repeats.
			Assert.Equal("AABBAABB", new string(Enumerable.Range(0, 8).Select(i => new GameTaskManager().GetNextTask(set, alt, i).TaskType.TaskTypeChar).ToArray()));
		}

		[Fact]
		public void SetWithoutAPictureForAKeyFailsInsteadOfRecursingForever()
		{
			// The folder names pair a key of rule A with one of rule B; only "A1, B1" and "A2, B1"
			// get a picture, so no picture exists for key B2.
			string dir = Path.Combine(Path.GetTempPath(), "lorromex-set-" + Guid.NewGuid().ToString("N"), "set0");
			foreach (string sub in new[] { "A1, B1", "A1, B2", "A2, B1", "A2, B2" })
				Directory.CreateDirectory(Path.Combine(dir, sub));
			File.WriteAllText(Path.Combine(dir, "A1, B1", "rot.png"), "");
			File.WriteAllText(Path.Combine(dir, "A2, B1", "blau.png"), "");
			File.WriteAllLines(Path.Combine(dir, "description.txt"), new[] { "Rot oder Blau", "Farbe?;rot;blau", "Helligkeit?;hell;dunkel" });
			var set = new TaskSet(dir, 0);
			Assert.EndsWith("rot.png", set.GetNextImageFile(set.TaskTypeA, 1));
			// The rest of the pool does not fit; refilled, it gives the picture again.
			Assert.EndsWith("rot.png", set.GetNextImageFile(set.TaskTypeA, 1));
			// Assert.Throws requires exactly Exception, not a subclass; the call must fail because
			// key B2 has no picture at all.
			Assert.Throws<Exception>(() => set.GetNextImageFile(set.TaskTypeB, 2));
		}

		[Fact]
		public void SwitchAndRepeatTimesAreMeasuredApart()
		{
			var r = new GameResults(2, 1f);
			// The first three right answers after the start are not timed.
			foreach (char c in "AAB") {
				r.StartNewTask();
				r.AddResult(true, c);
			}
			foreach (char c in "BA") {
				r.StartNewTask();
				// The sleep makes each timed reaction at least 250 ms, above the lower bound of
				// 240; the upper bound of 1000 leaves room for a slow machine.
				Thread.Sleep(250);
				r.AddResult(true, c);
			}
			// B after B counts as a repeated task and A after B as a switch, one of each.
			Assert.Equal(1, r.NumMeasuredEqualTasks);
			Assert.Equal(1, r.NumMeasuredSwitchedTasks);
			Assert.InRange(r.AverageReactionTimeEqualTasks, 240, 1000);
			Assert.InRange(r.AverageReactionTimeSwitchedTasks, 240, 1000);
			Assert.True(r.TaskSwitching);
		}

		[Fact]
		public void PointsAndSuccessFromErrorsAndHints()
		{
			// Of 10 tasks the first `errors` are wrong; hints are added after all the answers.
			Func<int, int, GameResults> play = (errors, hints) => {
				var r = new GameResults(2, 1f);
				for (int i = 0; i < 10; i++) {
					r.StartNewTask();
					r.AddResult(i >= errors, 'A');
				}
				for (int i = 0; i < hints; i++)
					r.AddHint();
				return r;
			};
			Assert.Equal(100, play(0, 0).Points);
			// Each hint is expected to take 10 % of the points: 100 becomes 90, then 81.
			Assert.Equal(90, play(0, 1).Points);
			Assert.Equal(81, play(0, 2).Points);
			// Each error costs the weight of three tasks: 9 right × 10 × (10 − 3) / 10, cut to an int.
			Assert.Equal(62, play(1, 0).Points);
			Assert.True(play(1, 0).Success);
			Assert.False(play(2, 0).Success);
			// 2 wrong of 10 gives 80 % correct, already too many for success.
			Assert.Equal(80f, play(2, 0).PercentCorrectResults);
		}
	}
}
