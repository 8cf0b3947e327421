/*
 * Static access point to one shared CsUserCollection; every member reads or forwards to Users, so
 * Users must be assigned before the setter, NumRealUser or the lookups run, while the current-user
 * getters and both flag properties tolerate a null Users.
 */
namespace GallaRen.Data
{
	/// <summary>
	/// Statischer Zugang zur Anwenderliste des Programms und zum aktuellen Anwender.
	/// </summary>
	public static class FmGlobalUsers
	{
		public static CsUserCollection Users { get; set; }

		public static CsUser CurrentUser
		{
			get { return Users?.CurrentUser; }
			set { Users.CurrentUser = value; }
		}

		public static string CurrentUserId
		{
			get { return Users?.CurrentUserId; }
		}

		public static bool CurrentUserAnredeMitDu
		{
			get { return CurrentUser != null && CurrentUser.AnredeMitDu; }
		}

		public static bool CurrentUserAnwenderWillSprachkommentare
		{
			// With no current user this returns true, whereas the du-addressing flag above returns
			// false in that case.
			get { return CurrentUser == null || CurrentUser.AnwenderWillSprachkommentare; }
		}

		public static int NumRealUser
		{
			get { return Users.NumRealUser; }
		}

		public static string GetUser(string userId)
		{
			return Users.GetUser(userId);
		}

		public static CsUser GetUserObject(string userId)
		{
			return Users.GetUserObject(userId);
		}

		public static CsUser FindUserByPassword(string password)
		{
			return Users.FindUserByPassword(password);
		}

		public static CsUser FindUserByName(string name)
		{
			return Users.FindUserByName(name);
		}
	}
}
