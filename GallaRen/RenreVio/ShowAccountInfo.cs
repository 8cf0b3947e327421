using System.Windows.Forms;
using GallaRen.Data;
using GallaRen.Security;
using GallaRen.Controls;

namespace RenreVio
{
  /// <summary>
  /// Klasse zum Anzeigen der Account-Daten des Online-Zuganges eines angegebenen Benutzer-Profils.
  /// 
  /// Die Klasse selbst baut noch keine Verbindung zum Server auf, dies macht die aufgerufene Form
  /// erst, wenn die Online-Account-Daten des Benutzer-Profils geladen werden sollen.
  /// </summary>
  public class ShowAccountInfo : RenreVioApiBase
  {
    #region Public interface

    /// <summary>
    /// Diese Methode zeigt den Dialog mit den Account-Daten des uebergebenen Benutzer-Profils an.
    /// Befindet sich das Benutzer-Profil deraeit nicht im Abgleich mit dem Server, wird Online-Account-Assistent
    /// aufgerufen umd die Verbindung herzustellen bzw. einen neuen Online-Account anzulegen.
    /// </summary>
    /// <param name="user">Benutzer-Profil.</param>
    public static void Run(CsUser user)
    {
      LocalAccount account=AccountTranslator.GetAccount(user);
      // A profile without an online account first goes through the wizard, then is read again.
      if (account==null)
      {
        // Benutzer-Profil im neuen Format anlegen
        CreateNewAccountOrConnectToAccount.Run(user);
        account=AccountTranslator.GetAccount(user);
      }
      
      // Still no account means the wizard was cancelled or failed, so the settings dialog is not
      // shown.
      if (account==null) return;
      AccountSettingsViewForm.Show(user);
    }
    #endregion Public interface
  }
}
