using System.Collections.Generic;

namespace LorroMex.FmServer
{
    /// <summary>
    /// Server side license administration.
    /// </summary>
    public interface IFmServerLicenseService
    {
        List<ComputerLicenseData> GetComputerLicencenses();
        FmServerState GetServerState();
        /// <summary>
        /// Methode für das HotSwapping: Pro Anleihprozess. CsFmAdmin-Segment, um der CsFmServerAdmin segment 
        /// die Information zu senden.
        /// </summary>
        /// <returns>Flag, ob ein freier Lizenzplatz gefunden worden ist</returns>
        bool FreeComputerMachineLicense(string computerId);
        void AliveCheck();
    }
}
