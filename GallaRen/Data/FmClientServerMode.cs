using System;
using GallaRen.Remoting;
using LorroMex.FmServer;
using LorroMex.Helper;

namespace GallaRen.Data
{
	/// <summary>
	/// Der Client-Server-Betrieb ist aktiv, wenn die Anwendungskonfiguration einen Server nennt.
	/// Die Programminstanz meldet sich beim Lizenzserver an und ab und meldet ihm den aktuellen
	/// Anwender; eine Lizenz vom Server hebt den Vorführbetrieb nicht auf.
	/// </summary>
	public static class FmClientServerMode
	{
		public const string ClientServiceName = "FmServerClientService";
		public const string LicenseServiceName = "FmServerLicenseService";

		private static IFmServerClientService service;

		public static bool IsActive
		{
			get { return !string.IsNullOrEmpty(ServerName); }
		}

		public static string ServerName
		{
			get { return CsApplicationConfig.Data?.ServerName; }
		}

		public static int ServerPort
		{
			get { return CsApplicationConfig.Data?.ServerPort ?? 0; }
		}

		public static string AppInstanceId { get; } = Guid.NewGuid().ToString();

		public static bool IsConnected
		{
			get { return service != null; }
		}

		/// <summary>
		/// Meldet die Programminstanz beim Server an; gibt die Meldung für den Anwender zurück
		/// (null, wenn der Betrieb nicht aktiv ist oder der Server eine Lizenz gibt).
		/// </summary>
		public static string Connect()
		{
			if (!IsActive)
				return null;
			FmServerAnswer answer;
			try {
				service = (IFmServerClientService)FmRemoting.GetRemoteObjectOverTCP(typeof(IFmServerClientService), ClientServiceName, ServerName, ServerPort);
				answer = service.Connect(new FmServerConnectParam(AppInstanceId), false);
			} catch (Exception ex) {
				service = null;
				FmExceptionHandling.LogException(ex, "Keine Verbindung zum Lizenzserver");
				return string.Format("Keine Verbindung zum Lizenzserver {0}:{1} ({2}).\nDas Programm läuft ohne Server weiter.", ServerName, ServerPort, ex.Message);
			}
			FmLogging.WriteLine("Lizenzserver: {0} {1}", answer.Returncode, answer.InfoText);
			RegisterCurrentUser(true);
			if (answer.Returncode == FmServerRetcode.Ok)
				return null;
			return string.Format("Der Lizenzserver gibt keine Lizenz ({0}: {1}).\nDas Programm läuft als Vorführversion.", answer.Returncode, answer.InfoText);
		}

		/// <summary>
		/// Meldet den aktuellen Anwender beim Server an (register) oder ab.
		/// </summary>
		public static void RegisterCurrentUser(bool register)
		{
			CsUser user = FmGlobalUsers.CurrentUser;
			if (service == null || user == null)
				return;
			var param = new FmServerChangeUserParam { AppInstanceId = AppInstanceId, UserId = user.Id, UserName = user.Name };
			try {
				if (register)
					FmLogging.WriteLine("Anwender beim Lizenzserver angemeldet: {0}", service.RegisterUser(param).InfoText);
				else
					service.UnregisterUser(param);
			} catch (Exception ex) {
				FmExceptionHandling.LogException(ex, "Lizenzserver: Anwender " + user.Name);
			}
		}

		/// <summary>
		/// Meldet Anwender und Programminstanz beim Server ab.
		/// </summary>
		public static void Disconnect()
		{
			if (service == null)
				return;
			RegisterCurrentUser(false);
			try {
				service.Disconnect(AppInstanceId);
			} catch (Exception ex) {
				FmExceptionHandling.LogException(ex, "Lizenzserver: Abmelden");
			}
			service = null;
		}
	}
}
