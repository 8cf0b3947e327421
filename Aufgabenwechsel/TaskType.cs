/*
 * Describes one task rule: its letter, a description and the captions of its two answer buttons.
 * It is built either directly or by parsing one semicolon-separated line of a set description.
 */
using System;

namespace LorroMex.Game
{
    public class TaskType
    {
        private char taskTypeChar;

        public char TaskTypeChar
        {
            get { return taskTypeChar; }
            set { taskTypeChar = value; }
        }
        private string taskDescription;

        public string TaskDescription
        {
            get { return taskDescription; }
            set { taskDescription = value; }
        }

        public string ShortTaskDescription
        {
            // For letter 'A' with buttons "X" and "Y" the result is "Aufgabe A:  X (1)  /  Y (2)".
            get { return string.Format("Aufgabe {0}:  {1} (1)  /  {2} (2)",TaskTypeChar,TitleButton1,TitleButton2); }
        }
        private string titleButton1;

        public string TitleButton1
        {
            get { return titleButton1; }
            set { titleButton1 = value; }
        }

	    private string titleButton2;

        public string TitleButton2
        {
            get { return titleButton2; }
            set { titleButton2 = value; }
        }

        public TaskType(char taskTypeChar, string taskDescription, string titleButton1, string titleButton2)
        {
            this.taskTypeChar = taskTypeChar;
            this.taskDescription = taskDescription;
            this.titleButton1 = titleButton1;
            this.titleButton2 = titleButton2;

        }

        public static TaskType FromDescription(string line, char taskTypeChar)
        {
            string[] fields = line.Split(';');
            // A line needs exactly three fields, so a semicolon inside a field also makes it fail;
            // empty fields are accepted and trimmed.
            if (fields.Length != 3)
            {
                throw new Exception(string.Format("Ungültige Zeile in der Set-Beschreibung: {0}", line));
            }

            // The fields map in order to description, first button title and second button title.
            return new TaskType(taskTypeChar, fields[0].Trim(), fields[1].Trim(), fields[2].Trim());

        }
    }
}
