/*
 * A label that shows itself on FadeOut and hides again when its WinForms timer ticks.
 */
using System.Windows.Forms;

namespace GallaRen.Controls
{
	/// <summary>
	/// Ein Hinweistext, der nach FadeOutTime Millisekunden wieder verschwindet.
	/// </summary>
	public class CsFadingLabel : Label
	{
		private readonly Timer timer = new Timer();

		public int FadeOutTime { get; set; } = 1000;

		public CsFadingLabel()
		{
			timer.Tick += (sender, e) => { timer.Stop(); Visible = false; };
		}

		public void FadeOut()
		{
			Visible = true;
			// Stopping first restarts the countdown when FadeOut is called again. The interval is
			// kept at 1 or more because the timer rejects zero or negative values.
			timer.Stop();
			timer.Interval = System.Math.Max(1, FadeOutTime);
			timer.Start();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				timer.Dispose();
			base.Dispose(disposing);
		}
	}
}
