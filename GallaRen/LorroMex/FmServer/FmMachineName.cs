using System;
using System.Net;
using System.Net.NetworkInformation;

using LorroMex.Helper;

namespace LorroMex.FmServer
{
  class FmMachineName
  {
    /// <summary>
    /// Gets the fully qualified domain name
    /// </summary>
    /// <returns></returns>
    static public string GetFullQualifiedDomainName()
    {
      try
      {
        string domainName = IPGlobalProperties.GetIPGlobalProperties().DomainName;
        string machineName = Dns.GetHostName();

        // Appends the domain only when the host name doesn't already end with it, so "host" and
        // "corp.local" give "host.corp.local" without doubling the suffix.
        if (!machineName.EndsWith(domainName))
          machineName = machineName + "." + domainName;

        return machineName;
      }
      catch
      {
        // Any failure while querying network properties falls back to the plain machine name
        // instead of throwing.
        return Environment.MachineName;
      }
    }

    /// <summary>
    /// Returns client name if app is running under terminal service
    /// Returns fully qualified domain name otherwise
    /// </summary>
    /// <returns></returns>
    static public string GetComputerId()
    {
      string terminalClientName = FmTerminalServerClient.GetClientName();
      string machineName = GetFullQualifiedDomainName();

      // A terminal service client name takes precedence over this machine's own name.
      if (!string.IsNullOrEmpty(terminalClientName))
        return terminalClientName;
      else
        return machineName;
    }

    /// <summary>
    /// Returns client name if app is running under terminal service
    /// Returns fully qualified domain name otherwise
    /// </summary>
    /// <returns></returns>
    static public string GetCleanedComputerId()
    {
      return GetComputerId().RemoveInvalidPathChars();
    }
  }
}
