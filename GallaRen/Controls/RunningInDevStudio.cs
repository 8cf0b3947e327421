using System.Diagnostics;

namespace GallaRen.Controls
{
    /// <summary>
    /// This is a static helper class which is useful for checking
    /// if the program is currently running inside Visual Studio.
    /// </summary>
    public class RunningInDevStudio
    {
        /// <summary>
        /// static property accessor to trigger the determination mechanism at the first call
        /// </summary>
        public static bool Check
        {
            get
            {
                if (!tested)
                {
                    // True when the host executable path contains "devenv". The match is
                    // case-sensitive, so a path spelled with other letter case is not detected.
                    inVisualStudio = Process.GetCurrentProcess().MainModule.FileName.IndexOf("devenv") >= 0;
                }
                // The result is computed once per process and reused; the unsynchronised flag
                // means concurrent first calls may each evaluate the check.
                tested = true;
                return inVisualStudio;
            }
        }

        static RunningInDevStudio()
        {
        }

        #region internal Variables

        private static bool tested;
        private static bool inVisualStudio;

        #endregion
    }
}
