using System;


namespace GallaRen.Security
{
	/// <summary>
	/// Diese Enumeration bestimmt welche passwortabhängigen Elemente in der Konfigurationsseite des
	/// CsFmAdmin aktiv sind. NONE definiert, dass keines aktiv ist;
	/// MASTER kann der normale Stammbenutzer zugreifen;
	/// USER kann ein Benutzer zugreifen;
	/// SUPERUSER erlaubt den Zugriff auf alle vorhandenen Methoden.
	/// </summary>
	[Flags]
	public enum EsPasswordTypes { None = 0x00000000, Master = 0x00000001, User = 0x00000002, Superuser = 0x00000004, CurrentUser = 0x00000008,
		DeleteUser = Master, // Anwender löschen: nur mit dem Admin- oder Superuser-Passwort
		/// <summary>
		/// Combined values add distinct bits, so Master + User equals 0x3 and All equals 0xF.
		/// </summary>
		MasterAndUser = Master + User, MasterAndCurrentUser = Master + CurrentUser, All = Master + User + Superuser + CurrentUser };
}
