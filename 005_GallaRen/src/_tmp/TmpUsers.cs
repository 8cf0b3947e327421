// TEMPORARY (until the real classes land from the online-account work):
// only so that CsInsertUserDlg compiles; none of these is reached while SupportRenreVio is off.
using GallaRen.Data;

namespace RenreVio
{
	public class LocalAccount { public string UserId; public OnlineAccessMode AccessMode; }
	public static class AccountTranslator { public static LocalAccount GetAccount(CsUser user) { return null; } }
	public static class OnlineAccessModeExplanator { public static string ExplainShort(OnlineAccessMode mode) { return mode.ToString(); } }
	public static class ShowAccountInfo { public static void Run(CsUser user) { } }
}
