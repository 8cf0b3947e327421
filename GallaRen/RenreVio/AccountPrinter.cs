/*
 * Loads the AccountInfo.rtf print template from the system print template folder, fills its
 * placeholders from the user and local account, and reports a single page to the print event.
 */
using System.Drawing.Printing;
using System.IO;
using GallaRen.Controls;
using GallaRen.Data;
using LorroMex.Helper;

namespace RenreVio
{
  public class AccountPrinter
  {
    public static FmTextTemplate Print(CsUser user, LocalAccount account, PrintPageEventArgs e)
    {
      FmTextTemplate tpl=FmTextTemplate.FromFile(Path.Combine(FmGamePath.SystemPrintTemplatePath, "AccountInfo.rtf"));
      ReplaceAccountInfoPlaceholder.Run(tpl, user, account);
      e.HasMorePages=false;
      return tpl;
    }
  }
}
