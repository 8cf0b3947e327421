/*
 * Settings page for Doppelspiel: session length in seconds, whether the number buttons use
 * different colours, and the level limits. ConfigToForm copies a GameConfig into the controls and
 * FormToConfig writes them back. Both cast the config with as and use it, so they expect this
 * exercise's GameConfig.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using GallaRen.Config;
using GallaRen.Controls;

namespace LorroMex.Game
{
    /// <summary>
    /// Einstellungen der Übung Doppelspiel: Übungsdauer, Farben der Zahlenknöpfe und Levelgrenzen.
    /// </summary>
    public class GameConfigControl : CsGameConfigControl
    {
        private readonly CsLevelLimitControl levelLimitControl = new CsLevelLimitControl { Dock = DockStyle.Top };
        /// <summary>
        /// The session lasts 60 to 1200 seconds, in steps of 30.
        /// </summary>
        private readonly NumericUpDown numericDauer = new NumericUpDown { Name = "numericDauer", Location = new Point(390, 43), Width = 90, Minimum = 60, Maximum = 1200, Increment = 30 };
        private readonly CheckBox checkBoxUseDifferentButtonColors = new CheckBox { Name = "checkBoxUseDifferentButtonColors", Text = "Die Zahlenknöpfe in verschiedenen Farben zeigen", AutoSize = true, Location = new Point(27, 80) };

        public GameConfigControl()
        {
            // The panel sits at a fixed position 176 pixels down, below the level limit control
            // docked at the top.
            var panel = new Panel { Location = new Point(0, 176), Size = new Size(489, 116), Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
            panel.Controls.AddRange(new Control[] { new Label { Text = "Übungsdauer in Sekunden", AutoSize = true, Location = new Point(23, 45) }, numericDauer,
                checkBoxUseDifferentButtonColors, new CsHeaderLabel { Text = "Sonstige Einstellungen", Dock = DockStyle.Top } });
            Controls.AddRange(new Control[] { panel, levelLimitControl });
            Padding = new Padding(0, 15, 0, 0);
            Size = new Size(489, 300);
        }

        public override void ConfigToForm(CsGameDefinition gameDefinition, CsGameConfig config)
        {
            base.ConfigToForm(gameDefinition, config);
            GameConfig gameConfig = config as GameConfig;
            // Clamps to the field's own Minimum and Maximum, because NumericUpDown.Value throws
            // outside them; a stored 30 shows as 60 and 2000 as 1200.
            numericDauer.Value = Math.Max(numericDauer.Minimum, Math.Min(numericDauer.Maximum, gameConfig.ÜbungsdauerInSekunden));
            checkBoxUseDifferentButtonColors.Checked = gameConfig.UseDifferentButtonColors;
            // The level limit control lists the levels from this exercise's
            // LevelParameter.GetAllLevel.
            levelLimitControl.ConfigToControl(config, LevelParameter.GetAllLevel());
        }

        public override void FormToConfig(CsGameConfig config)
        {
            base.FormToConfig(config);
            // The level limits are written first, then the two exercise values.
            levelLimitControl.ControlToConfig(config);
            GameConfig gameConfig = config as GameConfig;
            gameConfig.ÜbungsdauerInSekunden = (int)numericDauer.Value;
            gameConfig.UseDifferentButtonColors = checkBoxUseDifferentButtonColors.Checked;
        }
    }
}
