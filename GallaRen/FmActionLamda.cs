/*
 * FmAction whose behaviour comes from delegates passed to the constructor. An action can therefore
 * be defined inline without a subclass. Each delegate may be null.
 */
namespace GallaRen
{
  public class FmActionLamda : FmAction
  {
    public delegate void InitDelegate();
    public delegate bool CheckRunConditionsDelegate(FmActionContext context, FmActionLog actionLog, int gameId);
    public delegate void RunDelegate();

    private CheckRunConditionsDelegate checkRunConditions;
    private RunDelegate run;

    public FmActionLamda(int id, int groupId, EFmActionAdminMode adminMode, EFmActionRunEnvironment runEnvironment, InitDelegate init, CheckRunConditionsDelegate checkRunConditions, RunDelegate run)
      : base(id, groupId, adminMode, runEnvironment)
    {
      // The init delegate runs only once, inside the constructor, after the base constructor and
      // before the other delegates are stored.
      if (init != null)
      {
        init();
      }

      this.checkRunConditions = checkRunConditions;
      this.run = run;
    }
    public override bool CheckRunConditions(FmActionContext context, FmActionLog actionLog, int gameId)
    {
      // Without a condition delegate the action never qualifies to run.
      return (checkRunConditions != null) && checkRunConditions(context, actionLog, gameId);
    }

    public override void Run()
    {
      // A null run delegate makes Run a no-op.
      if (run != null)
      {
        run();
      }
    }
  }
}
