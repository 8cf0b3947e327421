using System;
using System.Net;
using System.Text.RegularExpressions;

namespace CsWeb
{
  /// <summary>
  /// Prüft E-Mail-Adressen: die Schreibweise und ob sich die Domain auflösen lässt.
  /// </summary>
  public static class CsMailAdressValidater
  {
    public static bool Validate(string email)
    {
      return email!=null && Regex.IsMatch(email, @"^[\w.%+-]+@[\w-]+(\.[\w-]+)*$", RegexOptions.ECMAScript);
    }

    /// <summary>null, wenn die Adresse kein '@' hat.</summary>
    public static string GetDomain(string email)
    {
      int at=email==null ? -1 : email.LastIndexOf('@');
      return at<0 ? null : email.Substring(at+1);
    }

    /// <summary>
    /// true, wenn der Name der Domain innerhalb von 5 Sekunden aufgelöst wird.
    /// </summary>
    public static bool ValidateDomain(string email)
    {
      string domain=GetDomain(email);
      if (string.IsNullOrEmpty(domain)) return false;
      try
      {
        IAsyncResult lookup=Dns.BeginGetHostAddresses(domain, null, null);
        return lookup.AsyncWaitHandle.WaitOne(5000) && Dns.EndGetHostAddresses(lookup).Length>0;
      }
      catch (Exception)
      {
        return false;
      }
    }
  }
}
