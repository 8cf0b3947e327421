/*
 * P/Invoke declarations for the Windows Terminal Services API, used to query information about the
 * current session.
 */
using System;
using System.Runtime.InteropServices;

namespace LorroMex.FmServer
{
    public static class NativeMethods
    {
        /// <summary>
        /// A zero handle addresses the local server, and -1 selects the session of the calling
        /// process.
        /// </summary>
        public static readonly IntPtr WTS_CURRENT_SERVER_HANDLE = IntPtr.Zero;
        public const int WTS_CURRENT_SESSION = -1;

        [DllImport("Wtsapi32.dll", EntryPoint = "WTSQuerySessionInformation", CharSet = CharSet.Unicode)]
        public static extern bool WTSQuerySessionInformation(IntPtr hServer, int sessionId, WTS_INFO_CLASS wtsInfoClass, out IntPtr ppBuffer, out int pBytesReturned);

        /// <summary>
        /// Buffers returned by WTSQuerySessionInformation must be released with this function.
        /// </summary>
        [DllImport("wtsapi32.dll", EntryPoint = "WTSFreeMemory", ExactSpelling = true)]
        public static extern void WTSFreeMemory(IntPtr memory);

        public enum WTS_INFO_CLASS { WTSClientName = 10 }
    }
}
