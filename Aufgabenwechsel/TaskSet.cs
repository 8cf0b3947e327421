/*
 * Loads the sets of task images from the data folder and hands out images so that each is used
 * once before any repeats. A set directory is named set plus a number. It holds description.txt
 * with the set name and the two task descriptions, and four subfolders whose names record the
 * correct button for task A and task B of every image inside. All valid sets are read once and
 * cached in a static list. GetNextImageFile draws from a shuffled pool of unused images and
 * refills it when needed.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using LorroMex.Helper;

namespace LorroMex.Game
{
    public class TaskSet
    {
        /// <summary>
        /// Static cache filled by the first ReadAllSets call. Later calls return the same list,
        /// even for a different data path.
        /// </summary>
        private static List<TaskSet> sets;
        private List<FileEntry> files = new List<FileEntry>();
        /// <summary>
        /// Pool of images not yet handed out. GetNextImageFile removes each image it returns and
        /// refills the pool from files.
        /// </summary>
        private List<FileEntry> unusedFiles = new List<FileEntry>();

        /// <summary>
        /// Beschreibung der Aufgabe A
        /// </summary>
        private TaskType taskTypeA;

        public TaskType TaskTypeA
        {
            get { return taskTypeA; }
            set { taskTypeA = value; }
        }

        /// <summary>
        /// Beschreibung der Aufgabe B
        /// </summary>
        private TaskType taskTypeB;

        public TaskType TaskTypeB
        {
            get { return taskTypeB; }
            set { taskTypeB = value; }
        }
        
        /// <summary>
        /// Name der Aufgabensammlung
        /// </summary>
        private string name;

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        private int setNum;

        public int SetNum
        {
            get { return setNum; }
            set { setNum = value; }
        }

        #region Statics

        /// <summary>
        /// Reads the requested set directly from disk without using the cache. If that set cannot
        /// be read, it falls back to the first set ReadAllSets found.
        /// </summary>
        public static TaskSet ReadSet(string gameSystemDataPath, int setNum)
        {
            TaskSet result = ReadSet(GetSetDir(gameSystemDataPath, setNum));
            if (result == null)
            {
                result = ReadAllSets(gameSystemDataPath)[0];
            }
            return result;
        }

        public static List<TaskSet> ReadAllSets(string gameSystemDataPath)
        {
            if (sets != null)
                return sets;

            sets = new List<TaskSet>();

            // Only directories matching set* are considered; any that fail validation or loading
            // are left out.
            foreach (string setDir in Directory.GetDirectories(GetAllSetsBaseDir(gameSystemDataPath), "set*"))
            {
                TaskSet set = ReadSet(setDir);
                if (set != null)
                    sets.Add(set);
            }
            return sets;
        }

        private static bool ValidateSetDirectory(string setDir)
        {
            if (GetSetNumFromDirectoryName(setDir) < 0)
                return false;

            // eine Sets-Beschreibung muss vorhanden sein
            if (!File.Exists(GetSetDescriptionPath(setDir)))
            {
                FmLogging.WriteLine("Aufgabenwechsel: Das Setverzeichnis '{0}'\nenthält keine Beschreibungsdatei.", setDir);
                return false;
            }
            return true;
        }
        private static int GetSetNumFromDirectoryName(string setDir)
        {
            // Drops the first three characters and parses the rest: set12 gives 12, while set or
            // setX gives -1 and writes a log entry.
            setDir = Path.GetFileName(setDir);
            if (setDir.Length <= 3)
            {
                FmLogging.WriteLine("Aufgabenwechsel: Der Setverzeichnisname '{0}'\nenthält keine Setnummer.", setDir);
                return -1;
            }
            string setNumString = setDir.Substring(3);
            int result = 0;
            if (!int.TryParse(setNumString, out result))
            {
                FmLogging.WriteLine("Aufgabenwechsel: Der Setverzeichnisname '{0}'\nenthält keine Setnummer.", setDir);
                return -1;
            }
            return result;
        }
        /// <summary>
        /// Returns null for an invalid directory. It also returns null when the constructor throws,
        /// for example when Directory.GetFiles cannot find one of the four subfolders; the
        /// exception is logged.
        /// </summary>
        private static TaskSet ReadSet(string setDir)
        {
            if (!ValidateSetDirectory(setDir))
                return null;

            int setNum = GetSetNumFromDirectoryName(setDir);
            try
            {
                return new TaskSet(setDir, setNum);
            }
            catch (Exception exc)
            {
                FmExceptionHandling.LogException(exc, string.Format("Aufgabenwechsel: Kann Set '{0}' nicht einlesen", setDir));
            }
            return null;
        }
        public static string GetAllSetsBaseDir(string gameSystemDataPath)
        {
            return Path.Combine(gameSystemDataPath, "Sets");
        }
        public static string GetSetDir(string gameSystemDataPath, int setNum)
        {
            string setNumString = string.Format("set{0}", setNum);
            return Path.Combine(GetAllSetsBaseDir(gameSystemDataPath), setNumString);
        }
        private static string GetSetDescriptionPath(string setDir)
        {
            return Path.Combine(setDir, "description.txt");
        }

        #endregion

        /// <summary>
        /// Reads the description first, then collects images from the folders A1, B1 / A1, B2 / A2,
        /// B1 / A2, B2, which cover every pair of correct buttons.
        /// </summary>
        public TaskSet(string setDir, int setNum)
        {
            this.setNum = setNum;
            ReadTaskDescription(setDir);

            AddDirectory(setDir, 1, 1);
            AddDirectory(setDir, 1, 2);
            AddDirectory(setDir, 2, 1);
            AddDirectory(setDir, 2, 2);
        }

        /// <summary>
        /// Gibt den Pfad zu einem Bild zurück
        /// für eine bestimmte Aufgabentype, für das die angegebene Knopfnummer richtig ist
        /// </summary>
        /// <param name="taskType">Typ der Aufgabe</param>
        /// <param name="buttonNumber">Knopfnummer</param>
        /// <returns>Pfad zu einem Bild</returns>
        public string GetNextImageFile(TaskType taskType, int buttonNumber)
        {
            // wenn keine Bilder mehr vorhanden sind, starten wir neu.
            if (unusedFiles.Count == 0)
            {
                // Refilling copies every image of the set and shuffles them, so each image is
                // handed out once before any is repeated.
                unusedFiles.AddRange(files);
                LorroMex.Helper.List.Scramble(unusedFiles);
            }

            // wir verwenden das erste bild, das passt, nachdem wir 
            // das ganze screambeln
            for (int i = 0; i < unusedFiles.Count; i++)
            {
                FileEntry f = unusedFiles[i];

                // The folder decides the fit. For task A with button 2, images from A2, B1 and A2,
                // B2 qualify; for task B with button 2, images from A1, B2 and A2, B2 qualify.
                if ((taskType == taskTypeA && f.TaskASolutionButtonNumber == buttonNumber)
                    || (taskType == taskTypeB && f.TaskBSolutionButtonNumber == buttonNumber))
                {
                    unusedFiles.RemoveAt(i);
                    return f.FileName;
                }

            }

            // fehler: passt kein einziges Bild des Sets, hilft auch kein Neubeginn
            if (unusedFiles.Count == files.Count)
                throw new Exception(string.Format("Das Set '{0}' enthält kein Bild für Aufgabe {1} mit Knopf {2}.", Name, taskType.TaskTypeChar, buttonNumber));
            unusedFiles.Clear();
            // When no unused picture fits, the pool is emptied and refilled once; the full pool
            // then holds a fitting picture.
            return GetNextImageFile(taskType, buttonNumber);
        }

        private void AddDirectory(string baseDir, int buttonNumberTaskA, int buttonNumberTaskB)
        {
            // The folder name format, including the comma and space, must match the directory on
            // disk exactly.
            string subDir = string.Format("A{0}, B{1}", buttonNumberTaskA, buttonNumberTaskB);
            string path = Path.Combine(baseDir, subDir);

            // JPEG and PNG files are collected in two passes, so within one folder all .jpg
            // entries come before all .png entries in files.
            AddDirectory(buttonNumberTaskA, buttonNumberTaskB, path, "*.jpg");
            AddDirectory(buttonNumberTaskA, buttonNumberTaskB, path, "*.png");
        }

        private void AddDirectory(int buttonNumberTaskA, int buttonNumberTaskB, string path, string pattern)
        {
            string[] fileNames = Directory.GetFiles(path, pattern);
            for (int i=0; i < fileNames.Length; i++)
            {
                files.Add(new FileEntry(buttonNumberTaskA, buttonNumberTaskB, fileNames[i]));
            }
        }

        public override string ToString()
        {
            return Name;
        }

        private void ReadTaskDescription(string baseDir)
        {
            string fileName = GetSetDescriptionPath(baseDir);
            TextReader reader = null;
            // Only opening the reader goes through RepeatOnIoException. The reading is wrapped in
            // try/finally so the file is closed even if parsing a description throws.
            LorroMex.Helper.FileIO.RepeatOnIoException(
                delegate
                {
                    reader = new StreamReader(fileName, Encoding.Default);
                });

            try
            {
                // The line order is fixed: set name, then task A description, then task B
                // description.
                Name = reader.ReadLine();
                TaskTypeA = TaskType.FromDescription(reader.ReadLine(), 'A');
                TaskTypeB = TaskType.FromDescription(reader.ReadLine(), 'B');
            }
            finally
            {
                reader.Close();
            }
        }

        /// <summary>
        /// One image, with the correct button for task A and for task B taken from its folder name.
        /// </summary>
        class FileEntry
        {
            private int taskASolutionButtonNumber;

            public int TaskASolutionButtonNumber
            {
                get { return taskASolutionButtonNumber; }
                set { taskASolutionButtonNumber = value; }
            }

            private int taskBSolutionButtonNumber;

            public int TaskBSolutionButtonNumber
            {
                get { return taskBSolutionButtonNumber; }
                set { taskBSolutionButtonNumber = value; }
            }
	
            private string fileName;

            public string FileName
            {
                get { return fileName; }
                set { fileName = value; }
            }
	
            public FileEntry(int taskASolutionButtonNumber, int taskBSolutionButtonNumber, string fileName)
	        {
                this.taskASolutionButtonNumber = taskASolutionButtonNumber;
                this.taskBSolutionButtonNumber = taskBSolutionButtonNumber;
                this.fileName = fileName;
	        }
        }
    }
}
