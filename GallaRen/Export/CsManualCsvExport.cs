/*
 * Appends one line per call to a CSV file in the user's Personal (documents) folder, named after
 * the game. The first two columns are always the current date/time and the current user's name,
 * followed by the caller's entries in order. The header line is written only when the file did not
 * exist before the call. Open errors are retried, and failures are logged and rethrown wrapped
 * with the file path.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using GallaRen.Data;
using LorroMex.Helper;

namespace GallaRen.Export
{
	public class CsManualCsvExport
	{
		public static void Export(string gameName, params CsExportEntry[] items)
		{
			CsExportEntry dateEntry = new CsExportEntry("Datum/Uhrzeit", DateTime.Now.ToShortDateShortTimeString());
			CsExportEntry userEntry = new CsExportEntry("Anwender", FmGlobalUsers.CurrentUser.Name);
			// Two extra slots hold the fixed date and user entries ahead of the caller's items.
			CsExportEntry[] allItems = new CsExportEntry[items.Length + 2];
			allItems[0] = dateEntry;
			allItems[1] = userEntry;
			for (int i=0; i<items.Length; i++) {
				allItems[i + 2] = items[i];
			}
			string filePath = GetExportFileName(gameName);
			// Checked before opening, because opening in append mode creates the file; an existing
			// file with other columns gets no new header.
			bool isNewFile = !File.Exists(filePath);
			try {
				StreamWriter writer = null;
				FileIO.RepeatOnIoException(() => writer = new StreamWriter(filePath, true, Encoding.Default));
				// The using block closes the writer even when writing throws.
				using (writer) {
					if (isNewFile) {
						WriteHeader(writer, allItems);
					}
					WriteLine(writer, allItems);
				}
			} catch (Exception exc) {
				string msg = string.Format("Kann die Datei {0} nicht erzeugen!", filePath);
				FmExceptionHandling.LogException(exc, msg);
				throw new Exception(msg, exc);
			}
		}

		private static void WriteLine(StreamWriter writer, CsExportEntry[] items)
		{
			string line = string.Empty;
			foreach (CsExportEntry entry in items) {
				line = line.Append(";", entry.Value.ToString());
			}
			writer.WriteLine(line);
		}

		private static void WriteHeader(StreamWriter writer, CsExportEntry[] items)
		{
			string headerLine = string.Empty;
			foreach (CsExportEntry entry in items) {
				headerLine = headerLine.Append(";", entry.Header);
			}
			writer.WriteLine(headerLine);
		}

		public static string GetExportFileName(string gameName)
		{
			// Invalid path characters are removed from the game name so it can serve as a file
			// name.
			return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), string.Format("{0}.csv", gameName.RemoveInvalidPathChars()));
		}
	}

	
}
