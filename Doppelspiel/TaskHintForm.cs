/*
 * Explains the level's tasks before the start. The constructor builds the text from the two flags,
 * and ShowHint queues matching speech clips in the same order before showing the dialog.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GallaRen.Controls;
using LorroMex.Sound;

namespace LorroMex.Game
{
    /// <summary>
    /// Erklärt vor dem Start die Aufgaben dieses Levels, geschrieben und gesprochen.
    /// </summary>
    public class TaskHintForm : CsPopupDlg
    {
        private IContainer components = new Container();

        public TaskHintForm(bool soundImageTasks, bool bellSoundTasks)
        {
            // The number rule is always included; the animal and bell paragraphs are added only
            // when their flags are set, each separated by a blank line.
            string text = "Zahlen bis 20 mit der linken Maustaste anklicken, Zahlen über 20 mit der rechten. Bei einer Rechenaufgabe zählt ihr Ergebnis.";
            if (soundImageTasks)
                text += "\n\nErklingt das Geräusch eines Tieres, das zu sehen ist, sein Bild anklicken. Ist das Tier nicht zu sehen, kein Bild anklicken.";
            if (bellSoundTasks)
                text += "\n\nDie Glockentöne mitzählen; am Ende wird nach ihrer Anzahl gefragt.";
            Controls.Add(new Label { Text = text, Font = new Font("Microsoft Sans Serif", 12F), BackColor = Color.Transparent, Bounds = new Rectangle(20, 50, 480, 200) });
            CsStdButton button = new CsStdButton(components) { Text = "&Los", Size = new Size(169, 47), Location = new Point(331, 260) };
            button.Click += delegate { Close(); };
            Controls.Add(button);
            AcceptButton = CancelButton = button;
            ClientSize = new Size(520, 320);
            HeaderText = "Die Aufgabe";
        }

        public static void ShowHint(CsSpeechCollection speechCol, bool soundImageTasks, bool bellSoundTasks)
        {
            using (TaskHintForm form = new TaskHintForm(soundImageTasks, bellSoundTasks))
            {
                // Speech is optional; with no collection given, the dialog shows only the text.
                if (speechCol != null)
                {
                    // The clips are queued before ShowDialog because ShowDialog blocks until the
                    // dialog closes.
                    speechCol.EnqueueWave("AufgabeZahlen", EsCommonAudioClips.None);
                    if (soundImageTasks)
                        speechCol.EnqueueWave("AufgabeTiere", EsCommonAudioClips.None);
                    if (bellSoundTasks)
                        speechCol.EnqueueWave("AufgabeGlocken", EsCommonAudioClips.None);
                }
                // Any button press, Enter or Escape closes the dialog through the Los button.
                form.ShowDialog();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }
    }
}
