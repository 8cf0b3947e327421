using System;

namespace GallaRen
{
	/// <summary>
	/// Markiert Properties, die FmCopyObjectProperties.Copy nicht (false) kopieren darf.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
	public class AutoCopyAttribute : Attribute
	{
		public bool AllowCopy { get; private set; }

		public AutoCopyAttribute(bool allowCopy)
		{
			AllowCopy = allowCopy;
		}
	}
}
