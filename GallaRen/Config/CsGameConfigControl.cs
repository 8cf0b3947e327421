using System.Drawing;
using System.Windows.Forms;
using GallaRen.Controls;
using GallaRen.Data;

namespace GallaRen.Config
{
	/// <summary>
	/// Die Basis der Einstellungs-Controls der Übungen (GameConfigControl in der Übungs-DLL) und
	/// der Einstellungsdialog, der sie zeigt.
	/// </summary>
	public class CsGameConfigControl : UserControl
	{
		public CsGameDefinition GameDefinition { get; private set; }

		/// <summary>
		/// Konfigurationsdaten in Oberfläche anzeigen
		/// </summary>
		public virtual void ConfigToForm(CsGameDefinition gameDefinition, CsGameConfig config)
		{
			GameDefinition = gameDefinition;
		}

		/// <summary>
		/// Daten aus der Oberfläche in die Konfiguration übertragen
		/// </summary>
		public virtual void FormToConfig(CsGameConfig config)
		{
		}

		/// <summary>
		/// Speichert die Konfiguration als Anwender- oder als gemeinsame Einstellung, so wie
		/// FmReadGameConfig sie wieder liest.
		/// </summary>
		public static void Save(CsGameConfig config)
		{
			if (CsApplicationConfig.Data.SaveUserSettingsInConfigFile)
				config.SaveAsUserSettings();
			else
				config.SaveAsCommonSettings();
		}

		/// <summary>
		/// Zeigt den Einstellungsdialog der Übung; OK überträgt die Werte in die Konfiguration und
		/// speichert sie.
		/// </summary>
		/// <returns>true nach OK</returns>
		public static bool ShowDialog(IWin32Window owner, CsGameDefinition gameDefinition, CsGameConfig config)
		{
			CsGameConfigControl control = gameDefinition.CreateConfigControl();
			control.ConfigToForm(gameDefinition, config);
			using (var dlg = new CsPopupDlg { HeaderText = "Einstellungen: " + gameDefinition.DisplayName, ClientSize = new Size(control.Width + 20, control.Height + 90) }) {
				var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 45, FlowDirection = FlowDirection.RightToLeft };
				var cancel = new CsStdButton { Text = "Abbrechen", DialogResult = DialogResult.Cancel, AutoSize = true };
				var ok = new CsStdButton { Text = "OK", DialogResult = DialogResult.OK, AutoSize = true };
				buttons.Controls.AddRange(new Control[] { cancel, ok });
				dlg.AcceptButton = ok;
				dlg.CancelButton = cancel;
				control.Dock = DockStyle.Fill;
				dlg.Controls.Add(buttons);
				dlg.Controls.Add(control);
				control.BringToFront();
				if (dlg.ShowDialog(owner) != DialogResult.OK)
					return false;
			}
			control.FormToConfig(config);
			Save(config);
			return true;
		}
	}
}
