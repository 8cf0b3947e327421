/*
 * Starts the program. Main enables visual styles and runs Init. It then connects through
 * FmClientServerMode and shows any message it returns, and offers the user dialog when more than
 * one user exists. Finally it runs the main form. Init sets the log file path, GUI path,
 * configuration, application data and the game definitions sorted by Id, in that order.
 */
using System;
using System.Windows.Forms;
using GallaRen;
using GallaRen.Config;
using GallaRen.Controls;
using GallaRen.Data;
using LorroMex.Helper;

namespace LorroMex
{
	public static class Program
	{
		/// <summary>
		/// Richtet Pfade, Konfiguration, Anwender und Übungsdefinitionen ein und zeigt das
		/// Hauptfenster.
		/// </summary>
		[STAThread]
		static void Main()
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			Init();
			string serverMessage = FmClientServerMode.Connect();
			if (serverMessage != null)
				MessageBox.Show(serverMessage, "Lizenzserver", MessageBoxButtons.OK, MessageBoxIcon.Information);
			if (FmGlobalUsers.Users.NumUser > 1)
				CsUserDlg.ShowUserDlg();
			Application.Run(new FmMainForm());
			// Runs only after Application.Run returns, that is once the main form has closed.
			FmClientServerMode.Disconnect();
		}

		public static void Init()
		{
			FmLogging.LogfilePath = System.IO.Path.Combine(FmInstPath.LogfileDir, "LorroMex.log");
			FmGuiPath.Init(FmGamePath.SystemGuiPath);
			CsApplicationConfig.Load();
			CsApplicationDataIO.Load();
			var defs = CsGameDefinitionIO.GetAllGameDefinitions();
			defs.Sort((a, b) => a.Id.CompareTo(b.Id));
			CsGameDefinitionCollection.Fill(defs);
		}
	}
}
