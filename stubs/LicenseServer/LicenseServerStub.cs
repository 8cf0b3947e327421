// Stand-in for the licence server of the client-server mode: both services in one class; it
// answers every licence request with a refusal and counts connected program instances and their
// users (dropping instances whose alive check fails).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Serialization.Formatters;
using GallaRen.Data;
using GallaRen.Remoting;
using LorroMex.FmServer;

namespace LorroMex.Stubs
{
	public class LicenseServerStub : MarshalByRefObject, IFmServerClientService, IFmServerLicenseService
	{
		private static readonly Dictionary<string, FmServerConnectParam> apps = new Dictionary<string, FmServerConnectParam>();
		private static readonly HashSet<string> users = new HashSet<string>();

		public static int NumApps { get { lock (apps) return apps.Count; } }
		public static int NumUsers { get { lock (apps) return users.Count; } }
		/// <summary>The registered users as "app instance id/user id".</summary>
		public static string[] Users { get { lock (apps) return users.ToArray(); } }

		/// <summary>
		/// Publishes both services with FmRemoting on a channel bound to 127.0.0.1 only.
		/// </summary>
		public static void Start(int port)
		{
			var props = new Hashtable { ["name"] = "LorroMexRemotingServer" + port, ["port"] = port, ["bindTo"] = "127.0.0.1" };
			ChannelServices.RegisterChannel(new TcpChannel(props, null, new BinaryServerFormatterSinkProvider { TypeFilterLevel = TypeFilterLevel.Full }), false);
			FmRemoting.PublishObjectOverTCP(new LicenseServerStub(), FmClientServerMode.ClientServiceName, port);
			FmRemoting.PublishObjectOverTCP(new LicenseServerStub(), FmClientServerMode.LicenseServiceName, port);
		}

		public override object InitializeLifetimeService() => null;

		private static FmServerAnswer Log(FmServerAnswer answer, string call)
		{
			Console.WriteLine("{0}: {1} {2} ({3} Programme, {4} Anwender)", call, answer.Returncode, answer.InfoText, NumApps, NumUsers);
			return answer;
		}

		public FmServerAnswer Connect(FmServerConnectParam clientData, bool forceLicense)
		{
			DropDeadApps();
			lock (apps) apps[clientData.AppInstanceId] = clientData;
			return Log(new FmServerAnswer(FmServerRetcode.NoAvailableMachineLicense, "Keine Lizenz für {0}", clientData.ComputerId), "Connect " + clientData);
		}

		public void Disconnect(string appInstanceId)
		{
			lock (apps) {
				apps.Remove(appInstanceId);
				users.RemoveWhere(u => u.StartsWith(appInstanceId + "/"));
			}
			Log(new FmServerAnswer(FmServerRetcode.Ok, null), "Disconnect " + appInstanceId);
		}

		public FmServerAnswer CheckConnection(string appInstanceId)
		{
			lock (apps) return new FmServerAnswer(apps.ContainsKey(appInstanceId) ? FmServerRetcode.NoAvailableMachineLicense : FmServerRetcode.UnknownClient, null);
		}

		public FmServerAnswer RegisterUser(FmServerChangeUserParam userData)
		{
			lock (apps) {
				if (!apps.ContainsKey(userData.AppInstanceId))
					return Log(new FmServerAnswer(FmServerRetcode.UnknownClient, "Unbekannte Programminstanz"), "RegisterUser");
				users.Add(userData.AppInstanceId + "/" + userData.UserId);
			}
			return Log(new FmServerAnswer(FmServerRetcode.Ok, "Anwender {0}", userData.UserName), "RegisterUser");
		}

		public void UnregisterUser(FmServerChangeUserParam userData)
		{
			lock (apps) users.Remove(userData.AppInstanceId + "/" + userData.UserId);
			Log(new FmServerAnswer(FmServerRetcode.Ok, "Anwender {0}", userData.UserName), "UnregisterUser");
		}

		public void AliveCheck() { }

		public List<ComputerLicenseData> GetComputerLicencenses() => new List<ComputerLicenseData>();

		public FmServerState GetServerState()
		{
			DropDeadApps();
			return new FmServerState { NumRunningApps = NumApps };
		}

		/// <summary>
		/// Disconnects the instances whose alive check fails (ended without disconnecting).
		/// </summary>
		private void DropDeadApps()
		{
			List<FmServerConnectParam> all;
			lock (apps) all = apps.Values.ToList();
			foreach (var app in all.Where(a => !FmRemoting.CheckAlive(a.ClientAliveCheck, 3000)))
				Disconnect(app.AppInstanceId);
		}

		public bool FreeComputerMachineLicense(string computerId) => false;
	}
}
