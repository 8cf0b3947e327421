using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using GallaRen.Data;

namespace RenreVio
{
  /// <summary>
  /// Druckt die Zugangsdaten (Vorlage AccountInfo.rtf über AccountPrinter) mit einer Vorschau.
  /// </summary>
  public static class PrintAccountInfo
  {
    public static void Run(CsUser user, LocalAccount account)
    {
      using (PrintDocument document=new PrintDocument { DocumentName="Online-Zugang" })
      using (PrintPreviewDialog preview=new PrintPreviewDialog { Document=document })
      {
        document.PrintPage+=(sender, e) => DrawPage(user, account, e);
        preview.ShowDialog();
      }
    }

    /// <summary>Die Seite zeigt den Text der ausgefüllten Vorlage.</summary>
    public static void DrawPage(CsUser user, LocalAccount account, PrintPageEventArgs e)
    {
      using (RichTextBox rtf=new RichTextBox { Rtf=AccountPrinter.Print(user, account, e).Text })
      using (Font font=new Font(FontFamily.GenericSansSerif, 12f))
        e.Graphics.DrawString(rtf.Text, font, Brushes.Black, e.MarginBounds);
    }
  }
}
