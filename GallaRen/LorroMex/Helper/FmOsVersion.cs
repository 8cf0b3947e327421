/*
 * Reports the running Windows version for display and for version checks. GetOsVersion maps the
 * major and minor numbers from Environment.OSVersion onto the EFmOsVersion enum.
 * GetShortVersionString turns that enum into a readable name, and IsNewerOrEqual compares it by
 * numeric order. GetVersionString prefers the product name read from the registry and falls back
 * to the short name. It then appends the bitness from Is64Bit and the raw runtime version string.
 * No state is kept, so every call reads the environment again.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;
using System.Management;

namespace LorroMex.Helper
{
    /** ************************************************************************
     * @brief       Class to encapsulate OS version
     **************************************************************************/
    public class FmOsVersion
    {
        /** ********************************************************************
         * @brief       Enum for OS version
         **********************************************************************/
        public enum EFmOsVersion
        {
            /// <summary>
            /// Values rise with each release so IsNewerOrEqual can compare them with &gt;=; unknown
            /// holds the largest value, so an unrecognized version counts as newer than or equal to
            /// every entry.
            /// </summary>
            Win98 = 1,
            WinME = 2,
            WinNT4 = 3,
            Win2000 = 4,
            WinXP = 5,
            Win2003 = 6,
            WinVistaServer2008 = 7,
            Win7 = 8,
            Win8 = 9,
            Win81 = 10,
            Win10 = 11,
            unknown = 12
        }

        /** ********************************************************************
         * @brief       Get OS version.
         * @return      OS version
         **********************************************************************/
        private static EFmOsVersion GetOsVersion()
        {
            Version OSVersion;

            // Each major and minor pair below matches at most one branch, so the order of the
            // checks does not change the result; for example 6.1 yields Win7 and 5.2 yields
            // Win2003.
            OSVersion = System.Environment.OSVersion.Version;

            if ((OSVersion.Major == 4) && (OSVersion.Minor == 10))
            {
                return EFmOsVersion.Win98;
            }
            if ((OSVersion.Major == 4) && (OSVersion.Minor == 90))
            {
                return EFmOsVersion.WinME;
            }
            if ((OSVersion.Major == 4) && (OSVersion.Minor == 0))
            {
                return EFmOsVersion.WinNT4;
            }
            if ((OSVersion.Major == 5) && (OSVersion.Minor == 0))
            {
                return EFmOsVersion.Win2000;
            }
            if ((OSVersion.Major == 5) && (OSVersion.Minor == 1))
            {
                return EFmOsVersion.WinXP;
            }
            if ((OSVersion.Major == 5) && (OSVersion.Minor == 2))
            {
                return EFmOsVersion.Win2003;
            }
            if ((OSVersion.Major == 6) && (OSVersion.Minor == 0))
            {
                return EFmOsVersion.WinVistaServer2008;
            }
            if ((OSVersion.Major == 6) && (OSVersion.Minor == 1))
            {
                return EFmOsVersion.Win7;
            }
            if ((OSVersion.Major == 6) && (OSVersion.Minor == 2))
            {
                return EFmOsVersion.Win8;
            }
            if ((OSVersion.Major == 6) && (OSVersion.Minor == 3))
            {
                return EFmOsVersion.Win81;
            }
            // Any minor number is accepted here, so 10.0 and any other 10.x both map to Win10.
            if (OSVersion.Major == 10)
            {
                return EFmOsVersion.Win10;
            }

            // Reached for every other combination, such as major 5 with minor 3, or a major number
            // of 7 or above 10.
            return EFmOsVersion.unknown;
        }

        /** ********************************************************************
         * @brief       Get system version string.
         * @return      version string short
         **********************************************************************/
        public static string GetShortVersionString()
        {
            EFmOsVersion OSVersion;

            // The enum value is translated into a fixed display name; Win98 becomes "Windows 98"
            // and Win81 becomes "Windows 8.1".
            OSVersion = GetOsVersion();

            if (OSVersion == EFmOsVersion.Win98)
            {
                return "Windows 98";
            }
            if (OSVersion == EFmOsVersion.WinME)
            {
                return "Windows ME";
            }
            if (OSVersion == EFmOsVersion.WinNT4)
            {
                return "Windows NT 4.0";
            }
            if (OSVersion == EFmOsVersion.Win2000)
            {
                return "Windows 2000";
            }
            if (OSVersion == EFmOsVersion.WinXP)
            {
                return "Windows XP";
            }
            if (OSVersion == EFmOsVersion.Win2003)
            {
                return "Windows 2003";
            }
            if (OSVersion == EFmOsVersion.WinVistaServer2008)
            {
                return "Windows Vista (Server 2008)";
            }
            if (OSVersion == EFmOsVersion.Win7)
            {
                return "Windows 7";
            }
            if (OSVersion == EFmOsVersion.Win8)
            {
                return "Windows 8";
            }
            if (OSVersion == EFmOsVersion.Win81)
            {
                return "Windows 8.1";
            }
            if (OSVersion == EFmOsVersion.Win10)
            {
                return "Windows 10";
            }
            // Only unknown reaches this line, so an unrecognized system gives an empty name rather
            // than null.
            return string.Empty;
        }

        /** ********************************************************************
        * @brief        Get complete version string of the system.
        * @return       Complete version string
        **********************************************************************/
        public static string GetVersionStringFromRegistry()
        {
            try
            {
                // A missing key makes OpenSubKey return null and GetValue throw, which the
                // catch turns into null; a ProductName that is not a string also yields null
                // through the as cast.
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion"))
                    return key.GetValue("ProductName") as string;
            }
            catch (Exception)
            {
                // A null result makes GetVersionString fall back to GetShortVersionString.
                return null;
            }
        }

        /** ********************************************************************
        * @brief        Check if OS is 64 bit.
        * @return       true - 64bit, false - 32bit
        **********************************************************************/
        public static bool Is64Bit()
        {
            // Reads the value stored for the machine rather than the one in the current process
            // environment.
            string processorArchitecture = Environment.GetEnvironmentVariable("PROCESSOR_ARCHITECTURE", EnvironmentVariableTarget.Machine);
            // When the machine-level variable is absent, the runtime's own 64-bit check decides
            // instead.
            if (processorArchitecture == null)
                return Environment.Is64BitOperatingSystem;

            // Only values beginning with "x86" count as 32-bit.
            if (processorArchitecture.StartsWith("x86"))
            {
                return false;
            }

            // Any other value, for example "AMD64", is treated as 64-bit.
            return true;
        }

        /** ********************************************************************
        * @brief        Get architektur string (32bit / 64bit)
        * @return       depending on OS string
        **********************************************************************/
        private static string GetArchitectureString()
        {
            // Shared by GetVersionString and GetNativeVersionString, so both strings label bitness
            // with the same "64bit" or "32bit" text.
            if (Is64Bit())
            {
                return "64bit"; 
            }
            else
            {
                return "32bit";
            }
        }

        /** ********************************************************************
        * @brief        Get complete version string OS.
        * @return       complete version string in .NET
        **********************************************************************/
        public static string GetVersionString()
        {
            string OSVersionString;

            // The registry product name is preferred; the enum-based short name is used only when
            // the registry read returns null.
            OSVersionString = GetVersionStringFromRegistry();
            if (OSVersionString == null)
            {
                // If the version is also unknown, the short name is empty, so the final string
                // begins with a space followed by the bitness.
                OSVersionString = GetShortVersionString();
            }

            // With product name P on a 64-bit machine and revision 0, the result is P, a space,
            // "64bit", two spaces, then "[" + VersionString + ", rev 0]".
            OSVersionString += " " + GetArchitectureString() + "  [" + System.Environment.OSVersion.VersionString + ", rev " + System.Environment.OSVersion.Version.Revision.ToString() + ']';

            return OSVersionString;
        }

        /** ********************************************************************
        * @brief        Get complete version of the OS from the environment.
        * @return       complete version with platform, build and service pack
        **********************************************************************/
        public string GetNativeVersionString()
        {
            // Unlike the other members this is an instance method, so a caller needs an
            // FmOsVersion object. It lists platform, major.minor, build, service pack and bitness,
            // for example "Win32NT 6.1 (Build 7601), Service Pack 1, 64bit".
            return String.Format("{0} {1}.{2} (Build {3}), {4}, {5}", 
                                                Environment.OSVersion.Platform,
                                                Environment.OSVersion.Version.Major,
                                                Environment.OSVersion.Version.Minor,
                                                Environment.OSVersion.Version.Build,
                                                Environment.OSVersion.ServicePack,
                                                GetArchitectureString());
        }

        /** ********************************************************************
         * @brief       Check if operating system is newer or equal than given parameter.
         * @return      true when OS is newer, false when OS is older
         **********************************************************************/
        public static bool IsNewerOrEqual(EFmOsVersion versionToCompare)
        {
            EFmOsVersion CurrentOS;

            // Goes through the same major and minor mapping as GetShortVersionString, so the
            // comparison sees the same enum value that names the system.
            CurrentOS = GetOsVersion();

            // Relies on the enum order. IsNewerOrEqual(EFmOsVersion.Win7) is true on Win8 (9 >= 8)
            // and false on WinXP (5 < 8). An unknown current version (12) passes every check.
            if (CurrentOS >= versionToCompare)
            {
                return true;
            }
            return false;
        }
    }
}
