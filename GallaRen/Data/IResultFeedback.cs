/*
 * Contract that judges, for a game definition and variation id, whether a first-run result is
 * good.
 */
using GallaRen.Config;
namespace GallaRen.Data
{
    public interface IResultFeedback
    {
        CsGameDefinition GameDef { get; set; }
        bool IsGoodResultForFirstRun(CsPlayDataBase result, int variationId);
    }
}
