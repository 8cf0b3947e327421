/*
 * Draws the task as one label per step in panelSteps, in rows StepHeight pixels apart. A red mark
 * sits in a 34-pixel column to the left of each wrong step. A drag starts with MouseDown on a step
 * label and ends with MouseUp, which turns the release height into a target row and calls the
 * controller's RequestMoveStep. The controller then calls ShowSteps again, which rebuilds every
 * label. The controller also drives the button states through SetGameState and fills the result
 * box through SetResult.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GallaRen.Controls;
using LorroMex.Helper;

namespace LorroMex.Game
{
    /// <summary>
    /// Titel und Schritte der Aufgabe; ein Schritt wird mit der Maus auf einen anderen gezogen.
    /// Nach dem Prüfen steht vor jedem falschen Schritt ein Fehlersymbol, ein Klick darauf zeigt
    /// den Hinweis.
    /// </summary>
    public class GameView : GallaRenGameForm
    {
        /// <summary>
        /// This holds the sequence last passed to ShowSteps; MouseUp looks up the target step in it
        /// by row.
        /// </summary>
        private Sequence shownSteps;
        /// <summary>
        /// This is the label pressed in MouseDown. It stays null when no drag is in progress.
        /// </summary>
        private Label dragStep;

        GameController MyGameController
        {
            get { return GameController as GameController; }
        }

        /// <summary>
        /// Skalierung der Schritte (GameConfig.QuestionViewScaleFactor).
        /// </summary>
        public float StepScale { get; set; } = 0.8f;

        /// <summary>
        /// At the default scale of 0.8 each row is 32 pixels high.
        /// </summary>
        private int StepHeight { get { return (int)(40 * StepScale); } }

        public void SetGameState(EsGameState gameState)
        {
            bool running = gameState == EsGameState.Running;
            buttonStart.Enabled = !running;
            buttonHilfe.Enabled = !running;
            buttonCheck.Enabled = running;
            // Solution and the result box are available only while the final result is shown.
            buttonSolution.Enabled = gameState == EsGameState.AnzeigeEndergebnis;
            labelResult.Visible = gameState == EsGameState.AnzeigeEndergebnis;
        }

        /// <summary>
        /// Zeigt die Schritte in ihrer Reihenfolge; errors (oder null) setzt die Fehlersymbole.
        /// </summary>
        public void ShowSteps(Sequence steps, SequenceErrorList errors)
        {
            shownSteps = steps;
            labelTitle.Text = steps == null ? "" : steps.Title;
            // The controls are copied to a list first, because disposing a control removes it from
            // panelSteps.Controls during the loop.
            foreach (Control c in panelSteps.Controls.Cast<Control>().ToList())
                c.Dispose();
            // A null sequence only clears the title and the panel.
            if (steps == null)
                return;
            // The font grows with StepScale: 18 × 0.8 = 14.4 points.
            Font font = new Font(Font.FontFamily, 18 * StepScale);
            for (int i = 0; i < steps.Count; i++)
            {
                // Row i starts at i × StepHeight and is StepHeight − 4 high, which leaves a
                // 4-pixel gap. The label starts at x 40, leaving room for the mark, and its Tag
                // holds the entry that MouseUp passes to the controller.
                Label step = new Label { Text = steps[i].Text, Tag = steps[i], Font = font, BackColor = Color.White, BorderStyle = BorderStyle.FixedSingle, TextAlign = ContentAlignment.MiddleLeft, Bounds = new Rectangle(40, i * StepHeight, panelSteps.Width - 44, StepHeight - 4) };
                step.MouseDown += Step_MouseDown;
                step.MouseUp += Step_MouseUp;
                panelSteps.Controls.Add(step);
                if (errors != null && errors.HasError(steps[i]))
                {
                    Label mark = new Label { Text = "!", Tag = errors.GetError(steps[i]), Font = new Font(font, FontStyle.Bold), ForeColor = Color.White, BackColor = Color.Red, TextAlign = ContentAlignment.MiddleCenter, Cursor = Cursors.Hand, Bounds = new Rectangle(0, i * StepHeight, 34, StepHeight - 4) };
                    // The hint text is the mark's Tag, the error for this step, turned into a
                    // string.
                    mark.Click += (sender, e) => CsMessageDlg.Show("Hinweis", ((Control)sender).Tag.ToString());
                    toolTip1.SetToolTip(mark, "Mausklick öffnet den Hinweis");
                    panelSteps.Controls.Add(mark);
                }
            }
        }

        public void SetResult(GameResults results, bool showDetails)
        {
            labelResult.Text = results.ResultText;
            if (showDetails)
                labelResult.Text += string.Format("\n\nDauer: {0} s\nDauer je Schritt: {1} s\nRichtig: {2} %\nFalsch: {3} %",
                    results.ReorderDuration, results.ReorderDurationPerStep, results.SuccessRateInPercent, results.ErrorRateInPercent);
            labelResult.Visible = true;
        }

        public void ShowHelp()
        {
            TimerHelp.Stop();
            // The spoken help is built only when text help is off and both the speech collection
            // and the help player exist.
            if (ShowTexthelpInsteadOfSpeech() || SpeechCol == null || Help == null)
                return;
            // Clearing first makes a second help request replace the earlier sequence instead of
            // appending to it.
            Help.Clear();
            CsHelpSegment hs = new CsHelpSegment(this, SpeechCol);
            hs.AddSpeechEntryWithPointer("HilfeEinleitung", labelTitle);
            hs.AddPause(1000);
            hs.AddSpeechEntryWithPointer("HilfeSchritteVerschieben", panelSteps);
            hs.AddPause(1000);
            hs.AddSpeechEntryWithPointer("HilfePruefenButton", buttonCheck);
            hs.AddPause(1000);
            hs.AddSpeechEntryWithPointer("HilfeFehlersymbol", panelSteps);
            hs.AddPause(1000);
            hs.AddSpeechEntryWithPointer("HilfeLevelauswahl", LevelSelection);
            hs.AddPause(1000);
            hs.AddSpeechEntryWithPointer("HilfeStart", buttonStart);
            Help.Add(hs);
            Help.Start();
        }

        private void Step_MouseDown(object sender, MouseEventArgs e)
        {
            dragStep = (Label)sender;
            // The light yellow colour marks the step being dragged until the button is released.
            dragStep.BackColor = Color.LightYellow;
        }

        /// <summary>
        /// Die Maus bleibt beim gedrückten Schritt, das Ziel ergibt sich aus der Höhe.
        /// </summary>
        private void Step_MouseUp(object sender, MouseEventArgs e)
        {
            if (dragStep == null || shownSteps == null)
                return;
            dragStep.BackColor = Color.White;
            // e.Y is relative to the pressed label, so adding its Top gives the height in the
            // panel, and the row is clamped to the list. With rows of 32, a label at Top 64
            // released at e.Y 70 gives 134 / 32 = 4, so the target is row 4.
            int idx = Math.Max(0, Math.Min(shownSteps.Count - 1, (dragStep.Top + e.Y) / StepHeight));
            SequenceEntry entry = (SequenceEntry)dragStep.Tag;
            // dragStep is cleared before the controller call, because the move calls ShowSteps,
            // which disposes this label.
            dragStep = null;
            MyGameController.RequestMoveStep(entry, shownSteps[idx]);
        }

        public GameView()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            toolTip1 = new ToolTip();
            labelTitle = new Label { Location = new Point(12, 12), Size = new Size(600, 36), Font = new Font("Microsoft Sans Serif", 18F, FontStyle.Bold), BackColor = Color.Transparent };
            panelSteps = new Panel { Location = new Point(12, 56), Size = new Size(600, 500), BackColor = Color.Transparent };
            labelResult = new Label { Location = new Point(630, 56), Size = new Size(260, 300), Font = new Font("Microsoft Sans Serif", 14F), BackColor = Color.White, BorderStyle = BorderStyle.FixedSingle, Visible = false };
            buttonHilfe = NewButton("&Hilfe", 12, (sender, e) => MyGameController.RequestHelp());
            buttonCheck = NewButton("&Prüfen", 190, (sender, e) => MyGameController.RequestCheck());
            buttonSolution = NewButton("&Lösung", 368, (sender, e) => MyGameController.RequestShowSolution());
            buttonStart = NewButton("&Start", 546, (sender, e) => MyGameController.RequestStartButtonClicked());
            buttonEnd = NewButton("&Beenden", 724, (sender, e) =>
            {
                DialogResult = DialogResult.None;
                MyGameController.RequestEndButtonClicked();
            });
            toolTip1.SetToolTip(buttonCheck, "Prüft die Reihenfolge der Schritte");
            buttonTextHelp.Location = new Point(760, 10);
            buttonConfig.Location = new Point(828, 10);
            Controls.AddRange(new Control[] { labelTitle, panelSteps, labelResult });
            ClientSize = new Size(900, 680);
            StartPosition = FormStartPosition.CenterScreen;
            Name = "GameView";
            Text = "Schrittfolge";
        }

        private CsStdButton NewButton(string text, int left, EventHandler click)
        {
            // All buttons share y 564 and are 169 wide. The left edges in InitializeComponent step
            // by 178, which leaves a 9-pixel gap between buttons.
            CsStdButton button = new CsStdButton { Text = text, Location = new Point(left, 564), Size = new Size(169, 47) };
            button.Click += click;
            Controls.Add(button);
            return button;
        }

        private ToolTip toolTip1;
        private Label labelTitle;
        private Panel panelSteps;
        private Label labelResult;
        private CsStdButton buttonHilfe;
        private CsStdButton buttonCheck;
        private CsStdButton buttonSolution;
        private CsStdButton buttonStart;
        private CsStdButton buttonEnd;
    }
}
