using System;

namespace LorroMex.FmServer
{
  [Serializable]
  public class FmServerState
  {
    public int NumAvailableLicenses;           
    public int NumFreeLicenses;                // number of licenses not currently used
    public int NumUsedMachineLicenses;
    public int NumRunningApps;
  }
}
