namespace GallaRen
{
  /// <summary>
  /// Eine Aktion (z.B. ein Hinweis), die in einem Kontext läuft, wenn ihre Bedingungen erfüllt
  /// sind; FmActionLog merkt sich, wie oft und wann sie lief.
  /// </summary>
  public abstract class FmAction
  {
    public int Id { get; private set; }
    public int GroupId { get; private set; }
    public EFmActionAdminMode AdminMode { get; private set; }
    public EFmActionRunEnvironment RunEnvironment { get; private set; }
    public bool ShouldSaveLastRunDate { get; set; }
    public FmActionContext ValidGameContext { get; set; }

    protected FmAction(int id, int groupId, EFmActionAdminMode adminMode, EFmActionRunEnvironment runEnvironment)
    {
      Id = id;
      GroupId = groupId;
      AdminMode = adminMode;
      RunEnvironment = runEnvironment;
    }

    public abstract bool CheckRunConditions(FmActionContext context, FmActionLog actionLog, int gameId);
    public abstract void Run();
  }
}
