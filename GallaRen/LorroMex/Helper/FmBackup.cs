/*
 * Copies a file into a backup directory under a name stamped with the current date and time, then
 * deletes earlier copies of that file whose last write time is older than a given number of days.
 * Backup and CleanOldBackupFile each catch and log their own exceptions and report failure as
 * false, so callers only see a bool. Cleanup finds the copies because the copy name and the search
 * pattern both start with the file name followed by " - ".
 */
using System;
using System.Data.OleDb;
using System.IO;

namespace LorroMex.Helper
{
    public class FmBackup
    {
        public static bool BackupFileAndCleanOldBackups(string filePath, string backupDir, int numDaysToKeepFiles)
        {
            // Cleanup runs only after a successful copy, so a failed backup does not also remove
            // the older ones.
            if(!Backup(filePath, backupDir))
                return false;

            return CleanOldBackupFile(filePath, backupDir, numDaysToKeepFiles);
        }

        public static bool Backup(string filePath, string backupDir)
        {
            try
            {
                if (!Directory.Exists(backupDir))
                    Directory.CreateDirectory(backupDir);
                string backupFile = CreateBackupFileName(filePath, backupDir, DateTime.Now);
                FileIO.CopyFile(filePath, backupFile);
                // The copy keeps the source's write time; the backup's age counts from now.
                File.SetLastWriteTime(backupFile, DateTime.Now);

                return true;
            }
            catch (Exception ex)
            {
                FmExceptionHandling.LogException(ex, "Fehler bei der Datensicherung");
            }
            return false;
        }

        public static bool CleanOldBackupFile(string filePath, string backupDir, int numDaysToKeepFiles)
        {
            try
            {

                string pattern = CreateBackupFileSearchPattern(filePath);

                foreach (String file in Directory.GetFiles(backupDir, pattern))
                {
                    // Age comes from the last write time, which Backup sets to the backup time.
                    // Zero days removes everything older than now, including the backup just made.
                    if (File.GetLastWriteTime(file) < DateTime.Now.AddDays(-numDaysToKeepFiles))
                    {
                        FileIO.DeleteFile(file);
                    }
                }


                return true;
            }
            catch (Exception ex)
            {
                FmExceptionHandling.LogException(ex, "Fehler beim Löschen der alten Sicherungen");
            }

            return false;
        }


        private static string CreateBackupFileName(string orgFilePath, string backupDir, DateTime backupDate)
        {
            return Path.Combine(backupDir, String.Format(
                "{0} - {1}.{2}.{3} - {4}.{5}",
                    Path.GetFileName(orgFilePath),
                    backupDate.Year,
                    backupDate.Month.ToString("d2"),
                    backupDate.Day.ToString("d2"),
                    backupDate.Hour.ToString("d2"),
                    backupDate.Minute.ToString("d2")));
        }

        private static string CreateBackupFileSearchPattern(string filePath)
        {
            // Every name built by CreateBackupFileName for this file starts with the file name
            // followed by " - ", so this pattern matches each of them.
            return Path.GetFileName(filePath) + " - *";
        }
    }
}
