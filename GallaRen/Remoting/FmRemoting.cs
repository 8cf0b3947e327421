using System;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Collections;
using System.Runtime.Serialization.Formatters;
using System.Net.Security;
using System.Security.Principal;
using LorroMex.Helper;

namespace GallaRen.Remoting
{
	/// <summary>
	/// Diese Klasse verbirgt die Details um einen Remote-Dienst auf einem Port anzumelden.
	/// </summary>
	public class FmRemoting
	{
	//================================================================ static ===
		
		/// <summary>
		/// Veröffentlicht einen <code>MarshalByRefObject</code> über TCP
		/// </summary>
		/// <param name="instance">zu veröffentlichende Instanz.</param>
		/// <param name="publicName">Name (URI), unter dem die Instanz veröffentlicht wird.</param>
		/// <param name="tcpPort">TCP-Port, auf dem veröffentlicht wird.</param>
		public static void PublishObjectOverTCP(MarshalByRefObject instance, string publicName, int tcpPort)
		{
			PublishObjectOverTCP(instance, publicName, tcpPort, false, false);
		}

		/// <summary>
		/// Veröffentlicht einen <code>MarshalByRefObject</code> über TCP
		/// </summary>
		/// <param name="instance"></param>
		/// <param name="publicName"></param>
		/// <param name="tcpPort"></param>
		/// <param name="enableSecurity">definiert ob der Service sicher sein soll (Anmelden mit Passwort)</param>
		/// <param name="impersonate">legt fest ob der Service im Kontext des laufenden Users ausgeführt wird (Benutzerkennung)</param>
		public static void PublishObjectOverTCP(MarshalByRefObject instance, string publicName, int tcpPort, bool enableSecurity, bool impersonate)
		{
			SetupServerChannel(tcpPort, enableSecurity, impersonate);
			RemotingServices.Marshal(instance, publicName);
		}

		/// <summary>
		/// Methode zum Deregistrieren des von der Methode <see cref="SetupServerChannel(int, bool, bool)"/> erzeugten <see cref="IChannel"/>
		/// </summary>
		public static void UnpublishObject(MarshalByRefObject obj, int tcpPort)
		{
			try
			{
				IChannel channel = ChannelServices.GetChannel(GetServerChannelName(tcpPort));
				if (obj != null && channel != null)
				{
					// stop the remoting service!
					// http://stackoverflow.com/questions/1036393/how-does-one-terminate-reverse-a-c-sharp-tcp-endpoint/1036404#1036404
					RemotingServices.Disconnect(obj);
					ChannelServices.UnregisterChannel(channel);
				}
			}
			catch (Exception ex)
			{
				FmLogging.WriteLine(string.Format("UnregisterClientService: {0}", ex.Message));
			}
		}

		/// <summary> <code>MarshalByRefObject</code> über TCP anmelden
		/// </summary>
		/// <param name="remoteType"></param>
		/// <param name="publicName"></param>
		/// <param name="serverName"></param>
		/// <param name="tcpPort"></param>
		public static object GetRemoteObjectOverTCP(Type remoteType, string publicName, string serverName, int tcpPort)
		{
			return GetRemoteObjectOverTCP(remoteType, publicName, serverName, tcpPort, false, false);
		}

		/// <summary> <code>MarshalByRefObject</code> über TCP anmelden
		/// </summary>
		/// <param name="remoteType"></param>
		/// <param name="publicName"></param>
		/// <param name="serverName"></param>
		/// <param name="tcpPort"></param>
		/// <param name="enableSecurity">definiert ob der Service sicher sein soll (Anmelden mit Passwort)</param>
		/// <param name="impersonate">legt fest ob der Service im Kontext des laufenden Users ausgeführt wird (Benutzerkennung)</param>
		public static object GetRemoteObjectOverTCP(Type remoteType, string publicName, string serverName, int tcpPort, bool enableSecurity, bool impersonate)
		{
			SetupClientChannel(enableSecurity, impersonate);
			string serverUri = CreateRemotingUri(serverName, publicName, tcpPort);
			return Activator.GetObject(remoteType, serverUri);
		}

		/// <summary>
		/// Registriert einen TCP-Kanal für den angesprochenen Port
		/// </summary>
		/// <param name="tcpPort"></param>
		public static void SetupServerChannel(int tcpPort)
		{
			SetupServerChannel(tcpPort, false, false);
		}

		/// <summary>
		/// Registriert einen TCP-Kanal für den angesprochenen Port
		/// </summary>
		/// <param name="tcpPort"></param>
		/// <param name="enableSecurity">definiert ob der Service sicher sein soll (Anmelden mit Passwort)</param>
		/// <param name="impersonate">legt fest ob der Service im Kontext des laufenden Users ausgeführt wird (Benutzerkennung)</param>
		public static void SetupServerChannel(int tcpPort, bool enableSecurity, bool impersonate)
		{
			var channelName = GetServerChannelName(tcpPort);
			if (ChannelServices.GetChannel(channelName) == null)
			{
				var dict = new Hashtable();
				// give our channel a unique name
				dict["name"] = channelName;
				// specify a TCP port ...
				dict["port"] = tcpPort;
				dict["secure"] = enableSecurity;
                if (enableSecurity)
                {
                    dict["tokenImpersonationLevel"] = impersonate ? TokenImpersonationLevel.Impersonation : TokenImpersonationLevel.Identification;
	                dict["protectionLevel"] = ProtectionLevel.EncryptAndSign;
                }

                var serverProvider = new BinaryServerFormatterSinkProvider { TypeFilterLevel = TypeFilterLevel.Full };
                
				ChannelServices.RegisterChannel(new TcpChannel(dict, null, serverProvider), enableSecurity);
				
			}
		}

		/// <summary>
		/// Registriert einen TCP-Kanal für den Client
		/// </summary>
		public static void SetupClientChannel()
		{
			SetupClientChannel(false, false);
		}

		/// <summary>
		/// Registriert einen TCP-Kanal für den Client
		/// </summary>
		/// <param name="enableSecurity">definiert ob der Service sicher sein soll (Anmelden mit Passwort)</param>
		/// <param name="impersonate">legt fest ob der Service im Kontext des laufenden Users ausgeführt wird (Benutzerkennung)</param>
		public static void SetupClientChannel(bool enableSecurity, bool impersonate)
		{
			var channelName = "LorroMexRemotingClient";
			if (ChannelServices.GetChannel(channelName) == null)
			{
				var dict = new Hashtable();
				// give our channel a unique name
				dict["name"] = channelName;
				dict["secure"] = enableSecurity;
				dict["port"] = 0;
                if (enableSecurity)
                {
                    dict["tokenImpersonationLevel"] = impersonate ? TokenImpersonationLevel.Impersonation : TokenImpersonationLevel.Identification;
	                dict["protectionLevel"] = ProtectionLevel.EncryptAndSign;
                }
				// Der Client nimmt nur die AliveCheck-Aufrufe des Servers an (ohne Parameter).
				BinaryServerFormatterSinkProvider serverProvider = new BinaryServerFormatterSinkProvider { TypeFilterLevel = TypeFilterLevel.Low};
				
				ChannelServices.RegisterChannel(new TcpChannel(dict, null, serverProvider), enableSecurity);
				
			}
		}

		/// <summary>
		/// prüft über den Aufruf der <code>AliveCheck</code>-Methode des Schnittstellen-Objektes ob die Verbindung funktioniert
		/// </summary>
		/// <param name="remoteObject"></param>
		/// <param name="timeout"></param>
		/// <returns></returns>
		public static bool CheckAlive(IFmRemotingAliveCheck remoteObject, int timeout)
		{
			Exception exception;
			bool connected = FmMultithreading.RunWithTimeout(() => remoteObject.AliveCheck(), timeout, out exception);
			if (exception != null)
			{
				FmLogging.WriteLine("ClientAliveTest: {0}", exception.Message);
			}
			return connected;
		}

		private static string CreateRemotingUri(string serverName, string publicName, int tcpPort)
		{
			serverName = serverName.Replace("/", string.Empty);
			return string.Format("tcp://{0}:{1}/{2}", serverName, tcpPort, publicName);
		}
			
		private static string GetServerChannelName(int tcpPort) => "LorroMexRemotingServer" + Convert.ToString(tcpPort);
	}
}
