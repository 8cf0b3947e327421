/*
 * Process-wide license flag held in a static field; the home mode is simply its negation and is in
 * effect until IsProVersion is set.
 */
using GallaRen.Controls;

namespace GallaRen.Config
{
	public class FmLicenseMode
	{
		private static bool isProVersion = false;

		public static bool IsProVersion {
			get { return isProVersion; }
			set { isProVersion = value; }
		}

		public static bool IsHomeVersion {
			get { return !isProVersion; }
		}
	}
}
