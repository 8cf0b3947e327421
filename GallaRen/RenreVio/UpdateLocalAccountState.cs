/*
 * Refreshes a profile's local account from the server's account state and, when a product code is
 * given, from the server file date. All overloads funnel into the last one. The result is then
 * written back through AccountTranslator.
 */
using System;
using GallaRen.Data;
using CsWeb;
using LorroMex.Helper;

namespace RenreVio
{
  public class UpdateLocalAccountState : RenreVioApiBase
  {
    public static void Run(CsUser user)
    {
      // A typed null variable is needed, because a literal null would be ambiguous between the
      // string and the RenreVioResult overloads.
      string productCode=null;
      Run(user,productCode);
    }

    public static void Run(CsUser user, string productCode)
    {
      RenreVioResult errors=new RenreVioResult();
      Run(user,productCode,errors);
    }
    
    public static void Run(CsUser user,RenreVioResult errors)
    {
      string productCode=null;
      Run(user,productCode,errors);
    }
    /// <summary>
    /// A profile without a local account is left unchanged, and nothing is reported.
    /// </summary>
    public static void Run(CsUser user, string productCode, RenreVioResult errors)
    {
      LocalAccount account=AccountTranslator.GetAccount(user);
      if (account==null) return;
      Run(user,account,productCode,errors);
    }
    
    public static void Run(CsUser user,LocalAccount account, RenreVioResult errors)
    {
      string productCode=null;
      Run(user,account,productCode,errors);
    }
    public static void Run(CsUser user,LocalAccount account, string productCode, RenreVioResult errors)
    {
      // Accounts not activated by the user are never queried and keep their old LastStateUpdated.
      if (!account.ActivatedByUser) return;
      
      Account stateObject=AccountManager.GetAccount(account.UserId, errors);
      // Any failed lookup, including a network error, marks the local account as locked, with the
      // collected errors as the reason.
      if (stateObject==null)
      {
        account.IsLocked=true;
        account.LockReason=errors.ToString();
      }
      else
      {
        account.FillFrom(stateObject);
        if (productCode!=null)
        {
          DateTime serverDate=DateTime.MinValue;
          // The return value is ignored. On failure, serverDate stays MinValue and the error is
          // left in errors.
          FileManager.GetPlayDataFileDate(productCode, account.UserId, errors, out serverDate);
          account.ServerFileDate=serverDate;
        }
      }
      // Set and saved on both success and failure, so it records the last check, not the last
      // successful one.
      account.LastStateUpdated=DateTime.Now;
      
      AccountTranslator.SetAccount(user,account);
    }
  }
}
