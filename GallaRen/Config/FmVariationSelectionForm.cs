/*
 * Shows a popup listing a game's variations so the player can pick one before an exercise starts.
 * The static AskForVariationIfNeeded opens it only when the configured id is
 * CsGameVariation.AskAlwaysId and the game has variations. After OK it writes the chosen item's Id
 * to varNum and reports whether the remember box was ticked; Cancel returns false and leaves
 * varNum unchanged.
 */
using System.Drawing;
using System.Windows.Forms;
using GallaRen.Controls;
using LorroMex;

namespace GallaRen.Config
{
	/// <summary>
	/// Fragt vor dem Start einer Übung, welche ihrer Varianten geübt wird.
	/// </summary>
	public class FmVariationSelectionForm : CsPopupDlg
	{
		private readonly ListBox listBoxVariations = new ListBox { Name = "listBoxVariations", Dock = DockStyle.Fill, IntegralHeight = false };
		private readonly Label labelDescription = new Label { Dock = DockStyle.Bottom, Height = 60, Padding = new Padding(5) };
		private readonly CheckBox checkBoxConfirm = new CheckBox { Name = "checkBoxConfirm", Text = "Diese Wahl merken und nicht mehr fragen", Dock = DockStyle.Bottom, Height = 30 };

		public FmVariationSelectionForm(CsGameDefinition gameDef, int varNum)
		{
			HeaderText = FmDuSieText.Get("Welche Variante möchtest du üben?", "Welche Variante möchten Sie üben?");
			ClientSize = new Size(420, 320);
			listBoxVariations.Items.AddRange(CsGameVariationList.GetVariations(gameDef).ToArray());
			// The handler is attached before the preselection on the next line, so setting
			// SelectedItem there also fills the description label.
			listBoxVariations.SelectedIndexChanged += (sender, e) => labelDescription.Text = ((CsGameVariation)listBoxVariations.SelectedItem).GetDescriptionDuSie();
			listBoxVariations.SelectedItem = CsGameVariationList.FindOrGetFirst(gameDef.Variations, varNum);
			var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 45, FlowDirection = FlowDirection.RightToLeft };
			var cancel = new CsStdButton { Text = "Abbrechen", DialogResult = DialogResult.Cancel, AutoSize = true };
			var ok = new CsStdButton { Text = "OK", DialogResult = DialogResult.OK, AutoSize = true };
			buttons.Controls.AddRange(new Control[] { cancel, ok });
			AcceptButton = ok;
			CancelButton = cancel;
			Controls.AddRange(new Control[] { listBoxVariations, labelDescription, checkBoxConfirm, buttons });
			// Docking follows z-order, so bringing the Fill list to the front makes it dock last
			// and take the space left between the bottom-docked controls.
			listBoxVariations.BringToFront();
		}

		/// <summary>
		/// Fragt nur, wenn die Variante bei jedem Start abgefragt werden soll.
		/// </summary>
		/// <param name="varNum">die aktuelle Variante, danach die gewählte</param>
		/// <param name="confirmSelection">true, wenn die Wahl künftig fest eingestellt sein soll</param>
		/// <returns>false, wenn der Anwender abgebrochen hat</returns>
		public static bool AskForVariationIfNeeded(CsGameDefinition gameDef, int configuredVariationId, ref int varNum, out bool confirmSelection)
		{
			confirmSelection = false;
			// Without asking, varNum stays as passed and the call counts as accepted.
			if (configuredVariationId != CsGameVariation.AskAlwaysId || gameDef.Variations.Count == 0)
				return true;
			using (var form = new FmVariationSelectionForm(gameDef, varNum)) {
				if (form.ShowDialog() != DialogResult.OK)
					return false;
				// The selection is read inside the using block, before the form is disposed.
				varNum = ((CsGameVariation)form.listBoxVariations.SelectedItem).Id;
				confirmSelection = form.checkBoxConfirm.Checked;
			}
			return true;
		}
	}
}
