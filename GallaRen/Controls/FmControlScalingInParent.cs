namespace GallaRen.Controls
{
	/// <summary>
	/// Skalierung eines Controls in seinem übergeordneten Control (vom übergeordneten Control gesetzt, siehe
	/// IFmControlScalingInParent). Noch ohne Mitglieder: es gibt keinen Aufrufer.
	/// </summary>
	internal class FmControlScalingInParent
	{
	}
}
