/*
 * Builds a game board with animal image labels in a top panel and number buttons at random free
 * spots below, plus a countdown clock, a result label and footer buttons. Every click, clock event
 * and timer tick goes to the GameController through MyGameController, and the controller calls
 * back into the public methods to change state, timers and the board. A clicked or expired number
 * button is replaced through its Destroy event, so the board keeps the same count until
 * SetSoundImagesAndButtons rebuilds it. Three timers each fire once and are stopped and restarted
 * through Activate.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using GallaRen.Controls;
using LorroMex.Helper;

namespace LorroMex.Game
{
    /// <summary>
    /// Das Spielfeld des Doppelspiels: oben die Tierbilder, darunter die Zahlenknöpfe an
    /// zufälligen Stellen, die Uhr, das Ergebnis und die Knöpfe. Alle Wünsche gehen an den
    /// GameController.
    /// </summary>
    public class GameView : GallaRenGameForm
    {
        /// <summary>
        /// A colour is picked from this array for each button, but only when different colours are
        /// requested. Otherwise the button is WhiteSmoke.
        /// </summary>
        private static readonly Color[] buttonColors = { Color.LightSkyBlue, Color.LightGreen, Color.Khaki, Color.LightPink, Color.Plum };

        /// <summary>
        /// Holds the buttons currently on the board. The Destroy handler checks membership here to
        /// decide whether to create a replacement.
        /// </summary>
        private readonly List<NumberButton> numberButtons = new List<NumberButton>();
        private TextCreationMode textMode;
        private bool useDifferentButtonColors;

        /// <summary>
        /// The as cast yields null when the base form holds some other controller type.
        /// </summary>
        GameController MyGameController
        {
            get { return GameController as GameController; }
        }

        public GameView(string imageDirectory)
        {
            InitializeComponent();
            // The help timer starts with the form. If it ticks before the player asks for help,
            // TimerHelp_Tick requests help once.
            TimerHelp.Tick += TimerHelp_Tick;
            TimerHelp.Start();
        }

        public void SetGameState(EsGameState gameState)
        {
            bool running = gameState == EsGameState.Running;
            // Start and Help can't be used while a round runs or while the task hint is shown.
            buttonStart.Enabled = buttonHilfe.Enabled = !running && gameState != EsGameState.ShowTaskHint;
            results.Visible = gameState == EsGameState.AnzeigeEndergebnis;
            // Außerhalb des Spiels laufen keine Aufgaben; im Spiel wacht der Zeitgeber über Untätigkeit.
            Activate(timerNextTask, false, 0);
            Activate(timerSoundImage, false, 0);
            // Interval 0 keeps the 45000 ms set in InitializeComponent.
            Activate(timerNoInput, running, 0);
            if (!running)
                stoppuhr.Stop();
        }

        /// <summary>
        /// Baut das Spielfeld neu: ein Bild je Tier (nur mit Tieraufgaben) und numNumberButtons
        /// Zahlenknöpfe; das Ergebnis bleibt, wie es ist.
        /// </summary>
        public void SetSoundImagesAndButtons(string imageDirectory, List<SoundImage> images, bool createSoundImageTasks,
            TextCreationMode textMode, AliveTimeMode aliveMode, int numNumberButtons, bool useDifferentButtonColors)
        {
            this.textMode = textMode;
            this.useDifferentButtonColors = useDifferentButtonColors;
            // Disposing a control removes it from its parent's Controls, so index 0 keeps moving
            // forward until the panel is empty.
            while (panelBilder.Controls.Count > 0)
                panelBilder.Controls[0].Dispose();
            foreach (SoundImage soundImage in images)
            {
                Label image = CreateImageLabel(imageDirectory, soundImage);
                // Each foreach iteration has its own soundImage variable, so every label reports
                // its own image.
                image.Click += delegate { MyGameController.RequestSoundImageClicked(soundImage); };
                panelBilder.Controls.Add(image);
            }
            panelBilder.Visible = createSoundImageTasks;
            numberButtons.ForEach(b => b.Dispose());
            numberButtons.Clear();
            // Each new button is placed around the ones already added, so later buttons have fewer
            // free spots.
            for (int i = 0; i < numNumberButtons; i++)
                AddNumberButton();
        }

        /// <summary>
        /// Ein Zahlenknopf an einer freien Stelle: eine Zahl von 1 bis 40 oder (bei Rechenaufgaben
        /// jeder dritte) eine Summe mit einem solchen Ergebnis.
        /// </summary>
        private void AddNumberButton()
        {
            NumberButton button = new NumberButton(components) { ElementSize = new Size(70, 44) };
            button.Number = FmRandom.Next(1, 41);
            // Number > 1 lets both summands be at least 1. For example, Number 7 draws a summand
            // from 1 to 6, and 3 gives "3+4".
            button.IsCalculation = textMode == TextCreationMode.ZahlenUndRechenaufgaben && button.Number > 1 && FmRandom.Next(3) == 0;
            if (button.IsCalculation)
            {
                int summand = FmRandom.Next(1, button.Number);
                button.Text = string.Format("{0}+{1}", summand, button.Number - summand);
            }
            else
                button.Text = button.Number.ToString();
            button.BackColor = useDifferentButtonColors ? buttonColors[FmRandom.Next(buttonColors.Length)] : Color.WhiteSmoke;
            // AliveTimeMode.Normal: jeder Knopf lebt 8 bis 16 Sekunden.
            button.Lifetime = 8000 + FmRandom.Next(8000);
            button.MouseUp += NumberButton_MouseUp;
            // The sum counts, not its text: "12+15" is 27, so only a right click is correct.
            button.LeftMouseClick += b => NumberClicked(b, b.Number <= 20);
            button.RightMouseClick += b => NumberClicked(b, b.Number > 20);
            // Ein angeklickter oder abgelaufener Knopf wird ersetzt, ein beim Neuaufbau entfernter nicht.
            button.Destroy += b =>
            {
                // Remove returns false for a button that is no longer listed, so a second Destroy
                // for it adds nothing.
                if (numberButtons.Remove(b))
                    AddNumberButton();
            };
            Rectangle rect = Rectangle.Empty;
            // There are up to 200 random tries. If every try touches the 6 px margin around
            // another button, the last try is used as it is.
            for (int i = 0; i < 200; i++)
            {
                rect = new Rectangle(new Point(FmRandom.Next(0, board.Width - button.Width), FmRandom.Next(0, board.Height - button.Height)), button.ElementSize);
                // Inflate grows each existing rectangle by 6 px on every side, which keeps a gap
                // between buttons.
                if (!numberButtons.Exists(b => Rectangle.Inflate(b.ElementRect, 6, 6).IntersectsWith(rect)))
                    break;
            }
            button.ElementRect = rect;
            numberButtons.Add(button);
            board.Controls.Add(button);
        }

        /// <summary>
        /// Die linke Maustaste gilt für Zahlen bis 20, die rechte für Zahlen über 20.
        /// </summary>
        private void NumberButton_MouseUp(object sender, MouseEventArgs e)
        {
            NumberButton button = (NumberButton)sender;
            // A release outside the button is no click, so dragging off the button cancels it.
            if (!button.ClientRectangle.Contains(e.Location))
                return;
            if (e.Button == MouseButtons.Left)
                button.OnLeftMouseClick(button);
            else if (e.Button == MouseButtons.Right)
                button.OnRightMouseClick(button);
        }

        private void NumberClicked(NumberButton button, bool correct)
        {
            // The controller sees the result before the button goes away and its replacement
            // appears.
            MyGameController.RequestNumberClicked(correct, button.Number, button.IsCalculation);
            // Erst nach dem Mausereignis entfernen, das der Knopf noch bearbeitet.
            if (!IsDisposed)
                BeginInvoke((MethodInvoker)button.DestroyMe);
        }

        internal static Label CreateImageLabel(string imageDirectory, SoundImage soundImage)
        {
            Label label = new Label { Size = new Size(110, 120), Text = soundImage.Name, ImageAlign = ContentAlignment.TopCenter, TextAlign = ContentAlignment.BottomCenter,
                Font = new Font("Microsoft Sans Serif", 11F), BackColor = Color.Transparent, Cursor = Cursors.Hand };
            string file = Path.Combine(imageDirectory, soundImage.ImageFile);
            // Without the file, the label shows only the name. The loaded image is copied into a
            // new 96x96 bitmap and then disposed, so the file is not held open.
            if (File.Exists(file))
                using (Image image = Image.FromFile(file))
                    label.Image = new Bitmap(image, 96, 96);
            return label;
        }

        public void StartGameTimer(int gameLengthInSeconds)
        {
            // The seconds may exceed 59. For example, 300 gives five minutes.
            stoppuhr.MaxTime = new TimeSpan(0, 0, gameLengthInSeconds);
            stoppuhr.Start();
        }

        public void ActivateNextTaskTimer(bool on, int intervalInMilliseconds)
        {
            Activate(timerNextTask, on, intervalInMilliseconds);
        }

        public void ActivateSoundImageTimeOverTimer(bool on, int timeoutInMilliseconds)
        {
            Activate(timerSoundImage, on, timeoutInMilliseconds);
        }

        public void ActivateNoInputTimer(bool on)
        {
            Activate(timerNoInput, on, 0);
        }

        /// <summary>
        /// Hält den Zeitgeber an und startet ihn bei on neu (interval 0: das bisherige Intervall).
        /// </summary>
        private static void Activate(Timer timer, bool on, int interval)
        {
            // Stopping first means a restart begins a full new interval, so a repeated call pushes
            // the next tick back.
            timer.Stop();
            if (interval > 0)
                timer.Interval = interval;
            if (on)
                timer.Start();
        }

        public void SetResult(GameResults r)
        {
            // Points and Success are computed anew on each access. With no number clicks, the
            // shown error rate is 100.
            string text = string.Format("Ergebnis: {0}\n\nPunkte: {1}\nZahlen angeklickt: {2}, davon falsch: {3} ({4} %)",
                r.Success ? "geschafft" : "nicht geschafft", r.Points, r.NumNumberButtonClicks, r.NumNumberButtonClickErrors, r.NumberButtonErrorRate);
            if (r.CreateSoundImageTasks)
                text += string.Format("\nTier-Aufgaben: {0}, davon falsch: {1}\nKlicks auf Tiere ohne Geräusch: {2}",
                    r.NumSoundImageTasks, r.NumSoundImageTaskErrors, r.NumSoundImageClicksWithoutATask);
            if (r.CreateBellSoundTasks)
                text += string.Format("\nGlockentöne: {0}, gezählt: {1}", r.NumBellsoundsPlayed, r.NumBellsoundsUserInput);
            results.Text = text;
            // The label sits over the board area, so it is brought in front of the number buttons.
            results.Visible = true;
            results.BringToFront();
        }

        /// <summary>
        /// Die gesprochene Hilfe mit Zeiger auf dem Hilfe-Spielfeld; an ihrem Ende baut der
        /// Controller das Spielfeld des Levels wieder auf.
        /// </summary>
        public void ShowHelp()
        {
            // Nach einer angeforderten Hilfe kommt keine automatische mehr.
            TimerHelp.Stop();
            // Each of these cases still ends in RequestHelpEnd, so the controller rebuilds the
            // board as it does after spoken help.
            if (ShowTexthelpInsteadOfSpeech() || SpeechCol == null || Help == null)
            {
                MyGameController.RequestHelpEnd();
                return;
            }
            Help.Clear();
            CsHelpSegment hs = new CsHelpSegment(this, SpeechCol);
            hs.AddSpeechEntry("HilfeEinleitung");
            hs.AddPause(1000);
            // Without number buttons, the number and calculation hints are left out.
            if (numberButtons.Count > 0)
            {
                hs.AddSpeechEntryWithPointer("HilfeZahlen", numberButtons[0]);
                hs.AddPause(500);
                // Without a calculation button, the pointer falls back to the first button.
                hs.AddSpeechEntryWithPointer("HilfeRechenaufgaben", numberButtons.Find(b => b.IsCalculation) ?? numberButtons[0]);
                hs.AddPause(1000);
            }
            hs.AddSpeechEntryWithPointer("HilfeTiere", panelBilder);
            hs.AddPause(1000);
            hs.AddSpeechEntry("HilfeGlocken");
            hs.AddPause(1000);
            hs.AddSpeechEntryWithPointer("HilfeUhr", stoppuhr);
            hs.AddPause(500);
            hs.AddSpeechEntryWithPointer("HilfeTieruebersicht", buttonTiere);
            hs.AddPause(500);
            hs.AddSpeechEntryWithPointer("HilfeLevelauswahl", LevelSelection);
            hs.AddPause(500);
            hs.AddSpeechEntryWithPointer("HilfeStart", buttonStart);
            // This runs after the last segment, which hands control back to the controller.
            hs.AddDelegate(MyGameController.RequestHelpEnd, 0);
            Help.Add(hs);
            Help.Start();
        }

        private void TimerHelp_Tick(object sender, EventArgs e)
        {
            TimerHelp.Stop();
            // The stop before this call makes the automatic help fire at most once.
            MyGameController.RequestHelp();
        }

        private void ButtonEnd_Click(object sender, EventArgs e)
        {
            // With None, a modal form does not close on this click, and ending is left to the
            // controller.
            this.DialogResult = DialogResult.None;
            MyGameController.RequestEndButtonClicked();
        }

        public override void StopAllTimer(bool stopSound)
        {
            base.StopAllTimer(stopSound);
            timerNextTask.Stop();
            timerSoundImage.Stop();
            timerNoInput.Stop();
            // The clock is stopped too, so it can't report TimeOver once everything else has
            // halted.
            stoppuhr.Stop();
        }

        protected override void Dispose(bool disposing)
        {
            // The container also holds the number buttons and timers created with it, so they are
            // disposed with the form.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The board is laid out in code. The picture panel stretches sideways, the board grows in
        /// both directions, and the footer buttons keep to the bottom corners. buttonTextHelp and
        /// buttonConfig come from the base form and are only moved here. The clock's TimeOver and
        /// the ticks of the three timers are wired to controller requests.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.SuspendLayout();
            AnchorStyles bottomLeft = AnchorStyles.Bottom | AnchorStyles.Left, bottomRight = AnchorStyles.Bottom | AnchorStyles.Right;
            this.panelBilder = new FlowLayoutPanel { Bounds = new Rectangle(10, 10, 890, 124), Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right, BackColor = Color.Transparent };
            this.board = new Panel { Bounds = new Rectangle(10, 140, 890, 395), Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right, BackColor = Color.Transparent };
            this.results = new Label { Bounds = new Rectangle(205, 150, 500, 300), Anchor = AnchorStyles.None, BackColor = Color.White, BorderStyle = BorderStyle.FixedSingle,
                Font = new Font("Microsoft Sans Serif", 14.25F), Padding = new Padding(20), Visible = false };
            this.buttonHilfe = new CsStdButton(this.components) { Text = "&Hilfe", Bounds = new Rectangle(10, 545, 169, 47), Anchor = bottomLeft };
            this.buttonTiere = new CsStdButton(this.components) { Text = "&Tiere", Bounds = new Rectangle(185, 545, 169, 47), Anchor = bottomLeft };
            this.stoppuhr = new CsCountdownImage { Bounds = new Rectangle(10, 613, 135, 33), Anchor = bottomLeft, ShowHours = false,
                MinutePosition = new Point(40, 5), SecondPosition = new Point(75, 5), Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Bold) };
            this.buttonStart = new CsStdButton(this.components) { Text = "&Start", Bounds = new Rectangle(556, 545, 169, 47), Anchor = bottomRight };
            this.buttonEnd = new CsStdButton(this.components) { Text = "&Beenden", Bounds = new Rectangle(731, 545, 169, 47), Anchor = bottomRight };
            this.timerNextTask = new Timer(this.components);
            this.timerSoundImage = new Timer(this.components);
            this.timerNoInput = new Timer(this.components) { Interval = 45000 };
            this.buttonTextHelp.Location = new Point(760, 615);
            this.buttonConfig.Location = new Point(830, 615);
            this.buttonHilfe.Click += (s, e) => MyGameController.RequestHelp();
            this.buttonTiere.Click += (s, e) => MyGameController.RequestSoundSetOverview();
            this.buttonStart.Click += (s, e) => MyGameController.RequestStartButtonClicked();
            this.buttonEnd.Click += new EventHandler(this.ButtonEnd_Click);
            // Die Uhr meldet das Ende beim Zeichnen; der Dialog am Spielende folgt danach.
            this.stoppuhr.TimeOver += () => BeginInvoke((MethodInvoker)MyGameController.RequestGameTimeOver);
            // Die Zeitgeber laufen je einmal ab.
            this.timerNextTask.Tick += (s, e) => { timerNextTask.Stop(); MyGameController.RequestNextTask(); };
            this.timerSoundImage.Tick += (s, e) => { timerSoundImage.Stop(); MyGameController.RequestSoundImageTimerOver(); };
            this.timerNoInput.Tick += (s, e) => { timerNoInput.Stop(); MyGameController.RequestNoUserReaction(); };
            this.AcceptButton = this.buttonStart;
            this.BackColor = Color.FromArgb(178, 211, 231);
            this.ClientSize = new Size(910, 660);
            this.Controls.AddRange(new Control[] { this.results, this.panelBilder, this.board, this.buttonHilfe, this.buttonTiere, this.stoppuhr, this.buttonStart, this.buttonEnd });
            this.DoubleBuffered = true;
            this.Name = "GameView";
            this.Text = "Doppelspiel";
            // Die Uhr steht links in der Fußleiste, vor ihr.
            this.stoppuhr.BringToFront();
            this.ResumeLayout(false);
        }

        #region Private Members

        private System.ComponentModel.IContainer components;

        private FlowLayoutPanel panelBilder;
        private Panel board;
        private Label results;
        private CsStdButton buttonHilfe;
        private CsStdButton buttonTiere;
        private CsCountdownImage stoppuhr;
        private CsStdButton buttonStart;
        private CsStdButton buttonEnd;
        /// <summary>
        /// The interval is set on each call to ActivateNextTaskTimer.
        /// </summary>
        private Timer timerNextTask;
        /// <summary>
        /// The interval is set on each call to ActivateSoundImageTimeOverTimer.
        /// </summary>
        private Timer timerSoundImage;
        /// <summary>
        /// The interval stays at 45000 ms, so it fires after 45 s without a restart.
        /// </summary>
        private Timer timerNoInput;

        #endregion
    }
}
