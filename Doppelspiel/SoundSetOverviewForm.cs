/*
 * Modal overview of all animals in a set. Each animal's picture label goes into a scrolling flow
 * panel, and a click on a picture plays that animal's sound on channel SoundEffect1.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GallaRen.Controls;
using LorroMex.Sound;

namespace LorroMex.Game
{
    /// <summary>
    /// Zeigt alle Tiere des Sets; ein Klick auf ein Bild spielt sein Geräusch.
    /// </summary>
    public class SoundSetOverviewForm : CsPopupDlg
    {
        private IContainer components = new Container();

        public SoundSetOverviewForm(string imageDirectory, SoundImageCollection set)
        {
            // AutoScroll lets sets with more pictures than fit in 600 by 260 pixels scroll.
            FlowLayoutPanel panel = new FlowLayoutPanel { Bounds = new Rectangle(10, 50, 600, 260), AutoScroll = true, BackColor = Color.Transparent };
            // The foreach variable is fresh in each iteration, so every click handler plays the
            // sound of its own animal.
            foreach (SoundImage soundImage in set)
            {
                Label image = GameView.CreateImageLabel(imageDirectory, soundImage);
                image.Click += delegate { FmAudioPlayer.Play(EFmAudioChannel.SoundEffect1, soundImage.GetSoundFile()); };
                panel.Controls.Add(image);
            }
            CsStdButton button = new CsStdButton(components) { Text = "&Schließen", Size = new Size(169, 47), Location = new Point(441, 320) };
            button.Click += delegate { Close(); };
            Controls.Add(panel);
            Controls.Add(button);
            // Enter and Escape both close the overview through the Schließen button.
            AcceptButton = CancelButton = button;
            ClientSize = new Size(620, 380);
            HeaderText = "Die Tiere und ihre Geräusche";
        }

        public static void ShowSoundSet(string imageDirectory, SoundImageCollection set)
        {
            using (SoundSetOverviewForm form = new SoundSetOverviewForm(imageDirectory, set))
                form.ShowDialog();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }
    }
}
