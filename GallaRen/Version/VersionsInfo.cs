/*
 * Loads a version record from a text file whose first line starts with the version number and
 * whose second line starts with the version text. FromFile opens the file and calls ReadNextValue
 * twice, and the order matters because each call consumes the next line from the shared reader.
 */
namespace GallaRen.Version
{
    using System;
    using System.Text;
    using LorroMex.Utils;
    using System.IO;
    using LorroMex.Helper;

    public class VersionsInfo
    {
        private string versionsText = string.Empty;
        private int versionsNummer;

        public int VersionsNummer
        {
            get
            {
                return versionsNummer;
            }
            set
            {
                versionsNummer = value;
            }
        }

        /// <summary>
        /// Enthält Text der letzten Änderung
        /// </summary>
        public string VersionsText
        {
            get
            {
                return versionsText;
            }
            set
            {
                versionsText = value;
            }
        }

        public static VersionsInfo FromFile(string filePath)
        {
            StreamReader reader = null;
            try
            {
                // Opening goes through FileIO.RepeatOnIoException, and the delegate assigns the
                // outer reader variable.
                FileIO.RepeatOnIoException(
                    delegate
                    {
                        reader = new StreamReader(filePath, Encoding.Default);
                    });
                return new VersionsInfo
                {
                    VersionsNummer = Convert.ToInt32(ReadNextValue(reader, 1, "Versionsnummer", filePath)),
                    VersionsText = ReadNextValue(reader, 2, "Versionstext", filePath),
                };
            }
            finally
            {
                // reader stays null when opening threw, so only a stream that was actually opened
                // is closed.
                if (reader != null)
                    reader.Close();
            }
        }

        private static string ReadNextValue(StreamReader reader, int zeilenNummer, string valueDescription, string filePath)
        {
            string zeile = reader.ReadLine();
            if (zeile == null)
            {
                throw new Exception(string.Format("Kann Zeile {0} nicht aus '{1}'", zeilenNummer, filePath));
            }
            string[] spaltenWerte = zeile.Split(' ');
            if (spaltenWerte.GetLength(0) < 1)
            {
                throw new Exception(string.Format("Kann {0} nicht aus Zeile {1} in '{2}' lesen", valueDescription, zeilenNummer, filePath));
            }
            // Only the first space-separated token is returned, so "7 fixed login" yields "7" and
            // any version text after its first space is dropped.
            return spaltenWerte[0];
        }
    }
}
