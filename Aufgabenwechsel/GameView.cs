/*
 * A WinForms window for the task-switching game. It builds all its controls in code and forwards
 * button clicks, the keys 1 and 2 and set selection to the controller. It then displays whatever
 * the controller pushes to it. SetGameState decides which controls are usable, ShowPhase sets the
 * phase text and answer captions, and ShowTask swaps the picture and the optional rule and order
 * hints. ShowSolution and SetResult give feedback. The settingSets flag keeps the combo box refill
 * in ShowSets from being reported as a user's set change.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using GallaRen.Controls;
using LorroMex.Helper;

namespace LorroMex.Game
{
    /// <summary>
    /// Bild, Aufgabentext, Reihenfolgehinweis, zwei Antwortknöpfe (Tasten 1 und 2), Tipp und
    /// Ergebnis; alle Wünsche gehen an den GameController.
    /// </summary>
    public class GameView : GallaRenGameForm
    {
        /// <summary>
        /// True only while ShowSets fills the combo box.
        /// </summary>
        private bool settingSets;

        GameController MyGameController
        {
            get { return GameController as GameController; }
        }

        public void SetGameState(EsGameState gameState)
        {
            bool running = gameState == EsGameState.Running;
            // While a game runs, Start, Hilfe and set selection are disabled and the answer and
            // hint buttons are enabled. In every other state this is reversed.
            buttonStart.Enabled = buttonHilfe.Enabled = comboSets.Enabled = !running;
            buttonAnswer1.Enabled = buttonAnswer2.Enabled = buttonTipp.Enabled = running;
            labelResult.Visible = gameState == EsGameState.AnzeigeEndergebnis;
            if (running)
            {
                labelSolution.Text = "";
                // Focus lets the form's key handling receive the digit keys right away.
                Focus();
            }
        }

        public void ShowPhase(GamePhase phase, TaskSet set)
        {
            string a = "Aufgabe A: " + set.TaskTypeA.TaskDescription, b = "Aufgabe B: " + set.TaskTypeB.TaskDescription;
            // OnlyTaskA and OnlyTaskB show only their own description. Alternate and Mixed show a
            // mode line followed by both descriptions.
            string text = phase.Mode == EsGameMode.OnlyTaskA ? a : phase.Mode == EsGameMode.OnlyTaskB ? b
                : (phase.Mode == EsGameMode.Alternate ? "Abwechselnd, immer zweimal A, dann zweimal B\n" : "Gemischt, A oder B\n") + a + "\n" + b;
            labelPhase.Text = (phase.IsTraining ? "Übung – " : "") + text;
            buttonAnswer1.Text = Caption(phase, set, 1);
            buttonAnswer2.Text = Caption(phase, set, 2);
        }

        private static string Caption(GamePhase phase, TaskSet set, int n)
        {
            string a = n == 1 ? set.TaskTypeA.TitleButton1 : set.TaskTypeA.TitleButton2;
            string b = n == 1 ? set.TaskTypeB.TitleButton1 : set.TaskTypeB.TitleButton2;
            // In the single modes the caption has one task's label. Otherwise it has both: if A's
            // first label is x and B's is y, button 1 reads "x / y (1)".
            return string.Format("{0} ({1})", phase.Mode == EsGameMode.OnlyTaskA ? a : phase.Mode == EsGameMode.OnlyTaskB ? b : a + " / " + b, n);
        }

        /// <summary>
        /// Zeigt das Bild und, solange die Phase es vorsieht, Aufgabentext und Reihenfolge; das
        /// Fenster ist danach gezeichnet.
        /// </summary>
        public void ShowTask(GamePhase phase, SingleTask task)
        {
            // The old image is disposed only after the new one is assigned, so the picture box
            // never holds a disposed image.
            Image old = pictureBox.Image;
            pictureBox.Image = Image.FromFile(task.ImageFilePath);
            if (old != null)
                old.Dispose();
            // The short rule is shown only for the first NumTasksBeforeHidingTheText tasks of a
            // phase.
            labelRule.Text = task.TaskIndex < phase.NumTasksBeforeHidingTheText ? task.TaskType.ShortTaskDescription : "";
            string order = "";
            // Builds four letters starting at the current index, with letter (i / NumSameTasks) %
            // 2 giving A for 0 and B for 1. With NumSameTasks 2 and index 1 the indices 1 to 4
            // give "[A] B B A".
            if (task.TaskIndex < phase.NumTasksBeforeHidingTheOrderHint)
                for (int i = task.TaskIndex; i < task.TaskIndex + 4; i++)
                    order += string.Format(i == task.TaskIndex ? "[{0}] " : "{0} ", i / phase.NumSameTasks % 2 == 0 ? 'A' : 'B');
            labelOrder.Text = order;
            // Refresh repaints at once, so the picture is on screen before the controller starts
            // timing the task.
            Refresh();
        }

        public void ShowRule(string text)
        {
            labelRule.Text = text;
        }

        public void ShowSolution(string solutionText)
        {
            labelSolution.Text = solutionText == null ? "" : "Falsch! Richtig war: " + solutionText;
        }

        public void SetResult(GameResults r, FmLevelParameter nextLevel)
        {
            // The next level is written using its ToString text.
            labelResult.Text = string.Format("{0}\n\nPunkte: {1}\nRichtige Antworten: {2} %\nReaktionszeit gleiche Aufgabe: {3} ms\n"
                + "Reaktionszeit nach Wechsel: {4} ms\nTipps: {5}\nAufgaben: {6}\n\nNächstes Level: {7}",
                r.Success ? "Geschafft!" : "Leider zu viele Fehler.", r.Points, r.PercentCorrectResults, r.AverageReactionTimeEqualTasks,
                r.AverageReactionTimeSwitchedTasks, r.NumRequestedHints, r.NumTasks, nextLevel);
            labelResult.Visible = true;
        }

        public void ShowSets(List<TaskSet> sets, int setNum)
        {
            settingSets = true;
            comboSets.Items.Clear();
            comboSets.Items.AddRange(sets.ToArray());
            // Selects the set with the given number. Otherwise it selects the first set, or
            // nothing if the list is empty.
            comboSets.SelectedItem = sets.Find(s => s.SetNum == setNum) ?? (sets.Count > 0 ? sets[0] : null);
            settingSets = false;
        }

        public void ShowHelp()
        {
            // No spoken help is built when text help is preferred or no speech collection exists.
            if (ShowTexthelpInsteadOfSpeech() || SpeechCol == null)
                return;
            // Clearing first keeps repeated help requests from stacking segments.
            Help.Clear();
            CsHelpSegment hs = new CsHelpSegment(this, SpeechCol);
            hs.AddSpeechEntry("HilfeEinleitung");
            hs.AddPause(500);
            hs.AddSpeechEntryWithPointer("HilfeBild", pictureBox);
            hs.AddSpeechEntryWithPointer("HilfeAufgabe", labelRule);
            hs.AddSpeechEntryWithPointer("HilfeTasten", buttonAnswer1);
            hs.AddSpeechEntryWithPointer("HilfeReihenfolge", labelOrder);
            hs.AddSpeechEntryWithPointer("HilfeTipp", buttonTipp);
            hs.AddSpeechEntryWithPointer("HilfeLevelauswahl", LevelSelection);
            hs.AddSpeechEntryWithPointer("HilfeStart", buttonStart);
            Help.Add(hs);
            Help.Start();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            // Both the top-row and numpad digits answer. Any other key returns without being
            // marked as handled.
            if (e.KeyCode == Keys.D1 || e.KeyCode == Keys.NumPad1)
                MyGameController.RequestAnswer(1);
            else if (e.KeyCode == Keys.D2 || e.KeyCode == Keys.NumPad2)
                MyGameController.RequestAnswer(2);
            else
                return;
            e.Handled = true;
        }

        public GameView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Creates and places all controls and wires their events. The result label overlaps the
        /// picture box and is brought to the front. KeyPreview lets the form see the digit keys
        /// before the focused control does.
        /// </summary>
        private void InitializeComponent()
        {
            Font big = new Font("Microsoft Sans Serif", 14.25F);
            labelPhase = new Label { Location = new Point(12, 10), Size = new Size(730, 75), Font = big };
            pictureBox = new PictureBox { Location = new Point(265, 90), Size = new Size(300, 240), SizeMode = PictureBoxSizeMode.Zoom, BorderStyle = BorderStyle.FixedSingle };
            labelRule = new Label { Location = new Point(12, 335), Size = new Size(806, 30), Font = new Font(big, FontStyle.Bold), TextAlign = ContentAlignment.MiddleCenter };
            labelOrder = new Label { Location = new Point(12, 365), Size = new Size(806, 25), Font = big, TextAlign = ContentAlignment.MiddleCenter };
            labelSolution = new Label { Location = new Point(12, 390), Size = new Size(806, 25), Font = big, ForeColor = Color.DarkRed, TextAlign = ContentAlignment.MiddleCenter };
            buttonAnswer1 = new CsStdButton { Text = "1", Location = new Point(195, 420), Size = new Size(210, 50), Font = big, TabStop = false };
            buttonAnswer1.Click += (sender, e) => MyGameController.RequestAnswer(1);
            buttonAnswer2 = new CsStdButton { Text = "2", Location = new Point(425, 420), Size = new Size(210, 50), Font = big, TabStop = false };
            buttonAnswer2.Click += (sender, e) => MyGameController.RequestAnswer(2);
            buttonTipp = new CsStdButton { Text = "&Tipp", Location = new Point(655, 420), Size = new Size(100, 50), TabStop = false };
            buttonTipp.Click += (sender, e) => MyGameController.RequestHint();
            labelResult = new Label { Location = new Point(215, 90), Size = new Size(400, 260), Font = big, BackColor = Color.White, BorderStyle = BorderStyle.FixedSingle, Visible = false };
            comboSets = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(195, 489), Width = 150 };
            comboSets.SelectedIndexChanged += delegate
            {
                if (!settingSets && comboSets.SelectedItem is TaskSet set)
                    MyGameController.RequestSetChange(set.SetNum);
            };
            buttonHilfe = new CsStdButton { Text = "&Hilfe", Location = new Point(355, 482), Size = new Size(100, 35) };
            buttonHilfe.Click += (sender, e) => MyGameController.RequestHelp();
            buttonStart = new CsStdButton { Text = "&Start", Location = new Point(465, 482), Size = new Size(100, 35) };
            buttonStart.Click += (sender, e) => MyGameController.RequestStartButtonClicked();
            buttonEnd = new CsStdButton { Text = "&Beenden", Location = new Point(575, 482), Size = new Size(100, 35) };
            buttonEnd.Click += delegate
            {
                DialogResult = DialogResult.None;
                MyGameController.RequestEndButtonClicked();
            };
            buttonTextHelp.Location = new Point(760, 45);
            buttonConfig.Location = new Point(760, 10);
            Controls.AddRange(new Control[] { labelResult, labelPhase, pictureBox, labelRule, labelOrder, labelSolution, buttonAnswer1, buttonAnswer2, buttonTipp, comboSets, buttonHilfe, buttonStart, buttonEnd });
            labelResult.BringToFront();
            ClientSize = new Size(830, 600);
            KeyPreview = true;
            Name = "GameView";
            Text = "Aufgabenwechsel";
        }

        private Label labelPhase;
        private PictureBox pictureBox;
        private Label labelRule;
        private Label labelOrder;
        private Label labelSolution;
        private CsStdButton buttonAnswer1;
        private CsStdButton buttonAnswer2;
        private CsStdButton buttonTipp;
        /// <summary>
        /// Covers the picture area and is visible only while the final result is shown.
        /// </summary>
        private Label labelResult;
        private ComboBox comboSets;
        private CsStdButton buttonHilfe;
        private CsStdButton buttonStart;
        private CsStdButton buttonEnd;
    }
}
