/*
 * Writes an object graph to a file with BinaryFormatter and reads it back. Any exception is logged
 * along with the path, and the caller gets false or null instead of an exception.
 */
using System;
namespace LorroMex.Helper
{
	public static class FmBinarySerializer
	{
        public static bool Serialize(string path, object obj)
        {
            System.IO.Stream stream = null;
            try
            {
		        System.Runtime.Serialization.Formatters.Binary.BinaryFormatter binaryFormat = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                FileIO.RepeatOnIoException(delegate
                {
                    // FileMode.Create truncates an existing file, and FileShare.None keeps other
                    // handles out while writing. The delegate assigns the outer variable so the
                    // finally block can close the stream.
                    stream = new System.IO.FileStream(path, System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.None);
                });
                binaryFormat.Serialize(stream, obj);
                return true;
            }
            catch (Exception ex)
            {
                FmExceptionHandling.LogException(ex, "Fehler beim Schreiben der Datei '" + path + "'");
                return false;
            }
            finally
            {
                // The stream is still null if opening threw, so this check closes only a stream
                // that was actually opened, on success and failure alike.
                if (stream != null)
                    stream.Close();
            }
        }

		public static object Deserialize(string path)
		{
            System.IO.Stream stream = null;
			try
			{
                System.Runtime.Serialization.Formatters.Binary.BinaryFormatter binaryFormat = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                FileIO.RepeatOnIoException(delegate
                {
                    // Reading also uses FileShare.None, so a concurrent reader or writer cannot
                    // open the file meanwhile.
                    stream = new System.IO.FileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.None);
                });
                // The result is an untyped object that the caller must cast, and null signals
                // failure.
                return binaryFormat.Deserialize(stream);
			}
			catch (Exception ex)
			{
                FmExceptionHandling.LogException(ex, "Fehler beim Lesen der Datei '" + path + "'");
                return null;
            }
			finally
			{
                if (stream != null)
                    stream.Close();
            }
		}
	}
}
