/*
 * Serializable bundle that identifies one client connection: computer id, Windows user name,
 * application instance id and a client alive-check object. The constructor fills computer id and
 * user name from the running process (the terminal-server client name if one is present, otherwise
 * the fully qualified host name), so callers supply only the instance id. The properties can
 * override any value afterwards.
 */
using System;

using LorroMex.Helper;


namespace LorroMex.FmServer
{
  [Serializable]
  public class FmServerConnectParam
  {
    private string appInstanceId = string.Empty;
    private FmServerClientAliveCheck clientAliveCheck;

    #region Properties
    public string AppInstanceId
    {
      get { return appInstanceId; }
      set { appInstanceId = value; }
    }

    public FmServerClientAliveCheck ClientAliveCheck
    {
      get { return clientAliveCheck; }
      set { clientAliveCheck = value; }
    }

    private string computerId = string.Empty;
    /// <summary>
    /// Use GetComputerId(), GetFullQualifiedDomainName(), GetComputerId()...
    /// </summary>
    public string ComputerId
    {
      get { return computerId; }
      set { computerId = value; }
    }

    private string windowsUserName = string.Empty;
    public string WindowsUserName
    {
      get { return windowsUserName; }
      set { windowsUserName = value; }
    }

    #endregion

    /// <summary>
    /// Creates a new connection parameter. ComputerId and WindowsUserName are set
    /// to current automatically.
    /// </summary>
    /// <param name="appInstanceId"></param>
    public FmServerConnectParam(string appInstanceId)
    {
      ComputerId = FmMachineName.GetComputerId();
      WindowsUserName = Environment.UserName;
      AppInstanceId = appInstanceId;
      ClientAliveCheck = new FmServerClientAliveCheck();
    }

    public override string ToString()
    {
      // Joins the three ids with " / ", e.g. "host.domain / user / 7"; the alive-check object is
      // left out.
      return string.Format("{0} / {1} / {2}", ComputerId, WindowsUserName, AppInstanceId);
    }
  }
}
