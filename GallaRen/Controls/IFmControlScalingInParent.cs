namespace GallaRen.Controls
{
	// ControlScalingInParent für das Control muss von übergeordnetem Control gesetzt werden
	internal interface IFmControlScalingInParent
    {
        /// <summary>
        /// The parent control must set this value.
        /// </summary>
        FmControlScalingInParent ControlScalingInParent { get; }
    }
}
