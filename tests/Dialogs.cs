using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using Xunit;

namespace LorroMex.Tests
{
	/// <summary>
	/// Answers the modal dialogs that an action opens, in the order they open, from a timer; a
	/// dialog beyond the answers is closed and fails the test.
	/// </summary>
	public static class Dialogs
	{
		public static void Answer(Action action, params Action<Form>[] answers)
		{
			var queue = new Queue<Action<Form>>(answers);
			var seen = new HashSet<Form>();
			Exception error = null;
			using (var timer = new Timer { Interval = 50 }) {
				timer.Tick += (sender, e) => {
					Form top = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible && !seen.Contains(f));
					if (top == null)
						return;
					seen.Add(top);
					Action<Form> answer = queue.Count > 0 ? queue.Dequeue() : f => throw new Exception("unexpected dialog " + f.Text);
					top.BeginInvoke(new Action(() => {
						try { answer(top); } catch (Exception ex) { error = error ?? ex; top.Close(); }
					}));
				};
				timer.Start();
				action();
			}
			if (error != null)
				ExceptionDispatchInfo.Capture(error).Throw();
			Assert.Empty(queue);
		}

		public static T Find<T>(this Form form, string name) where T : Control
		{
			return (T)form.Controls.Find(name, true).Single();
		}

		public static void Press(this Form form, string name)
		{
			form.Find<Button>(name).PerformClick();
		}

		public static void Type(this Form form, string name, string text)
		{
			form.Find<Control>(name).Text = text;
		}
	}
}
