using System;

namespace LorroMex.Helper
{
	/// <summary>
	/// Protokolliert eine Ausnahme mit einer Beschreibung; die Ausnahme wird nicht weitergeworfen.
	/// </summary>
	public static class FmExceptionHandling
	{
		public static void LogException(Exception ex, string description)
		{
			FmLogging.Write(description + Environment.NewLine + ex);
		}
	}
}
