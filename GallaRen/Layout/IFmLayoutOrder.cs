using System;

namespace GallaRen.Layout
{
    /// <summary>
    /// These are bit flags, so a result can carry several at once, for example a correct position
    /// with a wrong number.
    /// </summary>
    [Flags]
	public enum EsLayoutOrderTestResult
	{
		CorrectPosition = 0x00000001,	//Element befindet sich in der richtigen Zelle; kann korrekt oder falsch nummeriert sein
		CorrectOrder = 0x00000002,		//Element ist korrekt nummeriert; kann oder kann nicht in der richtigen Zelle sein
		ValueOutOfRange = 0x00000004,	//Element hat eine falsche Nummer; kann oder kann nicht in der richtigen Zelle sein
		CorrectPositionAndOrder = CorrectPosition | CorrectOrder
	}
	/// <summary>
	/// Interface für Objekte die in der Lage sind ihren Ordnungwert an eine enum EsLayoutOrderTestResult
	/// weiterzugeben.
	/// </summary>
	public interface IFmLayoutOrder
	{
		int OrderNum { get; set; }
		EsLayoutOrderTestResult LayoutOrderTestResult { get; set; }
	}
}
