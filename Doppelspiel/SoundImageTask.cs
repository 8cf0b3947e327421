/*
 * One sound-image round: the image whose sound is played, the image accepted as the answer (null
 * when the sound matches no displayed image), and the reaction time from the end of PlaySound to
 * the answer check.
 */
using System;
using LorroMex.Sound;

namespace LorroMex.Game
{
    public class SoundImageTask
    {
        DateTime startTime;
        DateTime endTime;
        SoundImage imageShow;
        public SoundImage ImageShow
        {
            get { return imageShow; }
            set { imageShow = value; }
        }
        
        SoundImage imageSound;
        
        public SoundImage ImageSound
        {
            get { return imageSound; }
            set { imageSound = value; }
        }
        
        public int ReactionTimeInMilliseconds
        {
            // This is meaningful only after PlaySound and then IsCorrectAnswer have set both
            // times.
            get { return (int)(endTime - startTime).TotalMilliseconds; }
        }
        
        public bool IsCorrectAnswer(SoundImage clickedImage)
        {
            endTime = DateTime.Now;
            // When ImageShow is null, no non-null click matches, so any click on an image counts
            // as wrong.
            return clickedImage == ImageShow;
        }
        
        public void PlaySound(EFmAudioChannel soundChannel)
        {
            FmAudioPlayer.Play(soundChannel, ImageSound.GetSoundFile());

            // The timer starts only after the play call returns.
            startTime = DateTime.Now;
        }
    }
}
