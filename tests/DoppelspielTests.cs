/*
 * Tests Doppelspiel, game id 3, with the program started fresh for each test. PlayAt stores the
 * next level for variation 0, then TestData.PlayGame opens the game and passes its controller to
 * the job while the listed answers close the hint and input forms in order. Private fields and
 * methods of the controller and its view are reached by reflection through Field and Call, so
 * renaming them breaks these tests only at run time. Three tests check GameResults' points,
 * SoundImageTask's answer rule and its sound channel without playing a game.
 */
extern alias Doppelspiel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Doppelspiel::LorroMex.Game;
using GallaRen.Config;
using GallaRen.Controls;
using GallaRen.Data;
using LorroMex.Helper;
using LorroMex.Sound;
using Xunit;

namespace LorroMex.Tests
{
	/// <summary>
	/// Doppelspiel opened from the main window: each job runs on the shown view and drives the
	/// controller's requests (the timers' and buttons' calls), the modal dialogs are answered in order.
	/// </summary>
	public class DoppelspielTests
	{
		const BindingFlags Hidden = BindingFlags.NonPublic | BindingFlags.Instance;

		static void Play(Action<GameController> job, params Action<Form>[] dialogs)
		{
			PlayAt(-1, job, dialogs);
		}

		static void PlayAt(int storedLevel, Action<GameController> job, params Action<Form>[] dialogs)
		{
			TestData.StartProgram();
			CsPlayState state = CsPlayStateQuery.FindOrCreateNewPlayState(3, FmGlobalUsers.CurrentUserId, 0);
			state.NextLevel = storedLevel;
			CsPlayStateQuery.Save(state);
			TestData.PlayGame<GameController>(3, (c, view) => job(c), dialogs);
		}

		/// <summary>
		/// Builds an answer that asserts the dialog's type and closes the dialog.
		/// </summary>
		static Action<Form> Closes<T>() { return f => { Assert.IsType<T>(f); f.Close(); }; }
		/// <summary>
		/// Reads a private instance field of the object's runtime type; an unknown name makes
		/// GetField return null, and the call then throws.
		/// </summary>
		static T Field<T>(object o, string name) { return (T)o.GetType().GetField(name, Hidden).GetValue(o); }
		static void Call(object o, string name) { o.GetType().GetMethod(name, Hidden).Invoke(o, null); }
		static GameResults Results(GameController c) { return Field<GameResults>(c, "gameResults"); }
		static SoundImageManager Manager(GameController c) { return Field<SoundImageManager>(c, "soundImageManager"); }
		static EsGameState State(GameController c) { return Field<EsGameState>(c, "gameState"); }
		static List<NumberButton> Buttons(GameController c) { return Field<List<NumberButton>>(c.GameView, "numberButtons"); }
		static List<Label> Pictures(GameController c) { return Field<FlowLayoutPanel>(c.GameView, "panelBilder").Controls.OfType<Label>().ToList(); }

		/// <summary>
		/// Releases the mouse button over a number button: the left one is right up to 20, the right one above.
		/// </summary>
		static void Click(NumberButton b, bool correct)
		{
			// For example, number 5 answered correctly gives Left and number 25 answered correctly
			// gives Right; a wrong click swaps the two.
			var mouse = (b.Number <= 20) == correct ? MouseButtons.Left : MouseButtons.Right;
			// Calls the protected Control.OnMouseUp by reflection, so the button handles a release
			// at 5,5 as it would handle a real one.
			typeof(Control).GetMethod("OnMouseUp", Hidden).Invoke(b, new object[] { new MouseEventArgs(mouse, 1, 5, 5, 0) });
		}

		static void ClickPicture(GameController c, SoundImage animal)
		{
			// Finds the picture label by the animal's name; Single throws if no label, or more
			// than one, carries that name.
			typeof(Control).GetMethod("OnClick", Hidden).Invoke(Pictures(c).Single(l => l.Text == animal.Name), new object[] { EventArgs.Empty });
		}

		static void Wait(Func<bool> done, int ms)
		{
			// Pumps the message loop until done holds or ms milliseconds have passed, so WinForms
			// timers and queued BeginInvoke calls can run; the final assert fails on timeout.
			for (DateTime end = DateTime.Now.AddMilliseconds(ms); !done() && DateTime.Now < end; )
				Application.DoEvents();
			Assert.True(done());
		}

		static void Start(GameController c)
		{
			c.RequestStartButtonClicked();
			Assert.Equal(EsGameState.Running, State(c));
		}

		[Fact]
		public void OpensWithTheBoardOfTheStoredLevel()
		{
			// With level 5 stored, the board opens with 3 pictures and 15 number buttons in
			// Grundstellung.
			PlayAt(5, c => {
				Assert.Equal(5, c.CurrentLevelParameter.Level);
				Assert.Equal(3, Pictures(c).Count);
				Assert.Equal(15, Buttons(c).Count);
				Assert.Equal(EsGameState.Grundstellung, State(c));
			});
		}

		[Fact]
		public void StartShowsTheTaskHintAndRunsClockAndTaskTimer()
		{
			Play(c => {
				// Pressing the real start button opens the task hint, closed by the first answer,
				// and starts the stopwatch and the task timer.
				Field<Button>(c.GameView, "buttonStart").PerformClick();
				Assert.Equal(EsGameState.Running, State(c));
				Assert.True(Field<CsCountdownImage>(c.GameView, "stoppuhr").Running);
				Assert.True(Field<Timer>(c.GameView, "timerNextTask").Enabled);
				Assert.False(Field<Button>(c.GameView, "buttonStart").Enabled);
			}, Closes<TaskHintForm>());
		}

		[Fact]
		public void NumberButtonsAreJudgedByMouseButtonAndReplaced()
		{
			Play(c => {
				Start(c);
				NumberButton first = Buttons(c)[0];
				Click(first, true);
				Assert.Equal(1, Results(c).NumNumberButtonClickSuccess);
				// Waits until the clicked button is disposed; the board is then back to 12
				// buttons, so the button was replaced.
				Wait(() => first.IsDisposed, 2000);
				Assert.Equal(12, Buttons(c).Count);
				// Three wrong clicks in a row are counted as consecutive; the answers expect a
				// ClickHintForm after the task hint.
				for (int i = 0; i < 3; i++)
					Click(Buttons(c)[i], false);
				Assert.Equal(3, Results(c).NumConsecutiveWrongNumberButtonClick);
			}, Closes<TaskHintForm>(), Closes<ClickHintForm>());
		}

		[Fact]
		public void AnimalSoundTasksAreAnsweredByPictureClicksOrTimeout()
		{
			Play(c => {
				Start(c);
				// RequestNextTask is private and is called by reflection, as a timer would call
				// it; the first task is answered with the animal that is shown.
				Call(c, "RequestNextTask");
				Assert.True(Field<Timer>(c.GameView, "timerSoundImage").Enabled);
				ClickPicture(c, Manager(c).RunningTask.ImageShow);
				Assert.Equal(1, Results(c).NumSoundImageTaskSuccess);
				Assert.False(Field<Timer>(c.GameView, "timerSoundImage").Enabled);

				Call(c, "RequestNextTask");
				// The second task is answered with a different displayed animal, which counts as
				// an error.
				ClickPicture(c, Manager(c).DisplayedImages.First(s => s != Manager(c).RunningTask.ImageShow));
				Assert.Equal(1, Results(c).NumSoundImageTaskErrors);

				// The third task is left until the sound-image timer ends, which also counts as an
				// error: 3 tasks and 2 errors.
				Call(c, "RequestNextTask");
				Call(c, "RequestSoundImageTimerOver");
				Assert.Equal(3, Results(c).NumSoundImageTasks);
				Assert.Equal(2, Results(c).NumSoundImageTaskErrors);
			}, Closes<TaskHintForm>(), Closes<SoundHintForm>(), Closes<SoundHintForm>());
		}

		[Fact]
		public void PictureClickWithoutSoundIsCountedAndExplained()
		{
			Play(c => {
				Start(c);
				// A picture click while no sound task runs is counted and opens a form titled
				// Klick auf Bild.
				ClickPicture(c, Manager(c).DisplayedImages[0]);
				Assert.Equal(1, Results(c).NumSoundImageClicksWithoutATask);
			}, Closes<TaskHintForm>(), f => { Assert.Equal("Klick auf Bild", f.Text); f.Close(); });
		}

		[Fact]
		public void BellsAreCountedAndAskedForAtTheEnd()
		{
			Play(c => {
				// With PercentNextTaskSoundImage at 0, the three requested tasks are bells; the
				// value is restored in finally because the object is the entry in the game's level
				// collection.
				c.RequestManualLevelChange(c.GameLevel.LevelParameterCollection[5]);
				var level = (LevelParameter)c.CurrentLevelParameter;
				int percent = level.PercentNextTaskSoundImage;
				level.PercentNextTaskSoundImage = 0;
				try {
					Start(c);
					for (int i = 0; i < 3; i++)
						Call(c, "RequestNextTask");
				} finally {
					level.PercentNextTaskSoundImage = percent;
				}
				// Ending the play time opens a CounterInputForm: 2 is entered, the form replies
				// "Es waren 3.", and the same button then closes it, so the result is
				// unsuccessful.
				Call(c, "RequestGameTimeOver");
				Assert.Contains("Glockentöne: 3, gezählt: 2", Field<Label>(c.GameView, "results").Text);
				var stored = CsPlayDataQuery.GetResults(3).GetNewestSavedPlayData(FmGlobalUsers.CurrentUserId, -1);
				Assert.Equal(3f, stored[6]);
				Assert.Equal(1f, stored[7]);
				Assert.False(stored.Successful);
			}, Closes<TaskHintForm>(), f => {
				Assert.IsType<CounterInputForm>(f);
				f.Controls.OfType<NumericUpDown>().Single().Value = 2;
				f.Controls.OfType<Button>().Single().PerformClick();
				Assert.Contains("Es waren 3.", f.Controls.OfType<Label>().Select(l => l.Text));
				f.Controls.OfType<Button>().Single().PerformClick();
			});
		}

		[Fact]
		public void EndOfPlayTimeShowsAndStoresTheResultAndTheNextLevel()
		{
			Play(c => {
				Start(c);
				// After four correct clicks a one-second game timer runs out; played level 2 is
				// stored as successful, and level 3 becomes current and is saved as next.
				for (int i = 0; i < 4; i++)
					Click(Buttons(c)[i], true);
				c.GameView.StartGameTimer(1);
				Wait(() => State(c) == EsGameState.AnzeigeEndergebnis, 5000);
				Assert.True(Field<Label>(c.GameView, "results").Visible);
				Assert.StartsWith("Ergebnis: geschafft", Field<Label>(c.GameView, "results").Text);
				var stored = CsPlayDataQuery.GetResults(3).GetNewestSavedPlayData(FmGlobalUsers.CurrentUserId, -1);
				Assert.True(stored.Successful);
				Assert.Equal(2, stored.Level);
				Assert.Equal(4f, stored[2]);
				Assert.Equal("3 Tierbilder", stored.Remarks);
				Assert.Equal(3, c.CurrentLevelParameter.Level);
				Assert.Equal(3, CsPlayStateQuery.FindOrCreateNewPlayState(3, FmGlobalUsers.CurrentUserId, 0).NextLevel);
			}, Closes<TaskHintForm>());
		}

		[Fact]
		public void SetOverviewShowsAllAnimals()
		{
			// The set overview shows 8 animals in a single flow panel.
			Play(c => Field<Button>(c.GameView, "buttonTiere").PerformClick(),
				f => { Assert.Equal(8, f.Controls.OfType<FlowLayoutPanel>().Single().Controls.Count); f.Close(); });
		}

		[Fact]
		public void HelpShowsTheHelpBoardAndReturnsToTheLevel()
		{
			Play(c => {
				// Help switches to a board of 4 pictures and 15 buttons, then returns within 20
				// seconds to the level's 3 pictures and 12 buttons.
				Field<Button>(c.GameView, "buttonHilfe").PerformClick();
				Assert.Equal(4, Pictures(c).Count);
				Assert.Equal(15, Buttons(c).Count);
				Wait(() => Pictures(c).Count == 3, 20000);
				Assert.Equal(12, Buttons(c).Count);
			});
		}

		[Fact]
		public void EndAsksWhileRunningAndClosesOnYes()
		{
			Play(c => {
				Start(c);
				// While the game runs, End asks first: the No answer keeps the view, and the Yes
				// answer on the second press closes it.
				Field<Button>(c.GameView, "buttonEnd").PerformClick();
				Assert.True(c.GameView.Visible);
				Field<Button>(c.GameView, "buttonEnd").PerformClick();
				Assert.False(c.GameView.Visible);
			}, Closes<TaskHintForm>(), f => f.DialogResult = DialogResult.No, f => f.DialogResult = DialogResult.Yes);
		}

		[Fact]
		public void RulesPointsForClicksReactionTimeAndBells()
		{
			// Level factor 1, standard duration, sound and bell tasks, 4 pictures.
			var r = new GameResults(240, 240, 5, 1f, true, true, 4);
			r.NumberButtonClicked(true, 5, false);   // 8
			r.NumberButtonClicked(true, 25, false);  // 13: from up to 20 to above 20
			r.NumberButtonClicked(true, 30, true);   // 8, and 8 more for a sum
			r.SoundImageTaskFinished(true, 1000);    // 9 * 4 for the task, (2800 - 1000) / 60 * 4 = 120 for the speed
			r.BellsoundPlayed();
			r.BellsoundPlayed();
			r.BellsoundsAsked(2);                    // 100 a bell
			// 37 is 8 + 13 + 8 + 8 from the clicks, 156 is 36 + 120 from the sound task, and 200
			// is two bells at 100 each.
			Assert.Equal(37 + 156 + 200, r.Points);
			Assert.True(r.Success);
			// Answering 3 for 2 bells gives a difference of 1; the bell points drop out, the rest
			// is cut to 70 percent, and the result is a failure.
			r.BellsoundsAsked(3);
			Assert.Equal(1, r.BellSoundInputDifference);
			Assert.Equal((int)((37 + 156) * 0.7), r.Points);
			Assert.False(r.Success);
		}

		[Fact]
		public void RuleATaskWithoutItsAnimalShownIsRightOnlyWithoutAClick()
		{
			var animal = new SoundImage("Hund", "Hund.png", "Hund.wav");
			var task = new SoundImageTask { ImageSound = animal };
			// Without ImageShow the right answer is no click (null); once the animal is shown,
			// only clicking it is right.
			Assert.True(task.IsCorrectAnswer(null));
			Assert.False(task.IsCorrectAnswer(animal));
			task.ImageShow = animal;
			Assert.True(task.IsCorrectAnswer(animal));
			Assert.False(task.IsCorrectAnswer(null));
		}

		[Fact]
		public void TaskSoundPlaysOnlyOnTheGivenChannel()
		{
			TestData.StartProgram();
			// Stille.wav from the game's Speech folder is played on SoundEffect1 after the default
			// channel was stopped, and the default channel must stay silent.
			string wav = System.IO.Path.Combine(CsGameDefinitionPath.GetSystemGameDataPath(CsGameDefinitionCollection.Find(3)), "Speech", "Stille.wav");
			FmAudioPlayer.Stop(EFmAudioChannel.Default);
			new SoundImageTask { ImageSound = new SoundImage("Hund", "Hund.png", wav) }.PlaySound(EFmAudioChannel.SoundEffect1);
			Assert.False(FmAudioPlayer.IsPlaying(FmStandardAudioChannel.Get(EFmAudioChannel.Default)));
		}
	}
}
