using System;
using System.Threading;

namespace LorroMex.Helper
{
	/// <summary>
	/// Führt eine Aktion in einem eigenen Thread mit Zeitbegrenzung aus.
	/// </summary>
	public static class FmMultithreading
	{
		/// <summary>
		/// true, wenn die Aktion innerhalb von timeoutMs ohne Ausnahme fertig wurde; eine Ausnahme
		/// der Aktion kommt in exception zurück.
		/// </summary>
		public static bool RunWithTimeout(Action action, int timeoutMs, out Exception exception)
		{
			Exception error = null;
			var thread = new Thread(() => { try { action(); } catch (Exception ex) { error = ex; } }) { IsBackground = true };
			thread.Start();
			bool finished = thread.Join(timeoutMs);
			exception = error;
			return finished && error == null;
		}
	}
}
