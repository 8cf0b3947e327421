/*
 * Each public method passes name/value pairs to Call. Call posts them with the API key to a server
 * script and checks the response. A read function then turns the response headers into the result.
 * Account-bound calls send the stored encoded password as well; ResetPassword and EMailAccountInfo
 * send only the UserId. Every failure becomes default(T) plus a message in errors.
 */
using System;
using System.Globalization;
using GallaRen.Security;

namespace RenreVio
{
  /// <summary>
  /// Die Aufrufe des Servers für den Zugang selbst. Kennwörter gehen nur kodiert
  /// (CsPassword.Encode) zum Server. Bei einem Fehler steht die Meldung in errors, das Ergebnis ist
  /// null bzw. false.
  /// </summary>
  public static class AccountManager
  {
    /// <summary>Gibt die neue Zugangsnummer zurück.</summary>
    public static string CreateAccount(string coupon, string pwd, string email, RenreVioResult errors)
    {
      // The UserId header is required. Without it, GetRequestedHeader fails and Call returns null.
      return Call(PhpScripts.CreateAccount, "Online-Zugang anlegen", errors, r => r.GetRequestedHeader("UserId", "Online-Zugang anlegen"),
                  "Coupon", coupon, "Pwd", CsPassword.Encode(pwd), "EMail", email);
    }

    /// <summary>
    /// UserId comes from the argument, not from the server. Missing optional headers stay as
    /// returned by GetHeader.
    /// </summary>
    public static Account GetAccount(string userId, RenreVioResult errors)
    {
      string description="Online-Zugang abfragen";
      // AccessMode must match an enum name exactly. ExpiryDate must have the form day.month.year
      // hours:minutes:seconds. A mismatch throws, and Call returns null.
      return Call(PhpScripts.GetAccount, description, errors, r => new Account
      {
        UserId=userId,
        EMail=r.GetHeader("EMail"),
        AccessMode=(OnlineAccessMode)Enum.Parse(typeof(OnlineAccessMode), r.GetRequestedHeader("AccessMode", description)),
        ExpiryDate=DateTime.ParseExact(r.GetRequestedHeader("ExpiryDate", description), "dd.MM.yyyy HH:mm:ss", CultureInfo.CreateSpecificCulture("de-DE")),
        IsLocked=r.GetHeader("Locked")=="1",
        LockReason=r.GetHeader("LockReason"),
        IsDeleted=r.GetHeader("Deleted")=="1"
      }, "UserId", userId);
    }

    public static bool ChangePassword(LocalAccount account, string newPwd, RenreVioResult errors)
    {
      // Authenticates with the stored encoded old password. The caller must update its stored
      // password itself once this returns true.
      return Call(PhpScripts.ChangePwd, "Kennwort ändern", errors, r => true, "UserId", account.UserId, "Pwd", account.EncodedPwd, "NewPwd", CsPassword.Encode(newPwd));
    }

    public static bool ChangeEMail(LocalAccount account, string email, RenreVioResult errors)
    {
      return Call(PhpScripts.ChangeEMail, "E-Mail-Adresse ändern", errors, r => true, "UserId", account.UserId, "Pwd", account.EncodedPwd, "EMail", email);
    }

    public static bool ChangeSettings(LocalAccount account, OnlineAccessMode mode, RenreVioResult errors)
    {
      return Call(PhpScripts.ChangeSettings, "Datenzugriff ändern", errors, r => true, "UserId", account.UserId, "Pwd", account.EncodedPwd, "AccessMode", mode.ToString());
    }

    public static bool ConvertCoupon(LocalAccount account, string coupon, RenreVioResult errors)
    {
      return Call(PhpScripts.ConvertCoupon, "Gutschein einlösen", errors, r => true, "UserId", account.UserId, "Pwd", account.EncodedPwd, "Coupon", coupon);
    }

    public static bool KillAccount(LocalAccount account, RenreVioResult errors)
    {
      return Call(PhpScripts.KillAccount, "Online-Zugang löschen", errors, r => true, "UserId", account.UserId, "Pwd", account.EncodedPwd);
    }

    /// <summary>Der Server schickt ein neues Kennwort an die E-Mail-Adresse des Zugangs.</summary>
    public static bool ResetPassword(LocalAccount account, RenreVioResult errors)
    {
      return Call(PhpScripts.ResetPassword, "Kennwort zurücksetzen", errors, r => true, "UserId", account.UserId);
    }

    public static bool EMailAccountInfo(LocalAccount account, RenreVioResult errors)
    {
      return Call(PhpScripts.EMailAccountInfo, "Zugangsdaten schicken", errors, r => true, "UserId", account.UserId);
    }

    /// <summary>
    /// fields alternates names and values, so "UserId", id, "Pwd", pwd becomes two POST fields. The
    /// read function runs only after all response checks have passed.
    /// </summary>
    private static T Call<T>(string url, string description, RenreVioResult errors, Func<RenreVioHttpRequest, T> read, params string[] fields)
    {
      try
      {
        using (RenreVioHttpRequest request=new RenreVioHttpRequest())
        {
          PostParameter post=new PostParameter(ApiConfig.PhpKey);
          // Steps by two over the array: fields[i] is the name and fields[i+1] its value.
          for (int i=0; i<fields.Length; i+=2) post.Add(fields[i], fields[i+1]);
          // Headers are extracted into errors first, then user errors, status and the OK header
          // are checked. The description labels any message.
          request.CreateRequest(url).PostData(post).CreateResponse()
                 .ExtractHeaders(errors)
                 .CheckUserError()
                 .CheckResponseStatusErrorHeaderAndOkHeader(description);
          // Reading happens inside the using block, so the headers are still available before the
          // request is disposed.
          return read(request);
        }
      }
      catch (Exception ex)
      {
        // Exceptions from the request, from the checks or from read all end up here, with the
        // step's description added to errors.
        RenreVioHttpRequest.HandleException(ex, errors, string.Format("Beim Schritt '{0}' ist ein Fehler aufgetreten.", description));
        // Gives null for string and Account results and false for bool results.
        return default(T);
      }
    }
  }
}
