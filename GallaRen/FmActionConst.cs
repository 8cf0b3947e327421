/*
 * Numeric IDs and group IDs passed to FmAction constructors. Several action IDs equal their
 * group's ID: 2014101, 20171212, 20171207 and 20171208.
 */
namespace GallaRen
{
  using System.Drawing.Drawing2D;
  using System.Resources;
  using Controls;
  using LorroMex.Helper;

  public class FmActionConst
  {
    public const int GroupAdvertise = 2014101;

    public const int GroupGameOverHint = 20171130;

    public const int IdFirstAdvertise = 2014101;
    public const int IdLevelChangeHint = 20171131;
    public const int IdHelpHint = 20171132;
    public const int IdConfigHint = 20171133;
    /// <summary>
    /// Used by ActionStatistikButtonHint, which ActionGameFinishedHint places under
    /// GroupGameOverHint.
    /// </summary>
    public const int IdStatisticButtonHint = 20171134;
    
    public const int GroupMiscInGameHints = 20171212 ;
    public const int IdVariationChanged = 20171212;

    public const int GroupHighscoreVariationHint = 20171207;
    public const int IdHighscoreVariationHint = 20171207;
    public const int GroupStatistikVariationHint = 20171208;
    public const int IdStatisticVariationHint = 20171208;
  }
}
