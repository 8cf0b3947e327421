/*
 * Loads a sound-image set from disk, chooses the images shown in a game and runs one sound-image
 * task at a time. The constructor reads the set from Sets/Set0 under the game data path.
 * InitNewGame chooses the displayed images. Each NextTask creates a task, stores it as running and
 * plays its sound. IsCorrectAnswer then moves the running task to LastFinishedTask and judges the
 * clicked image against it.
 */
using LorroMex.Game;
using LorroMex.Helper;
using System;
using LorroMex.Sound;
using System.IO;
using System.Collections.Generic;

namespace LorroMex.Game
{
    public class SoundImageManager
    {
        SoundImageCollection soundImageCollection = new SoundImageCollection();

        List<SoundImage> displayedImages = new List<SoundImage>();
        SoundImageTask runningTask;
        SoundImageTask lastFinishedTask;

        public SoundImageCollection SoundImageCollection
        {
            get { return soundImageCollection; }
        }

        public List<SoundImage> DisplayedImages
        {
            get { return displayedImages; }
            set { displayedImages = value; }
        }

        public SoundImageTask RunningTask
        {
            get { return runningTask; }
            set { runningTask = value; }
        }

        public SoundImageTask LastFinishedTask
        {
            get { return lastFinishedTask; }
            set { lastFinishedTask = value; }
        }

        public SoundImageManager(string gameDataPath)
        {
            string setFolder = Path.Combine(gameDataPath, "Sets", "Set0");
            soundImageCollection.Read(setFolder);
        }

        public void InitNewGame(int numDifferentImages)
        {
            this.displayedImages = soundImageCollection.GetSoundImages(numDifferentImages);
            // Any count other than the one requested throws, for example when the set holds fewer
            // images than asked for.
            if (displayedImages.Count != numDifferentImages)
            {
                throw new Exception(string.Format("SoundImageManager: angefordert Bilder: {0}, erhaltene Bilder: {1}", 
                    numDifferentImages, displayedImages.Count));
            }
        }
        
        public void NextTask(EFmAudioChannel soundChannel, int percentCorrectSounds)
        {
            if (soundImageCollection == null || displayedImages == null)
            {
                return;
            }

            SoundImageTask task = new SoundImageTask();
            // Below the threshold, the sound belongs to one of the displayed images, and that
            // image is the correct answer. Otherwise ImageShow stays null and the sound comes from
            // GetSoundImage, which is given the displayed images.
            if ((FmRandom.Next(100) < percentCorrectSounds))
            {
                task.ImageShow = displayedImages[FmRandom.Next(0,displayedImages.Count)];
                task.ImageSound = task.ImageShow;
            }
            else
            {
                task.ImageShow = null;
                task.ImageSound = soundImageCollection.GetSoundImage(displayedImages);
            }

            runningTask = task;
            PlayRunningTaskSound(soundChannel);
        }
        
        void PlayRunningTaskSound(EFmAudioChannel soundChannel)
        {
            this.runningTask.PlaySound(soundChannel);
        }

        /// <summary>
        /// Needs a task started by NextTask. Once it runs, runningTask is null until the next
        /// NextTask, so a second call without a new task has nothing to judge.
        /// </summary>
        public bool IsCorrectAnswer(SoundImage clickedImage)
        {
            this.lastFinishedTask = runningTask;
            this.runningTask = null;
            return lastFinishedTask.IsCorrectAnswer(clickedImage);
        }
    }
}
