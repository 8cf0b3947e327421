using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;

namespace LorroMex.Helper
{
	/// <summary>
	/// Die Dateirechte (ACL) des angemeldeten Benutzers auf eine Datei oder ein Verzeichnis:
	/// ein Recht gilt, wenn eine Regel es dem Benutzer oder einer seiner Gruppen erlaubt und keine
	/// es verweigert.
	/// </summary>
	public class FmUserFileAccessRights
	{
		public bool CanModify { get; private set; }
		public bool CanWrite { get; private set; }
		public bool CanWriteData { get; private set; }

		public FmUserFileAccessRights(string path)
		{
			FileSystemSecurity security = Directory.Exists(path) ? (FileSystemSecurity)Directory.GetAccessControl(path) : File.GetAccessControl(path);
			WindowsIdentity user = WindowsIdentity.GetCurrent();
			FileSystemRights allowed = 0, denied = 0;
			foreach (FileSystemAccessRule rule in security.GetAccessRules(true, true, typeof(SecurityIdentifier))) {
				if (!user.User.Equals(rule.IdentityReference) && !user.Groups.Contains(rule.IdentityReference))
					continue;
				if (rule.AccessControlType == AccessControlType.Deny)
					denied |= rule.FileSystemRights;
				else
					allowed |= rule.FileSystemRights;
			}
			CanModify = Has(allowed, denied, FileSystemRights.Modify);
			CanWrite = Has(allowed, denied, FileSystemRights.Write);
			CanWriteData = Has(allowed, denied, FileSystemRights.WriteData);
		}

		private static bool Has(FileSystemRights allowed, FileSystemRights denied, FileSystemRights right)
		{
			return (allowed & right) == right && (denied & right) == 0;
		}

		public override string ToString()
		{
			return string.Format("Ändern: {0}, Schreiben: {1}, Daten schreiben: {2}", CanModify, CanWrite, CanWriteData);
		}
	}
}
