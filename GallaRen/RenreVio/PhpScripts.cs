/*
 * Builds each server script's address from the configured base address and the property name. For
 * example, GetAccount becomes the base address, which ends in a slash, followed by GetAccount.php.
 */
namespace RenreVio
{
  /// <summary>
  /// Die Adressen der Skripte des Servers (ApiConfig.BaseUrl + Name + ".php").
  /// </summary>
  public static class PhpScripts
  {
    public static string CreateAccount => Url(nameof(CreateAccount));
    public static string GetAccount => Url(nameof(GetAccount));
    public static string ChangePwd => Url(nameof(ChangePwd));
    public static string ChangeEMail => Url(nameof(ChangeEMail));
    public static string ChangeSettings => Url(nameof(ChangeSettings));
    public static string ConvertCoupon => Url(nameof(ConvertCoupon));
    public static string KillAccount => Url(nameof(KillAccount));
    public static string ResetPassword => Url(nameof(ResetPassword));
    public static string EMailAccountInfo => Url(nameof(EMailAccountInfo));
    public static string UploadPlayData => Url(nameof(UploadPlayData));
    public static string DownloadPlayData => Url(nameof(DownloadPlayData));
    public static string DeleteData => Url(nameof(DeleteData));
    public static string GetFileName => Url(nameof(GetFileName));
    public static string GetPlayDataUploadDate => Url(nameof(GetPlayDataUploadDate));

    /// <summary>
    /// Computed on every read, so a changed RenreVioUrl applies from the next call.
    /// </summary>
    private static string Url(string script)
    {
      return ApiConfig.BaseUrl+script+".php";
    }
  }
}
