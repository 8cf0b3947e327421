using System;

namespace GallaRen.Data
{
	/// <summary>
	/// Whether a time limit applies, and if so per unit or for the whole application.
	/// </summary>
	[Serializable]
	public enum EsTimeLimit { None, Unit, Application }
}
