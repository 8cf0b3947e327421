using System;
using System.Collections.Generic;
using System.IO;
using LorroMex.Helper;

namespace GallaRen.Data
{
	/// <summary>
	/// Die Einstellungen des Programms (XML im Anwenderdatenordner); bearbeitet werden sie vom
	/// Verwaltungsprogramm.
	/// </summary>
	[Serializable]
	public class CsApplicationConfig
	{
		/// <summary>
		/// Set only by Load, so it is null until Load has run.
		/// </summary>
		public static CsApplicationConfig Data { get; private set; }

		public static string FilePath
		{
			get { return Path.Combine(FmInstPath.UserDataRootPath, "Konfiguration.xml"); }
		}

		public bool SaveUserSettingsInConfigFile { get; set; } = true;
		public bool HideOtherUsers { get; set; }
		public int HighscoreListSize { get; set; } = 10;
		public int NumGamesBeforeHighscore { get; set; } = 3;
		public string LastCsvExportDirectory { get; set; }
		public string Password { get; set; } = "";
		public bool IsPwdConfigured { get; set; }
		public bool PwdAllowUserPwd { get; set; } = true;
		public bool PwdDeleteUserProtection { get; set; }
		public bool PlayButtonClick { get; set; } = true;
		public bool CountdownClickActive { get; set; } = true;
		public bool SupportRenreVio { get; set; }
		/// <summary>Adresse des Servers des Online-Zugangs (RenreVio).</summary>
		public string RenreVioUrl { get; set; } = "http://127.0.0.1:50380/";
		public bool TagProgForceSuccess { get; set; }
		public int TagProgAnzahlÜbungen { get; set; } = 3;
		public List<int> TagProgPflichtübungen { get; set; } = new List<int>();
		public string ServerName { get; set; }
		public int ServerPort { get; set; } = 50300;

		public static CsApplicationConfig Load()
		{
			// A missing file, or one the serializer cannot read (it returns null and logs), gives
			// the default settings.
			Data = File.Exists(FilePath) ? (CsApplicationConfig)FmXmlSerializer.Deserialize(FilePath, typeof(CsApplicationConfig)) : null;
			if (Data == null)
				Data = new CsApplicationConfig();
			return Data;
		}

		public bool Save()
		{
			// The folder is created first because the serializer opens the file with
			// FileMode.Create, which does not create folders.
			FileIO.CreateDirectory(FmInstPath.UserDataRootPath);
			// Writes this instance, not necessarily Data; returns false on failure.
			return FmXmlSerializer.Serialize(FilePath, this);
		}
	}
}
