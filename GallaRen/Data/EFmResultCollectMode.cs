namespace GallaRen.Data
{
	/// <summary>
	/// Grouping used when results are collected.
	/// </summary>
	public enum EFmResultCollectMode { Days, Weeks, Months, Hours, DayOfWeek }
}
