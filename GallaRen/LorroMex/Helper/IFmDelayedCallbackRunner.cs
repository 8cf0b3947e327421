/*
 * Contract to run a list of delayed callbacks, with an optional thread name, and to stop them.
 */
using System.Collections.Generic;


namespace LorroMex.Helper
{
	public interface IFmDelayedCallbackRunner
	{
		void Run(List<FmDelayedCallback> callbacks, string threadName = null);
		void Stop();
	}
}
