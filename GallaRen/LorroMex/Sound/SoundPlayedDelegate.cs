/*
 * Callback signature for a played sound that receives an opaque state object.
 */
namespace LorroMex.Sound
{
	public delegate void SoundPlayedDelegate(object state);
}
