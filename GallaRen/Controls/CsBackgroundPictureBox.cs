/*
 * Draws a picture box's background image onto a surrounding control's paint surface, so the box
 * looks see-through while its bounds stay rectangular. The owner calls PaintInForm from its own
 * painting, GetDrawRect places the image in the owner's coordinates, and a one-time flag converts
 * the images before the first draw.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Resources;
using System.Timers;
using LorroMex.Helper;
using LorroMex.Logging;
using LorroMex.Sound;

namespace GallaRen.Controls {
    /// <summary>
    /// Ein PictureBox, das den Bildbereich transparent anzuzeigen kann (ist trotzdem ein Quadrat)
    /// </summary>
    public class CsBackgroundPictureBox : PictureBox {
        #region member
        /// <summary>
        /// Set on the first PaintInForm call; images assigned after that are drawn without the
        /// conversion.
        /// </summary>
        bool pictureLoaded;
        #endregion "member

        public CsBackgroundPictureBox()
            : base() {
            InitializeComponent();
            this.BackColor = Color.Transparent;
        }

        private void InitializeComponent() {
        }

        public void PaintInForm(PaintEventArgs e) {
            if (!pictureLoaded) {
                if (Image != null)
                    Image = CsBitmapHelper.CreateCompatibleBitmap(this, Image);
                if (this.BackgroundImage != null)
                    this.BackgroundImage = CsBitmapHelper.CreateCompatibleBitmap( this, this.BackgroundImage );
                pictureLoaded = true;
            }

            if (this.BackgroundImage != null) {

                Rectangle drawRect = GetDrawRect();
                // Skips drawing when the box lies wholly outside the region being repainted.
                if (drawRect.IntersectsWith(e.ClipRectangle))
                    CsControlPainter.DrawBackgroundImage(e.Graphics, this.BackgroundImage, Color.Transparent, this.BackgroundImageLayout, drawRect, drawRect);
            }

            base.OnPaint(e);
        }

        public Rectangle GetDrawRect() {
            return new Rectangle(
                this.Parent.ClientRectangle.Left + this.Left,
                this.Parent.ClientRectangle.Top + this.Top,
                this.Width,
                this.Height);
        }
    }

}
