/*
 * Static file and directory helpers over System.IO, plus a retry loop for plain IOExceptions. Copy
 * and move clear the read-only flag on the destination before and after the operation. This lets
 * write-protected targets be overwritten and the results stay overwritable. Error handling differs
 * per method. Some log and return false or an empty string. Some log and rethrow, or throw a new
 * Exception that wraps the cause. The file-time helpers ignore every error. CopyDirectory is built
 * from CreateDirectory and CopyFile, and DeleteFilesInDirectory from DeleteFile and
 * DeleteDirectory.
 */
using System;
using System.IO;
using System.Collections;
using System.Threading;
using System.Windows.Forms;

namespace LorroMex.Helper
{
    //////////////////////////////////////////////////////////////////////////

    public class FileIO
    {
        //////////////////////////////////////////////////////////////////////////
        public static bool DeleteFile(string filePath)
        {
            // A missing file counts as success. Any failure is logged and reported as false rather
            // than thrown.
            try
            {
                if (!File.Exists(filePath))
                {
                    return true;
                }

                // File.Delete throws on a read-only file, so the flag is cleared first.
                ClearWriteProtection(filePath);
                File.Delete(filePath);

                return true;
            }
            catch (Exception ex)
            {
                FmLogging.WriteLine("Kann die Datei {0} nicht löschen.\n{1}", filePath, ex.Message);
                return false;
            }
        }

        //////////////////////////////////////////////////////////////////////////
        public static void ClearWriteProtection(string filePath)
        {
            try
            {
                if (!File.Exists(filePath))
                {
                    return;
                }

                FileAttributes fileAttributes = File.GetAttributes(filePath);

                if (fileAttributes == (FileAttributes)(-1))
                {
                    return;
                }

                // Only the ReadOnly bit is removed; the file's other attributes are written back
                // unchanged.
                fileAttributes &= ~FileAttributes.ReadOnly;
                File.SetAttributes(filePath, fileAttributes);
            }
            catch (Exception ex)
            {
                // Failure is only logged. Callers such as CopyFile go on, and any remaining
                // protection shows up in their next file operation.
                FmExceptionHandling.LogException(ex, string.Format("Kann Schreibschutz nicht entfernen.\n{0}", filePath));
            }
        }

        //////////////////////////////////////////////////////////////////////////
        public static bool IsFileReadOnly(string filePath)
        {
            try
            {
                // A missing file, an unreadable attribute value or any exception all yield false.
                if (!File.Exists(filePath))
                {
                    return false;
                }

                FileAttributes fileAttributes = File.GetAttributes(filePath);

                if (fileAttributes == (FileAttributes)(-1))
                {
                    return false;
                }

                return ((fileAttributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly);
            }
            catch (Exception ex)
            {
                FmExceptionHandling.LogException(ex, string.Format("Kann Schreibschutz nicht ermitteln.\n{0}", filePath));
                return false;
            }
        }

        //////////////////////////////////////////////////////////////////////////

        /// <summary>
        /// Kann der aktuell angemeldete User auf die übergebene Datei schreibend zugreifen?
        /// </summary>
        /// <returns>true, wenn kein Schreibzugriff </returns>
        public static bool IsWriteDeniedForCurrentUser(string path)
        {
            // The result is inverted: true means writing is denied. It is true when any of
            // CanModify, CanWrite or CanWriteData is false. A missing path or a failure while
            // reading rights gives false.
            if (!Directory.Exists(path) && !File.Exists(path))
            {
                return false;
            }

            try
            {
                FmUserFileAccessRights accessRights = new FmUserFileAccessRights(path);
                return (!accessRights.CanModify || !accessRights.CanWrite || !accessRights.CanWriteData);
            }
            catch (Exception)
            {
                return false;
            }
        }

        //////////////////////////////////////////////////////////////////////////
        public static string GetPermissionString(string path)
        {
            // A missing path or a failure gives an empty string instead of an exception.
            if (!Directory.Exists(path) && !File.Exists(path))
            {
                return "";
            }

            try
            {
                return new FmUserFileAccessRights(path).ToString();
            }
            catch (Exception)
            {
                return "";
            }
        }

        //////////////////////////////////////////////////////////////////////////
        public static void GetFileListRecursive(ArrayList FileList, string DirPath)
        {
            // Depth-first, so files of subdirectories are added before the directory's own files.
            // For a root holding a.txt and sub\b.txt, the list gets sub\b.txt, then a.txt.
            // Exceptions are not caught and propagate to the caller.
            string[] DirNames = Directory.GetDirectories(DirPath);

            if (DirNames != null)
            {
                for (int i = 0; i < DirNames.GetLength(0); i++)
                {
                    GetFileListRecursive(FileList, DirNames[i]);
                }
            }

            string[] FileNames = Directory.GetFiles(DirPath);
            FileList.AddRange(FileNames);
        }

        //////////////////////////////////////////////////////////////////////////
        public static void CopyFile(string Source, string Dest)
        {
            // The destination is unprotected first, so File.Copy with overwrite set can replace a
            // read-only target.
            ClearWriteProtection(Dest);
            string SourceDir = Path.GetDirectoryName(Source);

            // Source directory and source file are checked separately so the log names what is
            // missing. Both cases throw a plain Exception.
            if (!Directory.Exists(SourceDir))
            {
                FmLogging.Write(string.Format("Kann Datei nicht kopieren! Quellverzeichnis fehlt\nQuelle: {0}",
                  SourceDir));
                throw new Exception("Dateikopierfehler: Quellverzeichnis nicht vorhanden");
            }

            if (!File.Exists(Source))
            {
                FmLogging.Write(string.Format("Kann Datei nicht kopieren! Quelle fehlt\nQuelle: {0}",
                  Source));
                throw new Exception("Dateikopierfehler: Quelle nicht vorhanden");
            }

            try
            {
                File.Copy(Source, Dest, true);
            }
            catch (Exception ex)
            {
                string Msg = string.Format("Kann Datei nicht kopieren!\nQuelle: {0}\nZiel: {1}",
                  Source, Dest);
                FmExceptionHandling.LogException(ex, Msg);
                // The original exception is kept as InnerException after being logged.
                throw new Exception("Dateikopierfehler", ex);
            }

            // Cleared again because the copy can carry over the source's read-only flag.
            ClearWriteProtection(Dest);
        }

        //////////////////////////////////////////////////////////////////////////
        public static void MoveFile(string Source, string Dest)
        {
            // A missing source makes the move a silent no-op.
            if (!File.Exists(Source))
            {
                return;
            }

            ClearWriteProtection(Dest);

            try
            {
                // File.Move fails when the destination exists, so it is deleted first. DeleteFile
                // returns false instead of throwing, so a failed delete surfaces as File.Move's
                // exception. That exception is wrapped like a copy error.
                DeleteFile(Dest);
                File.Move(Source, Dest);
            }
            catch (Exception ex)
            {
                string Msg = string.Format("Kann Datei nicht verschieben!\nQuelle: {0}\nZiel {1}",
                  Source, Dest);
                FmExceptionHandling.LogException(ex, Msg);
                throw new Exception("Dateikopierfehler", ex);
            }

            ClearWriteProtection(Dest);
        }

        //////////////////////////////////////////////////////////////////////////
        public static string ExtendFileNameWithTimeStamp(string filePath)
        {
            // The underscore and sortable timestamp go in front of the extension through
            // ExtendFileName.
            return ExtendFileName(filePath, "_" + DateTime.Now.ToSortableDateTimeString());
        }

        //////////////////////////////////////////////////////////////////////////
        public static string ExtendFileName(string filePath, string additionalText)
        {
            string directory = System.IO.Path.GetDirectoryName(filePath);
            string extension = System.IO.Path.GetExtension(filePath);
            // Example: "C:\data\log.txt" with "_x" becomes "C:\data\log_x.txt". A bare file name
            // has an empty directory part, so Combine returns only the new name.
            string onlyName = System.IO.Path.GetFileNameWithoutExtension(filePath) + additionalText + extension;
            return System.IO.Path.Combine(directory, onlyName);
        }

        //////////////////////////////////////////////////////////////////////////
        public static void CreateDirectory(string Dir)
        {
            // An existing directory is a no-op. Failures are logged and rethrown with their
            // original stack.
            if (Directory.Exists(Dir))
            {
                return;
            }

            try
            {
                Directory.CreateDirectory(Dir);
            }
            catch (Exception ex)
            {
                FmExceptionHandling.LogException(ex, "Kann Verzeichnis '" + Dir + "' nicht erzeugen");
                throw;
            }
        }

        //////////////////////////////////////////////////////////////////////////
        public static void DeleteDirectory(string Dir)
        {
            if (!Directory.Exists(Dir))
            {
                return;
            }

            try
            {
                // Recursive delete. Errors are only logged, so callers cannot tell whether the
                // directory is gone.
                Directory.Delete(Dir, true);
            }
            catch (Exception ex)
            {
                FmLogging.Write("Kann Verzeichnis '" + Dir + "' nicht löschen\n" + ex.Message);
            }
        }

        //////////////////////////////////////////////////////////////////////////
        public static void DeleteFilesInDirectory(string directoryToDelete)
        {
            if (!Directory.Exists(directoryToDelete))
            {
                return;
            }

            try
            {
                // Top-level files go through DeleteFile, which clears read-only flags, and
                // subdirectories through DeleteDirectory. The directory itself is kept.
                string[] files = Directory.GetFiles(directoryToDelete);

                foreach (string file in files)
                {
                    DeleteFile(file);
                }

                string[] dirs = Directory.GetDirectories(directoryToDelete);

                foreach (string dir in dirs)
                {
                    DeleteDirectory(dir);
                }
            }
            catch (Exception ex)
            {
                FmLogging.Write("Kann Dateien im Verzeichnis '" + directoryToDelete + "' nicht löschen\n" + ex.Message);
            }
        }

        //////////////////////////////////////////////////////////////////////////
        public static void CopyDirectory(string sourceDir, string destDir, string pattern)
        {
            // Unlike DeleteDirectory, a missing source throws here.
            if (!Directory.Exists(sourceDir))
            {
                FmLogging.Write(string.Format("Kann Datei nicht kopieren! Quellverzeichnis fehlt\nQuelle: {0}",
                  sourceDir) + "\n");
                throw new Exception("Verzeichniskopierfehler: Quellverzeichnis nicht vorhanden");
            }

            // Both paths are made absolute so the source root is the prefix of the paths
            // GetFiles returns.
            sourceDir = System.IO.Path.GetFullPath(sourceDir);
            destDir = System.IO.Path.GetFullPath(destDir);

            // The destination root is created even when no file matches the pattern.
            CreateDirectory(destDir);

            // The pattern is applied in every subdirectory, and files come back with full paths
            // under sourceDir.
            string[] files = Directory.GetFiles(sourceDir, pattern, System.IO.SearchOption.AllDirectories);
            if (files == null || files.Length == 0)
            {
                // keine Sub-Verzeichnise mit gesuchten Dateien
                return;
            }

            try
            {
                foreach (string sourceFile in files)
                {
                    // Puts the path below the source root under the destination root, which keeps
                    // the relative subfolder path whether or not either root ends in a separator.
                    string destFile = System.IO.Path.Combine(destDir, sourceFile.Substring(sourceDir.Length).TrimStart(System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar));	// damit pattern greift

                    // CopyFile does not create folders, so each file's target folder is made here.
                    // Example: C:\src\a\b.txt with destination D:\dst goes to D:\dst\a\b.txt.
                    CreateDirectory(System.IO.Path.GetDirectoryName(destFile));
                    CopyFile(sourceFile, destFile);
                }
            }
            catch (Exception ex)
            {
                FmLogging.Write(string.Format("Fehler beim Kopieren des Verzeichnisses\n'{0}' nach \n'{1}'\n\n{2}", sourceDir, destDir, ex.Message));
                // The first failing file ends the copy. Files copied before it remain in place.
                throw;
            }
        }

        /// <summary>
        /// Erzeugt ein eindeutiges temporäres Verzeichnis und gibt den Pfad zurück
        /// </summary>
        /// <returns></returns>
        public static string CreateTempDirectory()
        {
            string tempRoot = System.IO.Path.GetTempPath();
            string tempDir = String.Empty;
            do
            {
                // wait a bit (1ms) so we never hit the same directory name twice
                System.Threading.Thread.Sleep(1);
                // The name is the current tick count in lowercase hex, placed under the system
                // temp path. The loop retries while that name already exists.
                tempDir = DateTime.Now.Ticks.ToString("x");
                tempDir = Path.Combine(tempRoot, tempDir);
            } while (Directory.Exists(tempDir));

            Directory.CreateDirectory(tempDir);

            return tempDir;
        }

        //////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// Löscht Dateien, die älter sind als numDays Tage
        /// </summary>
        /// <param name="destFolder">Zu durchsuchendes Ordner</param>
        /// <param name="numDays"></param>
        /// <returns>true bei Erflog sonst false</returns>
        public static bool DeleteOldBackups(string destFolder, int numDays)
        {
            try
            {
                // Only files directly in destFolder are checked. An exception stops the loop and
                // returns false, and files already deleted stay deleted.
                string[] Files = Directory.GetFiles(destFolder);

                foreach (string file in Files)
                {
                    DateTime lwt = File.GetLastWriteTime(file);

                    // The cutoff is recomputed for each file from the current time. With numDays
                    // 7, files last written more than seven days ago are removed. With 0, almost
                    // every file qualifies.
                    if (lwt < DateTime.Now.AddDays(-numDays))
                    {
                        File.Delete(file);
                    }
                }

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        //////////////////////////////////////////////////////////////////////////
        public static CsFileTimes GetFileTimes(string FileName)
        {
            // When the file is missing or a read fails, the object comes back with whatever values
            // it had when constructed or partly filled.
            CsFileTimes Times = new CsFileTimes();

            try
            {
                if (File.Exists(FileName))
                {
                    Times.CreationTime = File.GetCreationTime(FileName);
                    Times.LastAccessTime = File.GetLastAccessTime(FileName);
                    Times.LastWriteTime = File.GetLastWriteTime(FileName);
                }
            }
            catch { }

            return Times;
        }

        //////////////////////////////////////////////////////////////////////////
        public static void SetFileTimes(string FileName, CsFileTimes Times)
        {
            // Missing files and every error are ignored without logging.
            try
            {
                if (File.Exists(FileName))
                {
                    File.SetCreationTime(FileName, Times.CreationTime);
                    File.SetLastAccessTime(FileName, Times.LastAccessTime);
                    File.SetLastWriteTime(FileName, Times.LastWriteTime);
                }
            }
            catch { }
        }

        //////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// Führt die Aktion aus und wiederholt sie bei einer reinen IOException,
        /// bis die angegebene Zeit abgelaufen ist.
        /// </summary>
        public static void RepeatOnIoException(float retryTimeoutSeconds, Callback action)
        {
            // The elapsed time counts from this first call, not from each attempt.
            DateTime startTime = DateTime.Now;

            while (true)
            {
                try
                {
                    // A null action returns at once with nothing retried.
                    if (action != null)
                    {
                        action.Invoke();
                    }
                }
                catch (IOException ex)
                {
                    // Abgeleitete Ausnahmen (z.B. fehlende Datei) werden nicht wiederholt
                    if (ex.GetType() != typeof(IOException))
                    {
                        throw;
                    }

                    // Waits 1 ms between attempts.
                    Thread.Sleep(1);

                    // The timeout is checked only after a failure, so at least one attempt is
                    // always made. When time runs out, the last IOException is rethrown.
                    if ((DateTime.Now - startTime).TotalSeconds > retryTimeoutSeconds)
                    {
                        throw;
                    }

                    continue;
                }

                // Reached only when the action completes without an exception.
                break;
            }
        }

        //////////////////////////////////////////////////////////////////////////
        public static void RepeatOnIoException(Callback action)
        {
            // Default retry window of ten seconds.
            RepeatOnIoException(10f, action);
        }
    }
}
