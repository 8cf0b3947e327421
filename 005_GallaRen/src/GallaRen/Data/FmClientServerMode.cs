namespace GallaRen.Data
{
	/// <summary>
	/// Der Client-Server-Betrieb ist aktiv, wenn die Anwendungskonfiguration einen Server nennt.
	/// </summary>
	public static class FmClientServerMode
	{
		public static bool IsActive
		{
			get { return !string.IsNullOrEmpty(CsApplicationConfig.Data?.ServerName); }
		}
	}
}
