using System;
using GallaRen.Data;
using LorroMex;

namespace GallaRen.Security
{
	/// <summary>
	/// Diese Klasse stellt Methoden zur Verschlüsselung und Passwortprüfung zur verfügung.
	/// </summary>
	public class CsFm3Password
	{
	//================================================================= Const ===

		/// <summary>
		/// Gültigkeit des Superuser-Passwords in Tagen.
		/// </summary>
		public const int NumValidDays = 4;

		/// <summary>
		/// Passwordlänge.
		/// </summary>
		public const int SuperuserPwdLen = 8;

	//=============================================================== Static ===

		/// <summary>
		/// Verschlüsselungs-String für Superuser-Passwort.
		/// </summary>
		public static string SuperuserPwdText = AppConfig.ReplaceAppName("Fm#vSuperuserPwd");

	//=============================================================== public ===
		
		/// <summary>
		/// prüft, ob das übergebene Passwort zulässig ist.
		/// </summary>
		/// <param name="pwd">zu prüfendes Passwort.</param>
		/// <param name="allowedPasswords">höhere Berechtigungen sind auch zugelässig.</param>
		/// <param name="selectedUser">zur Passwort gehörender Benutzer.</param>
		/// <returns>TRUE, wenn Passwort gültig ist.</returns>
		public static bool IsPasswordCorrect(string pwd, EsPasswordTypes allowedPasswords, out GallaRen.Data.CsUser selectedUser)
		{
			// The admin comparison below also lowercases the stored password, so that check
			// ignores case.
			pwd = pwd.ToLower();
			selectedUser = null;

			//an Benutzer vergeben?
			if (IsSet(EsPasswordTypes.User, allowedPasswords))
			{
				selectedUser = GallaRen.Data.FmGlobalUsers.FindUserByPassword(pwd);
				// A password matching a user ends the check with the result of ChangeUser. If that
				// returns false, the admin and superuser checks are not tried.
				if (selectedUser != null)
					return GallaRen.Data.CsApplicationDataIO.ChangeUser(selectedUser); //Eindeutig Benutzer zuordenbar
			}

			//aktueller Benutzer?
			if (IsSet(EsPasswordTypes.CurrentUser, allowedPasswords) && GallaRen.Data.FmGlobalUsers.CurrentUser == GallaRen.Data.FmGlobalUsers.FindUserByPassword(pwd))
				return true;

			//Adminpasswort?
			if (pwd == GallaRen.Data.CsApplicationConfig.Data.Password.ToLower())
				return true;

			//Superuserpasswort?
			if (CheckSuperuserPassword(pwd))
				return true;

			return false;
		}

		/// <summary>
		/// Erzeugt ein Superuser-Passwort für die aktuellen Hardware-Id
		/// </summary>
		public static string CreateSuperuserPassword()
		{
			return CreateSuperuserPassword(CsComputerId.ID);
		}

		/// <summary>
		/// Erzeugt ein Superuser-Passwort für die angegebene Hardware-Id
		/// </summary>
		/// <param name="computerId">Hardwareid, für die Passwort gelten soll.</param>
		public static string CreateSuperuserPassword(string computerId)
		{
			return CsPassword.Encode(DateTime.Now, computerId, SuperuserPwdText, SuperuserPwdLen);
		}

		/// <summary>
		/// Mit dieser Methode wird der angegebene String darauf überprüft ob ein gültiges Superuser-Password ist.
		/// </summary>
		/// <param name="pwd">prüfender String</param>
		/// <returns>TRUE, wenn Password OK</returns>
		public static bool CheckSuperuserPassword(string pwd)
		{
			return CsPassword.CheckEncodedString(pwd, CsComputerId.ID, SuperuserPwdText, SuperuserPwdLen, NumValidDays);
		}

		/// <summary>
		///  gibt true zurück wenn das 'value' enum im 'pwdType' gesetzt ist.
		/// </summary>
		/// <param name="value">ist es im 'pwdType' gesetzt?</param>
		public static bool IsSet(EsPasswordTypes pwdType, EsPasswordTypes value)
		{
			// True only when every bit of pwdType is also set in value. The callers pass the
			// single flag first and the allowed set second.
			return (pwdType & value) == pwdType;
		}
	}

	/// <summary>
	/// Dient der Verschlüsselung von Passworten.
	/// </summary>
	public class CsPassword
	{
	//================================================================= Const ===

		/// <summary>
		/// Standardlänge des verschlüsselten Passworts.
		/// </summary>
		private const int StdPwdMaxLen = 30;

	//=========================================================== Construktor ===

		/// <summary>
		/// Construktor.
		/// </summary>
		public CsPassword()
		{
		}
		
	//================================================================ static ===

		/// <summary>
		/// Map zur Verschlüsselung des zu generierenden Schlüssels
		/// </summary>
		private static readonly string keymap = "KEYMAP_PLACEHOLDER";

		/// <summary>
		/// generiert aus einem String verschlüsselten String.
		/// </summary>
		public static string Encode(DateTime date, string computerId, string encodeString, int maxLen)
		{
			// Year, month and day are appended without zero padding. For example, month 3 and day
			// 5 add "35" after the year.
			return Encode(date.Year.ToString() + date.Month.ToString() + date.Day.ToString() + computerId + encodeString, maxLen);
		}

		/// <summary>
		/// generiert aus einem String verschlüsselten String.
		/// </summary>
		public static string Encode(string computerId, string encodeString, int maxLen)
		{
			return Encode(computerId + encodeString, maxLen);
		}

		/// <summary>
		/// generiert aus einem String verschlüsselten String.
		/// </summary>
		public static string Encode(string input)
		{
			return Encode(input, StdPwdMaxLen);
		}

		/// <summary>
		/// generiert aus einem String verschlüsselten String.
		/// </summary>
		public static string Encode(string input, int maxLen)
		{
			System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();

			//calculate the starting position in the keymap
			int indexKeymap = Quersumme(input);
			int value;                     //integervalue for current input character
			
			//calculate the password
			for (int indexInput = 0; indexInput < input.Length; indexInput ++)
			{
				value = GetIntegerValue(input[indexInput]);          //integervalue for next input character
				// Each step moves on from the previous index, so every output character depends on
				// all earlier input characters and on the start sum. The output is as long as the
				// input before trimming.
				indexKeymap = GetNextIndex(indexKeymap, value);      //calculate next index
				stringBuilder.Append(keymap[indexKeymap]);           //add char from keymap
			}
			
			string result = stringBuilder.ToString();
			if(result.Length > maxLen)
			{
				// This keeps maxLen characters ending just before the last one. For example, 12
				// characters with maxLen 10 give start 1 and keep indices 1 to 10.
				result = result.Substring(result.Length - 1 - maxLen, maxLen);
			}

			return result; //send result back
		}

		/// <summary>
		/// prüft verschlüsselten String auf Gültigkeit.
		/// </summary>
		public static bool CheckEncodedString(string encodedStringToTest, string computerId, string stringToEncode, int maxLen)
		{
			return CheckEncodedString(encodedStringToTest, computerId, stringToEncode, maxLen, 0);
		}

		/// <summary>
		/// prüft verschlüsselten String auf Gültigkeit.
		/// </summary>
		/// <param name="encodedStringToTest">zu testender verschlüsselter String.</param>
		/// <param name="computerId">Hardwareid.</param>
		/// <param name="stringToEncode">unverschlüsselter String.</param>
		/// <param name="maxLen">maximale Länge des Strings.</param>
		/// <param name="numValidDays">gültige Anzahl von Tagen,<br/>davor liegende Werte 
		///									 werden auch als gültig angesehen.</param>
		public static bool CheckEncodedString(string encodedStringToTest, string computerId, string stringToEncode, int maxLen, int numValidDays)
		{
			if (numValidDays > 0)
			{
				// Offsets run from 0 to numValidDays-1, so NumValidDays 4 accepts passwords made
				// today or on the three previous days.
				for (int numOffset = 0; numOffset < numValidDays; numOffset++)
				{
					if (Encode(DateTime.Now.AddDays(-numOffset), computerId, stringToEncode, maxLen) == encodedStringToTest)
						return true;
				}
				return false;
			}

			// With no day limit, the date is left out of the encoded string, so the result never
			// expires.
			return Encode(computerId, stringToEncode, maxLen) == encodedStringToTest;
		}

		/// <summary>
		/// erzeugt einen zufälligen Passwort-String.
		/// </summary>
		/// <returns></returns>
		public static string CreateRandomPwd()
		{
			byte[] randomBytes = new byte[8];
			using (var rng = new System.Security.Cryptography.RNGCryptoServiceProvider())
			{
				rng.GetBytes(randomBytes);
			}
			// "D20" pads the 64-bit value to 20 digits. Encode then trims this to 8 characters.
			return Encode(BitConverter.ToUInt64(randomBytes, 0).ToString("D20"), 8);
		}

	//============================================================== private ===

		/// <summary>
		/// gibt zu einem String die Quersumme zurück
		/// entspricht der Quersummen-Funktion einer Zahlenkette.
		/// </summary>
		/// <param name="source">Quelle</param>
		/// <returns>Quersumme</returns>
		private static int Quersumme(string source)
		{
			int count_i = 0; //counter
			for (int source_i = 0; source_i < source.Length; source_i++)
			{
				count_i += GetIntegerValue(source[source_i]);
			}
			return count_i; //return value
		}

		/// <summary>
		/// getNextIndex (output)
		/// Adds idx and numSteps together
		/// Corrects the value for out of range values using modulo.
		/// </summary>
		/// <param name="idx">startpoint</param>
		/// <param name="numSteps">steps</param>
		/// <returns>neuer index</returns>
		private static int GetNextIndex(int idx, int numSteps)
		{
			idx += numSteps;      //calculate position + steps
			// The start sum and the steps can exceed the keymap length. Because GetIntegerValue
			// never returns a negative value, the index stays within 0 and keymap.Length-1.
			idx %= keymap.Length; //correct out of range values
			return idx;
		}

		/// <summary>
		/// gibt Schlüsselcodierten Ganzzahlwert zu einem Zeichen.
		/// </summary>
		/// <param name="zeichen">zu codierendes Zeichen.</param>
		/// <returns>Ganzzahlwert.</returns>
		private static int GetIntegerValue(char zeichen)
		{
			zeichen = char.ToLower(zeichen);

			if (char.IsDigit(zeichen))
			{//Falls Eingabe Zahlwert, Zahlwert abspeichern.
				// Digits map to 1 to 10, so '0' still moves the index one step.
				return int.Parse(zeichen.ToString())+1;
			}
			else
			{//Sonst Wert abhängig von Position im Alphabet.
				// After lowercasing, 'a' to 'z' give 1 to 26. Other characters give their code
				// point distance from 'a'. For example, '#' (35) gives 35-97+1 = -61.
				int result = char.ConvertToUtf32(zeichen.ToString(), 0) - 
							 char.ConvertToUtf32("a", 0) + 1;
				
				// Negative distances are mirrored, so '#' yields 61. Characters below 'a' can
				// therefore collide with ones above it.
				if (result < 0)
				{//Falls Result negativ ist, Result*-1
					return result*-1;
				}
				else
				{//Sonst Result zurück.
					return result;
				}
			}
		}
	}
}
