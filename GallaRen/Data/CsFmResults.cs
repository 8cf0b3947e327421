using System;
using System.Xml.Serialization;
using GallaRen.Config;

namespace GallaRen.Data
{
	/// <summary>
	/// Whether a time limit applies, and if so per unit or for the whole application.
	/// </summary>
	[Serializable]
	public enum EsTimeLimit { None, Unit, Application }
	/// <summary>
	/// Hier werden die Menge an verschiedenen Schutzbereichen festgelegt, die
	/// bei Zeitlimit vorhanden sind oder nicht vorhanden sind.
	/// Unit = 0, es gibt ein Timelimit pro Einheit.
	/// Application = 1, es gibt nur ein Timelimit pro Gesamtapp.
    /// </summary>
	[Serializable]
	public enum EsTimeLimitCancelArea { Unit, Application }

    /// <summary>
    /// AfterActualUnit lets the current unit finish before a time limit cancels.
    /// </summary>
    [Serializable]
    public enum EsTimeLimitCancelTolerance { None, AfterActualUnit }
                  
	/// <summary>
	/// Grouping used when results are collected.
	/// </summary>
	public enum EFmResultCollectMode { Days, Weeks, Months, Hours, DayOfWeek }
    public enum EFmResultTransformType { Default, SecondsAsMinutesAndSeconds }
}
