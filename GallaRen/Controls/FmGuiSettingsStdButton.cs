namespace GallaRen.Controls
{
    public class FmGuiSettingsStdButton : FmGuiSettingsBmpButtonBase
    {
        public FmGuiSettingsStdButton()
            : base("BtnAktiv.png",
                    "BtnHover.png",
                    "BtnAktivPressed.png",
                    "BtnInaktiv.png")
        {
            // These repeat the base field defaults; only HasHole differs from the base, set to
            // false.
            PercentXOffset = -4;
            PercentYOffset = -8;
            PercentPressedXOffset = 3;
            PercentPressedYOffset = 3;
            UseClipping = false;
            ScaleButtonToImage = false;
            HasTransparency = true;
            HasHole = false;
        }
    }
}
