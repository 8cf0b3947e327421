namespace RenreVio
{
  public class GetAccount: RenreVioApiBase
  {
    /// <summary>Der Zustand vom Server; null (mit Meldung) bei einem Fehler.</summary>
    public static Account Run(string userId)
    {
      return RunAction("Online-Zugang wird abgefragt", Errors, () => AccountManager.GetAccount(userId, Errors));
    }
  }
}
