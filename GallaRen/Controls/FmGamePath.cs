using System.IO;
using GallaRen.Data;
using LorroMex.Helper;

namespace GallaRen.Controls
{
	/// <summary>
	/// Die Pfade der Übungen: Definitionen und Übungsdaten unter den Systemdaten, Konfiguration,
	/// Status und Statistik unter den Anwenderdaten.
	/// </summary>
	public static class FmGamePath
	{
		public static string SystemGameDefinitionPath
		{
			get { return Path.Combine(FmInstPath.SystemDataRootPath, "Definitionen"); }
		}

		public static string SystemGameDataBasePath
		{
			get { return Path.Combine(FmInstPath.SystemDataRootPath, "Uebungen"); }
		}

		public static string SystemCommonSoundsPath
		{
			get { return Path.Combine(FmInstPath.SystemDataRootPath, "Sounds"); }
		}

		public static string SystemPrintTemplatePath
		{
			get { return Path.Combine(FmInstPath.SystemDataRootPath, "Vorlagen"); }
		}

		public static string SystemGuiPath
		{
			get { return Path.Combine(FmInstPath.SystemDataRootPath, "Gui"); }
		}

		public static string CommonGameConfigPath
		{
			get { return Path.Combine(FmInstPath.UserDataRootPath, "Konfiguration"); }
		}

		public static string GameStatisticPath
		{
			get { return Path.Combine(FmInstPath.UserDataRootPath, "Statistik"); }
		}

		public static string UserDataBasePath
		{
			get { return Path.Combine(FmInstPath.UserDataRootPath, "Anwender"); }
		}

		public static string GetUserConfigPath(string userId)
		{
			return Path.Combine(Path.Combine(UserDataBasePath, userId), "Konfiguration");
		}

		public static string GetUserStatePath(string userId)
		{
			return Path.Combine(Path.Combine(UserDataBasePath, userId), "Status");
		}

		public static void CreateUserDirectory(string userId)
		{
			FileIO.CreateDirectory(GetUserConfigPath(userId));
			FileIO.CreateDirectory(GetUserStatePath(userId));
		}

		public static void DeleteUserDirectory(string userId)
		{
			FileIO.DeleteDirectory(Path.Combine(UserDataBasePath, userId));
		}

		public static void CreateCurrentUserDirectory()
		{
			CreateUserDirectory(FmGlobalUsers.CurrentUserId);
		}
	}
}
