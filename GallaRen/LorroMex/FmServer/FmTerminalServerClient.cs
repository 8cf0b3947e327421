using System;
using System.Runtime.InteropServices;

namespace LorroMex.FmServer
{
    /// <summary>
    /// Der Name des Client-Rechners, wenn das Programm in einer Terminalserver-Sitzung läuft.
    /// </summary>
    public static class FmTerminalServerClient
    {
        /// <summary>
        /// Leer, wenn keine Sitzung eines Clients besteht oder die Terminaldienste fehlen.
        /// </summary>
        public static string GetClientName()
        {
            try
            {
                if (!NativeMethods.WTSQuerySessionInformation(NativeMethods.WTS_CURRENT_SERVER_HANDLE, NativeMethods.WTS_CURRENT_SESSION,
                    NativeMethods.WTS_INFO_CLASS.WTSClientName, out IntPtr buffer, out int bytes))
                    return "";
                string name = Marshal.PtrToStringUni(buffer);
                NativeMethods.WTSFreeMemory(buffer);
                return name ?? "";
            }
            catch (DllNotFoundException)
            {
                return "";
            }
            catch (EntryPointNotFoundException)
            {
                return "";
            }
        }
    }
}
