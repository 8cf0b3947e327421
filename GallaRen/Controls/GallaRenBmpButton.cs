/*
 * Paints a button entirely from images. One of four pictures is chosen by enabled, hover or focus,
 * and pressed state; it can be turned into a window region that cuts away pixels of a chosen
 * color, and it is overdrawn with text placed in a rectangle shrunk and shifted by percentage and
 * pixel offsets. Almost every property setter calls the class's own Invalidate, which marks the
 * clipping region stale before repainting, so OnPaint rebuilds it from the current image. Mouse
 * and focus events only change state and invalidate, while clicks pass through a minimum-interval
 * check and an optional click sound before Click is raised.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Resources;
using System.ComponentModel;
using System.Timers;
using LorroMex.Helper;
using LorroMex.Logging;
using LorroMex.Sound;
using System.IO;

namespace GallaRen.Controls {
    /// <summary>
    /// Button mit "beschnittenem Fenster" die Schriftgröße wird anhand des Textes und
    /// des tatsächlich auf die Grafik schreibbaren Bereiches berechnet
    /// </summary>
    public class GallaRenBmpButton : System.Windows.Forms.Button, IFmControlTextRect, IFmFontSizeAdjustingControl {
        /// <summary>
        /// Created in InitMembers by both constructors; AutoFontResizing, ShouldFontGrow and
        /// FontResizeMode are thin wrappers around it.
        /// </summary>
        public CsFontResizer FontResizer { get; private set; }

        /// <summary>
        /// Soll beim Klick auf den Button ein Klick-Ton abgespielt werden (oder ein Buzz)?
        /// </summary>
        [DefaultValue(true)]
        public bool PlayClickSound {
            get { return this.playClickSound; }
            set { playClickSound = value; }
        }

        [DefaultValue(false)]
        public bool AllowKeyboardControl {
            get { return allowKeyboardControl; }
            set { allowKeyboardControl = value; }
        }

        /// <summary>
        /// Inaktive Textfarbe anzeige, obwohl der Button Enabled ist?
        /// </summary>
        [DefaultValue(false)]
        [Description("Inaktive Textfarbe anzeige, obwohl der Button Enabled ist?")]
        public bool UseInactiveTextColor {
            get { return useInactiveTextColor; }
            set {
                useInactiveTextColor = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Soll ein Doppelklick verhindert werden?
        /// </summary>
        [DefaultValue(true)]
        [Description("Soll ein Doppelklick verhindert werden? Zwischen zwei KLicks muss dann immer ein Mindestabstand liegen.")]
        public bool PreventDoubleclick {
            get { return preventDoubleclick; }
            set { preventDoubleclick = value; }
        }


        /// <summary>
        /// Liegt der Mauszeiger im Button, oder der Focus liegt auf ihm und er unterstützt das AllowKeyboardControl
        /// </summary>
        [Browsable(false)]
        public bool IsMouseInside {
            // && binds tighter than ||: true when the pointer is over the client area, or when the
            // button has focus and keyboard control is allowed.
            get { return ClientRectangle.Contains(PointToClient(Control.MousePosition)) || Focused && allowKeyboardControl; }
        }

        public bool IsButtonPressed {
            // A disabled button never reports pressed, even if isPressed is still set from a mouse
            // down.
            get { return Enabled && isPressed; }
        }

        /// <summary>
        /// Die Sichtbarkeit an 'Enabled' koppeln.
        /// </summary>
        [DefaultValue(false)]
        [Description("Die Sichtbarkeit an 'Enabled' koppeln.")]
        public bool VisibilityLockedToEnabled { get; set; }


        /// <summary>
        /// Abzug von der verfügbaren Textbreite (in %)
        /// </summary>
        [Description("Abzug von der verfügbaren Textbreite (in %)"), DefaultValue(0)]
        public int PercentWidthStripping {
            get { return percentWidthStripping; }
            set {
                percentWidthStripping = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Abzug von der verfügbaren Texthöhe (in %)
        /// </summary>
        [DefaultValue(0)]
        [Description("Abzug von der verfügbaren Texthöhe (in %)")]
        public int PercentHeightStripping {
            get { return percentHeightStripping; }
            set {
                percentHeightStripping = value;
                Invalidate();
            }
        }


        /// <summary>
        /// Für DEBUG-Zwecke den Tetausgabebereich umranden
        /// </summary>
        [Description("Für DEBUG-Zwecke den Tetausgabebereich umranden")]
        [DefaultValue(false)]
        public bool DrawtextRect {
            get { return drawtextRect; }
            set {
                drawtextRect = value;
                Invalidate();
            }
        }

        [DefaultValue(false)]
        public bool AutoFontResizing {
            get {
                return FontResizer.IsActive;
            }
            set {
                this.FontResizer.IsActive = value;
            }
        }

        [DefaultValue(false)]
        public bool ShouldFontGrow {
            get {
                return FontResizer.ShouldFontGrow;
            }
            set {
                this.FontResizer.ShouldFontGrow = value;
            }
        }

        /// <summary>
        /// Automatische Schriftgröße: None aus, ShrinkOnly nur verkleinern, sonst an den Textbereich anpassen
        /// </summary>
        [DefaultValue(EsFontResizeMode.None)]
        public EsFontResizeMode FontResizeMode {
            // Maps the mode onto the resizer: None turns resizing off, ShrinkOnly turns it on
            // without growing, and any other value turns it on with growing.
            get { return fontResizeMode; }
            set {
                fontResizeMode = value;
                AutoFontResizing = value != EsFontResizeMode.None;
                ShouldFontGrow = value != EsFontResizeMode.ShrinkOnly;
            }
        }
        EsFontResizeMode fontResizeMode;


        [DefaultValue(true)]
        public bool HighRenderQuality {
            get { return highRenderQuality; }
            set {
                highRenderQuality = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Transparent und liegt über anderen Controls? In OnPaintBackground() alle anderen Controls zeichnen.
        /// </summary>
        [Description("Transparent und liegt über anderen Controls? In OnPaintBackground() alle anderen Controls zeichnen.")]
        [DefaultValue(false)]
        public bool TransparencyOverOtherControls {
            get { return transparencyOverOtherControls; }
            set {
                // Assigning either value also sets hasTransparency directly, bypassing the
                // HasTransparency setter.
                transparencyOverOtherControls = value;
                hasTransparency = true;
                Invalidate();
            }
        }


        #region class specific properties

        /// <summary>
        /// Button auf die Grafikgröße skalieren?
        /// </summary>
        [DefaultValue(false)]
        protected bool ScaleButtonToImage {
            get { return scaleButtonToImage; }
            set {
                scaleButtonToImage = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Transparente Stellen aus Fenster beschneiden?
        /// </summary>
        [DefaultValue(false)]
        protected bool HasHole {
            get { return hasHole; }
            set {
                hasHole = value;
                Invalidate();
            }
        }

        [DefaultValue(false)]
        protected bool HasTransparency {
            get { return hasTransparency; }
            set {
                hasTransparency = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Fenster-Region an den Pixeln der aktiven Grafik ausrichten? (langsamer aber Checkbox,Radiobuttons können transparent sein)
        /// (wird benötigt, wenn macht der Button nicht nur aus einem Rechteck bestehen soll)
        /// </summary>
        [DefaultValue(false)]
        protected bool UseClipping {
            get { return useClipping; }
            set {
                useClipping = value;
                if (!value) {
                    this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
                    this.BackColor = Color.Transparent;
                } else {
                    this.SetStyle(ControlStyles.SupportsTransparentBackColor, false);
                    this.BackColor = Color.White;
                }
                this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
                this.BackColor = Color.Transparent;
                Invalidate();
            }
        }

        /// <summary>
        /// Die "transparente" Farbe die ignoriert werden soll.
        /// </summary>
        protected Color TransparentColor {
            get { return transparentColor; }
            set { transparentColor = value; }
        }



        #region Grafiken
        /// <summary>Grafik für aktiven Button</summary>
        [Description("Grafik für aktiven Button")]
        [Category("Grafiken")]
        [DefaultValue(null)]
        protected Image BtnActive {
            get { return btnActive; }
            set { btnActive = value; }
        }

        /// <summary>Grafik für aktivierten Button (Hover)</summary>
        [Description("Grafik für aktivierten Button (Hover)")]
        [Category("Grafiken")]
        [DefaultValue(null)]
        protected Image BtnHover {
            get { return btnHover; }
            set { btnHover = value; }
        }

        /// <summary>Grafik für gedrückten Button</summary>
        [Description("Grafik für gedrückten Button")]
        [Category("Grafiken")]
        [DefaultValue(null)]
        protected Image BtnPressed {
            get { return btnPressed; }
            set { btnPressed = value; }
        }

        /// <summary>Grafik für inaktiven Button</summary>
        [Description("Grafik für inaktiven Button")]
        [Category("Grafiken")]
        [DefaultValue(null)]
        protected Image BtnInactive {
            get { return btnInactive; }
            set {
                btnInactive = value;
                Invalidate();
            }
        }
        #endregion "Grafiken"

        #region Textversatz
        /// <summary>
        /// Prozentualer XOffset des Buttontext (falls Button Schatten hat)
        /// </summary>
        [DefaultValue(0)]
        protected int PercentXOffset {
            get { return percentXOffset; }
            set {
                percentXOffset = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Prozentualer YOffset des Buttontext (falls Button Schatten hat)
        /// </summary>
        [DefaultValue(0)]
        protected int PercentYOffset {
            get { return percentYOffset; }
            set {
                percentYOffset = value;
                Invalidate();
            }
        }

        /// <summary>
        /// XOffset, den der Text bei der Ausgabe verutscht; wenn der Button gedrückt wird
        /// </summary>
        [DefaultValue(0)]
        protected int PressedXOffset {
            get { return pressedXOffset; }
            set {
                pressedXOffset = value;
                Invalidate();
            }
        }

        /// <summary>
        /// YOffset, den der Text bei der Ausgabe verutscht; wenn der Button gedrückt wird
        /// </summary>
        [DefaultValue(0)]
        protected int PressedYOffset {
            get { return pressedYOffset; }
            set {
                pressedYOffset = value;
                Invalidate();
            }
        }


        [DefaultValue(0)]
        protected int PressedXOffsetPercent {
            get { return pressedXOffsetPercent; }
            set {
                pressedXOffsetPercent = value;
                Invalidate();
            }
        }

        [DefaultValue(0)]
        protected int PressedYOffsetPercent {
            get { return pressedYOffsetPercent; }
            set {
                pressedYOffsetPercent = value;
                Invalidate();
            }
        }

        #endregion "Textversatz

        /// <summary>
        /// Textfarbe, wenn der Button inaktiv ist
        /// </summary>
        protected Color InactiveTextColor {
            get { return inactiveTextColor; }
            set {
                inactiveTextColor = value;
                Invalidate();
            }
        }
        #endregion "class specific properties


        #region member
        static FmAudioChannel buttonSoundChannel = new FmAudioChannel();

        /// <summary>
        /// False until PaintButton has built a region for the current image; the private Invalidate
        /// clears it.
        /// </summary>
        bool isClippingRegionComputed = false;
        /// <summary>
        /// outputImage is the raw picture last chosen by GetButtonImage; scaledOutputImage is what
        /// gets drawn: the converted copy when clipping is on, otherwise the same object.
        /// </summary>
        Image outputImage;
        Image scaledOutputImage;
        /// <summary>
        /// Only the converted bitmaps this class creates are disposed through this field; images
        /// assigned through the Btn properties are not disposed here.
        /// </summary>
        Image imageToDispose;
        bool isPressed;
        DateTime lastClick;
        /// <summary>
        /// Two accepted mouse downs must be at least 250 ms apart while PreventDoubleclick is on.
        /// </summary>
        TimeSpan minClickDistance = new TimeSpan(0, 0, 0, 0, 250);

        bool allowKeyboardControl;
        bool useInactiveTextColor;
        int percentWidthStripping;
        int percentHeightStripping;
        bool drawtextRect;
        bool playClickSound = true;
        bool preventDoubleclick = true;
        bool transparencyOverOtherControls;
        bool highRenderQuality = true;

        bool scaleButtonToImage;
        bool hasHole;
        bool hasTransparency;
        bool useClipping;
        Color transparentColor;
        Image btnActive;
        Image btnHover;
        Image btnPressed;
        Image btnInactive;

        int percentXOffset;
        int percentYOffset;
        int pressedXOffset;
        int pressedYOffset;
        int pressedXOffsetPercent;
        int pressedYOffsetPercent;
        Color inactiveTextColor;
        #endregion "member


        #region generierter Code
        public GallaRenBmpButton()
            : base() {
            InitializeComponent();
            InitMembers();
        }

        /// <summary>
        /// The container overload also registers the button with its container, which then disposes
        /// it along with the container.
        /// </summary>
        public GallaRenBmpButton(IContainer container)
            : base() {
            container.Add(this);
            InitializeComponent();
            InitMembers();
        }
        #endregion "generierter Code

        private void InitMembers() {
            // Resizing starts inactive; FontResizeMode or AutoFontResizing switch it on later.
            FontResizer = new CsFontResizer(this) { IsActive = false, ShouldFontGrow = true, AllowWordBreak = true, BorderInPercent = 0 };

            // Goes through the property so the transparent back color style is applied; the
            // defaults below are written to fields directly and cause no repaint.
            this.UseClipping = false;
            this.hasHole = true;
            isClippingRegionComputed = false;
            transparentColor = Color.Transparent;

            // UserPaint hands all drawing to OnPaint; the other two flags paint background and
            // content in one buffered pass to avoid flicker.
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);

            // Standardwerte
            this.pressedXOffset = 2;
            this.pressedYOffset = 2;
            this.percentXOffset = 0;
            this.percentYOffset = 0;
            // Takes whatever ForeColor the button has at construction time.
            this.inactiveTextColor = this.ForeColor;

        }

        private void InitializeComponent() {
        }

        /// <summary>
        /// Copies a settings object into the properties, each setter invalidating;
        /// PressedXOffsetPercent and PressedYOffsetPercent are not part of it and keep their
        /// values.
        /// </summary>
        protected void Init(FmGuiSettingsBmpButtonBase settings) {
                this.ScaleButtonToImage = settings.ScaleButtonToImage;
                this.HasHole = settings.HasHole;
                this.HasTransparency = settings.HasTransparency;
                this.UseClipping = settings.UseClipping;

                this.BtnActive = settings.ImageActive;
                this.BtnHover = settings.ImageHover;
                this.BtnPressed = settings.ImagePressed;
                this.BtnInactive = settings.ImageInactive;

                this.PercentXOffset = settings.PercentXOffset;
                this.PercentYOffset = settings.PercentYOffset;
                this.PressedXOffset = settings.PressedXOffset;
                this.PressedYOffset = settings.PressedYOffset;

                this.PercentWidthStripping = settings.PercentWidthStripping;
                this.PercentHeightStripping = settings.PercentHeightStripping;

                this.InactiveTextColor = settings.InactiveTextColor;
                this.ForeColor = settings.TextColor;
                this.TransparentColor = settings.TransparentColor;
        }

        /// <summary>
        /// Hides Control.Invalidate only for calls made inside this class, so every repaint request
        /// here also forces the clipping region to be rebuilt.
        /// </summary>
        private new void Invalidate() {
            isClippingRegionComputed = false;
            base.Invalidate();
        }

        /// <summary>
        /// Paint path for an image button, in order: pick the image, match the control size if
        /// requested, refresh the clipping region, then draw background, image and text.
        /// </summary>
        private void PaintButton(PaintEventArgs e) {

            // Never null here: OnPaint calls this method only when btnActive is set, and
            // GetButtonImage falls back to btnActive.
            Image newOutputImage = GetButtonImage();
            // Nachträglich die Buttongrafik umschalten?
            if (this.outputImage != newOutputImage) {
                // A new image replaces the drawn one with the raw picture; a converted copy is
                // made again only if clipping is on.
                outputImage = newOutputImage;
                scaledOutputImage = outputImage;
            }

            // auf Bildgröße skalieren.
            if (scaleButtonToImage && (this.Width != outputImage.Width || this.Height != outputImage.Height)) {
                // Resizing triggers OnResize, which invalidates, so this pass draws nothing and
                // the next one paints at the image's size.
                Width = outputImage.Width;
                Height = outputImage.Height;
                return;
            }

            if (HighRenderQuality)
                e.Graphics.SetHighQuality();

            if (useClipping) {
                if (!isClippingRegionComputed) {
                    isClippingRegionComputed = true;

                    // Converts the image for this control and builds the window region from its
                    // pixels, passing transparentColor and hasHole to decide what gets cut away.
                    this.scaledOutputImage = CsBitmapHelper.CreateCompatibleBitmap(this, outputImage, highRenderQuality, true, false, false);
                    // The previous converted bitmap is released before the new one takes its
                    // place.
                    if (imageToDispose != null)
                        imageToDispose.Dispose();
                    imageToDispose = scaledOutputImage;
                    Region = CsClippingRegion.Create(this, scaledOutputImage, this.transparentColor, hasHole);
                }
            } else
                this.Region = null;

            // A clipped button without HasTransparency skips the background, leaving only the
            // image and text inside its region.
            if (!useClipping || hasTransparency)
                this.OnPaintBackground(e);

            // The image is stretched over the full client area, so with ScaleButtonToImage off it
            // follows the control's size.
            e.Graphics.DrawImage(scaledOutputImage, ClientRectangle);

            PaintText(e.Graphics);

        }

        protected override void OnPaintBackground(PaintEventArgs pevent) {
            base.OnPaintBackground(pevent);
            // Runs after the normal background, so the overlapping controls are drawn on top of
            // it.
            if (TransparencyOverOtherControls)
                CsPaintOverlappingControlsInBackground.Run(this, pevent);
        }

        /// <summary>
        /// Offsets are integer percentages of the control size, truncated. Example: Width 100 and
        /// percentXOffset 10, pressed with pressedXOffset 2 and pressedXOffsetPercent 0, give
        /// xOffset 12; percentWidthStripping 5 removes 5 more, so the width is 100 - 12 - 5 = 83,
        /// and the final Inflate trims 2 px per side to x 14, width 79. Negative offsets shift the
        /// rectangle left or up without widening it.
        /// </summary>
        public Rectangle GetTextRect() {
            int xOffset = 0;
            int yOffset = 0;
            if (IsButtonPressed) {
                xOffset = this.pressedXOffset + this.Width * this.pressedXOffsetPercent / 100;
                yOffset = this.pressedYOffset + this.Height * this.pressedYOffsetPercent / 100;
            }

            // Offsets hinzufügen
            xOffset += this.Width * this.percentXOffset / 100;
            yOffset += this.Height * this.percentYOffset / 100;

            int widthStripping = this.Width * this.percentWidthStripping / 100;
            int heightStripping = this.Height * this.percentHeightStripping / 100;

            Rectangle textRect = new Rectangle(
                ClientRectangle.X + xOffset, ClientRectangle.Y + yOffset,
                ClientRectangle.Width - Math.Max(0, xOffset) - widthStripping ,
                ClientRectangle.Height - Math.Max(0, yOffset) - heightStripping);
            // Callers of GetTextRect get a rectangle 2 px narrower per side than the one PaintText
            // draws into, because PaintText undoes this step.
            textRect.Inflate(-2, 0);

            return textRect;
        }

        private void PaintText(Graphics g) {
            // Two-character backslash-n sequences in Text become real line breaks only for
            // drawing; Text itself is unchanged.
            string buttonText = this.Text.Replace("\\n", "\n");
            Color txtColor;
            if (this.Enabled && !this.UseInactiveTextColor)
                txtColor = this.ForeColor;
            else
                txtColor = this.inactiveTextColor;

            Rectangle textRect = GetTextRect();
            textRect.Inflate(+2, 0);
            // The pink outline marks the exact area passed to the painter, for checking the
            // percentage settings.
            if (this.drawtextRect)
                g.DrawRectangle(Pens.Pink, textRect);


            CsControlPainter.PaintText(g, textRect, buttonText, this.Font, txtColor, this.TextAlign);
        }

        public float FontSize {
            get { return this.Font.Size; }
        }
        public void AdjustFontSize(int maxFontSize) {
            this.FontResizer.Resize(this.FontResizer.BaseFont, true, maxFontSize);
        }

        /// <summary>
        /// Does nothing when the size is unchanged; otherwise builds a new Font from the family
        /// name and style, which raises FontChanged.
        /// </summary>
        public void SetFontSize(float newSize) {
            if (newSize == this.Font.Size)
                return;
            Font f = this.Font;
            this.Font = new Font(f.FontFamily.Name, newSize, f.Style);
        }


        #region overrides
        /// <summary>
        /// Macht aus der Enter-Taste kein Click
        /// </summary>
        /// <param name="keyData"></param>
        /// <returns></returns>
        protected override bool IsInputKey(Keys keyData) {
            // When keyboard control is off, the arrow keys and Return are declared input keys, so
            // they reach the key events instead of being used for focus movement or the form's
            // accept button.
            if (!allowKeyboardControl) {
                switch (keyData) {
                    case Keys.Left:
                    case Keys.Right:
                    case Keys.Up:
                    case Keys.Down:
                    case Keys.Return:
                        return true;
                }
            }
            return base.IsInputKey(keyData);
        }


        /// <summary>
        /// Priority is pressed first, then inactive for a disabled button or hover when
        /// IsMouseInside, then active. A missing picture for the chosen state falls back to
        /// btnActive, so a disabled button without BtnInactive shows the active image.
        /// </summary>
        protected virtual Image GetButtonImage() {
            Image newImage = this.btnActive;
            if (!this.Enabled) {
                newImage = btnInactive;
            } else
                if (this.IsMouseInside) {
                    newImage = this.btnHover;
                }

            if (this.IsButtonPressed)
                newImage = this.btnPressed;

            if (newImage == null)
                newImage = this.btnActive;

            return newImage;
        }

        protected override void OnPaint(PaintEventArgs pevent) {

            // Without an active image the stock Button drawing is used.
            if (this.btnActive == null) {
                base.OnPaint(pevent);
            } else
                this.PaintButton(pevent);
        }

        protected override void OnResize(EventArgs e) {
            base.OnResize(e);
            // outputImage is first set by PaintButton, so a resize before the first image paint
            // only runs the base handler.
            if (outputImage == null)
                return;
            if (scaleButtonToImage) {
                Width = outputImage.Width;
                Height = outputImage.Height;
            }
            Invalidate();
        }

        protected override void OnTextChanged(EventArgs e) {
            // Word breaking is allowed only when Text holds a real newline character.
            this.FontResizer.AllowWordBreak = this.Text.Contains("\n");
            base.OnTextChanged(e);
        }

        protected override void OnMouseDown(MouseEventArgs mevent) {
            // A press too soon after the previous one is ignored: no pressed state, no capture,
            // and the base handler is not run.
            if (!ClickIsInTime()) return;
            isPressed = true;
            // Capturing the mouse keeps mouse-up arriving here even if the pointer leaves the
            // button, so isPressed is reset.
            Capture = true;
            base.OnMouseDown(mevent);
            Invalidate();
        }

        protected override void OnMouseUp(MouseEventArgs mevent) {
            isPressed = false;
            Capture = false;
            Invalidate();
            base.OnMouseUp(mevent);
        }

        protected override void OnClick(EventArgs e) {
            HandleClick(e);
        }

        /// <summary>
        /// A double click goes through the same path as a click, so it raises Click too.
        /// </summary>
        protected override void OnDoubleClick(EventArgs e) {
            HandleClick(e);
        }

        private void HandleClick(EventArgs e) {
            // The sound and the 50 ms pause happen only when a config is loaded with button clicks
            // enabled; PlayClickSound decides only the sound, and the pause runs on the calling
            // thread either way before Click is raised.
            if (Data.CsApplicationConfig.Data != null && Data.CsApplicationConfig.Data.PlayButtonClick) {
                if (PlayClickSound)
                    FmCommonAudioClips.PlayImmediate(EFmAudioChannel.GUI, EsCommonAudioClips.Click);
                
                // ein bischen Zeit lassen, da sonst das Knack vom Klick und dann der LoadingScreens im gleichen Channel, und man dann das Knacken hört.
                System.Threading.Thread.Sleep(50);
            }
            base.OnClick(e);
            Invalidate();
        }

        private bool ClickIsInTime() {
            if (!this.PreventDoubleclick)
                return true;
            // lastClick is updated even for rejected presses, so steady rapid pressing stays
            // blocked. Example with 250 ms: presses at 0, 200, 400 and 700 ms are accepted,
            // rejected, rejected and accepted. The first press always passes, since lastClick
            // starts at DateTime.MinValue.
            bool isInTime = (DateTime.Now - this.lastClick) >= this.minClickDistance;
            this.lastClick = DateTime.Now;
            return isInTime;
        }


        protected override void OnEnabledChanged(EventArgs e) {
            base.OnEnabledChanged(e);
            Invalidate();

            // While the flag is set, disabling hides the button and enabling shows it again.
            if (this.VisibilityLockedToEnabled)
                this.Visible = this.Enabled;
        }


        /// <summary>
        /// Hover, leave and focus changes all repaint, because GetButtonImage uses them to pick the
        /// hover picture.
        /// </summary>
        protected override void OnMouseEnter(EventArgs e) {
            base.OnMouseEnter(e);
            Invalidate();
        }

        protected override void OnMouseLeave(EventArgs e) {
            base.OnMouseLeave(e);
            Invalidate();
        }

        protected override void OnGotFocus(EventArgs e) {
            base.OnGotFocus(e);
            Invalidate();
        }

        protected override void OnLostFocus(EventArgs e) {
            base.OnLostFocus(e);
            Invalidate();
        }

        protected override void OnKeyDown(KeyEventArgs kevent) {
            // Space is swallowed when keyboard control is off; other keys go to the base handler.
            if (!allowKeyboardControl && kevent.KeyData == System.Windows.Forms.Keys.Space)
                return;
            base.OnKeyDown(kevent);
        }

        #endregion "overrides
    }
}
