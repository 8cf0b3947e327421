namespace LorroMex.Game
{
	partial class DefaultWindow
	{
		/// <summary>
		/// Designer variable used to keep track of non-visual components.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		
		/// <summary>
		/// Disposes resources used by the form.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		
		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DefaultWindow));
            this.standardSoundComponent1 = new LorroMex.Game.StandardSoundComponent();
            this.stepControl1 = new global::Game.StepControl();
            this.SuspendLayout();
            // 
            // stepControl1
            // 
            this.stepControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.stepControl1.Location = new System.Drawing.Point(0, 0);
            this.stepControl1.Name = "stepControl1";
            this.stepControl1.Size = new System.Drawing.Size(783, 568);
            this.stepControl1.TabIndex = 0;
            this.stepControl1.Load += new System.EventHandler(this.stepControl1_Load);
            // 
            // DefaultWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(783, 568);
            this.Controls.Add(this.stepControl1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "DefaultWindow";
            this.Text = "Übung Würfelmix";
            this.ResumeLayout(false);
		}
		private LorroMex.Game.StandardSoundComponent standardSoundComponent1;
        private global::Game.StepControl stepControl1;
	}
}
