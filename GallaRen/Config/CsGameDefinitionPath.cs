/*
 * Builds every file and directory path belonging to a game definition. Nearly all paths join a
 * root from FmGamePath with the definition's FileSystemBaseName: the definition file, the per-game
 * system data folder with its "Doku" and "Speech" subfolders, the common config file, per-user
 * state folders and per-machine statistics. The game assembly instead sits next to the running
 * executable under its AssemblyName. The methods only compose strings, except
 * DeleteUserStateDirectory, which removes the folder.
 */
using System.IO;
using System.Windows.Forms;
using GallaRen.Config;
using GallaRen.Controls;
using GallaRen.Data;
using LorroMex.Helper;
using LorroMex.Sound;

namespace GallaRen.Config
{
	public static class CsGameDefinitionPath
	{
		public static string GetFilePath(CsGameDefinition def)
		{
			// Example: base name X gives "<SystemGameDefinitionPath>/X.fmdef".
			return Path.Combine(FmGamePath.SystemGameDefinitionPath, def.FileSystemBaseName + ".fmdef");
   }

		/// <summary>
		/// Ermittelt den Pfad der Übungsdatei im Programmverzeichnis.
		/// </summary>
		public static string GetAssemblyFile(CsGameDefinition def)
		{
			return Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), def.AssemblyName);
		}

		/// <summary>
		/// Ermittelt das Hilfedatei, die für alle Benutzer gilt.
		/// </summary>
		public static string GetDokuFile(CsGameDefinition def)
		{
			// Example: base name X gives "<SystemGameDataBasePath>/X/Doku/Doku.htm".
			return Path.Combine(GetSystemGameDataPath(def), "Doku", "Doku.htm");
		}

		public static string GetSystemGameDataPath(CsGameDefinition def)
		{
			return Path.Combine(FmGamePath.SystemGameDataBasePath, def.FileSystemBaseName);
		}

		public static string GetSpeechCollectionFile(CsGameDefinition def)
		{
			return Path.Combine(GetSystemGameDataPath(def), "Speech", "SpeechCol" + CsSpeechCollection.FileExt);
		}

		private static string GetCommonGameConfigFile(CsGameDefinition def)
		{
			// Uses the same extension as CsConfig, so this matches CsConfig's common path when the
			// config is named after FileSystemBaseName.
			return Path.Combine(FmGamePath.CommonGameConfigPath, def.FileSystemBaseName + CsConfig.GetConfigFileExtension());
		}

		public static string GetCurrentUserStateDirectory(CsGameDefinition def)
		{
			return GetUserStateDirectory(def, FmGlobalUsers.CurrentUserId);
		}

		public static string GetUserStateDirectory(CsGameDefinition def, string userId)
		{
			return Path.Combine(FmGamePath.GetUserStatePath(userId), def.FileSystemBaseName);
		}

		public static void DeleteUserStateDirectory(CsGameDefinition def, string userId)
		{
			FileIO.DeleteDirectory(GetUserStateDirectory(def, userId));
		}

		public static string CreateUserStateFilePath(CsGameDefinition def, string fileName)
		{
			// Passing null makes the three-argument overload use the current user.
			return CreateUserStateFilePath(def, null, fileName);
		}

		public static string CreateUserStateFilePath(CsGameDefinition def, string userId, string fileName)
		{
			if (userId == null) {
				userId = FmGlobalUsers.CurrentUserId;
			}
			// Gives the same folder as GetUserStateDirectory for that user, with fileName
			// appended.
			return Path.Combine(Path.Combine(FmGamePath.GetUserStatePath(userId), def.FileSystemBaseName), fileName);
		}

		public static string GetGameStatisticFilePath(CsGameDefinition gameDef, string fileName)
		{
			// Nests three levels under the statistic path: the cleaned computer id, the game's
			// base name, then fileName.
			return Path.Combine(  Path.Combine(Path.Combine( FmGamePath.GameStatisticPath , LorroMex.FmServer.FmMachineName.GetCleanedComputerId() ),  gameDef.FileSystemBaseName), fileName);
		}
	}
}
