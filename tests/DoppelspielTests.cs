using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GallaRen.Config;
using GallaRen.Data;
using GallaRen.Interfaces;
using LorroMex.Helper;
using Xunit;

namespace LorroMex.Tests
{
	/// <summary>
	/// Doppelspiel (003) as the main window runs it: the plug-in is loaded through its definition, the
	/// game is created and run; the steps run inside the shown view and drive its controller, and a
	/// timer answers the modal dialogs.
	/// </summary>
	public class DoppelspielTests
	{
		const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		readonly List<string> dialogs = new List<string>();
		Action<Form> answer = f => f.Close();

		static object Call(object o, string name, params object[] args)
		{
			Type t = o.GetType();
			while (t.GetMethod(name, All | BindingFlags.DeclaredOnly) == null)
				t = t.BaseType;
			return t.GetMethod(name, All | BindingFlags.DeclaredOnly).Invoke(o, args);
		}

		static object Get(object o, string name)
		{
			PropertyInfo p = o.GetType().GetProperty(name, All);
			return p != null ? p.GetValue(o) : o.GetType().GetField(name, All).GetValue(o);
		}

		/// <summary>
		/// Under the test host the program folder is the host's, so the plug-in is loaded from bin/,
		/// beside the tests, as LoadGameAssembly would load it from the program folder.
		/// </summary>
		static CsGameDefinition Definition()
		{
			CsGameDefinition def = CsGameDefinitionCollection.Find(3);
			def.LoadedAssembly = Assembly.LoadFile(Path.Combine(Path.GetDirectoryName(typeof(DoppelspielTests).Assembly.Location), def.AssemblyName));
			return def;
		}

		static Type GameType(string name)
		{
			return CsGameDefinitionIO.LoadGameAssembly(Definition()).GetType("LorroMex.Game." + name, true);
		}

		static void Wait(Func<bool> done, int ms = 5000)
		{
			for (DateTime end = DateTime.Now.AddMilliseconds(ms); !done() && DateTime.Now < end; )
				Application.DoEvents();
			Assert.True(done());
		}

		void Play(Action<object, Form> steps, int storedLevel = -1)
		{
			TestData.StartProgram();
			CsPlayState state = CsPlayStateQuery.FindOrCreateNewPlayState(3, FmGlobalUsers.CurrentUserId, 0);
			state.NextLevel = storedLevel;
			CsPlayStateQuery.Save(state);
			CsGameDefinition def = Definition();
			var game = (IGame)Activator.CreateInstance(CsGameDefinitionIO.LoadGameAssembly(def).GetType(def.GameClassName, true), def);
			var view = (Form)Get(game, "GameView");
			Exception error = null;
			var closer = new Timer { Interval = 100 };
			closer.Tick += delegate {
				foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f != view && f.Modal).ToList()) {
					dialogs.Add(f.GetType().Name);
					try { answer(f); } catch (Exception ex) { error = ex; f.Close(); }
				}
			};
			view.Shown += delegate {
				view.BeginInvoke((MethodInvoker)delegate {
					closer.Start();
					try { steps(game, view); } catch (Exception ex) { error = ex; }
					if (!view.IsDisposed)
						view.Close();
				});
			};
			game.Run();
			closer.Dispose();
			if (error != null)
				throw new Exception("Im Spiel: " + error.Message, error);
		}

		static object Results(object game) { return Get(game, "gameResults"); }
		static IList Buttons(Form view) { return (IList)Get(view, "numberButtons"); }
		static List<Label> Pictures(Form view) { return ((Control)Get(view, "panelBilder")).Controls.OfType<Label>().ToList(); }
		static string State(object game) { return Get(game, "gameState").ToString(); }

		/// <summary>
		/// A mouse button released over a number button, as the view receives it.
		/// </summary>
		static void Click(Control button, MouseButtons mouse)
		{
			typeof(Control).GetMethod("OnMouseUp", All).Invoke(button, new object[] { new MouseEventArgs(mouse, 1, 5, 5, 0) });
		}

		static MouseButtons Right(Control b, bool correct) { return ((int)Get(b, "Number") <= 20) == correct ? MouseButtons.Left : MouseButtons.Right; }

		static void ClickPicture(Form view, object soundImage)
		{
			typeof(Control).GetMethod("OnClick", All).Invoke(Pictures(view).First(l => l.Text == (string)Get(soundImage, "Name")), new object[] { EventArgs.Empty });
		}

		void Start(object game)
		{
			Call(game, "RequestStartButtonClicked");
			Assert.Equal("Running", State(game));
			Assert.Contains("TaskHintForm", dialogs);
		}

		[Fact]
		public void OpensWithTheBoardOfTheStoredLevel()
		{
			Play((game, view) => {
				Assert.Equal(5, ((FmLevelParameter)Get(game, "CurrentLevelParameter")).Level);
				Assert.Equal(3, Pictures(view).Count);
				Assert.Equal(15, Buttons(view).Count);
				Assert.True(((Control)Get(view, "buttonStart")).Enabled);
			}, 5);
		}

		[Fact]
		public void StartShowsTheTaskHintAndRunsClockAndTaskTimer()
		{
			Play((game, view) => {
				Start(game);
				Assert.True((bool)Get(Get(view, "stoppuhr"), "Running"));
				Assert.True(((Timer)Get(view, "timerNextTask")).Enabled);
				Assert.False(((Control)Get(view, "buttonStart")).Enabled);
			});
		}

		[Fact]
		public void NumberButtonsAreJudgedByMouseButtonAndReplaced()
		{
			Play((game, view) => {
				Start(game);
				var first = (Control)Buttons(view)[0];
				Click(first, Right(first, true));
				Assert.Equal(1, Get(Results(game), "NumNumberButtonClickSuccess"));
				Wait(() => first.IsDisposed);
				Assert.Equal(12, Buttons(view).Count);
				for (int i = 0; i < 3; i++) {
					var b = (Control)Buttons(view)[0];
					Click(b, Right(b, false));
					Application.DoEvents();
				}
				Assert.Equal(3, Get(Results(game), "NumNumberButtonClickErrors"));
				Assert.Equal(new[] { "TaskHintForm", "ClickHintForm" }, dialogs);
			});
		}

		[Fact]
		public void AnimalSoundTasksAreAnsweredByPictureClicksOrTimeout()
		{
			Play((game, view) => {
				Start(game);
				object manager = Get(game, "soundImageManager");
				Call(game, "RequestNextTask");
				Assert.True(((Timer)Get(view, "timerSoundImage")).Enabled);
				ClickPicture(view, Get(Get(manager, "RunningTask"), "ImageShow"));
				Assert.Equal(1, Get(Results(game), "NumSoundImageTaskSuccess"));
				Assert.False(((Timer)Get(view, "timerSoundImage")).Enabled);

				Call(game, "RequestNextTask");
				object shown = Get(Get(manager, "RunningTask"), "ImageShow");
				ClickPicture(view, ((IEnumerable)Get(manager, "DisplayedImages")).Cast<object>().First(s => s != shown));
				Assert.Equal(1, Get(Results(game), "NumSoundImageTaskErrors"));
				Assert.Equal("SoundHintForm", dialogs.Last());

				Call(game, "RequestNextTask");
				Call(game, "RequestSoundImageTimerOver");
				Assert.Equal(3, Get(Results(game), "NumSoundImageTasks"));
				Assert.Equal(2, Get(Results(game), "NumSoundImageTaskErrors"));
				Assert.Equal(3, dialogs.Count);
			});
		}

		[Fact]
		public void PictureClickWithoutSoundIsCountedAndExplained()
		{
			Play((game, view) => {
				Start(game);
				ClickPicture(view, ((IEnumerable)Get(Get(game, "soundImageManager"), "DisplayedImages")).Cast<object>().First());
				Assert.Equal(1, Get(Results(game), "NumSoundImageClicksWithoutATask"));
				Assert.Equal("CsPopupDlg", dialogs.Last());
			});
		}

		[Fact]
		public void BellsAreCountedAndAskedForAtTheEnd()
		{
			Play((game, view) => {
				Call(game, "RequestManualLevelChange", ((IList)Get(Get(game, "GameLevel"), "LevelParameterCollection"))[5]);
				var level = Get(game, "CurrentLevelParameter");
				var percent = Get(level, "PercentNextTaskSoundImage");
				level.GetType().GetProperty("PercentNextTaskSoundImage").SetValue(level, 0);
				try {
					Start(game);
					for (int i = 0; i < 3; i++)
						Call(game, "RequestNextTask");
				} finally {
					level.GetType().GetProperty("PercentNextTaskSoundImage").SetValue(level, percent);
				}
				answer = f => {
					if (f.GetType().Name == "CounterInputForm") {
						f.Controls.OfType<NumericUpDown>().First().Value = 2;
						f.Controls.OfType<Button>().First().PerformClick();
						Assert.Contains("Es waren 3.", f.Controls.OfType<Label>().Select(l => l.Text));
					}
					f.Close();
				};
				Call(game, "RequestGameTimeOver");
				Assert.Equal("CounterInputForm", dialogs.Last());
				Assert.Contains("Glockentöne: 3, gezählt: 2", ((Control)Get(view, "results")).Text);
				var stored = CsPlayDataQuery.GetResults(3).GetNewestSavedPlayData(FmGlobalUsers.CurrentUserId, -1);
				Assert.Equal(1f, stored[7]);
				Assert.False(stored.Successful);
			});
		}

		[Fact]
		public void EndOfPlayTimeShowsAndStoresTheResultAndTheNextLevel()
		{
			Play((game, view) => {
				Start(game);
				for (int i = 0; i < 4; i++) {
					var b = (Control)Buttons(view)[i];
					Click(b, Right(b, true));
				}
				Call(view, "StartGameTimer", 1);
				Wait(() => State(game) == "AnzeigeEndergebnis");
				Assert.True(((Control)Get(view, "results")).Visible);
				Assert.Contains("geschafft", ((Control)Get(view, "results")).Text);
				var stored = CsPlayDataQuery.GetResults(3).GetNewestSavedPlayData(FmGlobalUsers.CurrentUserId, -1);
				Assert.True(stored.Successful);
				Assert.Equal(2, stored.Level);
				Assert.Equal(4f, stored[2]);
				Assert.Equal("3 Tierbilder", stored.Remarks);
				Assert.Equal(3, CsPlayStateQuery.FindOrCreateNewPlayState(3, FmGlobalUsers.CurrentUserId, 0).NextLevel);
				Assert.Equal(3, ((FmLevelParameter)Get(game, "CurrentLevelParameter")).Level);
			});
		}

		[Fact]
		public void SetOverviewShowsAllAnimals()
		{
			Play((game, view) => {
				int shown = 0;
				answer = f => {
					shown = f.Controls.OfType<FlowLayoutPanel>().Single().Controls.Count;
					f.Close();
				};
				((Button)Get(view, "buttonTiere")).PerformClick();
				Assert.Equal(new[] { "SoundSetOverviewForm" }, dialogs);
				Assert.Equal(8, shown);
			});
		}

		[Fact]
		public void HelpShowsTheHelpBoardAndReturnsToTheLevel()
		{
			Play((game, view) => {
				((Button)Get(view, "buttonHilfe")).PerformClick();
				Assert.Equal(4, Pictures(view).Count);
				Assert.Equal(15, Buttons(view).Count);
				Wait(() => Pictures(view).Count == 3, 20000);
				Assert.Equal(12, Buttons(view).Count);
			});
		}

		[Fact]
		public void EndAsksWhileRunningAndClosesOnYes()
		{
			Play((game, view) => {
				Start(game);
				answer = f => f.DialogResult = DialogResult.No;
				((Button)Get(view, "buttonEnd")).PerformClick();
				Assert.False(view.IsDisposed);
				Assert.Equal("Running", State(game));
				answer = f => f.DialogResult = DialogResult.Yes;
				((Button)Get(view, "buttonEnd")).PerformClick();
				Assert.True(view.IsDisposed || !view.Visible);
				Assert.Equal(3, dialogs.Count);
			});
		}

		[Fact]
		public void RulesPointsForClicksReactionTimeAndBells()
		{
			TestData.StartProgram();
			// Level factor 1, standard duration, sound and bell tasks, 4 pictures.
			object r = Activator.CreateInstance(GameType("GameResults"), 240, 240, 5, 1f, true, true, 4);
			Call(r, "NumberButtonClicked", true, 5, false);   // 8
			Call(r, "NumberButtonClicked", true, 25, false);  // 13: changed between up to 20 and above
			Call(r, "NumberButtonClicked", true, 30, true);   // 8 + 8 for a sum
			Call(r, "SoundImageTaskFinished", true, 1000);    // 9 * 4 + (1800 / 60) * 4 = 156
			Call(r, "BellsoundPlayed");
			Call(r, "BellsoundPlayed");
			Call(r, "BellsoundsAsked", 2);                    // 200
			Assert.Equal(37 + 156 + 200, Get(r, "Points"));
			Assert.True((bool)Get(r, "Success"));
			Call(r, "BellsoundsAsked", 3);
			Assert.Equal(1, Get(r, "BellSoundInputDifference"));
			Assert.Equal((int)((37 + 156) * 0.7), Get(r, "Points"));
			Assert.False((bool)Get(r, "Success"));
		}

		[Fact]
		public void RuleATaskWithoutItsAnimalShownIsRightOnlyWithoutAClick()
		{
			TestData.StartProgram();
			object animal = Activator.CreateInstance(GameType("SoundImage"), "Hund", "Hund.png", "Hund.wav");
			object task = Activator.CreateInstance(GameType("SoundImageTask"));
			Call(task, "set_ImageSound", animal);
			Assert.True((bool)Call(task, "IsCorrectAnswer", new object[] { null }));
			Assert.False((bool)Call(task, "IsCorrectAnswer", animal));
			Call(task, "set_ImageShow", animal);
			Assert.True((bool)Call(task, "IsCorrectAnswer", animal));
			Assert.False((bool)Call(task, "IsCorrectAnswer", new object[] { null }));
		}
	}
}
