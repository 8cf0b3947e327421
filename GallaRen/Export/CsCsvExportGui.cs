/*
 * Lets the user export a game's play data to CSV: a folder dialog picks the directory, which is
 * remembered in the application config, the logic layer writes the file, then a hint sound and a
 * message confirm success. Any export error is shown to the user as a message instead of being
 * thrown.
 */
using System;
using System.IO;
using System.Windows.Forms;
using GallaRen.Config;
using GallaRen.Controls;
using GallaRen.Data;
using LorroMex.Helper;
using LorroMex.Sound;


namespace GallaRen.Export
{
	public class CsCsvExportGui
	{
		public static void Export(CsGameDefinition gameDef, string userId)
		{
			string directory = GetExportDirectory();
			// Cancelling the dialog ends the export without a message.
			if (directory == null) return;
			try {
				// false makes the export overwrite any existing file and write a header.
				CsCsvExportLogic.Export(directory, gameDef, userId, false);
				FmCommonAudioClips.Enqueue(EsCommonAudioClips.Hinweis);
				CsMessageDlg.Show("Export", string.Format("Die Daten wurden nach '{0}' exportiert", directory));
			} catch (Exception exc) {
				CsMessageDlg.Show("Export", exc.Message);
			}
		}

		private static string GetExportDirectory()
		{
			FolderBrowserDialog folderDialog = new FolderBrowserDialog();
			folderDialog.Description = "Das Exportverzeichnis auswählen";
			// The last folder is preselected only if it still exists.
			if (Directory.Exists(CsApplicationConfig.Data.LastCsvExportDirectory)) {
				folderDialog.SelectedPath = CsApplicationConfig.Data.LastCsvExportDirectory;
			}
			if (folderDialog.ShowDialog() != DialogResult.OK) return null;
			// The choice is saved before exporting, so it is remembered even if the export then
			// fails.
			CsApplicationConfig.Data.LastCsvExportDirectory = folderDialog.SelectedPath;
			CsApplicationConfig.Data.Save();
			return folderDialog.SelectedPath;
		}
	}
}
