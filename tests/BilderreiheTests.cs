/*
 * These tests play Bilderreihe (game 2) through TestData.PlayGame, which passes the controller and
 * view to the job and the extra actions to the dialogs the job opens. Pictures are moved the way a
 * user would move them: Mouse calls the protected mouse handlers of a picture by reflection, so
 * the mover sees a press, a move and a release. Drag aims a little off the target, which shows
 * that a drop snaps to a slot. The last tests build rows from order numbers and feed them straight
 * to MarkLayoutOrder and GameResults, checking the marks and the points without a window.
 */
extern alias Bilderreihe;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Bilderreihe::LorroMex.Game;
using GallaRen.Config;
using GallaRen.Controls;
using GallaRen.Data;
using GallaRen.Layout;
using LorroMex.Helper;
using Xunit;

namespace LorroMex.Tests
{
	/// <summary>
	/// Bilderreihe played from the main window through the game framework: learn the row, drag the
	/// pictures back into it with the mouse (CsControlMover), check, result and next level stored.
	/// </summary>
	public class BilderreiheTests
	{
		/// <summary>
		/// Row uses this to find the game's Bilder folder.
		/// </summary>
		static CsGameDefinition Def { get { return CsGameDefinitionCollection.Find(2); } }

		static void Play(Action<GameController, Form> job, params Action<Form>[] dialogs)
		{
			TestData.StartProgram();
			TestData.PlayGame(2, job, dialogs);
		}

		static void Mouse(Control c, string what, int x, int y)
		{
			// Move is sent with 0 clicks and Down and Up with 1; the coordinates are relative to
			// the picture.
			typeof(Control).GetMethod("OnMouse" + what, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
				.Invoke(c, new object[] { new MouseEventArgs(MouseButtons.Left, what == "Move" ? 0 : 1, x, y, 0) });
		}

		/// <summary>
		/// Drags the picture with the mouse so that its corner comes near the point.
		/// </summary>
		static void Drag(ImageElement image, Point to)
		{
			Mouse(image, "Down", 5, 5);
			// The picture is grabbed at (5, 5) and the mouse is moved by the distance from its
			// corner to the target, plus 7 and minus 6. For a picture at Left 100 and a target at
			// X 300 that is 5 + 200 + 7 = 212. Tests then expect the exact slot, so the drop must
			// snap.
			Mouse(image, "Move", 5 + to.X - image.Left + 7, 5 + to.Y - image.Top - 6);
			Mouse(image, "Up", 5, 5);
		}

		static void StartAndLearn(Form view)
		{
			view.Press("buttonStart");
			view.Press("buttonLearned");
		}

		static CsPlayDataBase Stored()
		{
			// Single demands exactly one stored record for game 2.
			return CsPlayDataQuery.GetResults(2).Cast<CsPlayDataBase>().Single();
		}

		[Fact]
		public void StartShowsTheRowToLearn()
		{
			Play((c, view) => {
				view.Press("buttonStart");
				Assert.Equal(EsGameState.Running, c.GameState);
				Assert.Equal(3, c.Images.Count);
				Assert.Equal(3, c.Images.Select(i => i.FileName).Distinct().Count());
				// In the learning view the pictures stand in the slots in order.
				Assert.Equal(c.GameView.Slots, c.Images.Select(i => i.Location));
				Assert.True(c.Images.All(i => i.Visible && i.Parent != null && Path.GetDirectoryName(i.FileName) == c.ImageDirectory));
				Assert.True(view.Find<Button>("buttonLearned").Enabled);
				Assert.False(view.Find<Button>("buttonCheck").Enabled);
			});
		}

		[Fact]
		public void LearnedScattersRowAndExtraPicturesAndDraggingFillsTheRow()
		{
			Play((c, view) => {
				// Level index 2 is expected to add 2 extra pictures (order number −1) to the 3 of
				// the row.
				c.RequestManualLevelChange(c.GameLevel.LevelParameterCollection[2]);
				StartAndLearn(view);
				Assert.True(c.Reordering);
				Assert.Equal(5, c.Images.Count(i => i.Visible));
				Assert.Equal(2, c.Images.Count(i => i.OrderNum == -1));
				Assert.True(c.Images.All(i => c.GameView.FreePlaces.Contains(i.Location)));
				// After scattering, all three places of the row are empty.
				Assert.Equal(new ImageElement[3], c.GameView.GetRow());
				Drag(c.Images[0], c.GameView.Slots[2]);
				Assert.Equal(c.GameView.Slots[2], c.Images[0].Location);
				// A picture dropped on a taken place swaps with the one there.
				Point from = c.Images[1].Location;
				Drag(c.Images[1], c.GameView.Slots[2]);
				// The swap puts Images[0] where Images[1] came from.
				Assert.Equal(new[] { null, null, c.Images[1] }, c.GameView.GetRow());
				Assert.Equal(from, c.Images[0].Location);
				// Dropped far from any place, it goes back.
				Drag(c.Images[2], new Point(c.GameView.Slots[0].X + 45, c.GameView.Slots[0].Y + 55));
				Assert.Contains(c.Images[2].Location, c.GameView.FreePlaces);
			});
		}

		[Fact]
		public void FullyRightRowIsStoredAsSuccessAndTheLevelMoves()
		{
			Play((c, view) => {
				StartAndLearn(view);
				for (int i = 0; i < 3; i++)
					Drag(c.Images[i], c.GameView.Slots[i]);
				view.Press("buttonCheck");
				Assert.Equal(EsGameState.AnzeigeEndergebnis, c.GameState);
				Assert.True(c.Row.All(i => i.LayoutOrderTestResult == EsLayoutOrderTestResult.CorrectPositionAndOrder));
				Assert.Contains("Alles Richtig!", view.Find<Label>("labelResult").Text);
				Assert.Contains("Lerndauer", view.Find<Label>("labelResult").Text);
				CsPlayDataBase stored = Stored();
				// The first six stored values are the points, 3, 3, both durations and 0, in that
				// order.
				Assert.Equal(new float[] { c.Results.Points, 3, 3, c.Results.LearningDuration, c.Results.ReorderDuration, 0 }, Enumerable.Range(0, 6).Select(i => stored[i]));
				Assert.True(stored.Successful);
				// Success moves the level from 0 to 1, both in the controller and in the stored
				// play state, and the next start shows 4 pictures.
				Assert.Equal(1, c.CurrentLevelParameter.Level);
				Assert.Equal(1, CsPlayStateQuery.FindOrCreateNewPlayState(2, FmGlobalUsers.CurrentUserId, 0).NextLevel);
				view.Press("buttonStart");
				Assert.Equal(4, c.Images.Count);
			});
		}

		[Fact]
		public void PartlyRightRowCountsOrderAndIsNoSuccess()
		{
			Play((c, view) => {
				StartAndLearn(view);
				// Slot 0 stays empty; pictures 0 and 1 keep their order in slots 1 and 2, so each
				// counts as right in order only, and the missing one counts as completely wrong.
				Drag(c.Images[0], c.GameView.Slots[1]);
				Drag(c.Images[1], c.GameView.Slots[2]);
				view.Press("buttonCheck");
				Assert.Equal(new[] { EsLayoutOrderTestResult.CorrectOrder, EsLayoutOrderTestResult.CorrectOrder }, c.Row.Skip(1).Select(i => i.LayoutOrderTestResult).ToArray());
				Assert.Equal(2, c.Results.NumCorrectOrder);
				Assert.Equal(1, c.Results.NumCompletelyWrong);
				Assert.DoesNotContain("Alles Richtig!", view.Find<Label>("labelResult").Text);
				Assert.Equal(0, Stored()[1]);
				Assert.False(Stored().Successful);
				Assert.Equal(0, c.CurrentLevelParameter.Level);
			});
		}

		[Fact]
		public void WrongRowWithAnExtraPictureGivesNoPoints()
		{
			Play((c, view) => {
				c.RequestManualLevelChange(c.GameLevel.LevelParameterCollection[1]);
				StartAndLearn(view);
				Drag(c.Images[3], c.GameView.Slots[0]);
				Drag(c.Images[2], c.GameView.Slots[1]);
				Drag(c.Images[0], c.GameView.Slots[2]);
				view.Press("buttonCheck");
				Assert.True(c.Row.All(i => i.LayoutOrderTestResult == 0));
				Assert.Equal(3, c.Results.NumCompletelyWrong);
				Assert.Equal(new float[] { 0, 0, 3 }, Enumerable.Range(0, 3).Select(i => Stored()[i]));
				Assert.Equal(1, Stored()[5]);
			});
		}

		[Fact]
		public void SettingsChangeBorderResultDetailsAndLevelLimit()
		{
			Play((c, view) => {
				// Level index 4 is chosen first; the settings dialog below limits the level to
				// index 1, and the current level is then expected to be cut down to 1.
				c.RequestManualLevelChange(c.GameLevel.LevelParameterCollection[4]);
				view.Press("buttonConfig");
				Assert.True(((GameConfig)c.Config).DarkBorder);
				Assert.Equal(1, c.CurrentLevelParameter.Level);
				StartAndLearn(view);
				// The colours are compared by ARGB because Color equality also compares whether a
				// colour is named.
				Assert.True(c.Images.All(i => i.BackColor.ToArgb() == SystemColors.ControlText.ToArgb()));
				// Check is pressed without moving any picture; with details turned off the result
				// has no learning time.
				view.Press("buttonCheck");
				Assert.DoesNotContain("Lerndauer", view.Find<Label>("labelResult").Text);
			}, dlg => {
				Assert.False(dlg.Find<FmBoolComboBox>("comboBoxDarkBorder").SelectedBoolValue);
				Assert.True(dlg.Find<CheckBox>("checkBoxShowResultDetails").Checked);
				dlg.Find<FmBoolComboBox>("comboBoxDarkBorder").SelectedItem = "schwarz";
				dlg.Find<CheckBox>("checkBoxShowResultDetails").Checked = false;
				dlg.Find<CheckBox>("checkBoxLimit").Checked = true;
				dlg.Find<ComboBox>("comboBoxMaxLevel").SelectedIndex = 1;
				((Button)dlg.AcceptButton).PerformClick();
			});
		}

		[Fact]
		public void HelpShowsAnExampleRowAndSpeaks()
		{
			Play((c, view) => {
				view.Press("buttonHilfe");
				Assert.Equal(EsGameState.ShowHelp, c.GameState);
				Assert.Equal(3, c.GameView.GetRow().Count(i => i != null));
				Assert.NotNull(c.GameView.SpeechCol.GetWave("HilfeSortieren"));
				Assert.True(c.GameView.Help.IsRunning);
			});
		}

		[Fact]
		public void EndClosesTheView()
		{
			GameController game = null;
			Play((c, view) => { game = c; view.Press("buttonEnd"); });
			// Either a disposed or a hidden view counts as closed.
			Assert.True(game.GameView.IsDisposed || !game.GameView.Visible);
		}

		static List<ImageElement> Row(params int[] orderNums)
		{
			string file = Directory.GetFiles(Path.Combine(CsGameDefinitionPath.GetSystemGameDataPath(Def), "Bilder"))[0];
			// Every element shows the same file; −2 leaves the place empty (null) and −1 makes an
			// extra picture. MarkLayoutOrder marks the elements in place.
			var row = orderNums.Select(n => n == -2 ? null : new ImageElement(file, n, false)).ToList();
			GameController.MarkLayoutOrder(row);
			return row;
		}

		static EsLayoutOrderTestResult[] Marks(params int[] orderNums)
		{
			// An empty place is mapped to −1, so it shows as E and cannot be confused with a real
			// mark.
			return Row(orderNums).Select(i => i == null ? (EsLayoutOrderTestResult)(-1) : i.LayoutOrderTestResult).ToArray();
		}

		[Fact]
		public void MarksForPositionOrderBothAndExtraPictures()
		{
			TestData.StartProgram();
			const EsLayoutOrderTestResult P = EsLayoutOrderTestResult.CorrectPosition, O = EsLayoutOrderTestResult.CorrectOrder, B = EsLayoutOrderTestResult.CorrectPositionAndOrder, N = 0, E = (EsLayoutOrderTestResult)(-1);
			Assert.Equal(P | O, B);
			Assert.Equal(new[] { B, B, B, B }, Marks(0, 1, 2, 3));
			// With the first place empty, 0, 1 and 2 keep their order but none of them is at its
			// place.
			Assert.Equal(new[] { E, O, O, O }, Marks(-2, 0, 1, 2));
			Assert.Equal(new[] { N, P, N }, Marks(2, 1, 0));
			// 0 at place 0 is only at its place, because its neighbour 2 is not its successor; 2
			// and 3 follow each other; 1 at place 3 gets nothing.
			Assert.Equal(new[] { P, O, O, N }, Marks(0, 2, 3, 1));
			// An extra picture (-1) is never right and is no neighbour of the first picture.
			Assert.Equal(new[] { N, P, N }, Marks(-1, 1, -1));
			Assert.Equal(new[] { N, N, P }, Marks(-1, 0, 2));
		}

		static GameResults Scored(int numSortImages, int numAdditionalImages, params int[] orderNums)
		{
			var results = new GameResults(0, numSortImages, numAdditionalImages);
			// Reordering is started right before GameOver, so almost no time passes; the expected
			// points below include the time bonus this gives.
			results.StartReordering();
			results.GameOver(Row(orderNums));
			return results;
		}

		[Fact]
		public void PointsWeighBothPositionOrderExtraPicturesAndTime()
		{
			TestData.StartProgram();
			GameResults all = Scored(3, 0, 0, 1, 2);
			// (3 * 15 * 15 + 45 * 3 + 18 * 4) * 0.6 + 3 * 3 * 4
			Assert.Equal(565, all.Points);
			Assert.True(all.IsSuccessful);
			Assert.Equal(0, all.NumCompletelyWrong);
			// Two extra pictures, all placed right, are expected to give 60 points more than none.
			Assert.Equal(625, Scored(3, 2, 0, 1, 2).Points);
			GameResults two = Scored(3, 1, 0, 1, -1);
			Assert.Equal(2, two.NumCorrectOrderAndPosition);
			Assert.Equal(1, two.NumCompletelyWrong);
			// (2 * 15 * 15 + (45 * 3 + 18 * 4 + 50) * 2/3) * 0.6 + 2 * 2 * 4 * 2/3
			Assert.Equal(383, two.Points);
			Assert.False(two.IsSuccessful);
			// Order only: 3 points, position only: 5 points per picture, no time bonus.
			Assert.Equal(81, Scored(4, 0, -2, 0, 1, 2).Points);
			Assert.Equal(45, Scored(3, 0, 2, 1, 0).Points);
			// A row made only of extra pictures gives no points.
			Assert.Equal(0, Scored(3, 1, -1, -1, -1).Points);
		}
	}
}
