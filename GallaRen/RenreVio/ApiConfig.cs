using GallaRen.Data;

namespace RenreVio
{
  /// <summary>
  /// Die Angaben, die jede Anfrage an den Server des Online-Zugangs mitschickt; die Adresse steht in
  /// den Einstellungen (CsApplicationConfig.RenreVioUrl).
  /// </summary>
  public static class ApiConfig
  {
    public const string ProductCode="LorroMex";
    public const string PhpKey="LorroMex-Api-1";

    public static string BaseUrl
    {
      get { return CsApplicationConfig.Data.RenreVioUrl.TrimEnd('/')+"/"; }
    }
  }
}
