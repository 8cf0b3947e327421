/*
 * A settings panel for level adjustment. ConfigToControl fills the level list and copies the
 * config into the check boxes, and ControlToConfig writes them back, so ConfigToControl must run
 * first to give the combo box its items.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using GallaRen.Config;
using LorroMex.Helper;

namespace GallaRen.Controls
{
	/// <summary>
	/// Einstellungen der Levelanpassung einer Übung: automatische Anpassung, höchstes Level aus
	/// der Levelliste der Übung und ob das Level sinken darf.
	/// </summary>
	public class CsLevelLimitControl : UserControl
	{
		private readonly CheckBox checkBoxAuto = new CheckBox { Name = "checkBoxAuto", Text = "Level automatisch anpassen", AutoSize = true, Location = new Point(27, 40) };
		private readonly CheckBox checkBoxLimit = new CheckBox { Name = "checkBoxLimit", Text = "Höchstens bis Level", AutoSize = true, Location = new Point(27, 75) };
		private readonly ComboBox comboBoxMaxLevel = new ComboBox { Name = "comboBoxMaxLevel", DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(257, 72), Width = 225, Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
		private readonly CheckBox checkBoxShrink = new CheckBox { Name = "checkBoxShrink", Text = "Das Level darf auch sinken", AutoSize = true, Location = new Point(27, 110) };

		public CsLevelLimitControl()
		{
			Size = new Size(489, 148);
			Controls.AddRange(new Control[] { checkBoxAuto, checkBoxLimit, comboBoxMaxLevel, checkBoxShrink });
			Controls.Add(new CsHeaderLabel { Text = "Levelanpassung", Dock = DockStyle.Top });
		}

		public void ConfigToControl(CsGameConfig config, FmLevelParameterCollection levels)
		{
			comboBoxMaxLevel.Items.Clear();
			comboBoxMaxLevel.Items.AddRange(levels.LevelCollection.ToArray());
			// The selection is the saved level, clamped to the list: an unlimited or too-high
			// level picks the last entry, and a negative one picks the first. For example, with 5
			// levels and MaxLevel 7 the index is 4.
			comboBoxMaxLevel.SelectedIndex = Math.Min(config.IsMaxLevelLimited ? Math.Max(0, config.MaxLevel) : int.MaxValue, levels.NumLevel - 1);
			checkBoxAuto.Checked = config.UseAutoLevelAdjustment;
			checkBoxLimit.Checked = config.IsMaxLevelLimited;
			checkBoxShrink.Checked = config.LevelMayShrink;
		}

		/// <summary>
		/// The stored maximum is taken from the selected item's Level, not from its index in the
		/// list.
		/// </summary>
		public void ControlToConfig(CsGameConfig config)
		{
			// All three flags are written even when automatic adjustment is off, so the limit
			// settings are kept for later.
			config.UseAutoLevelAdjustment = checkBoxAuto.Checked;
			config.IsMaxLevelLimited = checkBoxLimit.Checked;
			config.LevelMayShrink = checkBoxShrink.Checked;
			// Ohne Begrenzung bleibt das gespeicherte höchste Level unverändert.
			if (checkBoxLimit.Checked)
				config.MaxLevel = ((FmLevelParameter)comboBoxMaxLevel.SelectedItem).Level;
		}
	}
}
