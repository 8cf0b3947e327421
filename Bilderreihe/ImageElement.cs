using System.Drawing;
using System.Windows.Forms;
using GallaRen.Layout;

namespace LorroMex.Game
{
    /// <summary>
    /// Ein Bild der Reihe mit Rand (dunkel = Schriftfarbe, sonst hell). OrderNum ist der Platz in
    /// der gelernten Reihe, -1 bei einem Zusatzbild; LayoutOrderTestResult setzt das Prüfen.
    /// </summary>
    public class ImageElement : Control, IFmLayoutOrder
    {
        private const int Border = 4;

        public int OrderNum { get; set; }
        public EsLayoutOrderTestResult LayoutOrderTestResult { get; set; }
        public Image Image { get; private set; }
        public string FileName { get; private set; }

        public ImageElement(string fileName, int orderNum, bool darkBorder)
        {
            FileName = fileName;
            OrderNum = orderNum;
            Image = new Bitmap(fileName);
            BackColor = darkBorder ? ForeColor : Color.White;
            DoubleBuffered = true;
            Cursor = Cursors.Hand;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
            e.Graphics.DrawImage(Image, Border, Border, Width - 2 * Border, Height - 2 * Border);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                Image.Dispose();
            base.Dispose(disposing);
        }
    }
}
