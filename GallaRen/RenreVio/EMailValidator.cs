using LorroMex.Helper;
using CsWeb;

namespace RenreVio
{
  /// <summary>
  /// Klasse zum Validaten von EMail-Adressen.
  /// </summary>
  public class EMailValidator
  {
    /// <summary>
    /// Diese Methode prueft, ob eine EMail-Adresse zulaessig ist.
    /// </summary>
    /// <param name="email">Adresse, die geprueft werden soll.</param>
    /// <param name="errors">Ergebnisobjekt.</param>
    /// <returns>true, falls die Adresse zulaessig ist.</returns>
    public static bool Validate(string email, RenreVioResult errors)
    {
      // An empty address counts as valid, so the e-mail is optional; only non-empty input is
      // checked.
      if (string.IsNullOrEmpty(email)) return true;
      // The trimmed value is only used for the checks, and the caller keeps its own untrimmed
      // string.
      email=email.Trim();
      
      // Format der EMail-Adresse prüfen
      if (!CsMailAdressValidater.Validate(email))
      {
        errors.Add("Die E-Mail-Adresse hat ein ungültiges Format. \n\nBitte überprüfen Sie die Schreibweise (keine Leerzeichen, keine Umlaute, usw.)\n\nBeispiele: name01@mail.example oder vorname.nachname@mail.example,...");
        return false;
      }
      
      // Prüfung, ob die Domain ueberhaupt existiert
      if (!CsMailAdressValidater.ValidateDomain(email))
      {
        // Falls back to an empty string so the message can still be formatted.
        string domain=CsMailAdressValidater.GetDomain(email) ?? string.Empty;
        errors.Add("Die in der E-Mail-Adresse angegebene Domain '{0}' ist nicht erreichbar.\n\nEntweder hat Ihr Computer keine Verbindung zum Internet oder die Schreibweise ist nicht korrekt", domain);
        return false;
      }
      return true;
    }
  }
}
