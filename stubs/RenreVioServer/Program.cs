// Stand-in for the server of the online account (RenreVio's PHP scripts): a console program that
// answers the client's scripts over HTTP on 127.0.0.1. Call:
//   mono bin/RenreVioServerStub.exe [port [coupon...]]
// (default: the port of the settings' RenreVioUrl, coupons GUTSCHEIN-1 to GUTSCHEIN-3). Input line
// "sperren <Zugangsnummer> [Grund]" locks an account.
using System;
using System.Linq;
using System.Threading;
using GallaRen.Data;

namespace LorroMex.Stubs
{
	public static class Program
	{
		static void Main(string[] args)
		{
			int port = args.Length > 0 ? int.Parse(args[0]) : new Uri(new CsApplicationConfig().RenreVioUrl).Port;
			string[] coupons = args.Length > 1 ? args.Skip(1).ToArray() : new[] { "GUTSCHEIN-1", "GUTSCHEIN-2", "GUTSCHEIN-3" };
			using (RenreVioServerStub server = new RenreVioServerStub(port, coupons)) {
				Console.WriteLine("Online-Zugang-Stand-in auf http://127.0.0.1:{0}/, Gutscheine: {1} (Ende: Strg+C)", port, string.Join(", ", coupons));
				string line;
				while ((line = Console.ReadLine()) != null) {
					string[] words = line.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
					if (words.Length > 1 && words[0] == "sperren")
						Console.WriteLine(server.Lock(words[1], words.Length > 2 ? words[2] : "") ? "gesperrt" : "unbekannte Zugangsnummer");
				}
				Thread.Sleep(Timeout.Infinite);
			}
		}
	}
}
