/*
 * Writes each message with a timestamp to standard error. When LogfilePath is set, it also appends
 * the line to that file and creates the directory first.
 */
using System;
using System.IO;

namespace LorroMex.Helper
{
	/// <summary>
	/// Schreibt Meldungen in die Logdatei (LogfilePath) und auf die Konsole.
	/// </summary>
	public static class FmLogging
	{
		private static readonly object lockObject = new object();

		public static string LogfilePath { get; set; }

		public static void Write(string text)
		{
			string line = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + text;
			Console.Error.WriteLine(line);
			// With no log file configured, only the console line is written.
			if (string.IsNullOrEmpty(LogfilePath))
				return;
			// The shared lock serializes appends from different threads, so lines do not
			// interleave.
			lock (lockObject) {
				try {
					Directory.CreateDirectory(Path.GetDirectoryName(LogfilePath));
					File.AppendAllText(LogfilePath, line + Environment.NewLine);
				} catch (IOException) {
				} catch (UnauthorizedAccessException) {
				}
			}
		}

		/// <summary>
		/// Plain messages pass through unformatted, so braces in a message without arguments do not
		/// cause a FormatException.
		/// </summary>
		public static void WriteLine(string format, params object[] args)
		{
			Write(args.Length == 0 ? format : string.Format(format, args));
		}
	}
}
