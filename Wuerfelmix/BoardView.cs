/*
 * Lays the dice out at random on a centred grid and draws them. Populate uses cells the size of
 * the first die, gives each die a different random cell and stores its rectangle. OnPaint draws
 * each die's Image into the rectangle with the same index. Populate reads Width and Height, so it
 * belongs after the control has its final size.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using LorroMex.Helper;

namespace LorroMex.Game
{
    /// <summary>
    /// Das Spielfeld: die Würfel liegen zufällig verteilt in einem Raster aus Feldern der Würfelgröße.
    /// </summary>
    public class BoardView : PictureBox
    {
        private List<Wuerfel> wuerfel = new List<Wuerfel>();
        private List<Rectangle> positions = new List<Rectangle>();

        public void Populate(List<Wuerfel> list)
        {
            wuerfel = list;
            positions.Clear();
            if (list.Count > 0)
            {
                int size = Math.Max(1, list[0].Size);
                int cols = Math.Max(1, Width / size);
                // Enough rows for every die, so free cells never run out: Width 400, Height 300,
                // size 60 and 8 dice give 6 cols, rows max(2, 5) = 5, left 20 and top 0.
                int rows = Math.Max((list.Count + cols - 1) / cols, Height / size);
                int left = (Width - cols * size) / 2;
                int top = Math.Max(0, (Height - rows * size) / 2);
                List<int> cells = new List<int>();
                for (int i = 0; i < cols * rows; i++)
                    cells.Add(i);
                // Jeder Würfel bekommt ein zufälliges freies Feld; 10 % des Feldes bleiben als Rand frei.
                int gap = size / 20;
                foreach (Wuerfel w in list)
                {
                    int index = FmRandom.Next(0, cells.Count);
                    int cell = cells[index];
                    cells.RemoveAt(index);
                    positions.Add(new Rectangle(left + cell % cols * size + gap, top + cell / cols * size + gap, w.Size - 2 * gap, w.Size - 2 * gap));
                }
            }
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);
            for (int i = 0; i < positions.Count; i++)
                pe.Graphics.DrawImage(wuerfel[i].Image, positions[i]);
        }
    }
}
