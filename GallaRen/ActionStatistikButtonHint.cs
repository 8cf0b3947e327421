namespace GallaRen
{
  using GallaRen.Config;
  using GallaRen.Data;
  using GallaRen.Game;
  using LorroMex.Helper;
  using System;

  public class ActionStatistikButtonHint : ActionGameFinishedHint
  {
    public ActionStatistikButtonHint(IFmGameView gameForm, IGameController gameController)
      : base(
        FmActionConst.IdStatisticButtonHint,
        EFmActionAdminMode.UserSpecificInHomeVersion | EFmActionAdminMode.GlobalInProVersion,
        gameForm, gameController)
    {
    }

    public override bool CheckRunConditions(FmActionContext context, FmActionLog actionLog, int gameId)
    {
      FmActionLogEntry groupProps = actionLog.GetGroupLogEntry(this, gameId);
      FmActionLogEntry actionProps = actionLog.GetActionLogEntry(this, gameId);

      // Games without a statistics view never get the button hint.
      if (!CsGameDefinitionCollection.Find(gameId).ShowStatistic)
      {
        return false;
      }

      // Letzter Hinweis der Gruppe liegt nicht lange genug zurück:
      if (!groupProps.LastRun.IsAtLeastNumHoursOld(1))
      {
        return false;
      }

      // Nur im zweiten oder späterem Training
      if (CsPlayDataQuery.GetNumPlayed(gameId, null, CsGameVariation.AllVariationsId) < 8)
      {
        return false;
      }

      // Nicht am ersten Tag
      if (CsPlayDataQuery.IstErsterTrainingstag(FmGlobalUsers.CurrentUserId, gameId, CsGameVariation.AllVariationsId))
      {
        return false;
      }

      // Nicht wenn bereits drei mal gezeigt:
      if (actionProps.Count >= 3)
      {
        return false;
      }

      // Mindesten fünf Tage zurückliegen
      if (!actionProps.LastRun.IsAtLeastNumDaysOld(5))
      {
        return false;
      }

      // Nicht wenn bereits drei mal (in der Version für den Heimgebrauch) geklickt wurde
      // In der Pro-Version soll es jedoch immer angezeigt werden, weil andere Lehrer bestimme
      // Werte wissen wollen
      if (!FmLicenseMode.IsProVersion && actionProps.NumRelatedUserActions >= 3)
      {
        return false;
      }

      // Nachdem Button zum letzten Mal geklickt wurde, müssen mindestens 5 Tage vergangen sein
      if (!actionProps.LastRelatedUserAction.IsAtLeastNumDaysOld(5))
      {
        return false;
      }

      return base.CheckRunConditions(context, actionLog, gameId);
    }

    public override void Run()
    {
      this.GameForm.ShowStatistikButtonHint();
    }
  }
}
