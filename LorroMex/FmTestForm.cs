/*
 * Runs the self-tests and lists their output. RunTests connects a new TestInfraStructure's status
 * and error events to AddLine, runs TestControlDLL and then one TestGamePlugin per game
 * definition, and shows the verdict in LabelResult. The log path read after InitLogfile appears in
 * the failure text, and the earlier path is put back afterwards.
 */
using System.Drawing;
using System.Windows.Forms;
using GallaRen.Config;
using GallaRen.Test;
using LorroMex.Helper;

namespace LorroMex
{
	/// <summary>
	/// Das Fenster der Selbsttests: führt TestControlDLL und die Tests jeder Übung über TestInfraStructure aus
	/// und listet die Status- und Fehlerzeilen, eingerückt nach der Ebene; Fehler stehen rot auch in der Logdatei.
	/// </summary>
	public class FmTestForm : Form
	{
		public ListView LogList { get; } = new ListView { Dock = DockStyle.Fill, View = View.Details, HeaderStyle = ColumnHeaderStyle.None, FullRowSelect = true };
		public CheckBox CheckMultiuser { get; } = new CheckBox { Text = "Mehrbenutzertest", Checked = true, Dock = DockStyle.Left, Width = 160 };
		public Label LabelResult { get; } = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleLeft };

		public FmTestForm()
		{
			Text = "Selbsttest";
			Size = new Size(760, 520);
			StartPosition = FormStartPosition.CenterParent;
			LogList.Columns.Add("", 720);
			var panel = new Panel { Dock = DockStyle.Top, Height = 34, Padding = new Padding(5) };
			var buttonStart = new Button { Name = "buttonStart", Text = "Tests starten", Dock = DockStyle.Left, Width = 120 };
			buttonStart.Click += (sender, e) => RunTests();
			// Docked controls are laid out from the last added back to the first. So buttonStart
			// takes the left edge, the checkbox sits to its right, and LabelResult fills the rest.
			panel.Controls.AddRange(new Control[] { LabelResult, CheckMultiuser, buttonStart });
			Controls.Add(LogList);
			// The panel is added last, so it docks to the top first and LogList fills the space
			// below it.
			Controls.Add(panel);
		}

		/// <summary>
		/// Führt alle Selbsttests aus; gibt true zurück, wenn keiner gescheitert ist.
		/// </summary>
		public bool RunTests()
		{
			LogList.Items.Clear();
			var ti = new TestInfraStructure();
			ti.LogStatusEvent += (msg, level) => AddLine(msg, level, SystemColors.WindowText);
			ti.LogErrorEvent += (msg, level) => AddLine(msg, level, Color.Red);
			string programLog = FmLogging.LogfilePath;
			ti.InitLogfile();
			string testLog = FmLogging.LogfilePath;
			Cursor = Cursors.WaitCursor;
			try {
				ti.Run(new TestControlDLL(CheckMultiuser.Checked));
				foreach (CsGameDefinition def in CsGameDefinitionCollection.All)
					ti.Run(new TestGamePlugin(def));
			} finally {
				// This sits in finally so the program's log path comes back even when a test
				// throws.
				FmLogging.LogfilePath = programLog;
				Cursor = Cursors.Default;
			}
			LabelResult.Text = ti.ErrorOccured ? "Fehler aufgetreten, siehe " + testLog : "Alle Tests bestanden";
			LabelResult.ForeColor = ti.ErrorOccured ? Color.Red : Color.DarkGreen;
			return !ti.ErrorOccured;
		}

		private void AddLine(string text, int level, Color color)
		{
			// Each level indents by four spaces, so a level 2 line starts with eight.
			LogList.Items.Add(new ListViewItem(new string(' ', 4 * level) + text) { ForeColor = color }).EnsureVisible();
			// The tests block the UI thread, so each line is painted here instead of after
			// RunTests returns.
			LogList.Update();
		}
	}
}
