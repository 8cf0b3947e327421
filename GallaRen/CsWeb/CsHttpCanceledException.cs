using System;

namespace CsWeb
{
  /// <summary>
  /// Die Übertragung wurde vom Anwender abgebrochen.
  /// </summary>
  public class CsHttpCanceledException: Exception
  {
    public CsHttpCanceledException(): base("Abgebrochen") { }
  }
}
