/*
 * Plays Würfelmix, game id 10, inside the main window's game form, and checks its scoring, level
 * changes, feedback on wrong answers, text help and point formula. Play starts a fresh program and
 * hands the controller and view to each test through TestData.PlayGame; further lambdas answer the
 * dialogs the game opens. The controller's current task and its time-over step are not public, so
 * they are reached by reflection.
 */
extern alias Wuerfelmix;
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GallaRen.Config;
using GallaRen.Controls;
using GallaRen.Data;
using LorroMex.Helper;
using Wuerfelmix::LorroMex.Game;
using Xunit;

namespace LorroMex.Tests
{
	/// <summary>
	/// Würfelmix played from the main window through the game framework (FmGameController,
	/// GallaRenGameForm), the view's own buttons and the stored results.
	/// </summary>
	public class WuerfelmixTests
	{

		static void Play(Action<GameController, Form> job, params Action<Form>[] dialogs)
		{
			TestData.StartProgram();
			TestData.PlayGame(10, job, dialogs);
		}

		static Task CurrentTask(GameController c)
		{
			// If the private field is not found, GetField returns null and GetValue throws.
			return (Task)typeof(GameController).GetField("task", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(c);
		}

		static void Answer(Form view, int value)
		{
			// Types the number and presses the check button, as a player would.
			view.Type("textBoxInput", value.ToString());
			view.Press("buttonCheck");
		}

		[Fact]
		public void TimedGameCountsAnswersAcrossLevelChangesAndStoresResultAndNextLevel()
		{
			Play((c, view) => {
				int startLevel = c.CurrentLevelParameter.Level;
				view.Press("buttonStart");
				// Six right answers in a row, each read from the task that is current at that
				// moment.
				for (int i = 0; i < 6; i++)
					Answer(view, CurrentTask(c).Result);
				// Right answers raise the level during the game; the game goes on with its results.
				Assert.True(c.CurrentLevelParameter.Level > startLevel);
				// Ends the timed game at once instead of waiting for its clock.
				typeof(GameController).GetMethod("RequestGameTimeOver", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, null);

				CsPlayDataBase result = CsPlayDataQuery.GetResults(10).Cast<CsPlayDataBase>().Single();
				// Entry 2 must equal the six right answers given, and entry 1 the zero wrong ones.
				Assert.Equal(6, (int)result[2]);
				Assert.Equal(0, (int)result[1]);
				Assert.Equal(FmGlobalUsers.CurrentUserId, result.UserID);
				// The level reached is stored as the next level to start from.
				Assert.Equal(c.CurrentLevelParameter.Level, CsPlayStateQuery.FindOrCreateNewPlayState(10, FmGlobalUsers.CurrentUserId, 0).NextLevel);
			});
		}

		[Fact]
		public void WrongAnswerExplainsTheSolutionAndANewTaskFollows()
		{
			string explanation = null;
			Play((c, view) => {
				view.Press("buttonStart");
				int solution = CurrentTask(c).Result;
				var dice = CurrentTask(c).Wuerfelliste;
				// One above the solution is always a wrong answer.
				Answer(view, solution + 1);
				Assert.Contains("Richtig ist: " + solution, explanation);
				// A different dice list shows that a new task followed.
				Assert.NotSame(dice, CurrentTask(c).Wuerfelliste);
			}, dlg => { explanation = string.Join(" ", All(dlg).Select(x => x.Text)); dlg.Close(); });
		}

		static System.Collections.Generic.IEnumerable<Control> All(Control control)
		{
			// Walks a control and all of its nested children, so the message text is found
			// wherever it sits.
			return new[] { control }.Concat(control.Controls.Cast<Control>().SelectMany(All));
		}

		[Fact]
		public void TextHelpUserGetsTheExercisesDescriptionInsteadOfSpokenHelp()
		{
			TestData.StartProgram();
			FmGlobalUsers.CurrentUser.AnwenderWillHilfeInTextform = true;
			// The help file must exist for the message to be able to name it.
			string doku = CsGameDefinitionPath.GetDokuFile(CsGameDefinitionCollection.Find(10));
			Assert.True(System.IO.File.Exists(doku));
			string message = null;
			TestData.PlayGame<GameController>(10, (c, view) => {
				view.Press("buttonHilfe");
				// Spoken help does not start for a user who wants help as text.
				Assert.False(((GallaRenGameForm)view).Help.IsRunning);
			}, dlg => {
				// Mono's message box draws its text itself and keeps it in a field.
				message = string.Join(" ", dlg.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance).Where(f => f.FieldType == typeof(string)).Select(f => f.GetValue(dlg)));
				dlg.Close();
			});
			// Mono here cannot hand the file on to a viewer; the message names it.
			Assert.Contains(doku, message);
		}

		[Fact]
		public void ManualLevelChangeBuildsTheBoardAtTheChosenLevel()
		{
			Play((c, view) => {
				var levels = (ComboBox)((GallaRenGameForm)view).LevelSelection;
				// Choosing index 40 must give level 40.
				levels.SelectedIndex = 40;
				Assert.Equal(40, c.CurrentLevelParameter.Level);
				// The task's dice count follows the chosen level's parameter.
				Assert.Equal(((LevelParameter)c.CurrentLevelParameter).NumWuerfel, CurrentTask(c).NumWuerfel);
			});
		}

		[Fact]
		public void AGameLongerThanTheStandardLosesTwoPointsPerSecondOverButNeverGoesBelowZero()
		{
			// Expected: the standard points scaled by 150/200, minus 2 for each of the 50 seconds
			// over, which is 100; at 900 the 750 seconds over outweigh the points, and the result
			// is held at 0.
			GameResults standard = new GameResults(150, 150), longer = new GameResults(200, 150), longest = new GameResults(900, 150);
			foreach (var r in new[] { standard, longer, longest }) {
				// Each gets the same single task and the same right answer, so only the lengths
				// differ.
				r.NewTask(300, 1, 5, 1, 4);
				r.AddResult(true, 4);
			}
			Assert.Equal(standard.Points * 150 / 200 - 50 * 2, longer.Points);
			Assert.Equal(0, longest.Points);
		}
	}
}
