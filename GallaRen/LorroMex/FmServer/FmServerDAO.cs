using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace LorroMex.FmServer
{
    /// <summary>
    /// RC = Return Code
    /// </summary>
    /// <remarks>Don't forget to update Client:FmAdmin.ApplicationBase.ShowConnectStateErrorMessage(FmServerAnswer answer)</remarks>
    public enum FmServerRetcode { Ok, UserLocked, NewLicenseNotConnected, NoAvailableMachineLicense, 
        /// <summary>
        /// Every new code needs a matching message on the client side.
        /// </summary>
        ToManyConcurrentClients, ServerNotAvailable, UnknownClient };

    /// <summary>
    /// Interface bevor Methodes of FMAdmin
    /// </summary>
    public interface IFmServerClientService
    {
        /// <summary>
        /// forceLicense requests a license even when the normal connect rules would refuse one.
        /// </summary>
        FmServerAnswer Connect(FmServerConnectParam clientData, bool forceLicense);
        void Disconnect(string appInstanceId);
        FmServerAnswer RegisterUser(FmServerChangeUserParam userData);
                FmServerAnswer CheckConnection(string appInstanceId);
        void AliveCheck();
        void UnregisterUser(FmServerChangeUserParam userData);
    }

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

    public static class NativeMethods
    {
        /// <summary>
        /// A zero handle addresses the local terminal server.
        /// </summary>
        public static readonly IntPtr WTS_CURRENT_SERVER_HANDLE = IntPtr.Zero;
        /// <summary>
        /// -1 selects the session of the calling process.
        /// </summary>
        public const int WTS_CURRENT_SESSION = -1;

        /// <summary>
        /// The returned buffer is unmanaged memory and must be released with WTSFreeMemory.
        /// </summary>
        [DllImport("Wtsapi32.dll", EntryPoint = "WTSQuerySessionInformation", CharSet = CharSet.Unicode)]
        public static extern bool WTSQuerySessionInformation(IntPtr hServer, int sessionId, WTS_INFO_CLASS wtsInfoClass, out IntPtr ppBuffer, out int pBytesReturned);

        [DllImport("wtsapi32.dll", EntryPoint = "WTSFreeMemory", ExactSpelling = true)]
        public static extern void WTSFreeMemory(IntPtr memory);

        /// <summary>
        /// Only the client name class is declared; 10 is its value in the Windows terminal services
        /// API.
        /// </summary>
        public enum WTS_INFO_CLASS { WTSClientName = 10 }
    }
}
