/*
 * Reads and writes game definitions as XML ".fmdef" files in the system game definition directory,
 * and loads a definition's game assembly. The assembly is loaded at most once per definition
 * object and cached in its LoadedAssembly property.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using GallaRen.Controls;
using GallaRen.Data;
using LorroMex.Helper;
using LorroMex.Sound;

namespace GallaRen.Config
{
	public class CsGameDefinitionIO
	{
		public static string[] GetAllGameDefinitionFiles()
		{
			return Directory.GetFiles(FmGamePath.SystemGameDefinitionPath, "*.fmdef");
		}

		public static List<CsGameDefinition> GetAllGameDefinitions()
		{
			List<CsGameDefinition> defs = new List<CsGameDefinition>();
			foreach (string file in GetAllGameDefinitionFiles()) {
				// Exceptions from Deserialize are not caught here, so one unreadable file ends the
				// whole call with no list returned.
				defs.Add(Deserialize(file));
			}
			return defs;
		}

		/// <summary>
		/// Speichert die Spieldefintion an den Stammplatz für diesen Computer.
		/// </summary>
		public static void Serialize(CsGameDefinition def)
		{
			// The target path comes from CsGameDefinitionPath.GetFilePath, matching the "*.fmdef"
			// search pattern used when listing.
			Serialize(CsGameDefinitionPath.GetFilePath(def), def);
		}

		public static void Serialize(string filePath, CsGameDefinition def)
		{
			FmXmlSerializer.Serialize(filePath, def);
		}

		public static CsGameDefinition Deserialize(string filePath)
		{
			return (CsGameDefinition)FmXmlSerializer.Deserialize(filePath, typeof(CsGameDefinition));
		}

		public static Assembly LoadGameAssembly(CsGameDefinition def)
		{
			// Once set, the cached assembly is returned without checking the file again.
			if (def.LoadedAssembly == null) {
				string dllFilePath = CsGameDefinitionPath.GetAssemblyFile(def);
				if (!File.Exists(dllFilePath)) {
					// A missing file throws with the full path in the message before any load is
					// tried.
					throw new Exception(string.Format("Die Übungsdatei {0} existiert nicht!", dllFilePath));
				}
				def.LoadedAssembly = System.Reflection.Assembly.LoadFile(dllFilePath);
				return def.LoadedAssembly;
			} else {
				return def.LoadedAssembly;
			}
		}
	}
}
