namespace LorroMex.Helper
{
	/// <summary>
	/// Rechenhilfe für List.Avg/Sum; sie implementiert IFmNumeric für die Typen, die Aufrufer
	/// brauchen (bisher keinen).
	/// </summary>
	public class FmNumeric
	{
	}
}
