/*
 * Plays queued wave files and silences one after another on a single shared audio channel, all
 * through static state. Each public call first runs CreateQueue, which lazily builds a
 * synchronized queue, captures a SynchronizationContext and fetches the queued channel. A failure
 * there sets errorFlag and disables later calls. Enqueueing starts playback only when idle; from
 * then on, each finished wave or elapsed silence timer runs SoundQueueChannelSoundFinished, which
 * notifies the optional callback and dequeues the next item.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Threading;

using GallaRen.Natives;
using GallaRen.Controls;

using LorroMex.Helper;

namespace LorroMex.Sound
{
  /// <summary>
  /// High-Level-Interface, um Wave-Files aneinandergereiht abzuspielen...
  /// </summary>
  public class FmAudioQueue
  {
    static SoundPlayedDelegate onSoundPlayed;
    static object delegateParam;

    const bool debug = false;
    static FmAudioChannel soundQueueChannel;
    /// <summary>
    /// Non-null only while a silence item is pending; StopInternal uses this to tell a running
    /// silence from a running wave.
    /// </summary>
    static Timer silenceTimer;

    internal class FmAudioQueueSilence
    {
      public int Time;
      public FmAudioQueueSilence(int time)
      {
        Time = time;
      }
    }

    internal class FmAudioQueueEntry
    {
      public string Path;
      public bool Looped;
      public float Volume = 1;
      public FmAudioQueueEntry(string path, bool looped, float volume)
      {
        Path = path;
        Looped = looped;
        Volume = volume;
      }
    }

    /// <summary>
    /// Set when an item starts and cleared when the queue is found empty or stopped; it also covers
    /// silences, which the channel does not report.
    /// </summary>
    static bool isPlaying = false;
    
    static Queue soundQueue;
    static Queue syncSoundQueue;
    static bool  errorFlag = false;

    /// <summary>
    /// Das uebergebene SynchronizationContext-Objekt muss im Hauptthread erzeugt werden (im Idealfall als Static im Constructor der Hauptform)
    /// </summary>
    static SynchronizationContext syncContext = null;

    /// <summary>
    /// Wenn false, wurden alle Sounds in der Queue abgearbeitet
    /// </summary>
    /// <returns></returns>
    static public bool IsPlaying()
    {
      // Busy if an item, including a silence, is in progress or the channel itself still plays.
      return isPlaying || FmAudioPlayer.IsPlaying(soundQueueChannel);
    }


    static public void SetWavePlayedCallback(SoundPlayedDelegate callback, object state)
    {
      onSoundPlayed = callback;
      delegateParam = state;
    }

    static public void EnqueueWave(string wave)
    {
      EnqueueWave(wave, false);
    }

    static public void EnqueueWave(string wave, bool looped, float volume = 1.0f)
    {
      if (!CreateQueue() || errorFlag)
        return;
      // Missing files are dropped without notice, so nothing is queued and no callback fires for
      // them.
      if (!File.Exists(wave))
        return;

      syncSoundQueue.Enqueue(new FmAudioQueueEntry(wave, looped, volume));
      StartPlaying();
    }

    static public void PlayImmediate(string wave)
    {
      PlayImmediate(wave, false);
    }

    static public void PlayImmediate(string wave, bool looped, float volume = 1.0f)
    {
      if (!CreateQueue() || errorFlag)
        return;
      if (!File.Exists(wave))
        return;

      // Clears pending items and halts the current one first, so the new wave plays next rather
      // than after the backlog.
      FmAudioQueue.Stop();
      syncSoundQueue.Enqueue(new FmAudioQueueEntry(wave, looped, volume));
      StartPlaying();
    }
   
    static public void EnqueueSilence(int silenceTime)
    {
      if (!CreateQueue() || errorFlag)
        return;

      syncSoundQueue.Enqueue(new FmAudioQueueSilence(silenceTime));
      StartPlaying();
    }

    static public void Stop()
    {
      if (!CreateQueue() || errorFlag)
        return;
      
      lock (syncSoundQueue.SyncRoot)
      {
        syncSoundQueue.Clear();
        StopInternal();
      }
    }

    static void StopInternal()
    {
      // Set only when a wave was playing and no silence timer exists, so the callback fires for a
      // wave cut short but not for a cancelled silence.
      bool stopMessage = false;
      if ((!soundQueueChannel.IsFinished()) || isPlaying)
      {
        if (silenceTimer == null)
          stopMessage = true; // we are playing sound and not silence (pause counter)
      }
      StopSilenceTimer();
      FmAudioPlayer.Stop(soundQueueChannel);

      isPlaying = false;

      // ACHTUNG!!!! SLEEP BRAUCHT MAN!!!! NICHT ENTFERNEN!!!! sonst geht auch nach PlayImmediate nur das alte Wave!!!!!
      Thread.Sleep(1);

      if (stopMessage)
        CallOnSoundPlayed();
    }

    static void CallOnSoundPlayed()
    {

      if (onSoundPlayed == null)
        return;

      if (syncContext != null)
      {
        // Posting runs the callback through the captured context instead of on the timer or player
        // thread that reported completion.
        syncContext.Post(new SendOrPostCallback(onSoundPlayed.Invoke), delegateParam);
      }
      else
      {
        onSoundPlayed(delegateParam);
      }
    }

    /// <summary>
    /// Versucht, den Queue anzulegen. Schlaegt das Anlegen fehl,
    /// wird false zurueckgegeben und der Queue NICHT angelegt
    /// </summary>
    /// <returns></returns>
    protected static bool CreateQueue()
    {
      if (syncContext == null)
      {
        // Retried on each call until a non-null context is seen; while it stays null, callbacks
        // run directly on the reporting thread.
        syncContext = SynchronizationContext.Current;
      }
      if (syncSoundQueue == null)
      {
        try
        {
          soundQueue = new Queue();
          syncSoundQueue = Queue.Synchronized(soundQueue);
        }
        catch (Exception ex)
        {
          FmExceptionHandling.LogException(ex, "Kann die Soundqueue nicht anlegen!");
          errorFlag = true;
          return false;
        }
        soundQueueChannel = FmStandardAudioChannel.Get(EFmAudioChannel.Queued);
      }
      return true;
    }

    private static void SoundQueueChannelSoundFinished()
    {
      StopSilenceTimer();
      CallOnSoundPlayed();
      PlayNextSound();
    }

    protected static void StartPlaying()
    {
      // Prevents a second item from starting while one is in progress; the completion handler
      // continues the chain instead.
      if (isPlaying || !soundQueueChannel.IsFinished())
        return;

      PlayNextSound();
    }


    /// <summary>
    /// This method is just called if there are entries in the queue and if no wave is played
    /// </summary>
    private static void PlayNextSound()
    {
      try
      {
        if (syncSoundQueue.Count == 0)
        {
          isPlaying = false;
          return;
        }
        object item = null;
        try
        {
          item = syncSoundQueue.Dequeue();
        }
        catch (Exception)
        {
          isPlaying = false;
          return;
        }

        // A silence item starts a one-shot timer instead of audio; both paths end in
        // SoundQueueChannelSoundFinished.
        if (item.GetType() == typeof(FmAudioQueueSilence))
        {
          StartSilenceTimer(((FmAudioQueueSilence)item).Time);
        }
        else
        {
          var entry = (FmAudioQueueEntry)item;
          FmAudioPlayer.Play(soundQueueChannel, entry.Path, entry.Looped, entry.Volume, SoundQueueChannelSoundFinished, true);
        }
        isPlaying = true;
      }
      catch (Exception ex)
      {
        Helper.FmExceptionHandling.LogException(ex, "Exception in PlayNextSound!");
      }
    }

    private static void StartSilenceTimer(int interval)
    {
      StopSilenceTimer();

      // Taking the same SyncRoot lock as Stop keeps a stop and an expiring silence from running at
      // the same time.
      silenceTimer = new Timer(x =>
      {
        // x ist der Timer selbst; nach Stop() (anderer Thread) ist er nicht mehr silenceTimer
        lock (syncSoundQueue.SyncRoot)
          if (x == silenceTimer)
            SoundQueueChannelSoundFinished();
      });
      // Due after interval milliseconds with no period, so it fires once; e.g. EnqueueSilence(500)
      // pauses for half a second.
      silenceTimer.Change(interval, Timeout.Infinite);
    }

    private static void StopSilenceTimer()
    {
      if (silenceTimer != null)
      {
        silenceTimer.Dispose();
        silenceTimer = null;
      }
    }
  }
}
