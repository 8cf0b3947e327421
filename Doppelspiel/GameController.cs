using System;
using GallaRen;
using GallaRen.Data;
using System.Windows.Forms;
using LorroMex.Helper;
using LorroMex.Game;
using LorroMex.Sound;
using GallaRen.Controls;
using GallaRen.Test;
using GallaRen.Config;


namespace LorroMex.Game
{
    public class GameController : FmGameController<GameView>
    {
        #region Fields

        // ***********************************************************
        // privates Feld
        // ***********************************************************

        /// <summary>Wird bei Ablauf der Spielzeit zusammengestellt</summary>
        private GameResults gameResults;

        /// <summary>kümmert um die verschiedenen Bilder/Geräusche</summary>
        private SoundImageManager soundImageManager;

        /// <summary>
        /// All task sounds share this channel, so stopping it on a click also cuts off a sound that
        /// is still playing.
        /// </summary>
        private EFmAudioChannel effektSoundChannel = EFmAudioChannel.SoundEffect1;

        /// <summary>Startzeit des Spiels</summary>
        private DateTime startZeit;

        /// <summary>Gamestate</summary>
        private EsGameState gameState;

        #endregion

        #region Properties

        // ***********************************************************
        // Properties
        // ***********************************************************

        public int RestspielzeitInSekunden
        {
            get
            {
                // Outside Running the remaining time is 0, which also stops StartNextTaskTimer
                // from scheduling anything.
                if (gameState != EsGameState.Running)
                    return 0;
                // Example: 300 s configured and 290 s used gives 10. The value never drops below
                // 0.
                int usedSeconds = (int) (DateTime.Now - startZeit).TotalSeconds;
                return Math.Max(0, MyConfig.ÜbungsdauerInSekunden - usedSeconds);
            }
        }

        public string ImageDirectory
        {
            get
            {
                return System.IO.Path.Combine(CsGameDefinitionPath.GetSystemGameDataPath(GameDef), "Images");
            }
        }
   
        #endregion

        #region my Properties

        // ***********************************************************
        // my-Properties
        // ***********************************************************
        
        private GameConfig MyConfig
        {
            get
            {
                return Config as GameConfig;
            }
        }

        private LevelParameter MyCurrentLevelParameter
        {
            get
            {
                return CurrentLevelParameter as LevelParameter;
            }
        }

        private EsGameState GameState
        {
            set
            {
                gameState = value;
                // The setter mirrors the state to the view; writing the field directly leaves the
                // view unchanged.
                GameView.SetGameState(value);
            }

            get
            {
                return gameState;
            }
        }

  
        #endregion // my Properties

        #region Constructor

        // ***********************************************************
        // Konstruktor
        // ***********************************************************

        /// <summary>
        /// Konstruktor
        /// </summary>
        public GameController(CsGameDefinition gameDefinition) : base(gameDefinition, new GameView(System.IO.Path.Combine(CsGameDefinitionPath.GetSystemGameDataPath(gameDefinition), "Images")))
        {
            // View G'tor rufen
            soundImageManager = new SoundImageManager(CsGameDefinitionPath.GetSystemGameDataPath(gameDefinition));
        }

        #endregion Constructor

        #region Methods

        // ***********************************************************
        // privaten Methoden
        // ***********************************************************

        /// <summary>
        /// initialisiert ein neues Spiel
        /// </summary>
        /// <param name="demo">im Demomodus gestartet</param>
        /// <param name="help">bei Start aus dem Hilfemenü</param>
        private void InitNewGame(bool demo, bool help)
        {
            LevelParameter levelParameter;
            levelParameter = MyCurrentLevelParameter;
            // In help mode, results and board are built from the help level instead of the current
            // level.
            if (help)
            {
                levelParameter = LevelParameter.GetHelpLevel();
            }

            // gameResults is replaced on every init, so counts from an earlier game never carry
            // over.
            this.gameResults = new GameResults(this.MyConfig.ÜbungsdauerInSekunden, GameConfig.StandardÜbungsdauerInSekunden,
                levelParameter.Level, levelParameter.LevelFactor, 
                levelParameter.CreateSoundImageTasks, levelParameter.CreateBellSoundTasks, levelParameter.NumDifferentImages);

            this.soundImageManager.InitNewGame(levelParameter.NumDifferentImages);

            // GUI
            this.GameView.SetSoundImagesAndButtons(ImageDirectory, soundImageManager.DisplayedImages, 
                levelParameter.CreateSoundImageTasks, levelParameter.TextCreationMode, levelParameter.AliveTimeMode, levelParameter.NumNumberButtons, MyConfig.UseDifferentButtonColors);

            // In demo mode only the board is built; no hint, no game timer and no tasks start.
            if (demo == false)
            {
                this.GameState = EsGameState.ShowTaskHint;
                TaskHintForm.ShowHint(GameView.SpeechCol, levelParameter.CreateSoundImageTasks, levelParameter.CreateBellSoundTasks);

                this.GameView.StartGameTimer(this.MyConfig.ÜbungsdauerInSekunden);
                this.startZeit = DateTime.Now;
                // Running must be set and startZeit taken before StartNextTaskTimer.
                // RestspielzeitInSekunden is 0 in any other state, so the first timer would never
                // start.
                this.GameState = EsGameState.Running;

                this.StartNextTaskTimer();
            }
        }

        /// <summary>
        /// löst eine neue Aufgabe aus, die entweder Hintergrundgeräusch oder Sound-Image-Aufgabe ist
        /// </summary>
        private void ExecuteNextTask()
        {
            // With neither task type, the elapsed timer is not rearmed and no further tasks
            // follow.
            if (MyCurrentLevelParameter.CreateBellSoundTasks == false && MyCurrentLevelParameter.CreateSoundImageTasks == false)
                return;
            if ((MyCurrentLevelParameter.CreateBellSoundTasks == true && MyCurrentLevelParameter.CreateSoundImageTasks == false))
            {
                ExecuteBellSoundTask();
                return;
            }
            if ((MyCurrentLevelParameter.CreateBellSoundTasks == false && MyCurrentLevelParameter.CreateSoundImageTasks == true))
            {
                ExecuteSoundImageTask();
                return;
            }
            // A draw up to PercentNextTaskSoundImage gives a sound-image task, anything else a
            // bell. With 60, about six in ten tasks show an animal.
            if (FmRandom.Next(1, 101) <= MyCurrentLevelParameter.PercentNextTaskSoundImage)
            {
                ExecuteSoundImageTask();
            }
            else
            {
                ExecuteBellSoundTask();
            }
        }

        /// <summary>
        /// führt die nächste Geräusch-Bild-Aufgabe aus
        /// </summary>
        private void ExecuteSoundImageTask()
        {
            soundImageManager.NextTask(effektSoundChannel, MyCurrentLevelParameter.PercentCorrectSounds);
            // No next-task timer is started here. The next one starts only when this task ends, by
            // a click or by its timeout.
            this.GameView.ActivateSoundImageTimeOverTimer(true, this.MyCurrentLevelParameter.SoundImageTimeout);
        }

        /// <summary>
        /// spielt einen Hintergrundton ab
        /// </summary>
        private void ExecuteBellSoundTask()
        {
            string wave = this.GameView.SpeechCol.GetWave("BellSound");
            
            FmAudioPlayer.Play(effektSoundChannel, wave);
            gameResults.BellsoundPlayed();

            // A bell task is finished once it has played, so the next interval starts right away.
            StartNextTaskTimer();
        }

        /// <summary>
        /// behandelt die Reaktion des Users auf ein angezeigtes Tier
        /// </summary>
        /// <param name="soundImage">das angeklickte Tier</param>
        private void SoundImageClickedWithTask(SoundImage soundImage)
        {
            // The timeout timer is stopped first so it cannot score this task a second time after
            // the click.
            this.GameView.ActivateSoundImageTimeOverTimer(false, 0);

            bool success = soundImageManager.IsCorrectAnswer(soundImage);
            this.gameResults.SoundImageTaskFinished(success, soundImageManager.LastFinishedTask.ReactionTimeInMilliseconds);

            // Töne stoppen
            FmAudioPlayer.Stop(effektSoundChannel);
            if (success == true)
            {
                FmCommonAudioClips.PlayImmediate(EsCommonAudioClips.Right1);
            }
            else
            {
                FmCommonSpeechCollection.PlayImmediate(EsCommonSpeechEntries.FalschesTier, EsCommonAudioClips.Error1);
                SoundHintForm.ShowHint(ImageDirectory, soundImageManager.LastFinishedTask.ImageSound, soundImageManager.LastFinishedTask.ImageShow != null);
            }

            this.StartNextTaskTimer();
        }

        /// <summary>
        /// behandelt die Reaktion des Users auf ein angezeigtes Tier, obwohl nichts anzuzeigen war
        /// </summary>
        private void SoundImageClickedWithoutTask()
        {
            FmCommonAudioClips.PlayImmediate(EsCommonAudioClips.Error1);

            gameResults.SoundImageClickedWithoutTask();

            if (gameResults.NumConsecutiveSoundImageClicksWithoutSound >= 1)
            {
                string tip;
                if (FmGlobalUsers.CurrentUserAnredeMitDu)
                    tip = "Klicke nur auf ein Tier, wenn vorher auch ein Geräusch ausgegeben wurde.";
                else
                    tip = "Klicken Sie nur auf ein Tier, wenn vorher auch ein Geräusch ausgegeben wurde.";

                // The task timer is paused while the tip is up and restarted with a fresh interval
                // afterwards.
                this.GameView.ActivateNextTaskTimer(false, 0);
                
                CsMessageDlg.Show("Klick auf Bild", tip);

                this.StartNextTaskTimer();
            }
        }

        /// <summary>
        /// behandelt die Reaktion des Users auf den Zeitablauf der aktuellen Geräusch-Bild-Aufgabe
        /// </summary>
        private void SoundImageTimeOver()
        {
            bool success = soundImageManager.IsCorrectAnswer(null);
            this.gameResults.SoundImageTaskFinished(success, soundImageManager.LastFinishedTask.ReactionTimeInMilliseconds);

            // A timeout without any click is scored by the manager. The error sound and the hint
            // follow only when that counts as wrong.
            if (success == false)
            {
                FmCommonAudioClips.PlayImmediate(EsCommonAudioClips.Error1);
                SoundHintForm.ShowHint(ImageDirectory, soundImageManager.LastFinishedTask.ImageSound, true);
            }

            this.StartNextTaskTimer();
        }

        /// <summary>
        /// behandelt die Reaktion, wenn der User auf einen Zahlen-Button klickt
        /// </summary>
        /// <param name="correct"></param>
        /// <param name="number"></param>
        private void NumberButtonClicked(bool correct, int number, bool rechenaufgabe)
        {
            if (correct == true)
                FmCommonAudioClips.PlayImmediate(EsCommonAudioClips.Pling1);
            else
                FmCommonAudioClips.PlayImmediate(EsCommonAudioClips.Error1);

            gameResults.NumberButtonClicked(correct, number, rechenaufgabe);

            // Auf inkorrekte Eingabe hinweisen?
            if (gameResults.NumConsecutiveWrongNumberButtonClick >= 3)
            {
                // From the third consecutive wrong number click on, tasks are paused for the hint
                // and then rescheduled.
                this.GameView.ActivateNextTaskTimer(false, 0);

                ClickHintForm.ShowHint();

                this.StartNextTaskTimer();
            }
        }

        /// <summary>
        /// Ruft den NextTask-Timer auf. Keine Aufruf im Helped-Level!
        /// </summary>
        private void StartNextTaskTimer()
        {
            // Any pending next-task timer is stopped first, so at most one runs, even when nothing
            // new gets scheduled.
            this.GameView.ActivateNextTaskTimer(false, 0);

            // With less than 12 seconds left no further task is scheduled. Together with the cap
            // below, a task always fires with at least 10 seconds of play remaining.
            if (RestspielzeitInSekunden < 12)
                return;

            // Interval limits are whole seconds; the value is converted to milliseconds when the
            // timer is armed.
            int intervalInSeconds = FmRandom.Next(MyCurrentLevelParameter.MinNextTaskInterval, MyCurrentLevelParameter.MaxNextTaskInterval + 1);

            // dont start within 10 Seconds of game end
            intervalInSeconds = Math.Min(RestspielzeitInSekunden - 10, intervalInSeconds);

            this.GameView.ActivateNextTaskTimer(true, intervalInSeconds * 1000);
        }

        /// <summary>
        /// die Spielzeit ist abgelaufen
        /// </summary>
        private void OnGameOver()
        {
            GameStopped();

            if (MyCurrentLevelParameter.CreateBellSoundTasks)
            {
                // abfragen, wie oft die Glockensounds abgespielt wurden
                GameView.SpeechCol.EnqueueWave("AbfrageGlockensonds", EsCommonAudioClips.Right1);
                // The form gets the number of bells actually played; BellSoundInputDifference in
                // the results comes from this answer.
                int numBells = CounterInputForm.AskForNumBells(this.gameResults.NumBellsoundsPlayed);
                this.gameResults.BellsoundsAsked(numBells);
            }


            FmCommonAudioClips.Enqueue(EsCommonAudioClips.Gong);


            // Zeige Ergebnis
            this.GameState = EsGameState.AnzeigeEndergebnis;
            // The state is switched before the result is shown so the view is already in result
            // mode.
            GameView.SetResult(gameResults);

            SaveResults();
        }

        /// <summary>
        /// sichert das Spielergebnis
        /// </summary>
        /// <returns>Spieldaten</returns>
        private CsPlayResultPoints SaveResults()
        {
            CsPlayResultPoints result = new CsPlayResultPoints(FmGlobalUsers.CurrentUserId);

            result.FloatLevel = gameResults.Level;
            result[CsPlayResultPoints.PointIndex] = gameResults.Points;
            // Whole minutes, truncated: 330 s is stored as 5.
            result[1] = MyConfig.ÜbungsdauerInSekunden / 60;
            result[2] = gameResults.NumNumberButtonClicks;
            result[3] = gameResults.NumberButtonErrorRate;
            result[4] = gameResults.NumSoundImageTasks;
            result[5] = gameResults.SoundImageErrorRate;
            result[6] = gameResults.NumBellsoundsPlayed;
            result[7] = gameResults.BellSoundInputDifference;
            
            // die Remarks verwenden
            //1.zum mit/ohne Rechenaufgaben
            if (MyCurrentLevelParameter.TextCreationMode == TextCreationMode.ZahlenUndRechenaufgaben)
            {
                result.Remarks = "mit Rechenaufgaben";
            }

            //2.die Anzahl der verwendeten verschiedenen Bilder
            if (MyCurrentLevelParameter.CreateSoundImageTasks)
            {
                // A separator is added only after an existing remark, e.g. "mit Rechenaufgaben, 4
                // Tierbilder" or just "4 Tierbilder".
                if ((result.Remarks != string.Empty) && (result.Remarks != null))
                {
                    result.Remarks = result.Remarks + ", ";
                }

                result.Remarks = result.Remarks + String.Format("{0} Tierbilder", MyCurrentLevelParameter.NumDifferentImages);
            }

            result.Successful = this.gameResults.Success;
            result.Variation = MyCurrentLevelParameter.GetVariation();
            
            // The next level is computed from this result before it is saved and shown.
            this.GameLevel.ComputeNextLevel(GetVariationIdForLevelComputing(), MyConfig.GetLevelConfig(), result, false);

            // Ergebnis speichern und Anzeigen.
            SaveAndShowResult(result, CurrentLevelParameter.Level);

            return result;
        }

        /// <summary>
        /// baut die GUI auf
        /// </summary>
        private void UpdateGuiWithFirstTask()
        {
            this.InitNewGame(true, false);
        }

        #endregion Methods

        #region public interface

        // ***********************************************************
        // Requests
        // ***********************************************************

        /// <summary>
        /// startet das Spiel
        /// </summary>
        public void RequestStartButtonClicked()
        {
            this.GameStarted();
            this.InitNewGame(false, false);
        }

        /// <summary>
        /// wird aufgerufen, wenn die Spielzeit abgelaufen ist
        /// </summary>
        internal void RequestGameTimeOver()
        {
            // Only a running game ends here, so a further expiry after the end is ignored.
            if (this.gameState != EsGameState.Running)
                return;
            OnGameOver();
        }

        /// <summary>
        /// behandelt den End-Button
        /// </summary>
        public override void RequestEndButtonClicked()
        {
            if (this.GameState == EsGameState.Running)
            {
                // The interrupt question is asked only while a game runs; if it returns false, the
                // window stays open.
                if (FmGameInterruptQuestion.Ask(this.startZeit, MyConfig.ÜbungsdauerInSekunden) == false)
                    return;
            }
            this.GameView.Close();
        }

        /// <summary>
        /// startet das Spiel im Hilfemodus.
        /// </summary>
        public override void RequestHelp()
        {
            // Resetting to Grundstellung first makes the click handlers ignore input during help,
            // since they act only in Running.
            OnGameReset();
            RequestPrepareHelp();
            this.GameView.ShowHelp();
        }

        /// <summary>
        /// wird aufgerufen, wenn die Hilfe aufgerufen wird
        /// </summary>
        internal void RequestPrepareHelp()
        {
            this.InitNewGame(true, true);
        }

        /// <summary>
        /// wird bei Ende der Hilfe aufgerufen
        /// </summary>
        internal void RequestHelpEnd()
        {
            this.InitNewGame(true, false);
        }

        /// <summary>
        /// wird aufgerufen, wenn der Spie letzer ein angezeigtes Tier anklickt
        /// </summary>
        /// <param name="sender"></param>
        internal void RequestSoundImageClicked(SoundImage sender)
        {
            // Clicks outside a running game are ignored.
            if (gameState != EsGameState.Running) return;

            if (soundImageManager.RunningTask == null)
            {
                SoundImageClickedWithoutTask();
            }
            else
            {
                SoundImageClickedWithTask(sender);
            }

            // Every handled click restarts the no-input timer.
            this.GameView.ActivateNoInputTimer(true);
        }

        /// <summary>
        /// wird aufgerufen, wenn der User auf einen Button klickt
        /// </summary>
        /// <param name="correct"></param>
        /// <param name="sender"></param>
        public void RequestNumberClicked(bool correct, int number, bool rechenaufgabe)
        {
            if (this.GameState != EsGameState.Running)
                return;

            NumberButtonClicked(correct, number, rechenaufgabe);

            this.GameView.ActivateNoInputTimer(true);
        }

        /// <summary>
        /// wird aufgerufen, wenn der NextTask-Timer abgelaufen ist
        /// </summary>
        internal void RequestNextTask()
        {
            ExecuteNextTask();
        }

        /// <summary>
        /// wird aufgerufen, wenn der User längere Zeit nichts gemacht hat.
        /// </summary>
        internal void RequestNoUserReaction()
        {
            // The inactivity hint is given to beginners only.
            if (this.IsBeginner == false) return;

            this.GameView.ActivateNextTaskTimer(false, 0);

            FmCommonAudioClips.PlayImmediate(EsCommonAudioClips.Right1);
            
            ClickHintForm.ShowHint();

            this.StartNextTaskTimer();
        }

        /// <summary>
        /// wird aufgerufen, wenn die Zeit bis zur Reaktion bei einer Geräusch-Bild-Aufgabe abgelaufen ist
        /// </summary>
        internal void RequestSoundImageTimerOver()
        {
            this.SoundImageTimeOver();
        }

        /// <summary>
        /// wird aufgerufen, wenn der User die aktuelle Bildzusammenstellung sehen möchte
        /// </summary>
        internal void RequestSoundSetOverview()
        {
            SoundSetOverviewForm.ShowSoundSet(ImageDirectory, soundImageManager.SoundImageCollection);
        }

        /// <summary>
        /// Überprüft, ob die Spielresultate sorgfältig genug sind, um den defaultLevel zu wählen,.
        /// Diese Routine wird nicht mehr verwendet.
        /// </summary>
        public override bool IsGoodResultForFirstRun(CsPlayDataBase result, int variationId)
        {
            return false;
        }

        /// <summary>
        /// erhält die Levelinformation
        /// </summary>
        public override FmLevelParameterCollection GetLevelCollection()
        {
            return LevelParameter.GetAllLevel();
        }

        /// <summary>
        /// Wird aufgerufen, wenn die Konfiguration geändert wurde
        /// </summary>
        public override void OnConfigChanged()
        {
            this.InitNewGame(true, false);
        }


        // Besser nicht mehr verwenden
        protected override void OnVariationChanged(int variationNumber)
        {

        }

        protected override void InitGameLevel(CsPlayDataBase result, bool userChanged)
        {
            GameLevel.ComputeNextLevel(GetVariationIdForLevelComputing(), this.Config.GetLevelConfig(), result, userChanged);
        }


        /// <summary>
        /// wird aufgerufen, wenn der aktuelle User gewechselt hat
        /// </summary>
        protected override void OnUserChanged(string userId)
        {
            
        }

        /// <summary>
        /// wird aufgerufen, wenn das Spiel (extern) zurückgesetzt werden soll
        /// </summary>
        protected override void OnGameReset()
        {
            this.GameState = EsGameState.Grundstellung;
        }

        /// <summary>
        /// wird aufgerufen, wenn sich das aktuelle Level geändert hat
        /// </summary>
        /// <param name="levelInfo"></param>
        protected override void OnLevelChanged(FmLevelParameter levelInfo)
        {
            // Before the game is first shown, OnShowGuiForTheFirstTime builds the board instead.
            if (this.IsGameAlreadyShown)
            {
                UpdateGuiWithFirstTask();
            }
        }

        /// <summary>
        /// wird aufgerufen, bevor das PlayGame-Fenster zum ersten Mal angezeigt wird.
        /// </summary>
        protected override void OnShowGuiForTheFirstTime()
        {
            UpdateGuiWithFirstTask();
        }

        #endregion public interface

        #region Phonetest
        
        public override void RunTest(TestInfraStructure ti)
        {
        }

        public override string TestName
        {
            get
            {
                return "Doppelspiel";

            }
        }

        #endregion
    }
}
