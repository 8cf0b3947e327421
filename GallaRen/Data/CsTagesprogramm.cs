/*
 * Holds one user's daily training plan: the selected game IDs, flags for automatic creation and
 * start, and whether games outside the plan are locked. The static properties read the current
 * user's plan through FmGlobalUsers to decide whether a plan may run, is running or may be
 * cancelled. Setting Active to true calls Starten, which can rebuild the selection from configured
 * mandatory games plus random ones and resets StartDate on a fresh start.
 * CheckTagesprogrammErfüllt asks CsPlayDataQuery whether each selected game was played since
 * StartDate, then deactivates the plan and has the user save its completion.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Xml.Serialization;
using GallaRen;
using GallaRen.Config;

namespace GallaRen.Data
{
	/// <summary>
	/// Beschreibt die Daten eines Tagesprogramms
	/// </summary>
	[Serializable]
	public class CsTagesprogramm
	{
        /// <summary>
        /// Marked NonSerialized and exposed only through the XmlIgnore property Active, so neither
        /// serializer stores the running state and a loaded plan starts inactive.
        /// </summary>
        [NonSerialized()]
        Boolean active = false;
        [AutoCopy(false)]
        [XmlIgnore]
        public static Boolean TagesprogrammIsRunning
        {
            get
            {
                // Standard users never count as running, even when Active is set.
                if (TagesprogrammMayRun)
                    if (FmGlobalUsers.CurrentUser?.Tagesprogramm != null)
                        return FmGlobalUsers.CurrentUser.Tagesprogramm.Active;
                return false;
            }
        }

        [AutoCopy(false)]
        [XmlIgnore]
        public static Boolean TagesprogrammMayRun
        {
            get
            {
                // Both conditions are needed: a current user with a plan, and that user must not
                // be a standard user.
                return FmGlobalUsers.CurrentUser?.Tagesprogramm != null
                    && FmGlobalUsers.CurrentUser.IsStandardUser == false;
            }
        }

        [AutoCopy(false)]
        [XmlIgnore]
        public static Boolean TagesprogrammMayBeCanceled
        {
            get
            {
                // An auto-started program can be cancelled only when automatic start has since
                // been switched off.
                return FmGlobalUsers.CurrentUser?.Tagesprogramm != null
                    && (FmGlobalUsers.CurrentUser.Tagesprogramm.IsAutoStarted == false
                    || FmGlobalUsers.CurrentUser.Tagesprogramm.AutomatischStarten == false);
            }
        }

        [AutoCopy(false)]
        [XmlIgnore]
        public static Boolean TagesprogrammActiveStateMayChange
        {
            get
            {
                // While running, the state may change only if the plan may be cancelled; while
                // stopped, it may change whenever a plan may run at all.
                if (TagesprogrammIsRunning)
                    return TagesprogrammMayBeCanceled;
                return TagesprogrammMayRun;
            }
        }

        [AutoCopy(false)]
        [XmlIgnore]
        public Boolean IsAutoStarted { get; set; }

        [AutoCopy(false)]
        [XmlIgnore]
        public Boolean Active
        {
            get { return active; }
            set
            {
                Boolean oldValue = active;
                active = value;
                // Starten is told whether this is a restart, so StartDate is reset only on a
                // change from inactive to active.
                if (active == true)
                    this.Starten(oldValue == false);
                else
                    IsAutoStarted = false;
            }
        }

        [XmlElement("astart")]
        public Boolean AutomatischStarten { get; set; }

        [XmlElement("lock")]
        public Boolean LockNonselectedGames { get; set; }

        [XmlElement("cd")]
        public DateTime CreationDate { get; set; } = DateTime.MinValue;

        /// <summary>
        /// Not written to XML, so after loading it holds the time the object was built until a
        /// fresh start resets it.
        /// </summary>
        [XmlIgnore]
        [AutoCopy(false)]
        public DateTime StartDate { get; set; } = DateTime.Now;

        [XmlElement("acreate")]
        public Boolean AutomatischErstellen { get; set; } = true;

        /// <summary>
        /// Holds boxed Int32 game IDs; IsSelected and CheckTagesprogrammErfüllt cast each element
        /// to Int32.
        /// </summary>
        [XmlElement("games")]
        public ArrayList SelectedGames { get; set; } = new ArrayList();
		
        public CsTagesprogramm()
		{
		}

        public void Starten(Boolean restart)
        {
            active = true;
            // With automatic creation on, every start replaces the current selection, including a
            // manual one.
            if (this.AutomatischErstellen)
                this.ErzeugeAutoTagesprogramm();
            // A false restart comes from setting Active to true while it is already true; the
            // selection may be rebuilt, but StartDate is kept.
            if (restart)
                StartDate = DateTime.Now;
        }

        public Boolean ShouldGameButtonBeEnabled(Int32 gameId)
        {
            if (this.LockNonselectedGames == false)
                return true;
            // When the program is inactive, locking is ignored and every game stays enabled.
            if (this.Active == false)
                return true;
            return IsSelected(gameId);
        }

        public Boolean IsSelected(Int32 gameId)
        {
            foreach (Int32 selectedId in this.SelectedGames)
                if (selectedId == gameId)
                    return true;
            return false;
        }

        public Boolean IsAnySelected()
        {
            // Automatic creation counts as a selection even with an empty list, because Starten
            // fills the list.
            if (this.AutomatischErstellen == true)
                return true;
            return (this.SelectedGames != null && this.SelectedGames.Count != 0);
        }

        public Boolean CheckTagesprogrammErfüllt(CsUser user)
        {
            if (this.Active == false)
                return false;
            // An empty selection counts as fulfilled as soon as the program is active.
            foreach (Int32 gameId in this.SelectedGames)
            {
                Boolean success;
                // Only games played since StartDate count toward the plan.
                if (CsApplicationConfig.Data.TagProgForceSuccess)
                    success = CsPlayDataQuery.HatErfolgreichTrainiert(gameId, user.Id, CsGameVariation.AllVariationsId, this.StartDate);
                else
                    success = CsPlayDataQuery.HatTrainiert(gameId, user.Id, CsGameVariation.AllVariationsId, this.StartDate);
                // The first game not yet trained ends the check and leaves the plan active.
                if (!success)
                    return false;
            }

            // Tagesprogramm erfüllt
            this.Active = false;
            // Runs after Active is false, which has also cleared IsAutoStarted.
            user.SpeichereErfüllungDesTagesprogramms();
            return true;
        }

        public void AutoActivateIfConfigured()
        {
            Boolean activate = this.IsAnySelected() && AutomatischStarten;
            // Active is set before IsAutoStarted because the Active setter clears that flag when
            // it deactivates.
            this.Active = activate;
            IsAutoStarted = activate;
        }

        /// <summary>
        /// Same query as the forced-success path of CheckTagesprogrammErfüllt, for a single game
        /// across all variations since StartDate.
        /// </summary>
        public Boolean HatÜbungErfolgreichAbsolviert(Int32 gameId, String userId)
        {
            return CsPlayDataQuery.HatErfolgreichTrainiert(gameId, userId, CsGameVariation.AllVariationsId, this.StartDate);
        }

        public Boolean HatÜbungAbsolviert(Int32 gameId, String userId)
        {
            return CsPlayDataQuery.HatTrainiert(gameId, userId, CsGameVariation.AllVariationsId, this.StartDate);
        }

        private void ErzeugeAutoTagesprogramm()
        {
            // Without config or a mandatory list, the current selection is left untouched.
            if (CsApplicationConfig.Data == null || CsApplicationConfig.Data.TagProgPflichtübungen == null)
                return;

            this.SelectedGames.Clear();
            // Mandatory IDs are copied as configured; duplicates within that list are not removed.
            this.SelectedGames.AddRange(CsApplicationConfig.Data.TagProgPflichtübungen);

            // + Random values
            Int32 numRandom = Math.Min(CsApplicationConfig.Data.TagProgAnzahlÜbungen,
                CsGameDefinitionCollection.Count) - this.SelectedGames.Count;
            // Example: TagProgAnzahlÜbungen 5, 10 game definitions and 2 mandatory games give
            // Min(5, 10) - 2 = 3 random picks; if the mandatory games already reach the limit,
            // numRandom is zero or negative and no random games are added.
            for (int i = 0; i < numRandom; i++)
            {
                int randomId;
                do
                {
                    // Draws again until the ID is not yet selected; IndexOf compares the boxed
                    // Int32 values by Equals, so equal IDs match.
                    randomId = CsGameDefinitionCollection.GetRandom().Id;
                }
                while (this.SelectedGames.IndexOf(randomId) != -1);

                this.SelectedGames.Add(randomId);
            }
        }
    }
}
