/*
 * Contract through which a game view reaches its controller: it exposes the last result and the
 * game definition, and accepts requests for user changes, views, help, level changes and sending
 * statistics.
 */
using GallaRen.Data;

namespace GallaRen.Game
{
	public interface IGameController
	{
        CsPlayDataBase LastResult { get; }
        void RequestUserChanging();
		void RequestHighScoreView();
        void RequestStatisticView();
        void RequestGameViewClosed();
        void RequestTimeLimitCancelCheck();
        void RequestConfigView();
        void RequestManualLevelChange(LorroMex.Helper.FmLevelParameter levelInfo);
        void RequestTextHelp();
        void RequestShowGameForTheFirstTime();
        GallaRen.Config.CsGameDefinition GameDef { get; }
        void RequestSendStatistic();
	}
}
