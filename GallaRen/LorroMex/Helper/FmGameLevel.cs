using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace LorroMex.Helper
{
    public class FmGameLevel
    {
        private bool lastTimeSuccessful = false;
        private int numGameSuccess = 0;
        private int gameId = -1;

        #region attributes
        private GallaRen.Data.CsPlayDataCollectionBase playData;
        public GallaRen.Data.CsPlayDataCollectionBase PlayData
        {
            get { return playData; }
            set { playData = value; }
        }

        private List<FmLevelParameter> levelParameterCollection = new List<FmLevelParameter>();
        public List<FmLevelParameter> LevelParameterCollection
        {
            get { return levelParameterCollection; }
            set
            {
                levelParameterCollection = value;
                if (value != null)
                    RenumberLevel();
            }
        }

        private FmLevelParameter currentLevel;
        public FmLevelParameter CurrentLevel
        {
            get { return currentLevel; }
            set
            {
                if (value != null)
                {
                    bool levelChanged = (value != currentLevel);
                    currentLevel = value;
                    if (levelChanged && callLevelChangedCallback)
                        OnCurrentLevelChanged(value);
                }
            }
        }

        private bool callLevelChangedCallback = true;
        #endregion

        #region constructor
        public FmGameLevel(int gameID)
        {
            // Die Query-Klasse mit der entsprechenden GameID instanziieren
            // und die CsPlayData-Collection abfragen.
            PlayData = GallaRen.Data.CsPlayDataQuery.GetResults(gameID);
            gameId = gameID;
        }
        #endregion

        #region public methods
        public delegate void LevelCollectionChangedDelegate(List<FmLevelParameter> levels);
        public event LevelCollectionChangedDelegate LevelCollectionChanged;

        /// <summary> Notifies about a changed level collection. </summary>
        /// <param name="levels"> The new level collection. </param>
        public void OnLevelCollectionChanged(List<FmLevelParameter> levels)
        {
            if (LevelCollectionChanged != null)
                LevelCollectionChanged(levels);
        }

        public delegate void CurrentLevelChangedDelegate(FmLevelParameter levelParameter);
        public event CurrentLevelChangedDelegate CurrentLevelChanged;

        /// <summary> Notifies about a changed level. </summary>
        /// <param name="levelParameter"> The new level. </param>
        public void OnCurrentLevelChanged(FmLevelParameter levelParameter)
        {
            if (CurrentLevelChanged != null)
                CurrentLevelChanged(levelParameter);
        }

        public void SetLevelCollection(FmLevelParameterCollection levelList)
        {
            if (levelList != null)
            {
                LevelParameterCollection = levelList.LevelCollection;
                OnLevelCollectionChanged(LevelParameterCollection);
            }
            else
                LevelParameterCollection = null;
        }

		public void SetCurrentGameLevel(int level, bool forceUpdate)
		{
            SetCurrentGameLevel(GetLevelParameter(level), forceUpdate);
        }

        public void SetCurrentGameLevel(FmLevelParameter level, bool forceUpdate)
        {
			if (level == null)
				return;

            // If 'callLevelChangedCallback' is set to false, the caller will be called
            // by internal methods, otherwise he has to be called by 'SetCurrentLevel'.
            if (forceUpdate)
                callLevelChangedCallback = false;

            CurrentLevel = level;

            if (forceUpdate)
                OnCurrentLevelChanged(level);

            callLevelChangedCallback = true;
        }

        /// <summary>
        /// Liefert das Standard-Level des aktuellen Spiels unter Berücksichtigung
        /// der konfigurierten Grenze.
        /// </summary>
        public FmLevelParameter GetDefaultLevel(GallaRen.Config.FmLevelConfig levelConfig)
        {
            if ((LevelParameterCollection == null) || (LevelParameterCollection.Count == 0))
                return null;

			foreach (FmLevelParameter lv in LevelParameterCollection)
			{
                // In this level configuration the configured limit is used instead of the default level.
                if (lv.DefaultLevel || (lv.Level == levelConfig.GetConfiguredLevelLimit()))
                    return GetLimitedLevel(levelConfig, lv);
			}

            return LevelParameterCollection[0];
		}

		/// <summary>
		/// Setzt das derzeitige Level unter Berücksichtigung der Grenzen der
		/// Level des aktuellen Spiels auf das nächstniedrigere.
		/// </summary>
        public void DecreaseLevel(GallaRen.Config.FmLevelConfig levelConfig)
        {
            // In this level configuration the level may not be decreased.
            if (!levelConfig.LevelMayShrink)
                return;

			if (CurrentLevel != null)
			{
                int oldLevel = CurrentLevel.Level;
				int newLevel = CurrentLevel.Level - 1;

				if (newLevel < 0)
					return;

                // Limitation by 'ConfiguredLevelLimit'
                if (newLevel > levelConfig.GetConfiguredLevelLimit())
                    newLevel = levelConfig.GetConfiguredLevelLimit();

                CurrentLevel = GetLevelParameter(newLevel);

                LogLevelChange(oldLevel, newLevel);
			}

            numGameSuccess = 0;
		}

        /// <summary>
        /// Setzt das derzeitige Level unter Berücksichtigung der Grenzen der
        /// Level des aktuellen Spiels auf das nächsthöhere.
        /// </summary>
		public void IncreaseLevel(GallaRen.Config.FmLevelConfig levelConfig)
		{
			if (CurrentLevel != null)
			{
                int oldLevel = CurrentLevel.Level;
                int newLevel = CurrentLevel.Level + 1;

                if (newLevel > GetHighestLevelNum())
                    return;

                // Limitation by 'ConfiguredLevelLimit'
                if (newLevel > levelConfig.GetConfiguredLevelLimit())
                    newLevel = levelConfig.GetConfiguredLevelLimit();

                CurrentLevel = GetLevelParameter(newLevel);

                LogLevelChange(oldLevel, newLevel);
            }

            numGameSuccess = 0;
		}

		public void LimitCurrentLevelToConfiguredLimit(GallaRen.Config.FmLevelConfig levelConfig)
		{
            CurrentLevel = GetLimitedLevel(levelConfig, CurrentLevel);
        }

        /// <summary>
        /// Liefert das zur Levelkonfiguration gehörige Level basierend auf den Übergabewerten.
        /// </summary>
        /// <param name="level">Gewünschtes Level; ohne Angabe wird das Standard-Level geliefert.</param>
        private FmLevelParameter GetLimitedLevel(GallaRen.Config.FmLevelConfig levelConfig, FmLevelParameter level)
        {
            if (level == null)
                return GetDefaultLevel();

			int maxLev = levelConfig.GetConfiguredLevelLimit();
			if (level.Level <= maxLev)
                return level;

            return GetLevelParameter(maxLev);
        }

		public int GetHighestLevelNum()
		{

            int maxLevel = 0;
            foreach (FmLevelParameter lev in LevelParameterCollection)
            {
				if (lev.Level > maxLevel)
					maxLevel = lev.Level;
            }
            return maxLevel;
        }

        /// <summary>
        /// Diese Funktion ist dafür zu verwenden, ob ein Spiel erfolgreich abgeschlossen wurde
        /// oder nicht.
        /// </summary>
        /// <param name="successful">Auf <code>True</code> setzen, falls ein Erfolg vorliegt.</param>
        public void SetInGameResult(bool successful)
        {
            if (lastTimeSuccessful != successful)
                numGameSuccess = 0;

            if (successful)
                numGameSuccess++;
            else
                numGameSuccess--;

            lastTimeSuccessful = successful;
        }

        /// <summary>
        /// Ermittelt das nach Abschluss eines Spiels zu verwendende Level.
        /// </summary>
        /// <param name="userChanged">Auf <code>True</code> setzen, falls der Nutzer gewechselt hat.</param>
        public void ComputeNextLevel(int variationId, GallaRen.Config.FmLevelConfig levelConfig, GallaRen.Data.CsPlayDataBase lastResult, bool userChanged)
        {
            numGameSuccess = 0;

            // When loading a new game the level of the current user has to be loaded.
            if (userChanged)
            {
                CurrentLevel = GetLevelForChangedUser(variationId, levelConfig, lastResult, GallaRen.Data.FmGlobalUsers.CurrentUserId);
            }
            else
            {
                if (levelConfig.UseAutoLevelAdjustment)
                {
                    FmLevelParameter nextLevel = ComputeNextLevel(variationId, levelConfig, lastResult);

                    // If next level is undefined, e.g. because all results are missing, use a default level.
                    if (nextLevel == null)
                        nextLevel = GetDefaultLevel(levelConfig);
                    CurrentLevel = nextLevel;
                }
                else
                {
                    LimitCurrentLevelToConfiguredLimit(levelConfig);
                }
            }
        }

        protected virtual FmLevelParameter ComputeNextLevel(int variationId,
            GallaRen.Config.FmLevelConfig levelConfig, GallaRen.Data.CsPlayDataBase lastResult)
        {
            if ((LevelParameterCollection == null) || (lastResult == null))
                return null;

			// Anzahl der Anten (Erfolge, Misserfolge) im derzeitigen Level ermitteln
            int numSuccess = playData.GetNumberOfLastLevelResults(GallaRen.Data.FmGlobalUsers.CurrentUserId, variationId, lastResult.Level, true);
            int numNoSuccess = playData.GetNumberOfLastLevelResults(GallaRen.Data.FmGlobalUsers.CurrentUserId, variationId, lastResult.Level, false);
            if (lastResult != null)
            {
                if (lastResult.Successful == true)
                    numSuccess++;
                else
                    numNoSuccess++;
            }

            FmLevelParameter lastUsedLevel = GetLevelParameter(lastResult.Level);
            return ComputeNextLevel(levelConfig, lastResult.Successful, numSuccess, numNoSuccess, lastUsedLevel);
        }

        private FmLevelParameter ComputeNextLevel(GallaRen.Config.FmLevelConfig levelConfig,
            bool lastTimeSuccessful, int numSuccess, int numNoSuccess, FmLevelParameter lastUsedLevel)
		{
            if (lastUsedLevel == null)
                return null;

            LogLevelCheck(lastUsedLevel.Level, lastTimeSuccessful, numSuccess, numNoSuccess,
                lastUsedLevel.AnzahlErfolgeBevorAufstieg, lastUsedLevel.AnzahlMisserfolgeBevorAbstieg);

            if (levelConfig.UseAutoLevelAdjustment)
            {
                // Berechnung des neuen Levels:
                // Falls genügend anwendbare Spielreihen erfolgreich
                // abgeschlossen werden konnten, soll das Level steigen.
                if ((lastTimeSuccessful == true) && (numSuccess >= lastUsedLevel.AnzahlErfolgeBevorAufstieg))
                    IncreaseLevel(levelConfig);

                // Falls genügend anwendbare Spielreihen nicht erfolgreich
                // abgeschlossen werden konnten, soll das Level gesenkt werden.
                if ((lastTimeSuccessful == false) && (numNoSuccess >= lastUsedLevel.AnzahlMisserfolgeBevorAbstieg))
                    DecreaseLevel(levelConfig);
            }

            CurrentLevel = GetLimitedLevel(levelConfig, currentLevel);
            return CurrentLevel;
        }
		
        /// <summary>
        /// Ermittelt das nächste zu verwendende Level für den Nutzer mit der angegebenen ID.
        /// Dabei wird der in der Datenbank der Nutzer gespeicherte Wert der letzten Verwendung
        /// an die Grenzen des Spiels angepasst. Falls dort nichts gespeichert ist, wird das
        /// Ergebnis des übergebenen letzten Resultats verwendet.
        /// </summary>
        internal FmLevelParameter GetLevelForChangedUser(int variationId, GallaRen.Config.FmLevelConfig levelConfig,
            GallaRen.Data.CsPlayDataBase lastResult, string userId)
        {
            if (LevelParameterCollection == null)
                return null;

			// Note: The stored level may be -1, e.g. if no data are stored for the current user,
			// which is sometimes to be expected.
            FmLevelParameter nextLevel = null;
            int storedLevel = -1;

            GallaRen.Data.CsPlayState userState = GallaRen.Data.CsPlayStateQuery.FindOrCreateNewPlayState(
                gameId, userId, variationId);
            if (userState != null)
                storedLevel = userState.NextLevel;

            // If no level number was stored for the given user, retrieve level number from last play result.
            if ((storedLevel == -1) && (lastResult != null))
                storedLevel = lastResult.Level;

            // Try to get the level with number 'storedLevel'.
			nextLevel = GetLevelParameter(storedLevel);

            // If no level with number 'storedLevel' was found, get the default level.
            if (nextLevel == null)
                nextLevel = GetDefaultLevel(levelConfig);

            // Just to be sure: make sure new level is within level limits.
            return GetLimitedLevel(levelConfig, nextLevel);
        }

		public FmLevelParameter ComputeNextInGameLevel(GallaRen.Config.FmLevelConfig levelConfig)
		{
            return ComputeNextInGameLevel(levelConfig, true);
		}

		public FmLevelParameter ComputeNextInGameLevel(GallaRen.Config.FmLevelConfig levelConfig, bool callLevelChangedCallback)
		{
            this.callLevelChangedCallback = callLevelChangedCallback;

			// Bei mehreren 'In-Game'-Erfolgen wird 'CurrentLevel' erhöht.
            int numInGameSuccess = Math.Max(0, numGameSuccess);

			// Bei mehreren 'In-Game'-Misserfolgen wird 'CurrentLevel' gesenkt.
            int numInGameNoSuccess = -1 * Math.Min(0, numGameSuccess);

            if (CurrentLevel == null)
                CurrentLevel = GetDefaultLevel();
            else
                CurrentLevel = ComputeNextLevel(levelConfig, lastTimeSuccessful, numInGameSuccess, numInGameNoSuccess, CurrentLevel);

            this.callLevelChangedCallback = true;
            return CurrentLevel;
		}

        #endregion

        #region private methods
        private void LogLevelChange(int oldLevel, int newLevel)
        {
        }

        private void LogLevelCheck(int level, bool lastTimeSuccessful, int numSuccess, int numNoSuccess,
            int numSuccessBeforeIncrease, int numNoSuccessBeforeDecrease)
        {
        }

        #region Searching methods
        /// <summary>
        /// Liefert das Level-Objekt mit der gewünschten Nummer oder <code>null</code>.
        /// </summary>
        /// <param name="levelNum">Gewünschtes Level</param>
        public FmLevelParameter GetLevelParameter(int levelNum)
        {
            if (LevelParameterCollection == null)
                return null;

			foreach (FmLevelParameter lev in LevelParameterCollection)
			{
                if (lev.Level == levelNum)
                    return lev;
				}

            return null;
        }

        /// <summary>
        /// Liefert das Level-Objekt zur gerundeten Levelnummer oder <code>null</code>.
        /// </summary>
        /// <param name="levelNum">Gewünschtes Level</param>
		public FmLevelParameter GetLevelParameter(float levelNum)
		{
			return GetLevelParameter(((int)Math.Round(levelNum, 0)));
		}

		public void RenumberLevel()
		{
			if (LevelParameterCollection == null)
				return;

			int i = 0;
			foreach (FmLevelParameter lev in LevelParameterCollection)
			{
				lev.Level = i;
				i++;
			}
		}

		private FmLevelParameter GetDefaultLevel()
		{
			if ((LevelParameterCollection == null) || (LevelParameterCollection.Count == 0))
                return null;

			foreach (FmLevelParameter lv in LevelParameterCollection)
			{
				if (lv.DefaultLevel)
					return lv;
			}

			return LevelParameterCollection[0];
		}
		#endregion

		#endregion
	}
}
