/*
 * Tests the client-server mode against a license server that LicenseServerStub starts inside this
 * process, on a port chosen when the class is initialized. Each connecting test makes a fresh user
 * data folder and saves a config naming localhost and that port. It then runs Program.Init and
 * FmClientServerMode.Connect, and the tests inspect the message Connect returns. Connecting tests
 * disconnect in a finally block, because ClosingDisconnects shows that disconnecting brings the
 * app count back to zero, and other tests assert exactly one app. The remoting test publishes its
 * own object on a separate free port.
 */
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using GallaRen.Config;
using GallaRen.Data;
using GallaRen.Remoting;
using LorroMex.FmServer;
using LorroMex.Stubs;
using Xunit;

namespace LorroMex.Tests
{
	/// <summary>
	/// The client-server mode against the licence server stand-in, started once in this process.
	/// </summary>
	public class ClientServerTests
	{
		/// <summary>
		/// Starts the license server once, when the class is initialized, on a port that every test
		/// shares.
		/// </summary>
		private static readonly int stubPort = StartStub();

		private static int StartStub()
		{
			int port = FreePort();
			LicenseServerStub.Start(port);
			return port;
		}

		/// <summary>
		/// Binding to port 0 makes the system assign an unused loopback port; the number is read
		/// from the local endpoint, and the listener is stopped so the port can be used elsewhere.
		/// </summary>
		private static int FreePort()
		{
			var listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			int port = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			return port;
		}

		/// <summary>
		/// Writes a config file naming the server, starts the program's set-up and connects.
		/// </summary>
		private static string StartInClientServerMode(int port)
		{
			// The config is saved into the new data folder before Program.Init runs, so it is
			// already in place when set-up and Connect take place.
			TestData.NewUserDataFolder();
			new CsApplicationConfig { ServerName = "localhost", ServerPort = port }.Save();
			Program.Init();
			return FmClientServerMode.Connect();
		}

		[Fact]
		public void RemotingPublishesGetsAndChecksAlive()
		{
			// The remoting round trip uses its own free port, apart from the license server's.
			int port = FreePort();
			var published = new FmServerClientAliveCheck();
			FmRemoting.PublishObjectOverTCP(published, "AliveTest", port);
			var remote = (IFmRemotingAliveCheck)FmRemoting.GetRemoteObjectOverTCP(typeof(IFmRemotingAliveCheck), "AliveTest", "localhost", port);
			Assert.True(FmRemoting.CheckAlive(remote, 5000));
			// Both CheckAlive calls get 5000 as their second argument; after UnpublishObject the
			// same proxy must report false.
			FmRemoting.UnpublishObject(published, port);
			Assert.False(FmRemoting.CheckAlive(remote, 5000));
		}

		[Fact]
		public void StartsInClientServerModeIsRefusedAndRunsAsDemo()
		{
			// The connect message must say that no licence was granted and that the program runs
			// as the demo version, while the connection stays up with exactly one registered app.
			string message = StartInClientServerMode(stubPort);
			try {
				Assert.Contains("keine Lizenz", message);
				Assert.Contains("Vorführversion", message);
				Assert.True(FmClientServerMode.IsConnected);
				Assert.Equal(1, LicenseServerStub.NumApps);
				Assert.False(FmLicenseMode.IsProVersion);
				// In demo mode the main form's last label ends with "Home NC", just as after a
				// failed connect below.
				using (var form = new FmMainForm())
					Assert.EndsWith("Home NC", form.Controls.OfType<Label>().Last().Text);
			} finally {
				FmClientServerMode.Disconnect();
			}
		}

		[Fact]
		public void UserChangeRegistersTheUser()
		{
			StartInClientServerMode(stubPort);
			try {
				// The server lists users as AppInstanceId, a slash and the user id; the starting
				// user has id 1, and after ChangeUser only the new user's entry remains.
				Assert.Equal(new[] { FmClientServerMode.AppInstanceId + "/1" }, LicenseServerStub.Users);
				var user = new CsUser { Name = "Zweiter" };
				user.CreateId();
				CsApplicationDataIO.InsertNewUser(user);
				Assert.True(CsApplicationDataIO.ChangeUser(user));
				Assert.Equal(new[] { FmClientServerMode.AppInstanceId + "/" + user.Id }, LicenseServerStub.Users);
			} finally {
				FmClientServerMode.Disconnect();
			}
		}

		[Fact]
		public void ClosingDisconnects()
		{
			StartInClientServerMode(stubPort);
			// A separate proxy to the license service lets the test read the server state
			// independently of FmClientServerMode.
			var licenseService = (IFmServerLicenseService)FmRemoting.GetRemoteObjectOverTCP(typeof(IFmServerLicenseService), FmClientServerMode.LicenseServiceName, "localhost", stubPort);
			Assert.Equal(1, licenseService.GetServerState().NumRunningApps);
			FmClientServerMode.Disconnect();
			Assert.Equal(0, licenseService.GetServerState().NumRunningApps);
			Assert.Equal(0, LicenseServerStub.NumUsers);
			Assert.False(FmClientServerMode.IsConnected);
		}

		[Fact]
		public void WithoutServerTheConnectFailsWithAMessageAndTheProgramRunsOn()
		{
			// Nothing listens on a freshly freed port, so Connect fails and returns the
			// no-connection message, and the main form can still be built.
			string message = StartInClientServerMode(FreePort());
			Assert.Contains("Keine Verbindung zum Lizenzserver", message);
			Assert.False(FmClientServerMode.IsConnected);
			using (var form = new FmMainForm())
				Assert.EndsWith("Home NC", form.Controls.OfType<Label>().Last().Text);
		}
	}
}
