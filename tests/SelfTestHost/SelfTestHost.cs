using System;
using System.Drawing;
using System.Windows.Forms;

namespace LorroMex.Tests
{
	/// <summary>
	/// Runs the tests of the self-test window (FmTestForm.RunTests) with the program's set-up and prints its lines,
	/// error lines marked "E "; exit code 0 when all passed.
	/// </summary>
	static class SelfTestHost
	{
		[STAThread]
		static int Main()
		{
			Program.Init();
			using (var form = new FmTestForm()) {
				bool ok = form.RunTests();
				// The exercises' views that the tests created must not ask for help later (their help timer: 20 s).
				for (DateTime end = DateTime.Now.AddSeconds(21); DateTime.Now < end; System.Threading.Thread.Sleep(50))
					Application.DoEvents();
				foreach (ListViewItem item in form.LogList.Items)
					Console.WriteLine((item.ForeColor == Color.Red ? "E " : "  ") + item.Text);
				return ok ? 0 : 1;
			}
		}
	}
}
