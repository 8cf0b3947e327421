// TEMPORARY (until the real classes land from the daily-programme and online-account work):
// only so that CsInsertUserDlg compiles; none of these is reached while SupportRenreVio is off.
using GallaRen.Data;

namespace GallaRen.Controls
{
	public static class CsTagesprogrammDlg { public static void ShowTagesprogrammDlg(CsUser user, ref bool pwdProtectionUnlocked) { } }
}
