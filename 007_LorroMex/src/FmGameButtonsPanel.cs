using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using GallaRen.Config;
using GallaRen.Data;

namespace LorroMex
{
	/// <summary>
	/// Die Startknöpfe der Übungen im Hauptfenster, einer je Übungsdefinition.
	/// </summary>
	public class FmGameButtonsPanel : FlowLayoutPanel, IFmAllGameButtonsContainer
	{
		public event GameStartedDelegate GameStarted;

		private readonly List<Button> buttons = new List<Button>();

		public IEnumerable<Button> GameButtons
		{
			get { return buttons; }
		}

		public FmGameButtonsPanel()
		{
			AutoScroll = true;
			Padding = new Padding(10);
		}

		public void PopulateGameContainer(List<CsGameDefinition> gameDefs, ContextMenuStrip contextMenu)
		{
			Controls.Clear();
			buttons.Clear();
			foreach (CsGameDefinition def in gameDefs) {
				var button = new Button { Text = def.DisplayName, Tag = def, Size = new Size(180, 60), ContextMenuStrip = contextMenu };
				button.Click += (sender, e) => GameStarted?.Invoke((CsGameDefinition)((Button)sender).Tag);
				buttons.Add(button);
				Controls.Add(button);
			}
			UpdateButtonStatus();
		}

		/// <summary>
		/// Gibt nur die Knöpfe frei, die das Tagesprogramm des Anwenders erlaubt.
		/// </summary>
		public void UpdateButtonStatus()
		{
			CsTagesprogramm programm = FmGlobalUsers.CurrentUser?.Tagesprogramm;
			foreach (Button button in buttons)
				button.Enabled = programm == null || programm.ShouldGameButtonBeEnabled(((CsGameDefinition)button.Tag).Id);
		}

		/// <summary>
		/// Zeigt nur die Übungen, die eine der gewählten Leistungen trainieren; ohne Auswahl alle.
		/// </summary>
		public void FilterKognitiveLeistungen(List<EsKognitiveLeistungen> selectedItems)
		{
			foreach (Button button in buttons) {
				var def = (CsGameDefinition)button.Tag;
				button.Visible = selectedItems == null || selectedItems.Count == 0
					|| selectedItems.Exists(item => def.KognitiveLeistungen.Contains(item));
			}
		}
	}
}
