/*
 * Widens a ComboBox's drop-down so its widest item text fits, measuring each item with the
 * control's font and adding scroll bar width when needed.
 */
using System.Windows.Forms;

namespace LorroMex.Helper
{
    public static class ComboBoxExtensions
    {
        public static void AdjustDropDownWidth( this ComboBox comboBox )
        {
            // Starting from the current width means the drop-down can only grow, never shrink.
            int newWidth = comboBox.DropDownWidth;
            System.Drawing.Graphics g = comboBox.CreateGraphics();
            System.Drawing.Font font = comboBox.Font;

            // The scroll bar appears only when the items outnumber MaxDropDownItems.
            int vertScrollBarWidth = (comboBox.Items.Count > comboBox.MaxDropDownItems) ? SystemInformation.VerticalScrollBarWidth : 0;

            foreach ( object obj in comboBox.Items )
            {
                string text = comboBox.GetItemText(obj);
                int itemWidth = (int)g.MeasureString(text, font).Width + vertScrollBarWidth;
                if ( newWidth < itemWidth )
                {
                    newWidth = itemWidth;
                }
            }
            g.Dispose();

            if ( comboBox.DropDownWidth != newWidth )
            {
                comboBox.DropDownWidth = newWidth;
            }
        }
    }
}
