using System;

namespace GallaRen.Data
{
	/// <summary>
	/// Hier werden die Menge an verschiedenen Schutzbereichen festgelegt, die
	/// bei Zeitlimit vorhanden sind oder nicht vorhanden sind.
	/// Unit = 0, es gibt ein Timelimit pro Einheit.
	/// Application = 1, es gibt nur ein Timelimit pro Gesamtapp.
    /// </summary>
	[Serializable]
	public enum EsTimeLimitCancelArea { Unit, Application }
}
