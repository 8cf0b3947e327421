/*
 * Contract that exposes a single read-only IgnoreClick flag.
 */
namespace GallaRen.Controls
{
	public interface IIgnoreHelpClick
	{
		bool IgnoreClick { get; }
	}
}
