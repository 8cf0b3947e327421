/*
 * Named audio channels; Default comes first, so it has value 0.
 */
namespace LorroMex.Sound
{
    public enum EFmAudioChannel { Default, Queued, Help, Background, BackgroundMusic, Second, GUI, SoundEffect1, Speech }
}
