/*
 * Checks a password in order: it must be non-empty, at least 5 characters long and free of space
 * characters. Only the first failing rule adds a message, e.g. "ab c" reports the length and not
 * the space. Tabs and other whitespace are not checked.
 */
using LorroMex.Helper;

namespace RenreVio
{
  public class PasswordValidator
  {
    public static bool Validate(string pwd, RenreVioResult errors)
    {
      if (string.IsNullOrEmpty(pwd))
      {
        errors.Add("Das Kennwort darf nicht leer sein!");
        return false;
      }
      if (pwd.Length<5)
      {
        errors.Add("Das Kennwort muss mindestens 5 Zeichen lang sein.");
        return false;
      }
      if (pwd.IndexOf(' ')>=0)
      {
        errors.Add("Das Kennwort darf keine Leerzeichen enthalten.");
        return false;
      }
      return true;
    }
  }
}
