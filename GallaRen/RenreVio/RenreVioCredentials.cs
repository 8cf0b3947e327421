using System.Net;

namespace RenreVio
{
  /// <summary>
  /// Lazily creates one NetworkCredential on first access, and each later access returns the same
  /// instance.
  /// </summary>
  class RenreVioCredentials
  {
    private static NetworkCredential credentials;
    public static NetworkCredential Credentials
    {
      get
      {
        if (credentials==null) credentials=new NetworkCredential("YOUR_USER_NAME", "YOUR_PASSWORD");
        return credentials;
      }
    }
  }
}
