/*
 * Abstract base for hints shown once a game has finished. It fixes the group, run environment and
 * game context. Its run check always passes, so subclasses return base.CheckRunConditions after
 * their own checks.
 */
namespace GallaRen
{
  using GallaRen.Game;

  public abstract class ActionGameFinishedHint : ActionInGameHint
  {
    protected ActionGameFinishedHint(int id, EFmActionAdminMode adminMode, LorroMex.Helper.IFmGameView gameForm, IGameController gameController)
      : base(id, FmActionConst.GroupGameOverHint, adminMode, EFmActionRunEnvironment.Everywhere, FmActionContext.GameFinished, gameForm, gameController)
    {
    }

    public override bool CheckRunConditions(FmActionContext context, FmActionLog actionLog, int gameId)
    {
      // Subclasses such as ActionStatistikButtonHint reach this only after all their own checks
      // pass.
      return true;
    }
  }
}
