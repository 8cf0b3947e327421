/*
 * Checks that test users can be switched to in turn, each with its own directory and settings.
 * Each user saves a different value and then reads it back. After RemoveTestUser the user from
 * before must be current again.
 */
using System.IO;
using GallaRen.Config;
using GallaRen.Controls;
using GallaRen.Data;

namespace GallaRen.Test
{
	/// <summary>
	/// Prüft den Mehrbenutzerbetrieb: jeder Testanwender wird aktueller Anwender, bekommt sein eigenes
	/// Verzeichnis und liest nur seine eigenen Einstellungen; danach ist wieder der vorige Anwender aktuell.
	/// </summary>
	class TestMultiuser : ITest
	{
		static readonly string[] userIds = { "TestMultiuser1", "TestMultiuser2" };
		/// <summary>
		/// When false, RunTest only logs the skip.
		/// </summary>
		bool runTest;

		public TestMultiuser(bool runTest)
		{
			this.runTest = runTest;
		}

		public string TestName
		{
			get { return "Mehrbenutzer"; }
		}

		public void RunTest(TestInfraStructure ti)
		{
			if (!runTest)
			{
				ti.LogStatus(this, "nicht ausgewählt, übersprungen");
				return;
			}
			// Kept so the end can check that removing the test users restores this user.
			string previousUserId = FmGlobalUsers.CurrentUserId;
			for (int i = 0; i < userIds.Length; i++)
			{
				ti.CreateCurrentTestUser(userIds[i]);
				if (FmGlobalUsers.CurrentUserId != userIds[i] || !Directory.Exists(FmGamePath.GetUserConfigPath(userIds[i])))
				{
					ti.LogError(this, "Testanwender {0} ist nicht aktuell oder hat kein Verzeichnis", userIds[i]);
				}
				// Values 1 and 2 differ per user, so reading them back shows whether each user
				// reads its own file and not the last one saved.
				new UserConfig(userIds[i]) { Wert = i + 1 }.SaveAsUserSettings();
			}
			for (int i = 0; i < userIds.Length; i++)
			{
				UserConfig config = new UserConfig(userIds[i]);
				config.LoadUserSettings();
				if (config.Wert != i + 1)
				{
					ti.LogError(this, "Anwender {0} liest den Wert {1} statt {2}", userIds[i], config.Wert, i + 1);
				}
			}
			ti.RemoveTestUser();
			// Only the second user's directory is checked here.
			if (FmGlobalUsers.CurrentUserId != previousUserId || Directory.Exists(FmGamePath.GetUserConfigPath(userIds[1])))
			{
				ti.LogError(this, "Testanwender nicht entfernt (aktuell: {0}, vorher: {1})", FmGlobalUsers.CurrentUserId, previousUserId);
			}
		}

		public void PrepareTest(TestInfraStructure ti)
		{
		}

		/// <summary>
		/// Removes the test user and the directory of each of both ids.
		/// </summary>
		public void CleanTest(TestInfraStructure ti)
		{
			ti.RemoveTestUser();
			foreach (string id in userIds)
			{
				FmGamePath.DeleteUserDirectory(id);
			}
		}

		/// <summary>
		/// Einstellung je Anwender für den Test
		/// </summary>
		public class UserConfig : CsGameConfig
		{
			public int Wert { get; set; }

			public UserConfig(string userId) : base("TestMultiuser", userId)
			{
			}

			public UserConfig() : base("TestMultiuser")
			{
			}
		}
	}
}
