using System.IO;
using GallaRen.Controls;
using LorroMex.Helper;

namespace GallaRen.Data
{
	/// <summary>
	/// Lädt und speichert die Anwendungsdaten als XML im Anwenderdatenordner.
	/// </summary>
	public static class CsApplicationDataIO
	{
		public static string FilePath
		{
			get { return Path.Combine(FmInstPath.UserDataRootPath, "Anwender.xml"); }
		}

		/// <summary>
		/// Liest die Anwender, legt beim ersten Start den Standardanwender an und stellt einen
		/// aktuellen Anwender sicher.
		/// </summary>
		public static CsApplicationData Load()
		{
			CsApplicationData data = null;
			if (File.Exists(FilePath))
				data = (CsApplicationData)FmXmlSerializer.Deserialize(FilePath, typeof(CsApplicationData));
			CsApplicationData.Data = data ?? new CsApplicationData();
			FmGlobalUsers.Users = new CsUserCollection(CsApplicationData.Data.UserCollection);
			FmGlobalUsers.Users.CurrentUserId = CsApplicationData.Data.CurrentUserId;
			FmGlobalUsers.Users.CorrectCurrentUserSettings();
			FmGamePath.CreateCurrentUserDirectory();
			if (data == null)
				Save(CsApplicationData.Data);
			return CsApplicationData.Data;
		}

		public static bool Save(CsApplicationData data)
		{
			if (FmGlobalUsers.Users != null)
				data.CurrentUserId = FmGlobalUsers.CurrentUserId;
			FileIO.CreateDirectory(FmInstPath.UserDataRootPath);
			return FmXmlSerializer.Serialize(FilePath, data);
		}

		/// <summary>
		/// Macht den Anwender zum aktuellen Anwender und speichert die Wahl.
		/// </summary>
		public static bool ChangeUser(CsUser user)
		{
			if (user == null || !FmGlobalUsers.Users.UserExists(user.Id))
				return false;
			FmClientServerMode.RegisterCurrentUser(false);
			FmGlobalUsers.CurrentUser = user;
			FmClientServerMode.RegisterCurrentUser(true);
			FmGamePath.CreateCurrentUserDirectory();
			return Save(CsApplicationData.Data);
		}

		public static bool InsertNewUser(CsUser user)
		{
			CsApplicationData.Data.UserCollection.Add(user);
			FmGamePath.CreateUserDirectory(user.Id);
			return Save(CsApplicationData.Data);
		}
	}
}
