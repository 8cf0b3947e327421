/*
 * Writes a game's play results as semicolon-separated CSV. The file overload builds the file name
 * from the game and user, opens the file with retries on IO errors, and writes a header only when
 * not appending. All results for the game are loaded by its id, then filtered per row with
 * CheckUser. Each row holds user name, date, time, level, success as "ja"/"nein", one rounded
 * value per result description in header order, and the remark. Failures while opening or writing
 * are logged and rethrown wrapped, with the file path in the message.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using GallaRen.Config;
using GallaRen.Controls;
using GallaRen.Data;
using LorroMex.Helper;
using LorroMex.Sound;


namespace GallaRen.Export
{
	public class CsCsvExportLogic
	{
		public static void Export(string directory, CsGameDefinition gameDef, string userId, bool appendFile)
		{
			string filePath = Path.Combine(directory, GetExportFileName(gameDef, userId));
			try {
				StreamWriter writer = null;
				// The lambda assigns the outer writer, so after RepeatOnIoException returns it
				// holds the opened stream; Encoding.Default uses the system ANSI code page.
				FileIO.RepeatOnIoException(() => writer = new StreamWriter(filePath, appendFile, Encoding.Default));
				try {
					// A header is written only when the file is not being appended to, so appended
					// data repeats no header line.
					Export(writer, gameDef, userId, !appendFile);
				} finally {
					// The finally block closes the file even if writing fails.
					writer.Dispose();
				}
			} catch (Exception exc) {
				string msg = string.Format("Kann die Datei {0} nicht erzeugen!", filePath);
				FmExceptionHandling.LogException(exc, msg);
				throw new Exception(msg, exc);
			}
		}

		public static void Export(StreamWriter writer, CsGameDefinition gameDef, bool writeHeader)
		{
			Export(writer, gameDef, null, writeHeader);
		}

		public static void Export(StreamWriter writer, CsGameDefinition gameDef, string userId, bool writeHeader)
		{
			// Results for all users are fetched here; WriteAllRows drops rows whose user does not
			// match.
			CsPlayDataCollectionBase data = CsPlayDataQuery.GetResults(gameDef.Id);
			Export(writer, data, gameDef, userId, writeHeader);
		}

		public static void Export(StreamWriter writer, CsPlayDataCollectionBase data, CsGameDefinition gameDef, string userId, bool writeHeader)
		{
			if (writeHeader) {
				WriteHeader(writer, gameDef);
			}
			WriteAllRows(writer, data, gameDef, userId);
		}


		/// <summary>
		/// Gibt den Dateinamen, der exportiert wird, zurück.
		/// </summary>
		public static string GetExportFileName(CsGameDefinition gameDef)
		{
			return GetExportFileName(gameDef, null);
		}

		public static string GetExportFileName(CsGameDefinition gameDef, string userId)
		{
			string userName = null;
			string gameName = gameDef.DisplayName.RemoveInvalidPathChars();
			if (userId != null) {
				userName = FmGlobalUsers.GetUser(userId);
				userName = userName.RemoveInvalidPathChars();
			}
			// Example: with a user the name is "<AppKuerzel>-<user>-<game>.csv", without one
			// "<AppKuerzel>-<game>.csv".
			return userId != null ? string.Format("{0}-{1}-{2}.csv", LorroMex.AppConfig.AppKuerzel, userName, gameName) : string.Format("{0}-{1}.csv", LorroMex.AppConfig.AppKuerzel, gameName);
		}

		private static void WriteHeader(StreamWriter writer, CsGameDefinition gameDef)
		{
			writer.Write("Anwender;Datum;Uhrzeit;Level;Erfolgreich");
			// Columns follow ResultsDescriptions order, which WriteRow uses as well, so headers
			// and values line up.
			for (int i = 0; i < gameDef.ResultsDescriptions.Count; i++) {
				CsResultDescription desc = gameDef.ResultsDescriptions[i];
				writer.Write(";");
				writer.Write(desc.Name);
			}
			writer.Write(";Bemerkung");
			writer.WriteLine();
		}

		private static void WriteAllRows(StreamWriter writer, CsPlayDataCollectionBase data, CsGameDefinition gameDef, string userId)
		{
			foreach (CsPlayDataBase play in data) {
				if (play.CheckUser(userId)) {
					WriteRow(writer, play, gameDef);
				}
			}
		}

		private static void WriteRow(StreamWriter writer, CsPlayDataBase entry, CsGameDefinition gameDef)
		{
			CsUser user = FmGlobalUsers.GetUserObject(entry.UserID);
			if (user != null) {
				writer.Write(user.Name);
			} else {
				// An unknown user id still writes an empty cell, keeping the columns aligned.
				writer.Write("");
			}
			// Short date and time strings follow the current culture's format.
			writer.Write(";" + entry.Date.ToShortDateString());
			writer.Write(";" + entry.Date.ToShortTimeString());
			// The stored level is shown one higher and rounded to one digit: FloatLevel 2.46 gives
			// 3.5.
			writer.Write(";" + Math.Round(entry.FloatLevel + 1, 1));
			if (entry.Successful)
				writer.Write(";ja");
			else
				writer.Write(";nein");

			for (int i = 0; i < gameDef.ResultsDescriptions.Count; i++) {
				CsResultDescription desc = gameDef.ResultsDescriptions[i];
				// Each value is rounded to the digit count of its description; GetStatisticValue
				// takes the description's Index, not the loop position.
				writer.Write(";" + Math.Round(entry.GetStatisticValue(desc.Index), desc.NumDigits));
			}

			// A remark with a semicolon, quote or line break is quoted (inner quotes doubled), so it
			// stays one cell.
			string remarks = entry.Remarks ?? string.Empty;
			if (remarks.IndexOfAny(new char[] { ';', '"', '\r', '\n' }) >= 0)
				remarks = "\"" + remarks.Replace("\"", "\"\"") + "\"";
			writer.Write(";" + remarks);
			writer.WriteLine();
		}
	}
}
