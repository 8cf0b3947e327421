/*
 * Runs a picture-sequence memory game. Start picks random pictures from the Bilder folder, shows
 * the row to learn and creates the results object. RequestLearned switches to reordering and lets
 * the view scatter the pictures. RequestCheck reads back the arranged row, marks each picture for
 * position and order, finishes the results, shows them and saves the points. The Reordering flag
 * and GameState together make each request act only in its own phase, and the GameState setter
 * passes both to the view.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GallaRen.Config;
using GallaRen.Data;
using GallaRen.Layout;
using LorroMex.Helper;

namespace LorroMex.Game
{
    /// <summary>
    /// Bilderreihe: eine Reihe von Bildern wird gelernt, dann gemischt (mit Zusatzbildern) und
    /// wieder in die Felder der Reihe gelegt; Prüfen bewertet Position und Reihenfolge.
    /// </summary>
    public class GameController : FmGameController<GameView>
    {
        private GameResults gameResults;

        /// <summary>
        /// Die Bilder der Reihe in ihrer Reihenfolge, danach die Zusatzbilder.
        /// </summary>
        public List<ImageElement> Images { get; private set; }
        /// <summary>
        /// Die geprüfte Reihe (null für ein leeres Feld).
        /// </summary>
        public List<ImageElement> Row { get; private set; }
        public GameResults Results { get { return gameResults; } }
        public bool Reordering { get; private set; }

        private GameConfig MyConfig { get { return Config as GameConfig; } }
        private LevelParameter MyCurrentLevelParameter { get { return CurrentLevelParameter as LevelParameter; } }
        private EsGameState gameState;
        public EsGameState GameState
        {
            get { return gameState; }
            private set
            {
                gameState = value;
                GameView.SetGameState(value, Reordering);
            }
        }

        public string ImageDirectory
        {
            get { return Path.Combine(CsGameDefinitionPath.GetSystemGameDataPath(GameDef), "Bilder"); }
        }

        /// <summary>
        /// Zieht die Bilder zufällig ohne Wiederholung aus dem Bilderordner.
        /// </summary>
        private List<ImageElement> PickImages(int numSortImages, int numAdditionalImages)
        {
            // Files are shuffled by sorting on random keys. Take stops at the number of files, so
            // a small folder yields fewer pictures. The first numSortImages pictures get order
            // numbers from 0. With 3 sort images and 2 extra, the order numbers are 0, 1, 2, -1,
            // -1.
            return Directory.GetFiles(ImageDirectory).OrderBy(f => FmRandom.Next(int.MaxValue)).Take(numSortImages + numAdditionalImages)
                .Select((f, i) => new ImageElement(f, i < numSortImages ? i : -1, MyConfig.DarkBorder)).ToList();
        }

        public void RequestStartButtonClicked()
        {
            // Resetting first clears Reordering and empties the row before a new game begins.
            OnGameReset();
            GameStarted();
            LevelParameter lp = MyCurrentLevelParameter;
            Images = PickImages(lp.NumSortImages, lp.NumAdditionalImages);
            GameView.ShowRow(Images, lp.NumSortImages);
            // Die Lernzeit läuft ab hier.
            gameResults = new GameResults(lp.Level, lp.NumSortImages, lp.NumAdditionalImages);
            GameState = EsGameState.Running;
        }

        public void RequestLearned()
        {
            // Acts only during the learning part of a running game.
            if (GameState != EsGameState.Running || Reordering)
                return;
            gameResults.StartReordering();
            Reordering = true;
            GameView.Scatter();
            // The same state is assigned again so that the view is updated with Reordering now
            // true.
            GameState = EsGameState.Running;
        }

        public void RequestCheck()
        {
            // Acts only after RequestLearned has switched the game to reordering.
            if (GameState != EsGameState.Running || !Reordering)
                return;
            Row = GameView.GetRow();
            // The marks are set on the pictures before the results and the view use the row.
            MarkLayoutOrder(Row);
            gameResults.GameOver(Row);
            GameState = EsGameState.AnzeigeEndergebnis;
            GameView.SetResult(gameResults, MyConfig.ShowResultDetails);
            CsPlayResultPoints pr = new CsPlayResultPoints(FmGlobalUsers.CurrentUserId);
            pr[CsPlayResultPoints.PointIndex] = gameResults.Points;
            pr[1] = gameResults.NumCorrectOrderAndPosition;
            pr[2] = gameResults.NumSortImages;
            pr[3] = gameResults.LearningDuration;
            pr[4] = gameResults.ReorderDuration;
            pr[5] = gameResults.NumAdditionalImages;
            pr.Successful = gameResults.IsSuccessful;
            pr.FloatLevel = gameResults.Level;
            SaveAndShowResult(pr, -1);
        }

        /// <summary>
        /// Markiert jedes Bild der Reihe: CorrectPosition im Feld seiner gelernten Stelle,
        /// CorrectOrder neben seinem Vorgänger oder Nachfolger der gelernten Reihe; Zusatzbilder
        /// bleiben unmarkiert.
        /// </summary>
        public static void MarkLayoutOrder(List<ImageElement> row)
        {
            for (int i = 0; i < row.Count; i++)
            {
                if (row[i] == null)
                    continue;
                int orderNum = row[i].OrderNum;
                EsLayoutOrderTestResult result = 0;
                // Extra pictures carry -1 and so never match an index.
                if (orderNum >= 0 && orderNum == i)
                    result |= EsLayoutOrderTestResult.CorrectPosition;
                // The left check needs orderNum > 0, since the first learned picture has no
                // predecessor. Empty neighbours give null and never match. With a learned order of
                // 0, 1, 2 and a placed row of 1, 2, empty, both pictures get CorrectOrder and
                // neither gets CorrectPosition.
                if ((orderNum > 0 && i > 0 && row[i - 1]?.OrderNum == orderNum - 1) || (orderNum >= 0 && i < row.Count - 1 && row[i + 1]?.OrderNum == orderNum + 1))
                    result |= EsLayoutOrderTestResult.CorrectOrder;
                row[i].LayoutOrderTestResult = result;
            }
        }

        public override void RequestHelp()
        {
            OnGameReset();
            // Help shows three random pictures as a row. No results object is created.
            GameView.ShowRow(PickImages(3, 0), 3);
            GameState = EsGameState.ShowHelp;
            GameView.ShowHelp();
        }

        public override FmLevelParameterCollection GetLevelCollection()
        {
            return LevelParameter.GetAllLevel();
        }
        public override void OnConfigChanged()
        {
            OnGameReset();
        }
        protected override void OnGameReset()
        {
            // Cleared before GameState is set, so the setter passes false to the view.
            Reordering = false;
            GameState = EsGameState.Grundstellung;
            // A null list with a count of 0 empties the row.
            GameView.ShowRow(null, 0);
        }

        public GameController(CsGameDefinition gameDefinition)
            : base(gameDefinition, new GameView())
        {
        }
        public override void RunTest(GallaRen.Test.TestInfraStructure ti)
        {
        }
        public override string TestName
        {
            get { return "Bilderreihe"; }
        }
    }
}
