using System.Drawing;
using System.Windows.Forms;
using System.Resources;
using System.ComponentModel;
using System.Timers;
using LorroMex.Helper;
using LorroMex.Logging;
using LorroMex.Sound;

namespace GallaRen.Controls {
    /// <summary>
    /// Button mit "beschnittenem Fenster" die Schriftgröße wird anhand des Textes und
    /// des tatsächlich auf die Grafik schreibbaren Bereiches berechnet
    /// </summary>
    public class CsBmpButton : GallaRenBmpButton {

        #region class specific properties

        /// <summary>
        /// Button auf die Grafikgröße skalieren?
        /// </summary>
        [Description("Den Button auf die Grafikgröße skalieren?")]
        public new bool ScaleButtonToImage {
            get { return base.ScaleButtonToImage; }
            set { base.ScaleButtonToImage = value; }
        }

        /// <summary>
        /// Transparente Stellen aus Fenster beschneiden?
        /// </summary>
        public new bool HasHole {
            get { return base.HasHole; }
            set { base.HasHole = value; }
        }

        /// <summary>
        /// Buttonfenster auf die Grafik beschneiden?
        /// (notwendig für transparenz an CheckBoxen und RadioButtons)
        /// </summary>
        [Description("Buttonfenster auf die Grafik beschneiden?")]
        public new bool UseClipping {
            get { return base.UseClipping; }
            set { base.UseClipping = value; }
        }

        /// <summary>
        /// Die "transparente" Farbe die ignoriert werden soll.
        /// </summary>
        [Description("Transparente Buttonfarbe (zum Auschneiden des Button)")]
        public new Color TransparentColor {
            get { return base.TransparentColor; }
            set { base.TransparentColor = value; }
        }

        /// <summary>
        /// Button enthält transparenz --> Hintergrund muss immer ausgegeben werden
        /// </summary>
        [Description("Button enthält transparenz --> Hintergrund muss immer ausgegeben werden")]
        [DefaultValue(false)]
        public new bool HasTransparency {
            get { return base.HasTransparency; }
            set { base.HasTransparency = value; }
        }



        #region Grafiken

        [Description("Grafik für aktiven Button")]
        [Category("Grafiken")]
        [DefaultValue(null)]
        public new Image BtnActive {
            get { return base.BtnActive; }
            set { base.BtnActive = value; }
        }


        [Description("Grafik für aktivierten Button (Hover)")]
        [Category("Grafiken")]
        [DefaultValue(null)]
        public new Image BtnHover {
            get { return base.BtnHover; }
            set { base.BtnHover = value; }
        }


        [Description("Grafik für gedrückten Button")]
        [Category("Grafiken")]
        [DefaultValue(null)]
        public new Image BtnPressed {
            get { return base.BtnPressed; }
            set { base.BtnPressed = value; }
        }

        [Description("Grafik für inaktiven Button")]
        [Category("Grafiken")]
        [DefaultValue(null)]
        public new Image BtnInactive {
            get { return base.BtnInactive; }
            set { base.BtnInactive = value; }
        }

        #endregion "Grafiken"

        #region Textversatz

        /// <summary>
        /// Prozentualer XOffset des Buttontext (falls Button Schatten hat)
        /// </summary>
        [Description("Prozentualer XOffset des Buttontext (falls Button Schatten hat)")]
        [DefaultValue(0)]
        public new int PercentXOffset {
            get { return base.PercentXOffset; }
            set { base.PercentXOffset = value; }
        }

        /// <summary>
        /// Prozentualer YOffset des Buttontext (falls Button Schatten hat)
        /// </summary>
        [DefaultValue(0)]
        [Description("Prozentualer YOffset des Buttontext (falls Button Schatten hat)")]
        public new int PercentYOffset {
            get { return base.PercentYOffset; }
            set { base.PercentYOffset = value; }
        }

        /// <summary>
        /// XOffset, den der Text bei der Ausgabe verutscht; wenn der Button gedrückt wird
        /// </summary>
        [Description("XOffset, den der Text bei der Ausgabe verutscht; wenn der Button gedrückt wird")]
        [DefaultValue(2)]
        public new int PressedXOffset {
            get { return base.PressedXOffset; }
            set { base.PressedXOffset = value; }
        }

        /// <summary>
        /// YOffset, den der Text bei der Ausgabe verutscht; wenn der Button gedrückt wird
        /// </summary>
        [Description("YOffset, den der Text bei der Ausgabe verutscht; wenn der Button gedrückt wird")]
        [DefaultValue(2)]
        public new int PressedYOffset {
            get { return base.PressedYOffset; }
            set { base.PressedYOffset = value; }
        }


        [DefaultValue(0)]
        public new int PressedXOffsetPercent {
            get { return base.PressedXOffsetPercent; }
            set { base.PressedXOffsetPercent = value; }
        }

        [DefaultValue(0)]
        public new int PressedYOffsetPercent {
            get { return base.PressedYOffsetPercent; }
            set { base.PressedYOffsetPercent = value; }
        }
        #endregion "Textversatz

        /// <summary>
        /// Textfarbe, wenn der Button inaktiv ist
        /// </summary>
        [Description("Textfarbe, wenn der Button inaktiv ist")]
        public new Color InactiveTextColor {
            get { return base.InactiveTextColor; }
            set { base.InactiveTextColor = value; }
        }
        #endregion "class specific properties

        #region generierter Code
        public CsBmpButton()
            : base() {
            // The base constructor has already done all member initialisation.
            InitializeComponent();
        }

        public CsBmpButton(IContainer container)
            : base() {
            container.Add(this);
            InitializeComponent();
        }

        private void InitializeComponent() {
        }
        #endregion "generierter Code

    }
}
