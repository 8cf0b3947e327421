/*
 * Saves objects as indented XML through serializers taken from XmlSerializerCache, and loads them
 * back. Failures are logged with the path and returned as false or null rather than thrown. The
 * overloads that take a backup path write the primary file and then the backup, and read the
 * primary before falling back to the backup. The user-state helpers build the path from a game
 * definition and file name, and on load they substitute a default-constructed instance when the
 * file is missing or unreadable.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Text;
using GallaRen.Config;

namespace LorroMex.Helper
{
    public static class FmXmlSerializer
    {
        #region Streaming to file
        public static bool Serialize(string path, object obj)
        {
            System.IO.Stream fileStream = null;
            try
            {
                // The serializer is chosen by the runtime type, so derived objects keep their
                // fields. A null obj throws here and is logged, returning false.
                XmlSerializer serializer = XmlSerializerCache.Get(obj.GetType());
                FileIO.RepeatOnIoException(delegate
                {
                    // FileMode.Create truncates an existing file, so shorter XML leaves no stale
                    // trailing content.
                    fileStream = new FileStream(path, FileMode.Create);
                });

                // The parameterless UTF8Encoding constructor emits no byte order mark.
                XmlTextWriter textWriter = new XmlTextWriter(fileStream, new UTF8Encoding());
                textWriter.Formatting = Formatting.Indented;
                serializer.Serialize(textWriter, obj);
                return true;
            }
            catch (Exception ex)
            {
                FmExceptionHandling.LogException(ex, "Fehler beim Schreiben der Datei '" + path + "'");
                return false;
            }
            finally
            {
                // Only the file stream is closed; if opening failed it is still null and nothing
                // is closed.
                if (fileStream != null)
                    fileStream.Close();
            }
        }

        public static bool SerializeUserState(CsGameDefinition def, string fileName, object obj)
        {
            string path = CsGameDefinitionPath.CreateUserStateFilePath(def, fileName);
            return Serialize(path, obj);
        }

        public static object DeserializeUserState(CsGameDefinition def, string fileName, Type objectType)
        {
            string path = CsGameDefinitionPath.CreateUserStateFilePath(def, fileName);
            object obj = null;
            // Checking existence first means an absent file simply yields a new object, without an
            // error being logged.
            if (File.Exists(path))
                obj = Deserialize(path, objectType);
            // A null result also covers a file that exists but failed to parse, so the caller
            // always receives an instance of objectType.
            if (obj == null)
                obj = Activator.CreateInstance(objectType);
            return obj;
        }

        /// <summary>
        /// Konvertiert ein Objekt in eine Datei und speichert es als XML-Datei ab. Zusätzlich
        /// wird eine Sicherungskopie geschrieben.
        /// </summary>
        /// <param name="path">Dateipfad des Datenobjekts.</param>
        /// <param name="backupPath">Dateipfad der Sicherungskopie des Datenobjekts.</param>
        /// <param name="obj">Zu serialisierendes Datenobjekt.</param>
        /// <returns>
        /// <code>True</code> falls die Operation erfolgreich war, <code>False</code> sonst.
        /// </returns>
        public static bool Serialize(string path, string backupPath, object obj)
        {
            // The backup is written only after the primary succeeds, so a failed primary write
            // leaves the previous backup untouched. The result is true only if both writes
            // succeed.
            if (!Serialize(path, obj))
                return false;

            return Serialize(backupPath, obj);
        }

        /// <summary>
        /// Konvertiert eine XML-Datei in ein Objekt.
        /// </summary>
        /// <param name="objectType">Type of the stored object.</param>
        /// <param name="path">Dateipfad des zu deserialisierenden Datenobjekts.</param>
        /// <returns>
        /// Das deserialisierte Datenobjekt im Erfolgsfall, sonst <code>null</code>.
        /// </returns>
        public static object Deserialize(string path, Type objectType)
        {
            Stream fileStream = null;
            try
            {
                XmlSerializer serializer = XmlSerializerCache.Get(objectType);
                FileIO.RepeatOnIoException(delegate
                {
                    fileStream = new FileStream(path, FileMode.Open, FileAccess.Read);
                });

                XmlTextReader reader = new XmlTextReader(fileStream);
                // With DTDs prohibited and no resolver, a document containing a DOCTYPE throws and
                // returns null, and no external resources are fetched.
                reader.DtdProcessing = DtdProcessing.Prohibit;
                reader.XmlResolver = null;
                return serializer.Deserialize(reader);
            }
            catch (Exception ex)
            {
                FmExceptionHandling.LogException(ex, "Fehler beim Lesen der Datei '" + path + "'");
                return null;
            }
            finally
            {
                if (fileStream != null)
                    fileStream.Close();
            }
        }

        public static object Deserialize(string path, string backupPath, Type objectType)
        {
            // If the primary file is missing or unreadable, the backup is tried next; null is
            // returned only when both fail.
            object obj = Deserialize(path, objectType);
            if (obj != null)
                return obj;

            return Deserialize(backupPath, objectType);
        }
        #endregion
    }
}
