/*
 * Serializable record of one computer's license: its computer id, Windows user name and last
 * connection time.
 */
using System;

using LorroMex.Helper;

namespace LorroMex.FmServer
{
  [Serializable]
  public class ComputerLicenseData
  {
    private string computerId;
    private string windowsUserName;
    private DateTime lastConnectionTime;

    public string ComputerId
    {
      get { return computerId; }
      set { computerId = value; }
    }

    public string WindowsUserName
    {
      get { return windowsUserName; }
      set { windowsUserName = value; }
    }

    public DateTime LastConnectionTime
    {
      get { return lastConnectionTime; }
      set { lastConnectionTime = value; }
    }

    public override string ToString()
    {
      // Gives "id / user / date time", with the time in the current culture's short date and short
      // time formats.
      return string.Format("{0} / {1} / {2}",
        ComputerId,
        WindowsUserName,
        LastConnectionTime.ToShortDateShortTimeString());
    }
  }
}
