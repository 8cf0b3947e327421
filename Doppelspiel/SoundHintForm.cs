/*
 * Modal hint shown after a wrong reaction to an animal sound. It shows the animal's picture, a
 * text that depends on whether the animal was visible, and a Weiter button. The sound plays on
 * channel SoundEffect1 once when the dialog appears and again on every click on the picture.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GallaRen.Controls;
using LorroMex.Sound;

namespace LorroMex.Game
{
    /// <summary>
    /// Zeigt nach einem Fehler das Tier, dessen Geräusch zu hören war, und spielt es noch einmal.
    /// </summary>
    public class SoundHintForm : CsPopupDlg
    {
        private IContainer components = new Container();

        public SoundHintForm(string imageDirectory, SoundImage soundImage, bool imageWasShown)
        {
            // The picture label comes from GameView and is placed at the left, beside the
            // 300-pixel-wide text.
            Label image = GameView.CreateImageLabel(imageDirectory, soundImage);
            image.Location = new Point(20, 55);
            image.Click += delegate { FmAudioPlayer.Play(EFmAudioChannel.SoundEffect1, soundImage.GetSoundFile()); };
            Controls.Add(image);
            // imageWasShown decides whether the text says the picture should have been clicked or
            // that no picture should have been clicked.
            string text = imageWasShown
                ? "Das Geräusch kam von diesem Tier. Es war zu sehen, also hätte sein Bild angeklickt werden müssen."
                : "Das Geräusch kam von diesem Tier. Es war nicht zu sehen, also hätte kein Bild angeklickt werden dürfen.";
            Controls.Add(new Label { Text = text, Font = new Font("Microsoft Sans Serif", 12F), BackColor = Color.Transparent, Bounds = new Rectangle(145, 55, 300, 120) });
            CsStdButton button = new CsStdButton(components) { Text = "&Weiter", Size = new Size(169, 47), Location = new Point(276, 190) };
            button.Click += delegate { Close(); };
            Controls.Add(button);
            // Enter and Escape both act as the Weiter button and close the dialog.
            AcceptButton = CancelButton = button;
            ClientSize = new Size(465, 250);
            HeaderText = "Falsches Tier";
            // Shown fires once, after the dialog first appears, so the automatic playback happens
            // a single time.
            Shown += delegate { FmAudioPlayer.Play(EFmAudioChannel.SoundEffect1, soundImage.GetSoundFile()); };
        }

        public static void ShowHint(string imageDirectory, SoundImage soundImage, bool imageWasShown)
        {
            using (SoundHintForm form = new SoundHintForm(imageDirectory, soundImage, imageWasShown))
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
