namespace GallaRen.Config
{
	/// <summary>
	/// Der Lizenzstand des Programms: ohne Lizenzschlüssel läuft es als Vorführversion, die nur
	/// einen Anwender (neben dem Standardanwender) verwaltet.
	/// </summary>
	public static class FmLicenseGlobal
	{
		public static bool IsVorführversion
		{
			get { return true; }
		}

		public static int MaxAllowedUser
		{
			get { return 1; }
		}
	}
}
