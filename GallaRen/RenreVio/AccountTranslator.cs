using GallaRen.Data;

namespace RenreVio
{
  /// <summary>
  /// Der Online-Zugang wird mit dem Anwender gespeichert (CsUser.OnlineAccount); null: keiner.
  /// </summary>
  public static class AccountTranslator
  {
    public static LocalAccount GetAccount(CsUser user)
    {
      return user==null ? null : user.OnlineAccount;
    }

    public static void SetAccount(CsUser user, LocalAccount account)
    {
      user.OnlineAccount=account;
    }
  }
}
