/*
 * Lazily creates one FmAudioChannel per EFmAudioChannel value and hands out the same instance on
 * later calls. Stop and Play on a name therefore reach the sound that is actually playing there.
 */
using System.Collections.Generic;

namespace LorroMex.Sound
{
  /// <summary>
  /// Die benannten Standardkanäle, je einer pro EFmAudioChannel
  /// </summary>
  public static class FmStandardAudioChannel
  {
    static readonly Dictionary<EFmAudioChannel, FmAudioChannel> channels = new Dictionary<EFmAudioChannel, FmAudioChannel>();

    public static FmAudioChannel Get(EFmAudioChannel channel)
    {
      // The lock lets several threads request channels without creating two for the same name.
      lock (channels)
      {
        FmAudioChannel c;
        if (!channels.TryGetValue(channel, out c))
          channels[channel] = c = new FmAudioChannel();
        return c;
      }
    }
  }
}
