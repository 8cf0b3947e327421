/*
 * Fills the account info template by plain text replacement, escaping the user and account values
 * for RTF.
 */
using System.Text;
using GallaRen.Data;
using LorroMex.Helper;

namespace RenreVio
{
  /// <summary>
  /// Setzt die Angaben des Zugangs in die RTF-Vorlage: [Anwender], [Zugangsnummer], [EMail],
  /// [Zugriff], [GueltigBis].
  /// </summary>
  public static class ReplaceAccountInfoPlaceholder
  {
    public static void Run(FmTextTemplate template, CsUser user, LocalAccount account)
    {
      template.Replace("[Anwender]", Rtf(user.Name)).Replace("[Zugangsnummer]", Rtf(account.UserId))
              .Replace("[EMail]", Rtf(account.EMail)).Replace("[Zugriff]", Rtf(OnlineAccessModeExplanator.ExplainShort(account.AccessMode)))
              .Replace("[GueltigBis]", account.ExpiryDate.ToString("dd.MM.yyyy"));
    }

    private static string Rtf(string text)
    {
      StringBuilder rtf=new StringBuilder();
      foreach (char c in text ?? "")
      {
        if (c>127) rtf.Append("\\u"+(int)c+"?");
        else rtf.Append(c=='\\' || c=='{' || c=='}' ? "\\"+c : c.ToString());
      }
      return rtf.ToString();
    }
  }
}
