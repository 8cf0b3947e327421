using System;
using System.IO;
using LorroMex;
using LorroMex.Sound;

namespace GallaRen.Test
{
    /// <summary>
    /// Testet die Funktionen der SpeechCollection
    /// </summary>
    class TestSpeechCollections : ITest
    {

        #region ITest Members

        /// <summary>
        /// Führt den Test durch
        /// </summary>
        public void RunTest(TestInfraStructure ti)
        {
            OpenAllExistingSpeechCollections(ti);
        }

        #endregion
        /// <summary>
        /// Lädt alle SpeechCollections und testet die Dateien auf Existenz
        /// </summary>
        /// <param name="ti"></param>
        private void OpenAllExistingSpeechCollections(TestInfraStructure ti)
        {
            // Searches all subdirectories under the system data root for speech collection files.
            string[] xmlFilenames = Directory.GetFiles(FmInstPath.SystemDataRootPath,
                    "*" + CsSpeechCollection.FileExt, SearchOption.AllDirectories);
            for (int i = 0; i < xmlFilenames.GetLength(0); i++)
            {
                try
                {
                    ti.LogStatus(this, "   prüfe {0}", xmlFilenames[i]);
                    CsSpeechCollection col = CsSpeechCollection.FromXMLFile(xmlFilenames[i]);
                    VerifySpeechEntries(ti, col, Path.GetDirectoryName(xmlFilenames[i]));
                }
                catch (Exception ex)
                {
                    ti.LogError(this, "Fehler beim Öffnen der SpeechCollection: '{0}': {1}",
                            xmlFilenames[i], ex.Message);
                }
            }

        }

        /// <summary>
		///  Prüft die Einträge auf Existenz der Sound-Dateien
		/// </summary>
		public void VerifySpeechEntries(TestInfraStructure ti, CsSpeechCollection col, string dir) {
			foreach (CsSpeechEntry entry in col.GetAllSpeechEntries()) {
                // Entries without text or without a wave file name are not checked.
                if (entry.Text != null && entry.Text.Length > 0 && entry.WaveFile != null && entry.WaveFile.Length > 0)
                {
                    string file = Path.Combine(dir, entry.WaveFile);
                    // A sound file also counts as present when it exists without its extension.
                    string fileWithoutExt = Path.Combine(Path.GetDirectoryName(file), Path.GetFileNameWithoutExtension(file));
                    if (!File.Exists(file) && !File.Exists(fileWithoutExt))
                    {
                        ti.LogError(this, "SpeechCollection Test: Fehlende Sound-Datei: {0}", 
                            file);
                    }
                }
			}
		}


        /// <summary>
        /// TestName (wird für die Testausgabe benötigt)
        /// </summary>
        public string TestName
        {
            get
            {
                return "SpeechCollections";
            }
        }

        /// <summary>
        /// Bereitet den Test vor
        /// </summary>
        public void PrepareTest(TestInfraStructure ti)
        {
        }

        /// <summary>
        /// Räumt hinter sich auf
        /// </summary>
        public void CleanTest(TestInfraStructure ti)
        {
        }
    }
}
