/*
 * Hosts the board, the rule viewer, the input box, the countdown clock and the result panel of the
 * dice counting exercise. Button clicks, the Return key and timer events go to the controller
 * through MyGameController. The controller drives the form in turn: SetGameState enables the
 * controls for each phase, PopulateBoard and PopulateRuleView show a new task, and SetResult shows
 * the totals. Three timers are involved: TimerHelp asks for help once, timerNoReaction prompts
 * after a period without typing, and the countdown clock reports that time is over. ShowHelp and
 * ShowNoReactionHelp build spoken help segments that replace whatever help was queued, and
 * ruleDialog links ShowHelp to StopAllTimer.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GallaRen.Controls;
using GallaRen.Data;
using System.Drawing;
using LorroMex.Helper;
using System.IO;
using System.Linq;

namespace LorroMex.Game
{
    /// <summary>
    /// <para>
    /// THIS CLASS CONTAINS ALL UI-ITEMS 
    /// </para>
    /// </summary>
    public class GameView : GallaRenGameForm
    {
        private string imageDirectory;
        // The rule dialog of the latest help segment; its close step is lost when the help stops.
        private RuleExplanationForm ruleDialog;

        /// <summary>
        /// Casts the controller held by the base form to this game's controller, and every event
        /// handler below reaches the game through it.
        /// </summary>
        GameController MyGameController
        {
            get { return GameController as GameController; }
        }

        /// <summary>
        /// The controller calls this on every GameState assignment, so each case sets the whole
        /// button state for its phase. The rule viewer's visibility follows useRules in every
        /// phase.
        /// </summary>
        public void SetGameState(EsGameState gameState, bool useCounterClock, bool useRules)
        {
            ruleViewer.Visible = useRules;
            switch (gameState)
            {
                case EsGameState.Grundstellung:
                        buttonHilfe.Enabled = true;
                        buttonStart.Enabled = true;
                        buttonCheck.Enabled = false;
                        labelRichtig.Visible = false;
                        textBoxInput.Enabled = false;
                        results.Visible = false;
                        stoppuhr.Visible = useCounterClock;
             break;

                // Same as Grundstellung except that labelRichtig keeps whatever visibility it had.
                case EsGameState.ShowHelp:
                        buttonHilfe.Enabled = true;
                        buttonStart.Enabled = true;
                        buttonCheck.Enabled = false;
                        textBoxInput.Enabled = false;
                        results.Visible = false;
                        stoppuhr.Visible = useCounterClock;
                    break;

                case EsGameState.Running:
                        // Start and help are locked while a task runs. buttonCheck stays off until
                        // TextChanged finds text in the box.
                        buttonHilfe.Enabled = false;
                        buttonStart.Enabled = false;
                        buttonCheck.Enabled = false;
                        textBoxInput.Enabled = true;
                        // Runs after the text box is enabled, because a disabled control cannot
                        // take the focus.
                        ClearAndActivateTextbox();
                        results.Visible = false;
                        // The clock only runs when it is used, but its visibility is set in either
                        // case.
                        if (useCounterClock)
                        {
                            stoppuhr.Start();
                        }
                        stoppuhr.Visible = useCounterClock;
                    break;

                case EsGameState.AnzeigeEndergebnis:
                        buttonHilfe.Enabled = true;
                        buttonStart.Enabled = true;
                        buttonCheck.Enabled = false;
                        textBoxInput.Enabled = false;
                        // SetResult also sets this, but it is set here so that the panel appears
                        // even before the totals are filled in.
                        results.Visible = true;
                        // The clock is stopped on the results screen whether or not it was used.
                        stoppuhr.Stop();
                        stoppuhr.Visible = false;
                    break;
            }
        }

        /// <summary>
        /// Fills the result panel from the running totals. OnGameOver calls it right after
        /// switching to AnzeigeEndergebnis.
        /// </summary>
        public void SetResult(GameResults gameResults)
        {
            results.DataToControl(gameResults);
            results.Visible = true; 
        }

        public void ShowHelp()
        {
            // The constructor starts TimerHelp, and its tick requests help again. Stopping it here
            // keeps a manual request from being followed by an automatic one.
            TimerHelp.Stop();

            // When ShowTexthelpInsteadOfSpeech returns true, no speech segment is built, and
            // TimerHelp stays stopped.
            if (ShowTexthelpInsteadOfSpeech())
            {
                return;
            }

            if (SpeechCol == null || Help == null)
            {
                return;
            }

            // Drops any queued segment so that a new help request replaces the running one instead
            // of being appended to it.
            Help.Clear();

            // Steps play in the order they are added, so the pointer moves through input, check
            // button, clock, rules, level selection, settings and start in that sequence.
            CsHelpSegment hs = new CsHelpSegment(this, SpeechCol);

            hs.AddSpeechEntry("HilfeEinleitung");
            hs.AddPause(1500);

            hs.AddSpeechEntryWithPointer("HilfeErgebnisEingeben", textBoxInput);
            hs.AddPause(500);

            hs.AddSpeechEntryWithPointer("HilfePruefenButton", buttonCheck);
            hs.AddPause(1000);
            hs.AddSpeechEntryWithPointer("HilfeAufgabenProZeit", stoppuhr);
            hs.AddPause(1500);
            hs.AddSpeechEntryWithPointer("HilfeHinweisZählregeln", ruleViewer);
            // Walks rule icons 0 to 5 and speaks the entries HilfeRegel0 to HilfeRegel5, so the
            // rule viewer must accept these six indexes.
            for (var i = 0; i < 6; i++)
            {
                var pt = ruleViewer.GetRuleIconCenter(i);
                // GetRuleIconCenter returns a point relative to ruleViewer, while the pointer
                // uses form coordinates, so both parent offsets are added. With ruleViewer at
                // (450, 11) and the panel at (0, 470), an icon centre of (20, 30) becomes (470,
                // 511).
                pt.X += ruleViewer.Left + panelZaehlregel.Left;
                pt.Y += ruleViewer.Top + panelZaehlregel.Top;
                hs.AddPause(1000);
                hs.AddSpeechEntry(string.Format("HilfeRegel{0}", i));
                hs.AddPointerOn(this, pt, 4000);
                hs.AddPointerOff(0);
            }
            // The dialog is created while the segment is built so that the show step and the close
            // step act on the same instance. The close step also disposes it, so this segment
            // cannot show it again. Help.Clear above dropped the close step of an earlier
            // segment, so its dialog is disposed here.
            if (ruleDialog != null) ruleDialog.Dispose();
            var dlg = ruleDialog = new RuleExplanationForm(ruleViewer.Rules);
            hs.AddPause(1500);
            hs.AddSpeechEntry("HilfeRegelDialog");
            hs.AddDelegate(delegate()
             {
                 // Closing the dialog here must not stop the sound queue that the rest of this
                 // help segment still needs.
                 dlg.Help = null;
                 dlg.StopSoundQueueOnClose = false;
                 dlg.Show();
             }, 10000);
            // Runs after the dialog has been shown, and ends this segment's ownership of it.
            hs.AddDelegate(delegate()
            {
                dlg.Close(); 
                dlg.Dispose();
            }, 0
            );
           
            hs.AddPause(1500);
            hs.AddSpeechEntryWithPointer("HilfeLevelauswahl", LevelSelection);
            hs.AddPause(2000);
            hs.AddSpeechEntryWithPointer("HilfeEinstellungen", buttonConfig);
            hs.AddPause(1500);
            hs.AddSpeechEntryWithPointer("HilfeStart", buttonStart);
            // Help holds only this segment now, because it was cleared before the segment was
            // built.
            Help.Add(hs);
            Help.Start();
        }

        /// <summary>
        /// Called after timerNoReaction fires during a task. It points only at the input box and
        /// the check button, so the player is shown how to answer.
        /// </summary>
        public void ShowNoReactionHelp()
        {
            // Unlike ShowHelp, this neither checks for text help nor stops TimerHelp.
            if (SpeechCol == null || Help == null)
            {
                return;
            }

            Help.Clear();

            CsHelpSegment hs = new CsHelpSegment(this, SpeechCol);
            hs.AddSpeechEntryWithPointer("HilfeErgebnisEingeben", textBoxInput);
            hs.AddPause(500);
            hs.AddSpeechEntryWithPointer("HilfePruefenButton", buttonCheck);
            Help.Add(hs);
            Help.Start();
        }

        /// <summary>
        /// InitNewGame calls this only when a time limit is used. When MaxTime runs out, the
        /// clock's TimeOver event ends the game through stoppuhr_TimeOver.
        /// </summary>
        public void StartGameTimer(int gameLengthInSeconds)
        {
            // Seconds above 59 roll over into minutes, so 90 becomes 00:01:30.
            stoppuhr.MaxTime = new TimeSpan(0, 0, gameLengthInSeconds);
            stoppuhr.Start();
        }

        /// <summary>
        /// Called for each new task and for the help task. The controller fills the list with dice
        /// before passing it in.
        /// </summary>
        internal void PopulateBoard(List<Wuerfel> list)
        {
            boardView.Populate(list);
            // A new board discards the previous answer and returns the focus to the input.
            ClearAndActivateTextbox();
        }

        /// <summary>
        /// Clearing text that is not empty raises TextChanged, which disables buttonCheck and stops
        /// timerNoReaction. After an answer, the next board therefore leaves the inactivity prompt
        /// off until StartUserReactionTimer runs again.
        /// </summary>
        private void ClearAndActivateTextbox()
        {
            textBoxInput.Clear();
            textBoxInput.Focus();
            textBoxInput.Select();
        }

        /// <summary>
        /// The controller passes the ShowOneTimeRule setting for real tasks, and the help task
        /// always passes true.
        /// </summary>
        public void PopulateRuleView(Rule[] rules, bool showOneTimeCount)
        {
            ruleViewer.Populate(rules, showOneTimeCount);
        }

        /// <summary>
        /// The current board height is passed into task creation, so the dice layout depends on the
        /// size of the form at that moment.
        /// </summary>
        public int GetBoardHeight()
        {
            return boardView.Height;
        }

        /// <summary>
        /// The controller constructor calls this once, with the system game data folder that holds
        /// both clock images.
        /// </summary>
        public void InitializeCounterClock(string imageDirectory)
        {
            stoppuhr.BackgroundImageFile = Path.Combine(imageDirectory, "StoppuhrBack.png");
            stoppuhr.NumberImageFile = Path.Combine(imageDirectory, "Ziffern.png");
            stoppuhr.Invalidate();
            // Centres the clock vertically in the footer. A footer height of 60 and a clock height
            // of 33 give an offset of 13, because integer division truncates.
            stoppuhr.Top = Footer.Top + (Footer.Height - stoppuhr.Height) / 2;
            // Each call adds another handler, so call this once or time-over is reported several
            // times.
            stoppuhr.TimeOver += new CsCountdownImage.TimeOverEventHandler(stoppuhr_TimeOver); 
        }

        /// <summary>
        /// Called on every configuration change. Turning the time limit off stops a running
        /// countdown, so it cannot report time-over later.
        /// </summary>
        public void SetCounterClockUsing(bool useCounterClock)
        {
            stoppuhr.Visible = useCounterClock;
            if (!useCounterClock)
            {
                stoppuhr.Stop(); 
            }
        }

        /// <summary>
        /// Shown only after a correct answer. The designer sets FadeOutTime to 4000, and the label
        /// fades out after that.
        /// </summary>
        public void ShowHintLabel()
        {
            labelRichtig.Visible = true;
            labelRichtig.FadeOut();
        }

        /// <summary>
        /// Chooses the informal or formal wording from the current user's setting. It runs at
        /// construction and again whenever the user changes.
        /// </summary>
        public void ChangeUserAnrede()
        {
            if (FmGlobalUsers.CurrentUserAnredeMitDu)
            {
                toolTip.SetToolTip(textBoxInput, "Gib hier dein errechnetes Ergebnis ein");
                labelResult.Text = "Dein Ergebnis";
            }
            else
            {
                toolTip.SetToolTip(textBoxInput, "Geben Sie hier Ihr errechnetes Ergebnis ein");
                labelResult.Text = "Ihr Ergebnis";
            }
        }

        /// <summary>
        /// Interval is 45000 ms. InitNewGame arms the timer only on the default level, and the tick
        /// handler stops it again.
        /// </summary>
        public void StartUserReactionTimer()
        {
            timerNoReaction.Start();
        }

        /// <summary>
        /// TimerHelp starts here, so help is requested automatically once its interval passes,
        /// unless it is stopped first.
        /// </summary>
        public GameView(string imageDirectory)
        {
            InitializeComponent();
            TimerHelp.Tick += TimerHelp_Tick;
            TimerHelp.Start();
            this.imageDirectory = imageDirectory; 
            this.ChangeUserAnrede(); 
        }



        /// <summary>
        /// called by WindowsForms
        /// </summary>
        /// <param name="e"></param>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
        }

        /// <summary>
        /// Called via the help timer
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TimerHelp_Tick(object sender, EventArgs e)
        {
            // One-shot: automatic help is requested at most once per start of TimerHelp.
            TimerHelp.Stop();

            MyGameController.RequestHelp(); 
        }

        private void ButtonEnd_Click(object sender, EventArgs e)
        {
            // Keeps a modally shown window open; the controller decides whether the game ends.
            this.DialogResult = DialogResult.None;
            MyGameController.RequestEndButtonClicked();
        }

        private void ButtonStart_Click(object sender, EventArgs e)
        {
            MyGameController.RequestStartButtonClicked();
        }

        private void ButtonHilfe_Click(object sender, EventArgs e)
        {
            MyGameController.RequestHelp(); 
        }

        /// <summary>
        /// Reachable only while the box holds non-whitespace text, because TextChanged keeps the
        /// button disabled otherwise.
        /// </summary>
        private void buttonCheck_Click(object sender, EventArgs e)
        {
            MyGameController.RequestCheckResult(textBoxInput.Text); 
        }

        private void textBoxInput_KeyUp(object sender, KeyEventArgs e)
        {
            // Return skips the empty-input check that guards buttonCheck, so the controller can
            // receive empty or whitespace-only text here.
            if (e.KeyData == Keys.Return)
            {
                // Marks the key as handled so that the Return is not processed further as an
                // ordinary key.
                e.Handled = true;
                MyGameController.RequestCheckResult(textBoxInput.Text);
            }
        }

        private void textBoxInput_TextChanged(object sender, EventArgs e)
        {
            // Text that is only whitespace counts as empty.
            buttonCheck.Enabled = textBoxInput.Text.Trim().Length > 0;
            // Any edit cancels the inactivity prompt. Only StartUserReactionTimer arms it again.
            timerNoReaction.Stop(); 
        }

        /// <summary>
        /// Raised by the countdown clock when MaxTime has elapsed. The handler is attached in
        /// InitializeCounterClock.
        /// </summary>
        void stoppuhr_TimeOver()
        {
            MyGameController.RequestGameTimeOver(); 
        }

        private void timerNoReaction_Tick(object sender, EventArgs e)
        {
            // Stopped first so that the prompt fires once per start and not every 45 s.
            timerNoReaction.Stop(); 
            MyGameController.RequestNoUserReaction(); 
        }

        /// <summary>
        /// The base class stops its own timers, and this adds the game's no-reaction timer and the
        /// countdown clock.
        /// </summary>
        public override void StopAllTimer(bool stopSound)
        {
            base.StopAllTimer(stopSound);
            timerNoReaction.Stop();
            stoppuhr.Stop();
            // The stopped help no longer reaches the close step of its rule dialog.
            if (ruleDialog != null) ruleDialog.Dispose();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GameView));
            this.buttonEnd = new CsStdButton(this.components);
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.buttonStart = new CsStdButton(this.components);
            this.buttonHilfe = new CsStdButton(this.components);
            this.buttonCheck = new CsStdButton(this.components);
            this.textBoxInput = new GallaRen.Controls.CsTextBox();
            this.labelResult = new System.Windows.Forms.Label();
            this.panelZaehlregel = new System.Windows.Forms.Panel();
            this.labelRichtig = new GallaRen.Controls.CsFadingLabel();
            this.ruleViewer = new LorroMex.Game.RuleViewer();
            this.stoppuhr = new GallaRen.Controls.CsCountdownImage();
            this.results = new LorroMex.Game.Results();
            this.boardView = new LorroMex.Game.BoardView();
            this.timerNoReaction = new System.Windows.Forms.Timer(this.components);
            this.panelZaehlregel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.boardView)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonTextHelp
            // 
            this.buttonTextHelp.Location = new System.Drawing.Point(638, 10);
            // 
            // buttonConfig
            // 
            this.buttonConfig.Location = new System.Drawing.Point(705, 10);
            // 
            // buttonEnd
            // 
            this.buttonEnd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonEnd.BackColor = System.Drawing.Color.Transparent;
            this.buttonEnd.Location = new System.Drawing.Point(712, 563);
            this.buttonEnd.Name = "buttonEnd";
            this.buttonEnd.Size = new System.Drawing.Size(169, 47);
            this.buttonEnd.TabIndex = 8;
            this.buttonEnd.Text = "&Beenden";
            this.toolTip.SetToolTip(this.buttonEnd, "Übung beenden");
            this.buttonEnd.UseVisualStyleBackColor = true;
            this.buttonEnd.Click += new System.EventHandler(this.ButtonEnd_Click);
            // 
            // buttonStart
            // 
            this.buttonStart.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonStart.BackColor = System.Drawing.Color.Transparent;
            this.buttonStart.Location = new System.Drawing.Point(537, 562);
            this.buttonStart.Name = "buttonStart";
            this.buttonStart.Size = new System.Drawing.Size(169, 47);
            this.buttonStart.TabIndex = 16;
            this.buttonStart.Text = "&Start";
            this.buttonStart.UseVisualStyleBackColor = true;
            this.buttonStart.Click += new System.EventHandler(this.ButtonStart_Click);
            // 
            // buttonHilfe
            // 
            this.buttonHilfe.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonHilfe.BackColor = System.Drawing.Color.Transparent;
            this.buttonHilfe.Location = new System.Drawing.Point(12, 563);
            this.buttonHilfe.Name = "buttonHilfe";
            this.buttonHilfe.Size = new System.Drawing.Size(169, 47);
            this.buttonHilfe.TabIndex = 17;
            this.buttonHilfe.Text = "&Hilfe";
            this.toolTip.SetToolTip(this.buttonHilfe, "Zeigt die Hilfe zum Programm an.");
            this.buttonHilfe.UseVisualStyleBackColor = true;
            this.buttonHilfe.Click += new System.EventHandler(this.ButtonHilfe_Click);
            // 
            // buttonCheck
            // 
            this.buttonCheck.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCheck.BackColor = System.Drawing.Color.Transparent;
            this.buttonCheck.Location = new System.Drawing.Point(362, 563);
            this.buttonCheck.Name = "buttonCheck";
            this.buttonCheck.Size = new System.Drawing.Size(169, 47);
            this.buttonCheck.TabIndex = 26;
            this.buttonCheck.Text = "&Prüfen";
            this.toolTip.SetToolTip(this.buttonCheck, "Prüft das eingegebene Ergebnis");
            this.buttonCheck.UseVisualStyleBackColor = true;
            this.buttonCheck.Click += new System.EventHandler(this.buttonCheck_Click);
            // 
            // textBoxInput
            // 
            this.textBoxInput.AcceptsReturn = true;
            this.textBoxInput.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.textBoxInput.Font = new System.Drawing.Font("Microsoft Sans Serif", 20.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxInput.InputType = GallaRen.Controls.InputTypeEnum.Numbers;
            this.textBoxInput.KeyboardSendControl = null;
            this.textBoxInput.Location = new System.Drawing.Point(145, 21);
            this.textBoxInput.Name = "textBoxInput";
            this.textBoxInput.ShowMessageOnReturn = false;
            this.textBoxInput.Size = new System.Drawing.Size(135, 38);
            this.textBoxInput.TabIndex = 34;
            this.toolTip.SetToolTip(this.textBoxInput, "Eingabebox für das errechnete Ergebnis");
            this.textBoxInput.TextChanged += new System.EventHandler(this.textBoxInput_TextChanged);
            this.textBoxInput.KeyUp += new System.Windows.Forms.KeyEventHandler(this.textBoxInput_KeyUp);
            // 
            // labelResult
            // 
            this.labelResult.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.labelResult.AutoSize = true;
            this.labelResult.BackColor = System.Drawing.Color.Transparent;
            this.labelResult.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelResult.Location = new System.Drawing.Point(9, 28);
            this.labelResult.Name = "labelResult";
            this.labelResult.Size = new System.Drawing.Size(130, 24);
            this.labelResult.TabIndex = 33;
            this.labelResult.Text = "Dein Ergebnis";
            this.labelResult.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // panelZaehlregel
            // 
            this.panelZaehlregel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelZaehlregel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(178)))), ((int)(((byte)(211)))), ((int)(((byte)(231)))));
            this.panelZaehlregel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panelZaehlregel.Controls.Add(this.labelRichtig);
            this.panelZaehlregel.Controls.Add(this.ruleViewer);
            this.panelZaehlregel.Controls.Add(this.textBoxInput);
            this.panelZaehlregel.Controls.Add(this.labelResult);
            this.panelZaehlregel.Location = new System.Drawing.Point(0, 470);
            this.panelZaehlregel.Name = "panelZaehlregel";
            this.panelZaehlregel.Size = new System.Drawing.Size(910, 80);
            this.panelZaehlregel.TabIndex = 35;
            // 
            // labelRichtig
            // 
            this.labelRichtig.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelRichtig.AutoSize = true;
            this.labelRichtig.FadeOutTime = 4000;
            this.labelRichtig.Font = new System.Drawing.Font("Microsoft Sans Serif", 24F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelRichtig.ForeColor = System.Drawing.Color.DarkGreen;
            this.labelRichtig.Location = new System.Drawing.Point(286, 22);
            this.labelRichtig.Name = "labelRichtig";
            this.labelRichtig.Size = new System.Drawing.Size(131, 37);
            this.labelRichtig.TabIndex = 37;
            this.labelRichtig.Text = "Richtig!";
            // 
            // ruleViewer
            // 
            this.ruleViewer.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.ruleViewer.BackColor = System.Drawing.Color.Transparent;
            this.ruleViewer.Location = new System.Drawing.Point(450, 11);
            this.ruleViewer.Name = "ruleViewer";
            this.ruleViewer.Size = new System.Drawing.Size(447, 61);
            this.ruleViewer.TabIndex = 32;
            // 
            // stoppuhr
            // 
            this.stoppuhr.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.stoppuhr.BackgroundImageFile = null;
            this.stoppuhr.Clip = false;
            this.stoppuhr.HourPosition = new System.Drawing.Point(0, 0);
            this.stoppuhr.Location = new System.Drawing.Point(8, 621);
            this.stoppuhr.MaxTime = System.TimeSpan.Parse("00:00:00");
            this.stoppuhr.MinutePosition = new System.Drawing.Point(58, 5);
            this.stoppuhr.Name = "stoppuhr";
            this.stoppuhr.NumberImageFile = null;
            this.stoppuhr.SecondPosition = new System.Drawing.Point(96, 5);
            this.stoppuhr.ShowHours = false;
            this.stoppuhr.Size = new System.Drawing.Size(135, 33);
            this.stoppuhr.TabIndex = 36;
            // 
            // results
            // 
            this.results.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.results.BackColor = System.Drawing.Color.White;
            this.results.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.results.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.results.Location = new System.Drawing.Point(187, 117);
            this.results.Name = "results";
            this.results.Size = new System.Drawing.Size(536, 347);
            this.results.TabIndex = 24;
            // 
            // boardView
            // 
            this.boardView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.boardView.BackColor = System.Drawing.Color.Transparent;
            this.boardView.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.boardView.Location = new System.Drawing.Point(12, 54);
            this.boardView.Name = "boardView";
            this.boardView.Size = new System.Drawing.Size(886, 401);
            this.boardView.TabIndex = 30;
            this.boardView.TabStop = false;
            // 
            // timerNoReaction
            // 
            this.timerNoReaction.Interval = 45000;
            this.timerNoReaction.Tick += new System.EventHandler(this.timerNoReaction_Tick);
            // 
            // GameView
            // 
            this.AcceptButton = this.buttonStart;
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.ClientSize = new System.Drawing.Size(910, 663);
            this.Controls.Add(this.results);
            this.Controls.Add(this.stoppuhr);
            this.Controls.Add(this.panelZaehlregel);
            this.Controls.Add(this.boardView);
            this.Controls.Add(this.buttonCheck);
            this.Controls.Add(this.buttonHilfe);
            this.Controls.Add(this.buttonStart);
            this.Controls.Add(this.buttonEnd);
            this.DoubleBuffered = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "GameView";
            this.Text = "Würfel-Mix";
            this.Controls.SetChildIndex(this.buttonTextHelp, 0);
            this.Controls.SetChildIndex(this.buttonConfig, 0);
            this.Controls.SetChildIndex(this.buttonEnd, 0);
            this.Controls.SetChildIndex(this.buttonStart, 0);
            this.Controls.SetChildIndex(this.buttonHilfe, 0);
            this.Controls.SetChildIndex(this.buttonCheck, 0);
            this.Controls.SetChildIndex(this.boardView, 0);
            this.Controls.SetChildIndex(this.panelZaehlregel, 0);
            this.Controls.SetChildIndex(this.stoppuhr, 0);
            this.Controls.SetChildIndex(this.results, 0);
            this.panelZaehlregel.ResumeLayout(false);
            this.panelZaehlregel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.boardView)).EndInit();
            this.ResumeLayout(false);

        }


        #region Private Members

        private System.ComponentModel.IContainer components;

        private CsStdButton buttonEnd;
        private ToolTip toolTip;
        private CsStdButton buttonStart;
        private CsStdButton buttonHilfe;
        /// <summary>
        /// Result panel that shows the totals of a finished game.
        /// </summary>
        private Results results;
        private CsStdButton buttonCheck;
        private BoardView boardView;
        private RuleViewer ruleViewer;
        private Label labelResult;
        private CsTextBox textBoxInput;
        private Panel panelZaehlregel;
        /// <summary>
        /// Countdown clock. Its images and its time-over handler are set up in
        /// InitializeCounterClock.
        /// </summary>
        private CsCountdownImage stoppuhr;
        private CsFadingLabel labelRichtig;
        /// <summary>
        /// Inactivity timer that fires after 45 s of no typing during a task.
        /// </summary>
        private Timer timerNoReaction;

        #endregion

       
    }
}
