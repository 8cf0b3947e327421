using GallaRen.Data;

namespace LorroMex
{
	/// <summary>
	/// Wählt den Text in der Anrede des aktuellen Anwenders (du oder Sie).
	/// </summary>
	public static class FmDuSieText
	{
		public static string Get(string du, string sie)
		{
			return FmGlobalUsers.CurrentUserAnredeMitDu ? du : sie;
		}
	}
}
