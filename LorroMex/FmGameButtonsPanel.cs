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
		private static readonly Color[] stateColors = { SystemColors.Control, Color.LightGreen, Color.Khaki, Color.Orange };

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
		/// Gibt nur die Knöpfe frei, die das laufende Tagesprogramm des Anwenders erlaubt, und färbt
		/// seine Übungen nach ihrem Stand (MenuButtonState).
		/// </summary>
		public void UpdateButtonStatus()
		{
			CsTagesprogramm programm = CsTagesprogramm.TagesprogrammIsRunning ? FmGlobalUsers.CurrentUser.Tagesprogramm : null;
			foreach (Button button in buttons) {
				int id = ((CsGameDefinition)button.Tag).Id;
				button.Enabled = programm == null || programm.ShouldGameButtonBeEnabled(id);
				button.BackColor = stateColors[(int)GetButtonState(id)];
			}
		}

		/// <summary>
		/// Der Stand einer Übung im laufenden Tagesprogramm; mit TagProgForceSuccess ist eine nur
		/// erfolglos gespielte Übung begonnen.
		/// </summary>
		public static MenuButtonState GetButtonState(int gameId)
		{
			CsUser user = FmGlobalUsers.CurrentUser;
			if (!CsTagesprogramm.TagesprogrammIsRunning || !user.Tagesprogramm.IsSelected(gameId))
				return MenuButtonState.Grundstellung;
			if (!user.Tagesprogramm.HatÜbungAbsolviert(gameId, user.Id))
				return MenuButtonState.Offen;
			return !CsApplicationConfig.Data.TagProgForceSuccess || user.Tagesprogramm.HatÜbungErfolgreichAbsolviert(gameId, user.Id)
				? MenuButtonState.Ok : MenuButtonState.Begonnen;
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
