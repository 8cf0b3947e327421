using System.Net;

namespace CsWeb
{
  /// <summary>
  /// Der Proxy der Anwendung für alle Anfragen; null: direkte Verbindung.
  /// </summary>
  public static class CsProxy
  {
    public static IWebProxy Proxy { get; set; }
  }
}
