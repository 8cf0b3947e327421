using System;
using System.Collections.Generic;
using System.IO;
using LorroMex.Helper;
using GallaRen.Controls;
using GallaRen.Config;
using System.Diagnostics;
using GallaRen.Data;

namespace GallaRen.Test {
    /// <summary>
    /// Eine Klasse zur Verwaltung von Tests
    /// </summary>
    public class TestInfraStructure {

        /// <summary>
        /// Delegat für die GUI-Ausgabe
        /// </summary>
        public delegate void LogDelegate(string statusMessage, int level);

        /// <summary>
        /// Führt den Test durch, wobei eine Fehlerbehandlung stattfindet und alle 
        /// Fehler im Log eingetragen werden.
        /// </summary>
        public void Run(ITest test) {
            // Nested tests run one level deeper; the level indents the log and tracks errors per
            // level.
            level++;
            // ErrorFlag des Tests zurücksetzen
            if (!errorsByLevel.ContainsKey(level)) {
                errorsByLevel[level] = false;
            }
            errorsByTest[test] = false;
            // Falls ein untergeordenter Test die Flags nicht gezürückgesetzt hat
            int subLevel = level + 1;
            while (errorsByLevel.ContainsKey(subLevel)) {
                errorsByLevel.Remove(subLevel++);
            }

            try {
                LogTestHeader(test, "Start: {0}", test.TestName);
                test.PrepareTest(this);
                test.RunTest(this);
                // sofern in einem Unter-Test ein Fehler getan wurde oder in diesem selbst
                if (errorsByTest[test] || (errorsByLevel.ContainsKey(level + 1) 
                        && errorsByLevel[level + 1])) {
                    LogError(test, "Test GESCHEITERT: {0}", test.TestName);
                }
                else {
                    LogTestHeader(test, "Ende: {0}", test.TestName);
                }
            }
            catch (Exception ex) {
                LogError(test, "Test gescheitert: {0} ({1})", test.TestName, ex.Message);
                FmExceptionHandling.LogException(ex, 
                    string.Format("Test '{0}' gescheitert!", test.TestName));
            }
            finally {
                // Cleanup errors are ignored so that the level and the error table are always
                // restored.
                try {
                    test.CleanTest(this);
                }
                catch {
                }
                errorsByTest.Remove(test);
                level--;
            }
        }

        /// <summary>
        /// Es öffnet das Logfile zum Schreiben
        /// </summary>
        public void InitLogfile() {
            FmLogging.LogfilePath = errorLogFile;
            FileIO.DeleteFile(errorLogFile);
        }

        #region Bereitstellung zentraler Funktionen innerhalb der Test-Umgebung

        /// <summary>
        /// Bestimmt, ob ein Fehler aufgetreten ist
        /// </summary>
        public bool ErrorOccured {
            set {
                errorOccured = value;
            }
            get {
                return errorOccured;
            }
        }

        /// <summary>
        /// Gibt an, ob die Logfile besteht, egal obum 
        /// neu erstellt wurde oder älter ist als der Check
        /// </summary>
        public bool IsLogfileCreated {
            get {
                return File.Exists(errorLogFile);
            }
        }

        /// <summary>
        /// Es wird eine Kopfzeile des Tests in den Testlogger gesendet
        /// </summary>
        private void LogTestHeader(ITest test, string format, params object[] values) {
            if (LogStatusEvent != null) {
                string statusMessage = string.Format(format, values);
                // A header uses the test's own level; status and error lines are indented one
                // level deeper.
                LogStatusEvent(statusMessage, level);
            }
        }
        
        /// <summary>
        /// Es wird eine Status-Message in den Testlogger gesendet
        /// </summary>
        public void LogStatus(ITest test, string format, params object[] values) {
            if (LogStatusEvent != null) {
                string statusMessage = string.Format(format, values);
                LogStatusEvent(statusMessage, level + 1);
            }
        }

        /// <summary>
        /// Es wird eine Error-Message in den Testlogger und in die Datei gesendet
        /// </summary>
        public void LogError(ITest test, string format, params object[] values)
        {
            // Marks the whole run, the current level and the test itself as failed, so every
            // parent in Run reports failure.
            errorOccured = true;
            errorsByLevel[level] = true;
            errorsByTest[test] = true;
            string statusMessage = string.Format(format, values);
            if (LogErrorEvent != null) {
                LogErrorEvent(statusMessage, level + 1);
            }
            // Änderungen sofort in die Logdatei (es muss nicht geflusht werden)
            FmLogging.Write(statusMessage);
        }

        /// <summary>
        /// Event für die Statusnachricht
        /// </summary>
        public event LogDelegate LogStatusEvent;

        /// <summary>
        /// Event für die Fehlermeldung
        /// </summary>
        public event LogDelegate LogErrorEvent;

        #endregion

        #region interne private Schichten

        string errorLogFile = Path.Combine(FmInstPath.LogfileDir, 
                LorroMex.AppConfig.ReplaceAppName("LorroMex#vTest.log"));
        int level;
        bool errorOccured;
        Dictionary<int, bool> errorsByLevel = new Dictionary<int, bool>();
        Dictionary<ITest, bool> errorsByTest = new Dictionary<ITest, bool>();

        /// <summary>
        /// Zeigt die Error-Log-Datei an
        /// </summary>
        public void ShowErrorLog() {
            System.Diagnostics.Process.Start("notepad.exe", errorLogFile);
        }

        #endregion

        /// <summary>
        /// Erzeugt einen temporären User und setzt diesen als aktuellen User
        /// </summary>
        /// <param name="userId"></param>
        public void CreateCurrentTestUser(string userId) {
            CsUser testUser = new CsUser();
            testUser.Id = userId;
            testUser.Name = userId;
            // Only the first real user is kept, so repeated calls do not overwrite it with a test
            // user.
            if (savedCurrentUser == null) {
                savedCurrentUser = FmGlobalUsers.CurrentUser;
            }
            FmGlobalUsers.CurrentUser = testUser;
            // neues Verzeichnis mit dieser ID anlegen
            FmGamePath.CreateCurrentUserDirectory();
        }
        CsUser savedCurrentUser;

        /// <summary>
        /// Erzeugt einen temporären User für die angegebene GameID und 
        /// setzt diesen als aktuellen User
        /// </summary>
        public void CreateCurrentTestUser(string userId, CsGameDefinition gameDefinition) {
            CreateCurrentTestUser(userId);
            FileIO.CreateDirectory(CsGameDefinitionPath.GetCurrentUserStateDirectory(gameDefinition));
        }

        /// <summary>
        /// Entfernt einen angelegten Testuser, sofern er denn angelegt
        /// wurde.
        /// </summary>
        public void RemoveTestUser() {
            if (savedCurrentUser != null) {
                FmGamePath.DeleteUserDirectory(FmGlobalUsers.CurrentUserId);
                FmGlobalUsers.CurrentUser = savedCurrentUser;
            }
            savedCurrentUser = null;
        }
    }
}
