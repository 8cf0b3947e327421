/*
 * Hint in the highscore dialog that shows up to four times. It needs a game whose variations exist
 * but may not all be shown together, and at least three related user actions. The waiting time
 * before each showing grows with every earlier run.
 */
namespace GallaRen
{
  using LorroMex.Helper;

  public class ActionHighscoreVariationHint : FmAction
  {
    private GallaRen.Controls.CsHighscoreDlg highscoreForm;
    private GallaRen.Config.CsGameDefinition gameDef;

    public ActionHighscoreVariationHint(GallaRen.Controls.CsHighscoreDlg highscoreForm, GallaRen.Config.CsGameDefinition gameDef)
      : base(FmActionConst.IdHighscoreVariationHint, FmActionConst.GroupHighscoreVariationHint, EFmActionAdminMode.Global, EFmActionRunEnvironment.Everywhere)
    {
      this.highscoreForm = highscoreForm;
      this.gameDef = gameDef;
    }

    public override bool CheckRunConditions(FmActionContext context, FmActionLog actionLog, int gameId)
    {
      FmActionLogEntry thisActionInfo = actionLog.GetActionLogEntry(this, gameId);
      FmActionLogEntry thisGroupInfo = actionLog.GetGroupLogEntry(this, gameId);

      // Games without variations, or whose variations may all be shown together, never get this
      // hint.
      if (!gameDef.HasVariations || gameDef.MayAllVariationsBeShownTogether)
      {
        return false;
      }

      // NumRelatedUserActions comes from this action's own log entry, not from the group entry.
      if (thisActionInfo.NumRelatedUserActions < 3)
      {
        return false;
      }

      if (thisActionInfo.Count >= 4)
      {
        return false;
      }

      // The required age is Count times three days, checked against the group's last related
      // action. With Count 2 the value passed is 6. With Count 0 it is 0, so the first showing is
      // not delayed.
      if (!thisGroupInfo.LastRelatedUserAction.IsAtLeastNumDaysOld(thisActionInfo.Count * 3))
      {
        return false;
      }

      return true;
    }

    public override void Run()
    {
      highscoreForm.ShowVariationHint();
    }
  }
}
