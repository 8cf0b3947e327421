namespace RenreVio
{
  /// <summary>
  /// Ein- und Ausgaben des Account-Assistenten; Task wählt die Seite (NewAccount: erst die Wahl
  /// zwischen CreateAccount und ConnectAccount).
  /// </summary>
  public class WizardData
  {
    public WizardTask Task;
    public LocalAccount Account;
    public string CouponId, NewPwd, Pwd, EMail;
    public OnlineAccessMode AccessMode;
  }
}
