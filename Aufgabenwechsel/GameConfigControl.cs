/*
 * Settings page for Aufgabenwechsel. The constructor places a panel with the picture set list and
 * two number fields below a level limit control. ConfigToForm fills the set list and copies the
 * GameConfig values into the fields. FormToConfig writes them back. Both methods cast the config
 * with as and then use it, so they expect this exercise's GameConfig. ConfigToForm has to run
 * before FormToConfig, because the set list is only filled there and FormToConfig casts the
 * selected item.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using GallaRen.Config;
using GallaRen.Controls;

namespace LorroMex.Game
{
    /// <summary>
    /// Einstellungen der Übung Aufgabenwechsel: Bilderset (Variante, auch "bei jedem Start
    /// fragen"), Anzahl der Aufgaben und Trainingsaufgaben und Levelgrenzen.
    /// </summary>
    public class GameConfigControl : CsGameConfigControl
    {
        private readonly CsLevelLimitControl levelLimitControl = new CsLevelLimitControl { Dock = DockStyle.Top };
        private readonly ComboBox comboBoxSet = new ComboBox { Name = "comboBoxSet", DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(257, 42), Width = 225 };
        /// <summary>
        /// The task count is limited to 10..200, and the training count to 0..100 (NumericUpDown's
        /// default minimum is 0).
        /// </summary>
        private readonly NumericUpDown numericAnzahlAufgaben = new NumericUpDown { Name = "numericAnzahlAufgaben", Location = new Point(390, 80), Width = 90, Minimum = 10, Maximum = 200 };
        private readonly NumericUpDown numericAnzahlTrainingsaufgaben = new NumericUpDown { Name = "numericAnzahlTrainingsaufgaben", Location = new Point(390, 115), Width = 90, Maximum = 100 };

        public GameConfigControl()
        {
            // The panel sits at a fixed position 176 pixels down, and its anchors let it stretch
            // with the control's width.
            var panel = new Panel { Location = new Point(0, 176), Size = new Size(489, 150), Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
            panel.Controls.AddRange(new Control[] { new Label { Text = "Bilderset", AutoSize = true, Location = new Point(23, 45) }, comboBoxSet,
                new Label { Text = "Anzahl der Aufgaben", AutoSize = true, Location = new Point(23, 82) }, numericAnzahlAufgaben,
                new Label { Text = "Trainingsaufgaben je Regel", AutoSize = true, Location = new Point(23, 117) }, numericAnzahlTrainingsaufgaben,
                new CsHeaderLabel { Text = "Sonstige Einstellungen", Dock = DockStyle.Top } });
            Controls.AddRange(new Control[] { panel, levelLimitControl });
            Padding = new Padding(0, 15, 0, 0);
            Size = new Size(489, 330);
        }

        public override void ConfigToForm(CsGameDefinition gameDefinition, CsGameConfig config)
        {
            base.ConfigToForm(gameDefinition, config);
            GameConfig gameConfig = config as GameConfig;
            var sets = CsGameVariationList.GetVariations(gameDefinition, false, true);
            comboBoxSet.Items.AddRange(sets.ToArray());
            comboBoxSet.SelectedItem = CsGameVariationList.FindOrGetFirst(sets, gameConfig.ConfiguredVariationId);
            // Clamps to the field's range, because NumericUpDown.Value throws outside
            // Minimum..Maximum; a stored 250 shows as 200 and a stored 5 as 10.
            numericAnzahlAufgaben.Value = Math.Max(10, Math.Min(200, gameConfig.AnzahlAufgaben));
            // The same clamp to 0..100: a stored 150 shows as 100.
            numericAnzahlTrainingsaufgaben.Value = Math.Max(0, Math.Min(100, gameConfig.AnzahlTrainingsaufgaben));
            // The level limit control lists the levels defined in LevelParameter.GetAllLevel.
            levelLimitControl.ConfigToControl(config, LevelParameter.GetAllLevel());
        }

        public override void FormToConfig(CsGameConfig config)
        {
            base.FormToConfig(config);
            // The level limits go into the config before the exercise's own values.
            levelLimitControl.ControlToConfig(config);
            GameConfig gameConfig = config as GameConfig;
            // Die Setnummer ist die Variante; "Nicht festgelegt" (-2) fragt bei jedem Start.
            gameConfig.SetNumber = ((CsGameVariation)comboBoxSet.SelectedItem).Id;
            // The field holds whole numbers (no decimal places are set), so the cast to int loses
            // nothing.
            gameConfig.AnzahlAufgaben = (int)numericAnzahlAufgaben.Value;
            gameConfig.AnzahlTrainingsaufgaben = (int)numericAnzahlTrainingsaufgaben.Value;
        }
    }
}
