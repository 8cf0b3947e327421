using System;
using System.Drawing;
using System.Windows.Forms;
using GallaRen.Controls;
using GallaRen.Data;

namespace RenreVio
{
  /// <summary>
  /// Gemeinsames der Online-Aufrufe: die gesammelten Meldungen und das Ausführen hinter einer
  /// Wartemeldung.
  /// </summary>
  public class RenreVioApiBase
  {
    public static RenreVioResult Errors { get; }=new RenreVioResult();

    /// <summary>
    /// Leert errors, zeigt waitMessage, solange action läuft, und zeigt die Meldungen, wenn action
    /// nichts (null, false) liefert.
    /// </summary>
    public static T RunAction<T>(string waitMessage, RenreVioResult errors, Func<T> action)
    {
      errors.Reset();
      T result;
      using (Form wait=new Form { Text="Online-Zugang", FormBorderStyle=FormBorderStyle.FixedToolWindow, StartPosition=FormStartPosition.CenterScreen, ClientSize=new Size(320, 60), ShowInTaskbar=false })
      {
        wait.Controls.Add(new Label { Text=waitMessage+" ...", Dock=DockStyle.Fill, TextAlign=ContentAlignment.MiddleCenter });
        wait.Show();
        wait.Refresh();
        result=action();
      }
      if (Equals(result, default(T)) && !errors.IsEmpty) CsMessageDlg.Show("Online-Zugang", errors.ToString());
      return result;
    }

    public static WizardData CreateWizardData(CsUser user, WizardTask task)
    {
      return new WizardData { Task=task, Account=AccountTranslator.GetAccount(user) ?? new LocalAccount { ActivatedByUser=true } };
    }
  }
}
