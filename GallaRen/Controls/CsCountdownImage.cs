/*
 * Shows the time left until MaxTime, starts a ticking sound when little time remains, and stops
 * the clock and raises TimeOver once the time reaches zero. GetShowTime does all of this each time
 * the displayed value is requested, and Stop silences the sound whenever the clock halts.
 */
using System;
using System.Windows.Forms;
using System.Resources;
using System.ComponentModel;
using System.Timers;
using LorroMex.Helper;
using LorroMex.Logging;
using LorroMex.Sound;
using System.IO;

namespace GallaRen.Controls {
    /// <summary>
    /// Zeigt die verbleibende Bearbeitungsdauer als Countdown an.
    /// </summary>
    public class CsCountdownImage : CsStoppuhrImage {
        public delegate void TimeOverEventHandler();
        public event TimeOverEventHandler TimeOver;

        bool soundPlaying;

        /// <summary>
        /// Maximale Bearbeitungszeit
        /// </summary>
        public TimeSpan MaxTime { get; set; } = new TimeSpan(0);

        /// <summary>
        /// Soll kurz vor Ablauf das Clocktick-Geräusch abgespielt werden?
        /// </summary>
        [DefaultValue(true)]
        public bool CountdownClick { get; set; } = true;

        /// <summary>
        /// Wie viele Sekunden vorher soll das geräusch abgespielt werden?
        /// </summary>
        [DefaultValue(10)]
        public int CountdownClickRestDuration { get; set; } = 10;

        public TimeSpan RestTime {
            // Clamped at zero: with MaxTime 60 s and 75 s elapsed it yields 0, never a negative
            // span; the default MaxTime of 0 gives 0 at once.
            get { return ElapsedTime < MaxTime ? MaxTime - ElapsedTime : new TimeSpan(0); }
        }

        protected override TimeSpan GetShowTime() {
            // soundPlaying keeps the sound from restarting on every call. Example: MaxTime 60 s
            // and 52 s elapsed leave 8 s, under the default 10 s, so the sound starts.
            if (Running && CountdownClick && !soundPlaying)
                if (RestTime.TotalSeconds <= CountdownClickRestDuration)
                    StartCountdownClick();
            if (RestTime.TotalSeconds <= 0 && Running) {
                // Stop runs before TimeOver, so handlers see a halted clock with the sound already
                // stopped.
                Stop();
                TimeOver?.Invoke();
            }
            return RestTime;
        }


        public override TimeSpan Stop() {
            TimeSpan t = base.Stop();
            StopCountdownClick();
            return t;
        }


        private void StartCountdownClick() {
            if( !Data.CsApplicationConfig.Data.CountdownClickActive )
                return;

            string soundFile = Path.Combine(FmGamePath.SystemCommonSoundsPath, @"clock.ogg");
            FmAudioPlayer.Play(EFmAudioChannel.Background, soundFile, true);
            this.soundPlaying = true;
        }

        private void StopCountdownClick() {
            if (soundPlaying) {
                soundPlaying = false;
                FmAudioPlayer.Stop(EFmAudioChannel.Background);
            }
        }


    }
}
