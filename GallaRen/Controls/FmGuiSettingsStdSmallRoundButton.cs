using System.Drawing;

namespace GallaRen.Controls
{
    public class FmGuiSettingsStdSmallRoundButton : FmGuiSettingsBmpButtonBase
    {
        #region Caching
        /// <summary>
        /// These static properties are never assigned in this class; the instance images come from
        /// the base constructor.
        /// </summary>
        private static Image ImageActiveStatic { get; set; }
        private static Image ImageHoverStatic { get; set; }
        private static Image ImagePressedStatic { get; set; }
        private static Image ImageInactiveStatic { get; set; }

        #endregion

        public FmGuiSettingsStdSmallRoundButton()
            : base("ZusatzButton Aktiv.png",
                    "ZusatzButton Hover.png",
                    "ZusatzButton Pressed.png",
                    "ZusatzButton inaktiv.png")
        {
            // All offsets are zero, so the pressed state does not shift the text or image.
            PercentXOffset = 0;
            PercentYOffset = 0;
            PercentPressedXOffset = 0;
            PercentPressedYOffset = 0;
            UseClipping = true;
            ScaleButtonToImage = true;
            HasTransparency = true;
            HasHole = true;
        }
    }
}
