/*
 * Delegate shapes for a parameterless callback, a two-object comparison and a one-object filter.
 */
namespace LorroMex.Helper
{
	public delegate void Callback();

	public delegate int CompareDelegate(object elem1, object elem2);

	public delegate bool FilterDelegate(object elem);
}
