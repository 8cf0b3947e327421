using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GallaRen.Controls;
using GallaRen.Layout;

namespace LorroMex.Game
{
    public class NumberButton : CsBmpButton, IFmRandomLayoutElement
    {
        #region Fields

        private IContainer components;

        private System.Windows.Forms.Timer timerLifetime;

        /// <summary>hat der Zahlenbutton bereits Gelegenheit gehabt, ein Destroy-Event auszuführen?</summary>
        private bool destroyed = false;

        /// <summary>ist diese Schaltfläche eine Rechenaufgabe?</summary>
        private bool isCalculation;

        /// <summary>Welche Zahl zeigt der Button an</summary>
        private int number;

        /// <summary>die Lebensdauer des Buttons</summary>
        private int lifetime;


        /// <summary>
        /// Wird aufgerufen, wenn der Button aufhört zu existieren
        /// </summary>
        /// <param name="button"></param>
        public delegate void DestroyDelegate(NumberButton button);
        public event DestroyDelegate Destroy;
        public virtual void OnDestroy(NumberButton button)
        {
            if (Destroy != null)
                Destroy(this);
        }

        /// <summary>
        /// wird aufgerufenden, wenn die Button-Lebensdauer abgelaufen ist
        /// </summary>
        /// <param name="sender"></param>
        public delegate void LifetimeOverDelegate(NumberButton sender);
        public event LifetimeOverDelegate LifetimeOver;
        public virtual void OnLifetimeOver(NumberButton sender)
        {
            if (LifetimeOver != null)
                LifetimeOver(sender);
        }

        /// <summary>
        /// wird aufgerufen, wenn mit der linken Maustaste auf den Button geklickt wurde
        /// </summary>
        /// <param name="sender"></param>
        public delegate void LeftMouseClickDelegate(NumberButton sender);
        public event LeftMouseClickDelegate LeftMouseClick;
        public virtual void OnLeftMouseClick(NumberButton sender)
        {
            if (LeftMouseClick != null)
                LeftMouseClick(sender);
        }

        /// <summary>
        /// wird aufgerufen, wenn mit der rechte Maustaste auf den Button geklickt wurde
        /// </summary>
        /// <param name="sender"></param>
        public delegate void RightMouseClickDelegate(NumberButton sender);
        public event RightMouseClickDelegate RightMouseClick;
        public virtual void OnRightMouseClick(NumberButton sender)
        {
            if (RightMouseClick != null)
                RightMouseClick(sender);
        }

        #endregion Fields

        #region Properties

        /// <summary>
        /// Größe der Schaltfläche setzen
        /// </summary>
        public System.Drawing.Size ElementSize
        {
            get
            {
                return this.Size;
            }
            set
            {
                this.Size = value;
            }
        }

        /// <summary>
        /// Position und Größe der Schaltfläche setzen
        /// </summary>
        public System.Drawing.Rectangle ElementRect
        {
            get
            {
                return this.Bounds;
            }
            set
            {
                this.Bounds = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public int Number
        {
            set
            {
                this.number = value;
            }
            get
            {
                return this.number;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public bool IsCalculation
        {
            set
            {
                this.isCalculation = value;
            }
            get
            {
                return this.isCalculation;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public int Lifetime
        {
            set
            {
                // The timer is always stopped before being rearmed. A value of 0 or less leaves it
                // stopped, so the button never expires on its own; a Windows Forms timer accepts
                // only positive intervals.
                this.timerLifetime.Stop();
                this.lifetime = value;
                if (value > 0)
                {
                    this.timerLifetime.Interval = value;
                    this.timerLifetime.Start();
                }
            }
            get
            {
                return this.lifetime;
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Initialisiert den Button
        /// </summary>
        public NumberButton()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            this.TextAlign = ContentAlignment.MiddleCenter;

            // Font      
            this.Font = new System.Drawing.Font("Arial Narrow", 12, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);

            this.FontResizeMode = EsFontResizeMode.Bounds;

            // Väter üblichen Eigenschften setzen
            this.PressedXOffset = 0;
            this.PressedYOffset = 0;
            this.PercentXOffset = 0;
            this.PercentYOffset = 5;
            this.PercentHeightStripping = 7;
            this.PercentWidthStripping = 7;
            this.HasHole = false;
            this.BackColor = Color.Transparent;
            this.HasTransparency = true;
            this.PlayClickSound = false;

            this.UseClipping = false;

            this.TransparentColor = Color.Transparent;
        }

        public NumberButton(IContainer container)
            : this()
        {
            // Registering with the container lets it dispose the button together with its other
            // components.
            container.Add(this);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Wird aufgerufen, wenn der Button nicht mehr gebraucht wird.
        /// </summary>
        public void DestroyMe()
        {
            // The flag is set first so a pending lifetime tick returns at once.
            destroyed = true;
            // Finger davon lassen!
            this.timerLifetime.Stop();
            this.Visible = false;
            if (this.Parent != null)
                this.Parent.Controls.Remove(this);
            // Destroy is raised before Dispose so handlers still get a usable button.
            this.OnDestroy(this);
            this.Dispose();
        }

        /// <summary>
        /// wir aufgerufen, wenn die Lebensdauer des Buttons abgelaufen ist
        /// </summary>
        private void timerLifetime_Tick(object sender, EventArgs e)
        {
            this.timerLifetime.Stop();

            // A tick that arrives after DestroyMe must not raise events on a removed button.
            if (destroyed == true)
                return;

            // LifetimeOver is raised while the button is still on its parent; DestroyMe then
            // removes and disposes it.
            OnLifetimeOver(this);

            this.DestroyMe();
        }

        #endregion

        #region Overrides Methods


        /// <summary>
        /// Once the mouse is released on the button it no longer expires; it then lives until
        /// DestroyMe is called.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs mevent)
        {
            // auf keinen Fall weitertickern ...
            timerLifetime.Stop();

            base.OnMouseUp(mevent);
        }
        
        #endregion Overrides

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        #region Component Designer generated code
        
        protected override void Dispose(bool disposing)
		{
			// components owns the lifetime timer, so disposing the button also disposes the timer.
			if( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}
		

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.timerLifetime = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// timerLifetime
			// 
			this.timerLifetime.Tick += new System.EventHandler(this.timerLifetime_Tick);
			// 
			// NumberButton
			// 
			this.ResumeLayout(false);

		}
		#endregion
		#endregion // Windows Form Designer generated code
	}
}
