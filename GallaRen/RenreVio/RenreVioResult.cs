using LorroMex.Helper;

namespace RenreVio
{
  /// <summary>
  /// Die Meldungen eines Online-Aufrufs (FmMsgList unter dem Namen des Online-Zugangs).
  /// </summary>
  public class RenreVioResult: FmMsgList
  {
  }
}
