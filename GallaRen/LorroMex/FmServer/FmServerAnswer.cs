using System;

namespace LorroMex.FmServer
{
  /// <summary>
  /// Marked serializable, so the answer can be serialized as a whole with its public fields.
  /// </summary>
  [Serializable]
  public class FmServerAnswer
  {
    public FmServerRetcode Returncode;
    public string InfoText;
    public int NumAvailableLicenses;
    public int NumFreeLicenses;

    /// <summary>
    /// Constructor, NumAvailableLicenses and NumFreeLicenses are set to zero
    /// </summary>
    /// <param name="returncode"></param>
    /// <param name="infoTextFormatString"></param>
    /// <param name="infoTextObjects"></param>
    public FmServerAnswer(FmServerRetcode returncode, string infoTextFormatString, params object[] infoTextObjects)
      : this(returncode, 0, 0, infoTextFormatString, infoTextObjects)
    { }

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="returncode"></param>
    /// <param name="numAvailableLicenses"></param>
    /// <param name="numFreeLicenses"></param>
    /// <param name="infoTextFormatString"></param>
    /// <param name="infoTextObjects"></param>
    public FmServerAnswer(FmServerRetcode returncode, int numAvailableLicenses, int numFreeLicenses, string infoTextFormatString, params  object[] infoTextObjects)
    {
      Returncode = returncode;
      // string.Format throws on a null format string, so a null format gives an empty InfoText
      // instead.
      if (infoTextFormatString != null)
      {
        // Throws FormatException if a placeholder index exceeds the supplied objects.
        InfoText = string.Format(infoTextFormatString, infoTextObjects);
      }
      else
      {
        InfoText = string.Empty;
      }

      // License counts are stored as given, with no range check.
      NumAvailableLicenses = numAvailableLicenses;
      NumFreeLicenses = numFreeLicenses;
    }
  }
}
