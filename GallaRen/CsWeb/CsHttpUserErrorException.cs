using System;

namespace CsWeb
{
  /// <summary>
  /// Der Server hat abgelehnt; die Meldung ist für den Anwender bestimmt.
  /// </summary>
  public class CsHttpUserErrorException: Exception
  {
    public CsHttpUserErrorException(string message): base(message) { }
  }
}
