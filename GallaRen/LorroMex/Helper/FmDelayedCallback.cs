namespace LorroMex.Helper
{
	/// <summary>
	/// Ein Callback, den ein <see cref="IFmDelayedCallbackRunner"/> nach <code>DelayMs</code> Millisekunden aufruft.
	/// </summary>
	public class FmDelayedCallback
	{
		public int DelayMs { get; set; }
		public Callback Callback { get; set; }
	}
}
