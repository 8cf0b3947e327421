using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using GallaRen.Controls;

namespace LorroMex.Tests
{
	/// <summary>
	/// Meldet jeden sichtbaren Dialog (CsPopupDlg) und schließt ihn beim nächsten Takt, damit kein
	/// modaler Dialog einen Test anhält.
	/// </summary>
	public static class ResultsDialogWatcher
	{
		public static Timer Start(Action<CsPopupDlg> seen)
		{
			HashSet<Form> known = new HashSet<Form>();
			Timer timer = new Timer { Interval = 40 };
			timer.Tick += (sender, e) => {
				foreach (CsPopupDlg dlg in Application.OpenForms.OfType<CsPopupDlg>().Where(f => f.Visible).ToList()) {
					if (known.Add(dlg))
						seen(dlg);
					else
						dlg.Close();
				}
			};
			timer.Start();
			return timer;
		}
	}
}
