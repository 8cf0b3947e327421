using System;
using System.IO;

namespace GallaRen
{
	/// <summary>
	/// Die Pfade der Installation: Systemdaten (schreibgeschützt, neben dem Programm im Ordner
	/// Daten) und Anwenderdaten (beschreibbar, im Anwendungsdatenordner des Benutzers).
	/// </summary>
	public static class FmInstPath
	{
		public static string ProgramPath
		{
			get { return Path.GetDirectoryName(typeof(FmInstPath).Assembly.Location); }
		}

		public static string SystemDataRootPath
		{
			get { return Path.Combine(ProgramPath, "Daten"); }
		}

		public static string UserDataRootPath
		{
			get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "LorroMex"); }
		}

		public static string LogfileDir
		{
			get { return Path.Combine(UserDataRootPath, "Log"); }
		}

		public static string HwIdPath
		{
			get { return Path.Combine(UserDataRootPath, "hwid.txt"); }
		}

		public static string VersionsInfoLocalPath
		{
			get { return Path.Combine(SystemDataRootPath, "version.txt"); }
		}
	}
}
