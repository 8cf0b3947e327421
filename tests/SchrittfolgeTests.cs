/*
 * Tests the Schrittfolge exercise, game 9, in two ways. Play opens it from the main window through
 * its GameController and view, and other tests call its sequence data, validator, task creator and
 * scoring directly. Play loads fresh test data unless newData is false, then lets
 * TestData.PlayGame open game 9, run the job and answer modal dialogs. Steps and Marks find the
 * view's labels by the type of their Tag, so assertions compare what is shown with the
 * controller's Task and Errors. Results stored by a check are read back with CsPlayDataQuery for
 * the same game number.
 */
extern alias Schrittfolge;
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GallaRen.Config;
using GallaRen.Controls;
using GallaRen.Data;
using GallaRen.Test;
using LorroMex.Helper;
using Schrittfolge::LorroMex.Game;
using Xunit;

namespace LorroMex.Tests
{
	public class SchrittfolgeTests
	{
		static CsGameDefinition Def { get { return CsGameDefinitionCollection.Find(9); } }

		/// <summary>
		/// Opens Schrittfolge from the main window and runs the job on the shown view, then closes it;
		/// dialogs answers the modal dialogs the job opens.
		/// </summary>
		static void Play(Action<GameController> job, bool newData = true, params Action<Form>[] dialogs)
		{
			// With newData false the data stored by an earlier Play is kept, so a second session
			// sees which sequences the first one used.
			if (newData)
				TestData.StartProgram();
			TestData.PlayGame<GameController>(9, (c, view) => job(c), dialogs);
		}

		/// <summary>
		/// Only labels that sit directly inside panels of the view are searched; labels placed on
		/// the view itself, such as the title, are not found here.
		/// </summary>
		static Label[] Labels(GameController c, Func<Label, bool> which)
		{
			return c.GameView.Controls.OfType<Panel>().SelectMany(p => p.Controls.OfType<Label>()).Where(which).ToArray();
		}

		static Label[] Steps(GameController c) { return Labels(c, l => l.Tag is SequenceEntry); }
		static Label[] Marks(GameController c) { return Labels(c, l => l.Tag is SequenceError); }

		static void SortAsOriginal(GameController c)
		{
			var sorted = c.Task.Items.OrderBy(e => c.Original.IndexOf(e.ID)).ToList();
			for (int k = 0; k < sorted.Count; k++)
				c.RequestMoveStep(sorted[k], c.Task[k]);
		}

		[Fact]
		public void StartShowsShuffledStepsOfTheLevel()
		{
			Play(c => {
				c.RequestStartButtonClicked();
				Assert.Equal(EsGameState.Running, c.GameState);
				Assert.Equal(5, c.Task.Count);
				// The step labels must appear in the same order as Task.
				Assert.Equal(c.Task.Items.Select(e => e.Text), Steps(c).Select(l => l.Text));
				Assert.Contains(c.Original.Title, c.GameView.Controls.OfType<Label>().Select(l => l.Text));
			});
		}

		[Fact]
		public void ReorderMovesAStepBeforeOrAfterAnother()
		{
			Play(c => {
				c.RequestStartButtonClicked();
				SequenceEntry last = c.Task[4], first = c.Task[0];
				c.RequestMoveStep(last, first);
				Assert.Same(last, c.Task[0]);
				c.RequestMoveStep(first, c.Task[4]);
				Assert.Same(first, c.Task[4]);
				Assert.Equal(c.Task.Items.Select(e => e.Text), Steps(c).Select(l => l.Text));
			});
		}

		[Fact]
		public void WrongOrderIsMarkedWithHintsAndStored()
		{
			Play(c => {
				c.RequestStartButtonClicked();
				// Checking the shuffled order without any moves is expected to give at least one
				// error and to end the round.
				c.RequestCheck();
				Assert.Equal(EsGameState.AnzeigeEndergebnis, c.GameState);
				Assert.False(c.Errors.IsEmpty);
				// Each mark's Tag is its SequenceError, and the marks follow the order of Errors.
				Assert.Equal(c.Errors.Items.Select(e => e.ToString()), Marks(c).Select(l => l.Tag.ToString()));
				typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Marks(c)[0], new object[] { EventArgs.Empty });
				// Index 0 of the stored result holds the points.
				var stored = (CsPlayDataBase)CsPlayDataQuery.GetResults(9)[0];
				Assert.Equal(c.Results.Points, stored[0]);
				Assert.False(stored.Successful);
				int n;
				Assert.True(SequenceValidator.Validate(c.Solution, c.Original, out n).IsEmpty);
				c.RequestShowSolution();
				Assert.Equal(c.Solution.Items.Select(e => e.Text), Steps(c).Select(l => l.Text));
			}, true, hint => {
				// The hint's labels are joined before the text is searched, because the sentence
				// may be split over several labels; closing the dialog lets the job go on.
				Assert.Contains("sollte nicht vor", string.Join("", hint.Controls.OfType<Label>().Select(l => l.Text)));
				hint.Close();
			});
		}

		[Fact]
		public void RightOrderIsStoredAsSuccessAndTheLevelMoves()
		{
			Play(c => {
				c.RequestStartButtonClicked();
				SortAsOriginal(c);
				c.RequestCheck();
				Assert.True(c.Errors.IsEmpty);
				Assert.Empty(Marks(c));
				Assert.Contains("Alles Richtig!", c.Results.ResultText);
				Assert.True(((CsPlayDataBase)CsPlayDataQuery.GetResults(9)[0]).Successful);
				// A successful check raises the level from 0 to 1, both in the controller and in
				// the user's stored play state.
				Assert.Equal(1, c.CurrentLevelParameter.Level);
				Assert.Equal(1, CsPlayStateQuery.FindOrCreateNewPlayState(9, FmGlobalUsers.CurrentUserId, 0).NextLevel);
				c.RequestStartButtonClicked();
				// The next start uses level 1, which has 6 steps instead of 5.
				Assert.Equal(6, c.Task.Count);
			});
		}

		[Fact]
		public void NextTaskComesFromAnUnusedSequenceAlsoAfterEnd()
		{
			var ids = new System.Collections.Generic.List<string>();
			Play(c => {
				// Two rounds in one session, each drawing a sequence.
				for (int i = 0; i < 2; i++) {
					c.RequestStartButtonClicked();
					ids.Add(c.Original.Id);
					c.RequestCheck();
				}
				c.RequestEndButtonClicked();
			});
			// This second session keeps the stored data, so a third, different sequence is
			// required after ending and reopening.
			Play(c => {
				c.RequestStartButtonClicked();
				ids.Add(c.Original.Id);
			}, false);
			Assert.Equal(3, ids.Distinct().Count());
		}

		[Fact]
		public void HelpShowsTheExampleAndSpeaks()
		{
			Play(c => {
				c.RequestHelp();
				Assert.Equal(EsGameState.ShowHelp, c.GameState);
				Assert.Equal(5, Steps(c).Length);
				Assert.Contains("Zug fahren", c.GameView.Controls.OfType<Label>().Select(l => l.Text));
				Assert.NotNull(c.GameView.SpeechCol.GetWave("HilfeStart"));
				Assert.True(c.GameView.Help.IsRunning);
			});
		}

		[Fact]
		public void EndClosesTheView()
		{
			GameController game = null;
			Play(c => { game = c; c.RequestEndButtonClicked(); });
			// A view that is either disposed or hidden counts as closed.
			Assert.True(game.GameView.IsDisposed || !game.GameView.Visible);
		}

		static SequenceList LoadData()
		{
			TestData.StartProgram();
			var list = SequenceList.Load(Path.Combine(CsGameDefinitionPath.GetSystemGameDataPath(Def), "sequences.fm3Seq"));
			SequenceList.RemoveWrongSequences(list);
			return list;
		}

		[Fact]
		public void PrerequisiteOutOfPlaceIsAnErrorAndRepairRestoresTheOrder()
		{
			Sequence original = LoadData()[0];
			Sequence task = original.Clone(true);
			// Puts step 2 before step 1, its prerequisite, in the copy.
			task.MoveBefore(original[2], original[1]);
			int n;
			SequenceErrorList errors = SequenceValidator.Validate(task, original, out n);
			Assert.Equal(14, n);
			Assert.True(errors.HasError(original[2]));
			Assert.Equal(new[] { original[1] }, errors.GetError(original[2]).RequiredEntries);
			// Repair must bring the task back to the original's order.
			SequenceValidator.Repair(task, original);
			Assert.Equal(original.Items, task.Items);
		}

		[Fact]
		public void DataSequencesAreValidAndTasksComeFromUnusedOnesPerUser()
		{
			Assert.Equal(4, LoadData().Count);
			var creator = new SequenceTaskCreator(Def);
			var other = new CsUser { Id = "u2" };
			// The second user needs a folder before tasks are built for them.
			FmGamePath.CreateUserDirectory(other.Id);
			Sequence orig, task;
			var config = new GameConfig();
			creator.BuildTask(FmGlobalUsers.CurrentUser, 3, out orig, out task, config);
			Assert.Equal(5, task.Count);
			int n;
			SequenceValidator.Validate(task, orig, out n);
			Assert.True(n < task.Count);
			// Saves the current user's usage before a different user draws three tasks at level
			// 20, each from a different sequence.
			creator.SaveCurrentUserData();
			var seen = Enumerable.Range(0, 3).Select(i => { creator.BuildTask(other, 20, out orig, out task, config); return orig.Id; }).ToList();
			Assert.Equal(3, seen.Distinct().Count());
			Assert.Equal(15, task.Count);
		}

		[Fact]
		public void FilterByAreaAndBySelection()
		{
			var ti = new TestInfraStructure();
			// Running an empty SequenceList as a test must log no error.
			ti.Run(new SequenceList());
			Assert.False(ti.ErrorOccured);
			LoadData();
			var creator = new SequenceTaskCreator(Def);
			Sequence orig, task;
			// Draws are random, so each filter is tried three times.
			for (int i = 0; i < 3; i++) {
				creator.BuildTask(FmGlobalUsers.CurrentUser, 5, out orig, out task, new GameConfig { IncludeBereichHaushalt = false });
				Assert.Contains(orig.Id, new[] { "3", "4" });
				// With neither area the general sequence is drawn; a hang fails instead of blocking the run.
				Sequence general = null;
				Assert.True(System.Threading.Tasks.Task.Run(() => creator.BuildTask(FmGlobalUsers.CurrentUser, 5, out general, out task,
					new GameConfig { IncludeBereichHaushalt = false, IncludeBereichTechnik = false })).Wait(10000));
				Assert.Equal("4", general.Id);
				// A selection of "2" must always give sequence 2.
				creator.BuildTask(FmGlobalUsers.CurrentUser, 5, out orig, out task, new GameConfig { UseSelectedSequences = true, SelectedSequences = "2" });
				Assert.Equal("2", orig.Id);
			}
		}

		[Fact]
		public void PointsWeighCorrectStepsAndTime()
		{
			var all = new GameResults(0, 5);
			all.GameOver(5);
			// With all five steps right the points come to 275 + 540 + 150 = 965.
			Assert.Equal(275 + 90 * 6 + 25 * 6, all.Points);
			Assert.True(all.IsSuccessful);
			var four = new GameResults(0, 5);
			four.GameOver(4);
			Assert.Equal(728, four.Points);
			// 20 percent matches one wrong step out of five.
			Assert.Equal(20f, four.ErrorRateInPercent);
			Assert.False(four.IsSuccessful);
		}
	}
}
