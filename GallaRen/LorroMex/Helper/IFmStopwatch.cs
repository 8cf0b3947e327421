/*
 * Stopwatch contract to start, stop, pause, resume and reset timing and report elapsed time, with
 * Running and Pausing exposed as settable flags.
 */
using System;
using LorroMex.Helper;

namespace LorroMex.Helper
{
	public interface IFmStopwatch
	{
		TimeSpan ElapsedTime { get; }
		bool Pausing { get; set; }
		bool Running { get; set; }
		void Check();
		void Dispose();
		void Reset();
		void Resume();
		void Start();
		void StartIfNotRunning();
		void StartWithoutReset();
		TimeSpan Stop();
		void GlobalPause();
	}
}
