using System.Drawing;
using System.IO;
using GallaRen.Caching;


namespace GallaRen.Controls
{
    /// <summary>
    /// Wrapperclass for SettingStandardButton DotNet V3.5
    /// including all Button-Images.
    /// All Buttons of the system should make use of this class!!!
    /// </summary>
    public class FmGuiSettingsBmpButtonBase
    {
        #region Images

        public Image ImageActive { get; set; }
        public Image ImageHover { get; set; }
        public Image ImagePressed { get; set; }
        public Image ImageInactive { get; set; }

        #endregion

        #region Text and Offset

        public int PercentXOffset = -4;
        public int PercentYOffset = -8;
        public int PercentPressedXOffset = 3;
        public int PercentPressedYOffset = 3;
        /// <summary>
        /// Integer division truncates toward zero: a 60 pixel wide image with 3 percent gives 180 /
        /// 100 = 1 pixel. Needs ImageActive to be set.
        /// </summary>
        public int PressedXOffset { get { return ImageActive.Width * PercentPressedXOffset / 100; } }
        public int PressedYOffset { get { return ImageActive.Height * PercentPressedYOffset / 100; } }
        public Color TextColor = Color.Black;
        public Color InactiveTextColor = Color.Gray;

        #endregion

        #region Transparent and HasHole
        /// <summary>
        /// has nothing to do with transparency and alpha.
        /// it is just used to determine the Color reagarding to the position of the mouse
        /// Color.Empty means transparent.
        /// the background is used instead!
        /// </summary>
        public Color TransparentColor = Color.Empty;
        /// <summary>
        /// has nothing to do with transparency and alpha.
        /// Button MouseOver is processed different depending on this value.
        /// </summary>
        public bool HasTransparency = true;
        public bool HasHole = true;
        #endregion

        #region Clipping
        /// <summary>
        /// true -> use the largest button
        /// </summary>
        public bool UseClipping = false;
        /// <summary>
        /// Stays 0 in both subclasses shown, so neither of them strips width or height.
        /// </summary>
        public int PercentWidthStripping = 0;
        public int PercentHeightStripping = 0;
        public bool ScaleButtonToImage = false;
        #endregion

        #region Constructor

        /// <summary>
        /// the image headers must match the physical file set. e.g.
        /// all file names have to have the same ending (ie. Validieren)
        /// followed by the extension keywords " Aktiv" and ".png"
        /// The image sequence is expected to be as follows:
        /// Aktiv - Hover - Pressed - Inaktiv
        /// </summary>
        /// <param name="fileActive"></param>
        /// <param name="fileHover"></param>
        /// <param name="filePressed"></param>
        /// <param name="fileInactive"></param>
        public FmGuiSettingsBmpButtonBase(string fileActive, string fileHover, string filePressed, string fileInactive)
        {
            // All four images are loaded eagerly in this order; a missing or unreadable file
            // throws here, which aborts construction.
            this.ImageActive = LoadImage(fileActive);
            this.ImageHover = LoadImage(fileHover);
            this.ImagePressed = LoadImage(filePressed);
            this.ImageInactive = LoadImage(fileInactive);
        }

        /// <summary>
        /// this will load the images from the SystemControlGuiPath directory
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        private Image LoadImage(string fileName)
        {
            // A null or empty name leaves that state without an image instead of failing, so one
            // of the four images can be left out on purpose.
            if (string.IsNullOrEmpty(fileName))
                return null;
            return GuiBitmapCache.GetBitmap(Path.Combine(FmGuiPath.SystemControlGuiPath, fileName));
        }

        #endregion
    }
}
