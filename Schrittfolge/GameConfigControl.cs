/*
 * Settings page for the Schrittfolge exercise, built in code: the constructor places the options
 * in a panel next to a level limit control. ConfigToForm copies a GameConfig into the controls and
 * fills the list with the sequences read from the game's sequences.fm3Seq file; FormToConfig
 * writes the controls back. The sequence selection travels as a semicolon-separated Id string in
 * both directions, and the scale factor appears as a percentage.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GallaRen.Config;
using GallaRen.Controls;

namespace LorroMex.Game
{
    /// <summary>
    /// Einstellungen der Übung Schrittfolge: Ergebnisdetails, Größe der Schritte, Bereiche oder ausgewählte Abläufe und
    /// Levelgrenzen.
    /// </summary>
    public class GameConfigControl : CsGameConfigControl
    {
        private readonly CsLevelLimitControl levelLimitControl = new CsLevelLimitControl { Dock = DockStyle.Top };
        private readonly CheckBox checkBoxShowResultDetails = new CheckBox { Name = "checkBoxShowResultDetails", Text = "Detailinfos zum Ergebnis anzeigen", AutoSize = true, Location = new Point(27, 45) };
        /// <summary>
        /// Percent of the normal step size, 50 to 150 in steps of 10, matching the clamp in
        /// ConfigToForm.
        /// </summary>
        private readonly NumericUpDown numericScale = new NumericUpDown { Name = "numericScale", Location = new Point(390, 78), Width = 90, Minimum = 50, Maximum = 150, Increment = 10 };
        private readonly CheckBox checkBoxTechnik = new CheckBox { Name = "checkBoxTechnik", Text = "Abläufe aus dem Bereich Technik", AutoSize = true, Location = new Point(27, 115) };
        private readonly CheckBox checkBoxHaushalt = new CheckBox { Name = "checkBoxHaushalt", Text = "Abläufe aus dem Bereich Haushalt", AutoSize = true, Location = new Point(27, 150) };
        private readonly CheckBox checkBoxUseSelectedSequences = new CheckBox { Name = "checkBoxUseSelectedSequences", Text = "Nur diese Abläufe üben:", AutoSize = true, Location = new Point(27, 185) };
        private readonly CheckedListBox listSequences = new CheckedListBox { Name = "listSequences", Location = new Point(27, 215), Size = new Size(455, 110), CheckOnClick = true };

        public GameConfigControl()
        {
            var panel = new Panel { Location = new Point(0, 176), Size = new Size(489, 335), Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
            panel.Controls.AddRange(new Control[] { checkBoxShowResultDetails, new Label { Text = "Größe der Schritte in Prozent", AutoSize = true, Location = new Point(23, 80) }, numericScale, checkBoxTechnik, checkBoxHaushalt, checkBoxUseSelectedSequences, listSequences,
                new CsHeaderLabel { Text = "Sonstige Einstellungen", Dock = DockStyle.Top } });
            Controls.AddRange(new Control[] { panel, levelLimitControl });
            Padding = new Padding(0, 15, 0, 0);
            Size = new Size(489, 515);
        }

        public override void ConfigToForm(CsGameDefinition gameDefinition, CsGameConfig config)
        {
            base.ConfigToForm(gameDefinition, config);
            // config must be a GameConfig, since the as cast yields null for any other type.
            GameConfig gameConfig = config as GameConfig;
            checkBoxShowResultDetails.Checked = gameConfig.ShowResultDetails;
            // Converts the factor to percent and clamps it, because NumericUpDown.Value throws
            // outside Minimum and Maximum: 1.2 gives 120, 0.3 gives 30 and is raised to 50, and
            // 2.0 gives 200 and is lowered to 150.
            numericScale.Value = Math.Max(50, Math.Min(150, (decimal)Math.Round(gameConfig.QuestionViewScaleFactor * 100)));
            checkBoxTechnik.Checked = gameConfig.IncludeBereichTechnik;
            checkBoxHaushalt.Checked = gameConfig.IncludeBereichHaushalt;
            checkBoxUseSelectedSequences.Checked = gameConfig.UseSelectedSequences;
            // Stored Ids are separated by ';', the format FormToConfig writes.
            string[] selected = gameConfig.SelectedSequences.Split(';');
            // The file is read on every call; each sequence is added as an item and checked when
            // its Id is among the stored Ids.
            foreach (Sequence sequence in SequenceList.Load(Path.Combine(CsGameDefinitionPath.GetSystemGameDataPath(gameDefinition), "sequences.fm3Seq")).Items)
                listSequences.Items.Add(sequence, selected.Contains(sequence.Id));
            levelLimitControl.ConfigToControl(config, LevelParameter.GetAllLevel());
        }

        public override void FormToConfig(CsGameConfig config)
        {
            base.FormToConfig(config);
            levelLimitControl.ControlToConfig(config);
            GameConfig gameConfig = config as GameConfig;
            gameConfig.ShowResultDetails = checkBoxShowResultDetails.Checked;
            // Percent back to factor: 130 becomes 1.3.
            gameConfig.QuestionViewScaleFactor = (float)numericScale.Value / 100;
            gameConfig.IncludeBereichTechnik = checkBoxTechnik.Checked;
            gameConfig.IncludeBereichHaushalt = checkBoxHaushalt.Checked;
            gameConfig.UseSelectedSequences = checkBoxUseSelectedSequences.Checked;
            // Joins the Ids of the checked items in list order, for example "2;7"; with nothing
            // checked the result is an empty string.
            gameConfig.SelectedSequences = string.Join(";", listSequences.CheckedItems.Cast<Sequence>().Select(s => s.Id));
        }
    }
}
