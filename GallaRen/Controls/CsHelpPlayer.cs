/*
 * Plays help segments in order by polling every 100 ms. On each tick, Next waits until the current
 * step reports done, then starts the next step, moving across segments until all are used up and
 * Stop runs.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using LorroMex.Sound;

namespace GallaRen.Controls
{
	/// <summary>
	/// Spielt die Abschnitte der gesprochenen Hilfe eines Fensters nacheinander ab.
	/// </summary>
	public class CsHelpPlayer
	{
		private readonly List<CsHelpSegment> segments = new List<CsHelpSegment>();
		private readonly Timer timer = new Timer { Interval = 100 };
		private int segmentIndex, stepIndex;
		private CsHelpSegment.Step step;

		public bool IsRunning
		{
			get { return timer.Enabled; }
		}

		public CsHelpPlayer()
		{
			timer.Tick += (sender, e) => Next();
		}

		public void Add(CsHelpSegment segment)
		{
			segments.Add(segment);
		}

		/// <summary>
		/// Hält die Hilfe an und leert sie.
		/// </summary>
		public void Clear()
		{
			Stop();
			segments.Clear();
		}

		public void Start()
		{
			segmentIndex = stepIndex = 0;
			step = null;
			timer.Start();
		}

		public void Stop()
		{
			// The audio queue is stopped only while the player is running, so stopping an idle
			// player leaves other sounds playing.
			if (timer.Enabled)
				FmAudioQueue.Stop();
			timer.Stop();
			segments.ForEach(s => s.HidePointer());
		}

		private void Next()
		{
			// A step without IsDone counts as finished at the next tick.
			if (step != null && step.IsDone != null && !step.IsDone())
				return;
			// Skips segments whose steps have all run, including empty segments.
			while (segmentIndex < segments.Count && stepIndex >= segments[segmentIndex].Steps.Count) {
				segmentIndex++;
				stepIndex = 0;
			}
			if (segmentIndex >= segments.Count) {
				Stop();
				return;
			}
			step = segments[segmentIndex].Steps[stepIndex++];
			step.Start();
		}
	}
}
