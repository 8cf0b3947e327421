/*
 * Script action contract with start, stop and dispose, plus an integer start delay and duration.
 */
namespace LorroMex.Script
{
	public interface IsScriptAction
	{
		void Start();
		void Stop();
		int GetDelayBeforeStart();
		int Duration { get; }
		void Dispose();
    }
}
