/*
 * Lays out the board and handles dragging pictures in the picture-row game. ShowRow rebuilds the
 * panel with a centered top row of slots sized to the picture count and a grid of free places
 * below, and registers every point as a snap point on the shared mover. Pictures start in their
 * slots for learning, and Scatter moves them to random free places. The mover's StartMoving and
 * Moved handlers swap a dropped picture with any picture already there. GetRow reads the order
 * back by matching picture locations to slots, and the buttons forward their clicks to the
 * controller.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GallaRen.Controls;
using GallaRen.Layout;
using LorroMex.Helper;

namespace LorroMex.Game
{
    /// <summary>
    /// Oben die Felder der Reihe, darunter die gemischten Bilder. Beim Lernen stehen die Bilder in
    /// ihren Feldern; beim Sortieren werden sie mit der Maus in ein Feld oder auf einen freien
    /// Platz gezogen (CsControlMover rastet ein, ein belegter Platz tauscht die Bilder).
    /// </summary>
    public class GameView : GallaRenGameForm
    {
        private readonly CsControlMover mover = new CsControlMover();
        private List<ImageElement> shownImages = new List<ImageElement>();
        private Point dragStart;

        GameController MyGameController
        {
            get { return GameController as GameController; }
        }

        /// <summary>
        /// Die Plätze (links oben) der Felder der Reihe und der freien Plätze darunter.
        /// </summary>
        public List<Point> Slots { get; } = new List<Point>();
        public List<Point> FreePlaces { get; } = new List<Point>();

        /// <summary>
        /// Dragging is possible only while the game runs in the sorting phase, and the result label
        /// shows only in the final-result state.
        /// </summary>
        public void SetGameState(EsGameState gameState, bool reordering)
        {
            bool running = gameState == EsGameState.Running;
            buttonStart.Enabled = !running;
            buttonHilfe.Enabled = !running;
            buttonLearned.Enabled = running && !reordering;
            buttonCheck.Enabled = running && reordering;
            mover.Enabled = running && reordering;
            labelResult.Visible = gameState == EsGameState.AnzeigeEndergebnis;
        }

        /// <summary>
        /// Zeigt die Felder für numSortImages Bilder und die Bilder der Reihe darin; Zusatzbilder
        /// (OrderNum -1) bleiben bis zum Mischen verborgen. null leert die Fläche.
        /// </summary>
        public void ShowRow(List<ImageElement> images, int numSortImages)
        {
            // The list is copied first because disposing a control removes it from the panel while
            // the loop runs; the old pictures release their bitmaps as they are disposed.
            foreach (Control c in panelBoard.Controls.Cast<Control>().ToList())
                c.Dispose();
            Slots.Clear();
            FreePlaces.Clear();
            mover.ClearSnapPoints();
            shownImages = images ?? new List<ImageElement>();
            if (images == null)
                return;
            // Pictures are square, at most 110 px, with 10 px gaps. With 8 pictures on the 876 px
            // panel, size is 866 / 8 - 10 = 98 and step is 108, and the row starts at (876 - 864 +
            // 10) / 2 = 11, which centers it.
            int size = Math.Min(110, (panelBoard.Width - 10) / numSortImages - 10), step = size + 10;
            mover.SnapDistance = size / 2;
            for (int i = 0; i < numSortImages; i++)
                Slots.Add(new Point((panelBoard.Width - numSortImages * step + 10) / 2 + i * step, 10));
            // Free places start 40 px below the slot row and fill the panel. With size 98 this
            // gives 2 rows of 8, so 16 places for up to 10 pictures; Scatter needs at least one
            // place per picture.
            for (int y = size + 50; y + size <= panelBoard.Height; y += step)
                for (int x = 10; x + size <= panelBoard.Width; x += step)
                    FreePlaces.Add(new Point(x, y));
            foreach (Point p in Slots.Concat(FreePlaces))
                mover.AddSnapPoint(p);
            foreach (Point p in Slots)
                panelBoard.Controls.Add(new Label { Bounds = new Rectangle(p, new Size(size, size)), BorderStyle = BorderStyle.FixedSingle, BackColor = Color.FromArgb(150, 185, 210) });
            foreach (ImageElement image in images)
            {
                image.Size = new Size(size, size);
                // OrderNum indexes Slots, so it must be below numSortImages. Hidden extra pictures
                // still get drag handlers.
                image.Visible = image.OrderNum >= 0;
                if (image.Visible)
                    image.Location = Slots[image.OrderNum];
                mover.AttachEventhandler(image);
                panelBoard.Controls.Add(image);
                // This keeps pictures drawn above the slot labels, which were added earlier.
                image.BringToFront();
            }
        }

        /// <summary>
        /// Verteilt alle Bilder zufällig auf die freien Plätze; die Felder der Reihe bleiben leer.
        /// </summary>
        public void Scatter()
        {
            // Sorting by random keys shuffles the free places, so each picture lands on a
            // different one.
            List<Point> places = FreePlaces.OrderBy(p => FmRandom.Next(int.MaxValue)).ToList();
            for (int i = 0; i < shownImages.Count; i++)
            {
                shownImages[i].Location = places[i];
                shownImages[i].Visible = true;
            }
        }

        /// <summary>
        /// Die Bilder in den Feldern der Reihe, von links; null für ein leeres Feld.
        /// </summary>
        public List<ImageElement> GetRow()
        {
            // Only exact location matches count, so this relies on the mover snapping pictures
            // onto slot corners. A picture dropped off a snap point is not part of the row.
            return Slots.Select(p => shownImages.FirstOrDefault(i => i.Location == p)).ToList();
        }

        /// <summary>
        /// The details append both durations and the four placement counts taken from GameResults.
        /// </summary>
        public void SetResult(GameResults results, bool showDetails)
        {
            labelResult.Text = results.ResultText;
            if (showDetails)
                labelResult.Text += string.Format("\nLerndauer: {0} s     Sortierdauer: {1} s\nRichtig gelegt: {2}     nur Position richtig: {3}     nur Reihenfolge richtig: {4}     falsch: {5}",
                    results.LearningDuration, results.ReorderDuration, results.NumCorrectOrderAndPosition, results.NumCorrectPosition, results.NumCorrectOrder, results.NumCompletelyWrong);
            labelResult.Visible = true;
        }

        public void ShowHelp()
        {
            TimerHelp.Stop();
            // Speech help is skipped when text help is preferred or the speech or help player is
            // missing. Otherwise a fresh sequence points at each control in turn, with 1 s pauses
            // between entries.
            if (ShowTexthelpInsteadOfSpeech() || SpeechCol == null || Help == null)
                return;
            Help.Clear();
            CsHelpSegment hs = new CsHelpSegment(this, SpeechCol);
            hs.AddSpeechEntryWithPointer("HilfeEinleitung", panelBoard);
            hs.AddPause(1000);
            hs.AddSpeechEntryWithPointer("HilfeGelernt", buttonLearned);
            hs.AddPause(1000);
            hs.AddSpeechEntryWithPointer("HilfeSortieren", panelBoard);
            hs.AddPause(1000);
            hs.AddSpeechEntryWithPointer("HilfePruefen", buttonCheck);
            hs.AddPause(1000);
            hs.AddSpeechEntryWithPointer("HilfeLevelauswahl", LevelSelection);
            hs.AddPause(1000);
            hs.AddSpeechEntryWithPointer("HilfeStart", buttonStart);
            Help.Add(hs);
            Help.Start();
        }

        public GameView()
        {
            InitializeComponent();
            // The start location is kept so that Moved can send a displaced picture there.
            mover.StartMoving += c => dragStart = c.Location;
            // Ein eingerastetes Bild auf einem belegten Platz tauscht mit dem Bild dort.
            mover.Moved += (c, snapped, p) =>
            {
                // Matching uses exact top-left locations, which a snap makes equal to the
                // occupant's; without a snap, overlapping pictures are left as they are.
                ImageElement other = shownImages.FirstOrDefault(i => i != c && i.Location == c.Location);
                if (snapped && other != null)
                    other.Location = dragStart;
            };
        }

        /// <summary>
        /// The layout is built in code, and each button's click goes straight to a controller
        /// request.
        /// </summary>
        private void InitializeComponent()
        {
            toolTip1 = new ToolTip();
            panelBoard = new Panel { Location = new Point(12, 48), Size = new Size(876, 400), BackColor = Color.FromArgb(178, 211, 231) };
            labelResult = new Label { Name = "labelResult", Location = new Point(12, 454), Size = new Size(876, 104), Font = new Font("Microsoft Sans Serif", 12F), BackColor = Color.White, BorderStyle = BorderStyle.FixedSingle, Visible = false };
            buttonHilfe = NewButton("buttonHilfe", "&Hilfe", 12, (sender, e) => MyGameController.RequestHelp());
            buttonLearned = NewButton("buttonLearned", "&Gelernt", 188, (sender, e) => MyGameController.RequestLearned());
            buttonCheck = NewButton("buttonCheck", "&Prüfen", 364, (sender, e) => MyGameController.RequestCheck());
            buttonStart = NewButton("buttonStart", "&Start", 540, (sender, e) => MyGameController.RequestStartButtonClicked());
            buttonEnd = NewButton("buttonEnd", "&Beenden", 716, (sender, e) =>
            {
                DialogResult = DialogResult.None;
                MyGameController.RequestEndButtonClicked();
            });
            toolTip1.SetToolTip(buttonLearned, "Mischt die Bilder zum Sortieren");
            toolTip1.SetToolTip(buttonCheck, "Prüft die gelegte Reihe");
            buttonTextHelp.Location = new Point(760, 10);
            buttonConfig.Location = new Point(828, 10);
            Controls.AddRange(new Control[] { panelBoard, labelResult });
            ClientSize = new Size(900, 680);
            StartPosition = FormStartPosition.CenterScreen;
            Name = "GameView";
            Text = "Bilderreihe";
        }

        /// <summary>
        /// All buttons share one row at y 564 and are 169 px wide; callers space them 176 px apart.
        /// </summary>
        private CsStdButton NewButton(string name, string text, int left, EventHandler click)
        {
            CsStdButton button = new CsStdButton { Name = name, Text = text, Location = new Point(left, 564), Size = new Size(169, 47) };
            button.Click += click;
            Controls.Add(button);
            return button;
        }

        private ToolTip toolTip1;
        private Panel panelBoard;
        private Label labelResult;
        private CsStdButton buttonHilfe;
        private CsStdButton buttonLearned;
        private CsStdButton buttonCheck;
        private CsStdButton buttonStart;
        private CsStdButton buttonEnd;
    }
}
