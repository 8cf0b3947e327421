using System.ComponentModel;

namespace GallaRen.Controls
{
	/// <summary>
	/// Das Ende eines Assistenten; Cancel hält ihn offen.
	/// </summary>
	public class CsWizardEventArgs : CancelEventArgs
	{
	}
}
