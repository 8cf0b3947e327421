/*
 * Holds template text loaded from a file or a string, and fills it in by plain string replacement.
 * Each Replace and Append call changes the same instance and returns it for chaining.
 */
using System;
using System.Text;
using System.Collections.Generic;

namespace LorroMex.Helper
{
    public class FmTextTemplate
    {
        private string text = string.Empty;
        public string Text { get { return text; } }

        public static FmTextTemplate FromFile(string filePath)
        {
            // A missing file throws, with the path in the message, before any reading is
            // attempted.
            if (!System.IO.File.Exists(filePath))
                throw new Exception(string.Format("Die Vorlage '{0}' existiert nicht", filePath));

            using (System.IO.StreamReader reader = new System.IO.StreamReader(filePath, Encoding.Default))
            {
                return FromRtfText(reader.ReadToEnd());
            }
        }

        public static FmTextTemplate FromRtfText(string templateText)
        {
            return new FmTextTemplate() { text = templateText };
        }

        public FmTextTemplate Replace(Dictionary<string, string> replacementTable)
        {
            foreach (string key in replacementTable.Keys)
                text = text.Replace(key, replacementTable[key]);

            return this;
        }
        

        public FmTextTemplate Replace(string placeholder, string newText)
        {
            text = text.Replace(placeholder, newText);
            return this;
        }

        public FmTextTemplate Append(string textToAppend)
        {
            text += textToAppend;
            return this;
        }
    }
}
