/*
 * Abstract base for hints tied to a running game. The constructor stores the game view and
 * controller for subclasses' Run methods. It also records the game context the hint is valid for.
 */
namespace GallaRen
{
  using LorroMex.Helper;
  using GallaRen.Game;

  public abstract class ActionInGameHint : FmAction
  {
    protected IFmGameView GameForm { get; set; }
    public IGameController GameController { get; set; }

    protected ActionInGameHint(int id, int groupId, EFmActionAdminMode adminMode, EFmActionRunEnvironment runEnvironment, FmActionContext validGameContext, IFmGameView gameForm, IGameController gameController)
      : base(id, groupId, adminMode, runEnvironment)
    {
      // ShouldSaveLastRunDate is set for every in-game hint, whatever the subclass.
      this.ShouldSaveLastRunDate = true;
      this.GameForm = gameForm;
      this.GameController = gameController;
      this.ValidGameContext = validGameContext;
    }
  }
}
