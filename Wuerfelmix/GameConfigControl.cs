/*
 * Settings page for the Würfelmix exercise, built in code: the constructor fills the shape list
 * and places the options in a panel next to a level limit control. ConfigToForm copies a
 * GameConfig into the controls, clamping the duration to the spinner's range, and hands the level
 * table to the level limit control. FormToConfig writes the level limits and then the exercise
 * fields back. It maps the shape by list index to GameConfig.DiceShapes and derives
 * ConfiguredVariationId from it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using GallaRen.Config;
using GallaRen.Controls;

namespace LorroMex.Game
{
    /// <summary>
    /// Einstellungen der Übung Würfelmix: Zeitvorgabe, Würfelform, Zählregeln und Levelgrenzen.
    /// </summary>
    public class GameConfigControl : CsGameConfigControl
    {
        private readonly CsLevelLimitControl levelLimitControl = new CsLevelLimitControl { Dock = DockStyle.Top };
        private readonly CheckBox checkBoxUseTimeLimit = new CheckBox { Name = "checkBoxUseTimeLimit", Text = "Mit Zeitvorgabe üben, Dauer in Sekunden:", AutoSize = true, Location = new Point(27, 45) };
        /// <summary>
        /// Duration in seconds, 30 to 900 in steps of 30.
        /// </summary>
        private readonly NumericUpDown numericDauer = new NumericUpDown { Name = "numericDauer", Location = new Point(390, 43), Width = 90, Minimum = 30, Maximum = 900, Increment = 30 };
        private readonly ComboBox comboBoxShape = new ComboBox { Name = "comboBoxShape", DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(257, 80), Width = 225 };
        private readonly CheckBox checkBoxUseRules = new CheckBox { Name = "checkBoxUseRules", Text = "Mit Zählregeln für die Würfelfarben", AutoSize = true, Location = new Point(27, 120) };
        private readonly CheckBox checkBoxShowOneTimeRule = new CheckBox { Name = "checkBoxShowOneTimeRule", Text = "Auch die Regel \"Augen einfach zählen\" zeigen", AutoSize = true, Location = new Point(27, 155) };

        public GameConfigControl()
        {
            // Die Reihenfolge entspricht den Werten von GameConfig.DiceShapes.
            comboBoxShape.Items.AddRange(new object[] { "flache Würfel", "3D-Würfel", "geometrische Formen" });
            var panel = new Panel { Location = new Point(0, 176), Size = new Size(489, 190), Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
            panel.Controls.AddRange(new Control[] { checkBoxUseTimeLimit, numericDauer, new Label { Text = "Die Würfel sind", AutoSize = true, Location = new Point(23, 83) },
                comboBoxShape, checkBoxUseRules, checkBoxShowOneTimeRule, new CsHeaderLabel { Text = "Sonstige Einstellungen", Dock = DockStyle.Top } });
            Controls.AddRange(new Control[] { panel, levelLimitControl });
            Padding = new Padding(0, 15, 0, 0);
            Size = new Size(489, 370);
        }

        public override void ConfigToForm(CsGameDefinition gameDefinition, CsGameConfig config)
        {
            base.ConfigToForm(gameDefinition, config);
            // config must be a GameConfig, since the as cast yields null for any other type.
            GameConfig gameConfig = config as GameConfig;
            checkBoxUseTimeLimit.Checked = gameConfig.UseTimeLimit;
            // Clamped because NumericUpDown.Value throws outside Minimum and Maximum: a stored 20
            // shows as 30 and 1200 as 900, while a value between steps such as 45 is kept as it
            // is.
            numericDauer.Value = Math.Max(numericDauer.Minimum, Math.Min(numericDauer.Maximum, gameConfig.ÜbungsdauerInSekunden));
            // The enum value is used as list index, so it must lie between 0 and 2, or ComboBox
            // throws ArgumentOutOfRangeException.
            comboBoxShape.SelectedIndex = (int)gameConfig.SelectedShape;
            checkBoxUseRules.Checked = gameConfig.UseRules;
            checkBoxShowOneTimeRule.Checked = gameConfig.ShowOneTimeRule;
            levelLimitControl.ConfigToControl(config, LevelParameter.GetAllLevel());
        }

        public override void FormToConfig(CsGameConfig config)
        {
            base.FormToConfig(config);
            levelLimitControl.ControlToConfig(config);
            GameConfig gameConfig = config as GameConfig;
            gameConfig.UseTimeLimit = checkBoxUseTimeLimit.Checked;
            gameConfig.ÜbungsdauerInSekunden = (int)numericDauer.Value;
            // Inverse of the index mapping in ConfigToForm, so the list order and the enum values
            // must stay in step.
            gameConfig.SelectedShape = (GameConfig.DiceShapes)comboBoxShape.SelectedIndex;
            gameConfig.UseRules = checkBoxUseRules.Checked;
            gameConfig.ShowOneTimeRule = checkBoxShowOneTimeRule.Checked;
            // Die Ergebnisse mit geometrischen Formen zählen als Variante 1 (auch für das Level).
            gameConfig.ConfiguredVariationId = gameConfig.SelectedShape == GameConfig.DiceShapes.GeometricShape ? 1 : 0;
        }
    }
}
