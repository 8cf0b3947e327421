/*
 * Moves the properties of objects to and from binary files holding a CsValueCollection. Values can
 * be layered by reading a base file and then a difference file into the same object.
 */
using System;
using System.IO;
using LorroMex.Helper;

namespace GallaRen.Config
{
	class CsValueCollectionIO
	{
		public static void SaveObjectToFile(string filePath, object objectToSave)
		{
			CsValueCollection values = new CsValueCollection();
			values.AddObjectProperties(objectToSave);
			Serialize(values, filePath);
		}

		public static void GetObjectFromFile(string baseValuePath, string diffValuePath, object objectToFill, bool areMissingFilesAllowed)
		{
			// Order matters: the difference file is applied second, so its values override the
			// base file.
			GetObjectFromFile(baseValuePath, objectToFill, areMissingFilesAllowed);
			GetObjectFromFile(diffValuePath, objectToFill, areMissingFilesAllowed);
		}

		public static void GetObjectFromFile(string filePath, object objectToFill, bool isMissingFileAllowed)
		{
			if (File.Exists(filePath)) {
				CsValueCollection values = Deserialize(filePath);
				values.GetObject(objectToFill);
			} else {
				// A missing file either leaves the object unchanged or, when not allowed, throws
				// with the path in the message.
				if (!isMissingFileAllowed) throw new Exception(string.Format("Die Wertedatei {0} existiert nicht!", filePath));
			}
		}

		public static void Serialize(CsValueCollection values, string filePath)
		{
			// The parent directory is created before writing, so a first save into a new folder
			// works.
			FileIO.CreateDirectory(Path.GetDirectoryName(filePath));
			FmBinarySerializer.Serialize(filePath, values);
		}

		public static CsValueCollection Deserialize(string filePath)
		{
			return (CsValueCollection)FmBinarySerializer.Deserialize(filePath);
		}
	}
}
