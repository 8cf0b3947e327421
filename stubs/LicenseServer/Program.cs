// Stand-in for the licence server of the client-server mode: a console program that publishes
// IFmServerClientService and IFmServerLicenseService over .NET Remoting on 127.0.0.1 and refuses
// every licence. Call: mono bin/LicenseServerStub.exe [port]  (default: the port of the settings).
using System;
using System.Threading;
using GallaRen.Data;

namespace LorroMex.Stubs
{
	public static class Program
	{
		static void Main(string[] args)
		{
			int port = args.Length > 0 ? int.Parse(args[0]) : new CsApplicationConfig().ServerPort;
			LicenseServerStub.Start(port);
			Console.WriteLine("Lizenzserver-Stand-in auf 127.0.0.1:{0}, verweigert jede Lizenz (Ende: Strg+C)", port);
			Thread.Sleep(Timeout.Infinite);
		}
	}
}
