/*
 * Keeps users in an ArrayList together with the id of the current user; the entry at index 0 is
 * never counted as a real user, so real users start at index 1. Lookups walk the list in order and
 * return the first match, or null for user objects. Ids are compared exactly, while names and
 * passwords each follow their own case rules. CorrectCurrentUserSettings fills an empty list with
 * a default user and repairs a current id that matches no entry; Clear empties the list but keeps
 * CurrentUserId.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using GallaRen.Data;
using GallaRen.Config;

namespace GallaRen.Data
{
	public class CsUserCollection 
	{
		/// <summary>
		/// Only an id is stored, and it is not checked when set, so CurrentUser returns null while
		/// the id matches no entry.
		/// </summary>
		private string currentUserId;

		public ArrayList UserCollection
		{
			get { return userCollection; }
			set { userCollection = value; }
		}

		public bool IsUserDefined
		{
			get { return NumUser != 0; }
		}

		public int NumUser
		{
			get
			{
				if (UserCollection == null)
					return 0;
				return UserCollection.Count;
			}
		}

		/// <summary>
		/// Index 0 is excluded: a list of 3 gives 2, a list of 1 gives 0, and a null list gives 0.
		/// </summary>
		public int NumRealUser
		{
			get
			{
				if (UserCollection == null || UserCollection.Count <= 1)
					return 0;
				return UserCollection.Count - 1;
			}
		}

		public bool ExistsRealUser
		{
			get { return NumRealUser > 0; }
		}

		public string CurrentUserId
		{
			get { return currentUserId; }
			set { currentUserId = value; }
		}

		public CsUser CurrentUser
		{
			get { return GetUserObject(currentUserId); }
			// A null value is ignored, so CurrentUser cannot be used to clear the current id.
			set
			{
				if (value != null)
					CurrentUserId = value.Id;
			}
		}

		public CsUser FirstUser
		{
			get
			{
				if (NumUser == 0)
					return null;
                return UserCollection[0] as CsUser;
			}
		}

        public CsUser FirstRealUserOrStandardUser
        {
            get
            {
                // With one entry this returns index 0; with more it returns index 1.
                int userSum = userCollection.Count;
                if (userSum == 0)
                    return null;
                if (userSum == 1)
                    return userCollection[0] as CsUser;
                return userCollection[1] as CsUser;
            }
        }

		public CsUser FirstRealUser
		{
			get
			{
				if (!ExistsRealUser)
					return null;
                return FirstRealUserOrStandardUser;
			}
		}

		public CsUser LastRealUser
		{
			get
			{
				if (NumRealUser == 0)
					return null;
				return userCollection[userCollection.Count - 1] as CsUser;
			}
		}

		public CsUserCollection(ArrayList userCollection)
		{
			this.userCollection = userCollection;
		}

		public CsUserCollection()
		{
		}

		public CsUser CreateDefaultUser()
		{
			return CreateNewUser("Anwender 1");
		}

		public CsUser CreateNewUser(string userName)
		{
			var user = new CsUser();
			user.CreateId();
			user.Name = userName;
            userCollection.Add(user);
			return user;
		}

		/// <summary>
		/// Order matters: the default user is created first, so the fallback to index 0 below
		/// always has an entry to read.
		/// </summary>
		internal void CorrectCurrentUserSettings()
		{
			//---- sicherstellen, dass wenigstens ein Benutzer vorhanden ist
			if (UserCollection.Count == 0)
				CreateDefaultUser();

			//---- sicherstellen, dass ggf. durch die Datei leere Stellen zu Default-Werten besetzt sind
			if (!UserExists(CurrentUserId))
				CurrentUserId = ((CsUser)UserCollection[0]).Id;
		}

		private ArrayList userCollection = new ArrayList();

		public string GetUser(string ID)
		{
			// With HideOtherUsers set, every id other than the current one yields "-" before any
			// lookup is made; otherwise an unknown id yields an empty string.
			if (CsApplicationConfig.Data.HideOtherUsers && ID != CurrentUserId)
				return "-";
			foreach (CsUser user in userCollection)
			{
				if (user.Id == ID)
					return user.Name;
			}
			return String.Empty;
		}

        public bool UserExists(string userId)
        {
            foreach (CsUser user in userCollection)
            {
                if (user.Id == userId)
                    return true;
            }
            return false;
        }

		/// <summary>
		/// Skips the given user itself, so a user keeping their own password does not count as a
		/// duplicate. The comparison ignores case, as FindUserByPassword does.
		/// </summary>
		public bool ExistsPassword(string password, CsUser currentUser)
		{
			// currentUser is dereferenced for each entry, so it must not be null while the list
			// has users.
			foreach (CsUser user in userCollection)
			{
				if (user.Id == currentUser.Id)
					continue;

				if (string.Equals(password, user.Password, StringComparison.OrdinalIgnoreCase))
					return true;
			}
			return false;
		}

		public CsUser FindUserByPassword(string password)
		{
			// Both sides are lower-cased and users without a password are skipped; password itself
			// must not be null.
			password = password.ToLower();
			foreach (CsUser user in userCollection)
			{
				if (user.HasPassword && user.Password.ToLower() == password)
					return user;
			}
			return null;
		}

		public CsUser FindUserByName(string name)
		{
			foreach (CsUser user in userCollection)
			{
				// Only the stored name is upper-cased and trimmed, so the caller must pass name
				// already in that form: "GUEST" matches a stored " guest ", but "Guest" matches
				// nothing. UserNameExists inherits this rule.
				if (user.Name.ToUpper().Trim() == name)
					return user;
			}
			return null;
		}

		// Prüft, ob ein User mit dem angegebenen Namen bereits existiert
		public bool UserNameExists(string name)
		{
			return null != FindUserByName(name);
		}

		public CsUser GetUserObject(string userId)
		{
			foreach (CsUser user in userCollection)
			{
				if (user.Id == userId)
					return user;
			}
			return null;
		}

		public CsUser GetUserObjectFromName(string name)
		{
			// Unlike FindUserByName, this lower-cases both sides and trims nothing.
			foreach (CsUser user in userCollection)
			{
				if (user.Name.ToLower() == name.ToLower())
					return user;
			}
			return null;
		}

		public CsUser GetTheStandardUserObject()
		{
			// Looks up the fixed id "1" rather than a position, so the result need not be the
			// entry at index 0.
			return GetUserObject("1");
		}

		public bool SetCurrentUserFromUsername(string name)
		{
			var user = GetUserObjectFromName(name);
			if (user == null)
				return false;
			CurrentUser = user;
			return true;
		}

        public List<string> GetUserNameList()
        {
            var result = new List<string>();
            foreach (CsUser user in userCollection)
            {
                if (!String.IsNullOrEmpty(user.Name))
                    result.Add(user.Name);
            }
            result.Sort();
            return result;
        }

		internal void ChangeUserIdInUserList(string orgId, string newId)
		{
			CsUser user = GetUserObject(orgId);
			if (user != null && user.Id == orgId)
				user.Id = newId;
			// The current id is renamed even when no entry has orgId.
			if (currentUserId == orgId)
				currentUserId = newId;
		}

		internal void DeleteAllButThisUserFromUserlist(string userID)
		{
			// Walks backward so that RemoveAt never shifts an entry not yet visited; every entry
			// with userID is kept, and an unknown userID empties the list.
			for (int i = userCollection.Count - 1; i >= 0; i--)
			{
				if (((CsUser)userCollection[i]).Id != userID)
					userCollection.RemoveAt(i);
			}
		}

		internal void RemoveUserFromUserlist(string userId)
		{
			for (int i=0;i<userCollection.Count; i++)
			{
				if (((CsUser)userCollection[i]).Id == userId)
				{
					// Only the first entry with userId is removed; returning right away also
					// avoids the index shift after RemoveAt.
					userCollection.RemoveAt(i);
					return;
				}
			}
		}

		public void ExchangeUser(CsUser user)
		{
            if (user == null || user.IsStandardUser)
                return;
			var storedUser = GetUserObject(user.Id);
			if (storedUser == null)
				return;
			// The replacement is appended, so its position changes: in a list of 3, a user at
			// index 1 moves to index 2 and becomes LastRealUser.
			userCollection.Remove(storedUser);
			userCollection.Add(user);
		}

		public void ClearDailyProgramDefinitions()
		{
			foreach (CsUser user in userCollection)
			{
				user.Tagesprogramm = null;
			}
		}

		public void ClearDailyProgramResults()
		{
			foreach (CsUser user in userCollection)
			{
				user.ErfüllteTagesprogramme.Clear();
			}
		}

        // Macht die Liste der Anwender leer (Filedaten sind aber weiterhin vorhanden)
        internal void Clear()
        {
            userCollection.Clear();
        }
    }
}
