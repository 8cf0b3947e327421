namespace RenreVio
{
  /// <summary>
  /// Aktionsarten, die Von der Account-Ansichts-Klasse moeglich sind
  /// </summary>
  public enum AccountAction
  {
    DropAccountConnection,
    ConvertCoupon,
    ChangePassword,
    ChangeEMail,
    ChangeSettings,
    DeleteLocalPassword,
    DeleteDataFromServer,
    SaveData,
    LoadData,
    DeleteOnlineAccount,
    PrintAccountInfo,
    EMailAccountInfo,
    ResetPassword
  }
}
